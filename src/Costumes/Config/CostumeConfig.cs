/*
 * Unity asset, created from the Config/Costumes menu, that lists for each costume type its display
 * name, icon, buy price and sell price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Costumes.Config
{
    [Serializable]
    public class CostumeData
    {
        public CostumeType type;
        public string name;
        public Sprite icon;
        public int buyPrice;
        public int sellPrice;
    }

    [CreateAssetMenu(fileName = "Costumes", menuName = "Config/Costumes", order = 1)]
    public class CostumeConfig : ScriptableObject
    {
        public List<CostumeData> data = new List<CostumeData>();
    }
}
