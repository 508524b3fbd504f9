/*
 * Serializable, saved employee record: maxTimeOnEvent is in minutes, and bookedTimes groups
 * bookings by the week number Calendar gives for each start.
 */
using System;
using System.Collections.Generic;
using Offers;

namespace Employees
{
    [Serializable]
    public class EmployeeData
    {
        public Guid ID;
        public string iconID;
        public string fullname;
        public int maxTimeOnEvent;
        public float salary;
        public int eventsPerWeek;
        public Dictionary<int, List<OfferTime>> bookedTimes = new Dictionary<int, List<OfferTime>>();
    }
}
