using System;

/// <summary>
/// Booking is keyed by start time, so UnBook needs only the start.
/// </summary>
public interface IBookable
{
    void Book(DateTime start, DateTime end);
    void UnBook(DateTime start);
    bool CanBook(DateTime start, DateTime endTime);
}
