using System.Collections.Generic;
using UnityEngine;

namespace Offers
{
    /// <summary>
    /// Durations in minutes, one of which is picked at random.
    /// </summary>
    [CreateAssetMenu(fileName = "OfferTimes", menuName = "Config/OfferTimes", order = 5)]
    public class OfferTimesConfig : ScriptableObject
    {
        public List<int> durations = new List<int>();
    }
}
