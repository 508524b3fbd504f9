/*
 * Checks the booking rules directly on Costume and Employee objects, and the week numbering of
 * Calendar, without going through the user interface. The constructor resets the frame runner and
 * builds a fresh Calendar. Dispose resets the runner again, so no static singleton carries over
 * into the next test. At builds every time from one fixed Monday, so a day offset of 1 to 6 lands
 * on Tuesday to Sunday of the same week, and 7 lands on the next Monday.
 */
using System;
using Costumes;
using Employees;
using Managers;
using UnityEngine;
using Xunit;

// The scripts keep static singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The booking rules that accepting an offer rests on, with a Calendar in the scene.
    /// </summary>
    public class BookingTests : IDisposable
    {
        public BookingTests()
        {
            // The reset comes before the Calendar is made so that Calendar.Instance is the one
            // built here.
            FrameRunner.Reset();
            // WeekCountToTime in the week test is called through Calendar.Instance, which reaches
            // this object.
            new GameObject("Calendar").AddComponent<Calendar>();
        }

        public void Dispose()
        {
            FrameRunner.Reset();
        }

        /// <summary>
        /// Monday 14 December 2026 at the given hour, plus days.
        /// </summary>
        private static DateTime At(double hour, int day = 0)
        {
            return new DateTime(2026, 12, 14).AddDays(day).AddHours(hour);
        }

        [Fact]
        public void OverlappingRangeIsRefusedAndTouchingOneIsNot()
        {
            var costume = new Costume();
            costume.SetData(new CostumeData());
            // The costume now holds 10:00 to 12:00.
            costume.Book(At(10), At(12), Guid.Empty);

            // 11:00 to 13:00 overlaps the tail, 9:00 to 10:30 overlaps the head, and 10:30 to
            // 11:30 lies inside, so all three are refused.
            Assert.False(costume.CanBook(At(11), At(13)));
            Assert.False(costume.CanBook(At(9), At(10.5)));
            Assert.False(costume.CanBook(At(10.5), At(11.5)));
            // A range that only touches the booked one at 12:00 or at 10:00 is accepted, so
            // sharing an end point is not an overlap.
            Assert.True(costume.CanBook(At(12), At(14)));
            Assert.True(costume.CanBook(At(8), At(10)));
        }

        [Fact]
        public void StaffRefuseLongerEventsAndMoreEventsThanAWeekAllows()
        {
            var employee = new Employee();
            // maxTimeOnEvent is compared in minutes: a 150-minute event exceeds 120 and is
            // refused, while exactly 120 passes.
            employee.SetData(new EmployeeData { maxTimeOnEvent = 120, eventsPerWeek = 2 }, null);

            Assert.False(employee.CanBook(At(10), At(12.5)));
            Assert.True(employee.CanBook(At(10), At(12)));
            employee.Book(At(10), At(12), Guid.Empty);
            employee.Book(At(10, 1), At(12, 1), Guid.Empty);
            // The Monday and Tuesday bookings use up eventsPerWeek = 2, so a Wednesday event is
            // refused. The next Monday starts a new week and is accepted.
            Assert.False(employee.CanBook(At(10, 2), At(11, 2)));
            Assert.True(employee.CanBook(At(10, 7), At(11, 7)));
        }

        [Fact]
        public void WeekRunsFromMondayToSunday()
        {
            // Midnight at the start of Monday.
            int week = Calendar.Instance.WeekCountToTime(At(0));

            for (int day = 1; day < 7; day++)
            {
                Assert.Equal(week, Calendar.Instance.WeekCountToTime(At(23, day)));
            }

            // Sunday 23:00 just before counts as the previous week, and next Monday at 00:00 as
            // the next one.
            Assert.Equal(week - 1, Calendar.Instance.WeekCountToTime(At(23, -1)));
            Assert.Equal(week + 1, Calendar.Instance.WeekCountToTime(At(0, 7)));
        }

        [Fact]
        public void UnBookFreesTheSlot()
        {
            var employee = new Employee();
            employee.SetData(new EmployeeData { maxTimeOnEvent = 180, eventsPerWeek = 1 }, null);
            employee.Book(At(10), At(12), Guid.Empty);
            // This is refused both for the overlap and because eventsPerWeek = 1 is already used.
            // UnBook, given the start time, clears both.
            Assert.False(employee.CanBook(At(10), At(12)));

            employee.UnBook(At(10), Guid.Empty);

            Assert.True(employee.CanBook(At(10), At(12)));
        }
    }
}
