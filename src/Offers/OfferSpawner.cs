/*
 * Spawns customer offers at random minutes of each game day. Start draws the day's spawn times and
 * redraws them whenever the Calendar reports a day ended. It also checks every timer tick for
 * times matching the current hour and minute. CreateOffer fills an OfferData from random names,
 * icons, durations and descriptions, numbers it with a counter persisted in DataManager, and hands
 * the wrapped Offer to GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Managers;
using Peoples;

namespace Offers
{
    public class OfferSpawner : MonoBehaviour
    {
        [SerializeField]
        private IconConfig clientsIcons;
        [SerializeField]
        private OfferTimesConfig timesToAcceptOffer;
        [SerializeField]
        private OfferTimesConfig eventTimes;
        [SerializeField]
        private TextsConfig offersDescriptions;

        [SerializeField]
        private int minOffersPerDay = 100;
        [SerializeField]
        private int maxOffersPerDay = 250;

        /// <summary>
        /// Next offer number, restored from the save on load and written back after each offer.
        /// </summary>
        private int offerID;

        private List<System.DateTime> timesToSpawnOffers = new List<System.DateTime>();

        void Start()
        {
            GenerateTimes();
            Calendar.Instance.SubscribeOnTimer(SpawnOfferAtTime);
            Calendar.Instance.SubscribeOnDayEnded(GenerateTimes);
            DataManager.Instance.SubscribeOnLoad(() =>
            {
                offerID = DataManager.Instance.OfferSpawnerID;
            });
        }

        private void GenerateTimes()
        {
            timesToSpawnOffers.Clear();
            // The upper bound is excluded, giving 100 to 249 spawn times a day, with duplicates
            // allowed.
            int offersPerDay = Random.Range(minOffersPerDay, maxOffersPerDay);
            for (int i = 0; i < offersPerDay; i++)
            {
                timesToSpawnOffers.Add(Calendar.Instance.GetRandomWorkTime());
            }
        }

        private void SpawnOfferAtTime(System.DateTime dateTime)
        {
            // Walks a copy, so matched times can be removed; times that fall on the same minute
            // each spawn an offer.
            foreach (var time in timesToSpawnOffers.ToArray())
            {
                // Only hour and minute are compared, so the date part of a stored time does not
                // matter.
                if (time.Hour == dateTime.Hour && time.Minute == dateTime.Minute)
                {
                    CreateOffer();
                    timesToSpawnOffers.Remove(time);
                }
            }
        }

        [ContextMenu("CreateOffer")]
        public void CreateOffer()
        {
            var basePeopleData = NamesGenerator.GenerateBasePeopleStats();
            var iconData = clientsIcons.GetRandomIcon(basePeopleData.sex);

            OfferData offerData = new OfferData();
            offerData.customerName = $"{basePeopleData.name} {basePeopleData.surname}";
            offerData.customerIconID = iconData.id;
            offerData.offerCreatedTime = Calendar.Instance.GetCurrentTime();
            // The acceptance window and the event length are random picks from minute lists in the
            // two configs.
            offerData.outdatedTime = offerData.offerCreatedTime.AddMinutes(timesToAcceptOffer.durations[Random.Range(0, timesToAcceptOffer.durations.Count)]);
            offerData.startTime = Calendar.Instance.GetRandomDate();
            offerData.endTime = offerData.startTime.AddMinutes(eventTimes.durations[Random.Range(0, eventTimes.durations.Count)]);
            offerData.description = offersDescriptions.texts[Random.Range(0, offersDescriptions.texts.Count)];
            offerData.animatorsCount = 1;
            // The reward reads startTime and endTime, so it is computed after both are set.
            offerData.reward = CalculateOfferReward(offerData);
            offerData.offerNumber = offerID;
            offerID++;
            DataManager.Instance.OfferSpawnerID = offerID;
            Offer offer = new Offer();
            offer.SetData(offerData, iconData.icon);

            GameManager.Instance.AddNewOffer(offer);

            Debug.Log("offer created");
        }

        /// <summary>
        /// 1 animator for 1h for last hour
        /// </summary>
        public int CalculateOfferReward(OfferData offer)
        {
            // Base is 3 to 9 per hour, since the upper bound is excluded. Example: start 30 hours
            // away gives modifier 70, and with a 2 hour event, 1 animator and base 5 the reward is
            // 1 * 5 * 2 * 70 = 700. Hours truncate, so a 90 minute event counts as 1 hour and one
            // under 60 minutes earns 0. A start in the past clamps to 100.
            int baseRewardPerHour = Random.Range(3, 10);
            int modifier = Mathf.Clamp(100 - (int)(offer.startTime - Calendar.Instance.GetCurrentTime()).TotalHours, 1, 100);
            return offer.animatorsCount * baseRewardPerHour * (int)(offer.endTime - offer.startTime).TotalHours * modifier;
        }
    }
}
