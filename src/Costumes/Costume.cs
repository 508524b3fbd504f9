/*
 * Bookable costume tied to a saved CostumeData: SetData loads its booked times, and Book writes
 * them back after booking, so SetData must come first.
 */
using System;
using Managers;
using Offers;
using UnityEngine;

namespace Costumes
{
    public class Costume : BookedObject
    {
        private CostumeData costumeData;
        public CostumeData Data => costumeData;

        public void SetData(CostumeData data)
        {
            costumeData = data;
            bookedTimes = data.bookedTimes;
        }

        public override void Book(DateTime start, DateTime end, Guid offerID)
        {
            base.Book(start, end, offerID);
            costumeData.bookedTimes = bookedTimes;
        }
    }
}
