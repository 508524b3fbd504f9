using System;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    [Serializable]
    public class LogoData
    {
        public string id;
        public Sprite icon;
    }

    [CreateAssetMenu(fileName = "Logos", menuName = "Config/Logos", order = 3)]
    public class LogoConfig : ScriptableObject
    {
        public List<LogoData> logos = new List<LogoData>();
    }
}
