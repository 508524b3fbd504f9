using System;
using System.Collections.Generic;
using Managers;
using Offers;

/// <summary>
/// Something that can be booked for events; bookings are kept per calendar week and may not
/// overlap.
/// </summary>
public class BookedObject : IBookable
{
    protected Dictionary<int, List<OfferTime>> bookedTimes = new Dictionary<int, List<OfferTime>>();

    public virtual void Book(DateTime start, DateTime end, Guid offerID)
    {
        var keyWeek = Calendar.Instance.WeekCountToTime(start);
        if (!bookedTimes.ContainsKey(keyWeek))
        {
            bookedTimes.Add(keyWeek, new List<OfferTime>());
        }

        bookedTimes[keyWeek].Add(new OfferTime() { startTime = start, endTime = end, ID = offerID });
    }

    public void UnBook(DateTime start, Guid offerID)
    {
        if (bookedTimes.TryGetValue(Calendar.Instance.WeekCountToTime(start), out var times))
        {
            times.RemoveAll(x => x.ID == offerID);
        }
    }

    /// <summary>
    /// Ranges that only touch, one ending as the other starts, do not overlap.
    /// </summary>
    public virtual bool CanBook(DateTime start, DateTime endTime)
    {
        if (!bookedTimes.TryGetValue(Calendar.Instance.WeekCountToTime(start), out var times))
        {
            return true;
        }

        return !times.Exists(x => start < x.endTime && x.startTime < endTime);
    }
}
