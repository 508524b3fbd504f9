using System;

/// <summary>
/// Each booking carries the ID of its offer, so UnBook frees only that offer's booking.
/// </summary>
public interface IBookable
{
    void Book(DateTime start, DateTime end, Guid offerID);
    void UnBook(DateTime start, Guid offerID);
    bool CanBook(DateTime start, DateTime endTime);
}
