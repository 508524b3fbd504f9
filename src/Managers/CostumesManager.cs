/*
 * Tracks the agency's costumes as runtime Costume objects built from the CostumeData list in
 * DataManager, rebuilt each time saved data loads. Booking takes two steps. IsFreeCostumes filters
 * the costumes free for an interval into freeCostumes, and BookCostumes then books a random subset
 * of that list for an offer. Buying and selling change the budget by the configured price and keep
 * the runtime list and DataManager's saved list in step.
 */
using System.Collections.Generic;
using Costumes;
using UnityEngine;

namespace Managers
{
    public class CostumesManager : MonoBehaviour
    {
        [SerializeField]
        private Costumes.Config.CostumeConfig costumeConfig;

        protected List<Costume> costumes = new List<Costume>();
        /// <summary>
        /// Filled only by IsFreeCostumes; BookCostumes reads whatever that last call left here.
        /// </summary>
        private List<Costume> freeCostumes = new List<Costume>();
        private DataManager dataManager;

        private void Start()
        {
            dataManager = DataManager.Instance;
            dataManager.SubscribeOnLoad(() =>
            {
                GenerateCostumesFromSave();
            });
        }

        public int GetCostumesCount()
        {
            return costumes.Count;
        }

        /// <summary>
        /// Call IsFreeCostumes with the same interval first, and count must not exceed the free
        /// list size or indexing fails. Shuffling spreads bookings across costumes instead of
        /// always taking the same ones.
        /// </summary>
        public void BookCostumes(int count, System.DateTime eventStart, System.DateTime eventEnd, System.Guid offerID)
        {
            ListReshuffle.Shuffle(freeCostumes);
            for (int i = 0; i < count; i++)
            {
                freeCostumes[i].Book(eventStart, eventEnd, offerID);
            }
        }

        public bool IsFreeCostumes(int count, System.DateTime eventStart, System.DateTime eventEnd)
        {
            // A fresh list per call, so results from an earlier interval never leak into the next
            // booking.
            freeCostumes = new List<Costume>();
            foreach (var costume in costumes)
            {
                if (costume.CanBook(eventStart, eventEnd))
                {
                    freeCostumes.Add(costume);
                }
            }

            return freeCostumes.Count >= count;
        }

        public CostumeData GenerateCostumeData(CostumeType type)
        {
            return new CostumeData()
            {
                ID = System.Guid.NewGuid(),
                Type = type
            };
        }

        /// <summary>
        /// Expands amounts into separate entries with new IDs: { A x2, B x1 } gives three
        /// CostumeData.
        /// </summary>
        public List<CostumeData> GenerateCostumeDatas(List<CostumeStartData> startData)
        {
            List<CostumeData> result = new List<CostumeData>();
            foreach (var costumeData in startData)
            {
                for (int i = 0; i < costumeData.amount; i++)
                {
                    result.Add(GenerateCostumeData(costumeData.Type));
                }
            }

            return result;
        }

        public void UnBookCostume(Offers.Offer offer)
        {
            costumes.ForEach(x =>
            {
                // Frees only the bookings made for this offer.
                x.UnBook(offer.StartTime, offer.GetData().ID);
            });
        }

        public void BuyCostume(CostumeType type)
        {
            var costumeConfigData = costumeConfig.data.Find(x => x.type == type);

            // The price comes from the config entry for this type. The new costume goes into both
            // lists so it is kept on save.
            dataManager.Budget -= costumeConfigData.buyPrice;
            Costume costume = new Costume();
            costume.SetData(GenerateCostumeData(type));
            costumes.Add(costume);
            dataManager.Costumes.Add(costume.Data);
        }

        public void SellCostume(CostumeType type)
        {
            var costumeConfigData = costumeConfig.data.Find(x => x.type == type);
            dataManager.Budget += costumeConfigData.sellPrice;
            // Sells the first costume of this type found, so at least one must exist. Its Data is
            // removed from the saved list by reference.
            Costume costumeToSell = costumes.Find(x => x.Data.Type == type);
            dataManager.Costumes.Remove(costumeToSell.Data);
            costumes.Remove(costumeToSell);
        }

        public List<(CostumeType, int)> GetCostumeByType()
        {
            List<(CostumeType, int)> result = new List<(CostumeType, int)>();
            // One entry per enum value, with a count of zero when no costume of that type is
            // owned.
            foreach (CostumeType type in System.Enum.GetValues(typeof(CostumeType)))
            {
                var costume = (type, costumes.FindAll(x => x.Data.Type == type).Count);
                result.Add(costume);
            }

            return result;
        }

        public void GenerateCostumesFromSave()
        {
            // Clearing first keeps a second load from duplicating costumes.
            costumes.Clear();
            foreach (var data in dataManager.Costumes)
            {
                Costume costume = new Costume();
                costume.SetData(data);
                costumes.Add(costume);
            }
        }
    }
}
