using System.Collections.Generic;
using UnityEngine;

namespace Offers
{
    [CreateAssetMenu(fileName = "Texts", menuName = "Config/Texts", order = 6)]
    public class TextsConfig : ScriptableObject
    {
        public List<string> texts = new List<string>();
    }
}
