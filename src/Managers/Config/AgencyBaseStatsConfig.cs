using System.Collections.Generic;
using Costumes;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// What a new agency starts with; employees is a count of staff to generate.
    /// </summary>
    [CreateAssetMenu(fileName = "AgencyBaseStats", menuName = "Config/AgencyBaseStats", order = 4)]
    public class AgencyBaseStatsConfig : ScriptableObject
    {
        public int budget;
        public int rating;
        public int employees;
        public List<CostumeStartData> costumes = new List<CostumeStartData>();
    }
}
