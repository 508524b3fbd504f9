/*
 * Bookable staff member that adds its own limits to the base booking check. An event longer than
 * maxTimeOnEvent minutes, or a week that already holds eventsPerWeek bookings, is refused before
 * base.CanBook runs. SetData must come before any booking call, since it supplies both the limits
 * and the booked times.
 */
using System;
using System.Collections.Generic;
using Managers;
using Offers;
using UnityEngine;
using Utils;

namespace Employees
{
    public class Employee : BookedObject
    {
        protected EmployeeData _data;
        protected Sprite icon;

        public EmployeeData Data => _data;
        public Sprite Icon => icon;

        public void SetData(EmployeeData data, Sprite sprite)
        {
            _data = data;
            icon = sprite;
            bookedTimes = data.bookedTimes;
        }

        public override bool CanBook(DateTime start, DateTime endTime)
        {
            // E.g. with maxTimeOnEvent 90, a 2-hour event gives 120 > 90 and is refused, while
            // exactly 90 minutes passes.
            if ((endTime - start).TotalMinutes > _data.maxTimeOnEvent)
            {
                return false;
            }

            // Bookings are grouped by the week number Calendar gives for the start; a missing week
            // gets an empty list, so even a refused check can add an entry.
            var keyWeek = Calendar.Instance.WeekCountToTime(start);

            if (!bookedTimes.ContainsKey(keyWeek))
            {
                bookedTimes.Add(keyWeek, new List<OfferTime>());
            }

            if (bookedTimes[keyWeek] != null)
            {
                if (bookedTimes[keyWeek].Count >= _data.eventsPerWeek)
                {
                    return false;
                }
            }

            return base.CanBook(start, endTime);
        }

        public override void Book(DateTime start, DateTime end, Guid offerID)
        {
            base.Book(start, end, offerID);
            _data.bookedTimes = bookedTimes;
        }
    }
}
