using System;
using System.Collections.Generic;
using Peoples;
using UnityEngine;

namespace Managers
{
    [Serializable]
    public class IconData
    {
        public string id;
        public Sex sex;
        public Sprite icon;
    }

    [CreateAssetMenu(fileName = "Icons", menuName = "Config/Icons", order = 2)]
    public class IconConfig : ScriptableObject
    {
        public List<IconData> icons = new List<IconData>();

        public IconData GetRandomIcon(Sex sex)
        {
            var icons = this.icons.FindAll(x => x.sex == sex);
            return icons[UnityEngine.Random.Range(0, icons.Count)];
        }

        /// <summary>
        /// An unknown ID gives no sprite.
        /// </summary>
        public Sprite GetSpriteByID(string id)
        {
            return icons.Find(x => x.id == id)?.icon;
        }
    }
}
