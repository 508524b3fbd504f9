/*
 * Serializable costume records: a type-and-amount start entry, and a saved costume holding its ID,
 * type and booked times grouped under int keys.
 */
using System;
using System.Collections.Generic;
using Offers;

namespace Costumes
{
    [Serializable]
    public class CostumeStartData
    {
        public CostumeType Type;
        public int amount;
    }

    [Serializable]
    public class CostumeData
    {
        public Guid ID;
        public CostumeType Type;
        public Dictionary<int, List<OfferTime>> bookedTimes = new Dictionary<int, List<OfferTime>>();
    }
}
