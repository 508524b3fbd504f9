/*
 * Keeps the in-game clock as a singleton component. When DataManager finishes loading and an
 * account exists, the saved current and start times are restored and the Timer coroutine starts. A
 * new game instead calls StartCalendar, which seeds both times from the real clock. Each tick
 * advances the time, writes it back to DataManager and raises the timer, week-ended and day-ended
 * events in that order. Offer code also draws random dates and work times here, bounded by the
 * serialized minute range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using System;
using System.Globalization;
using UnityEngine.Events;

namespace Managers
{
    public class Calendar : SingletonComponent<Calendar>
    {
        private DataManager dataManager;

        /// <summary>
        /// Bounds for offer times, in minutes after midnight: 600 is 10:00 and 1200 is 20:00.
        /// GetRandomDate steps between them by dividerTimeForOffer minutes.
        /// </summary>
        [SerializeField]
        private int minTimeForOffer = 600;
        [SerializeField]
        private int maxTimeForOffer = 1200;
        [SerializeField]
        private int dividerTimeForOffer = 15;

        /// <summary>
        /// Game clock and the moment the game began. Both come from DataManager on load, and
        /// currentTime is written back there on every tick.
        /// </summary>
        private DateTime currentTime;
        private DateTime gameStartedTime;

        /// <summary>
        /// Private events that other code reaches through the Subscribe methods. At Monday 00:00
        /// both the week and day events fire, week listeners first.
        /// </summary>
        UnityEvent<DateTime> timerUpdateEvent = new UnityEvent<DateTime>();
        UnityEvent<int> weekEndedEvent = new UnityEvent<int>();
        UnityEvent dayEndedEvent = new UnityEvent();

        void Start()
        {
            dataManager = DataManager.Instance;
            // Runs once saved data is loaded. Without an account nothing starts until
            // StartCalendar is called.
            dataManager.SubscribeOnLoad(() =>
            {
                if (!dataManager.HasAccount)
                    return;

                currentTime = dataManager.CurrentTime;
                gameStartedTime = dataManager.GameStartTime;
                StartTimer();
            });
        }

        public void Stop()
        {
            StopAllCoroutines();
        }

        public void StartTimer()
        {
            StartCoroutine(Timer());
        }

        public void StartCalendar()
        {
            // A new game starts its clock from the real local time, and both values are stored so
            // a reload resumes from here.
            currentTime = DateTime.Now;
            gameStartedTime = currentTime;
            dataManager.InitTime(currentTime, gameStartedTime);
            StartTimer();
        }

        public int GetDaysCountFromGameStart()
        {
            // The cast truncates: 1 day 23 hours gives 1.
            TimeSpan timeSpan = currentTime - gameStartedTime;
            return (int)timeSpan.TotalDays;
        }

        private IEnumerator Timer()
        {
            // Integer division makes the wait 60 / 60 = 1 real second, and each wait moves the
            // game clock 60 seconds, so one game minute passes per second.
            int gameSecondsPerTick = 60;
            WaitForSeconds waiter = new WaitForSeconds(gameSecondsPerTick / 60);
            while (true)
            {
                yield return waiter;
                currentTime = currentTime.AddSeconds(gameSecondsPerTick);
                Debug.Log(currentTime);
                dataManager.CurrentTime = currentTime;
                timerUpdateEvent.Invoke(currentTime);

                // Because ticks land on whole minutes, this matches exactly once per game week.
                if (currentTime.DayOfWeek == DayOfWeek.Monday
                    && currentTime.Hour == 0 && currentTime.Minute == 0)
                {
                    weekEndedEvent.Invoke(GetWeeksCount());
                }

                if (currentTime.Hour == 0)
                {
                    if (currentTime.Minute == 0)
                    {
                        dayEndedEvent.Invoke();
                    }
                }
            }
        }

        public DateTime GetCurrentTime()
        {
            return currentTime;
        }

        /// <summary>
        /// Get random date in range 0-2 days from now and time from config
        /// </summary>
        public DateTime GetRandomDate()
        {
            // Random.Range with ints excludes the upper bound, so the offset is 0, 1 or 2 days.
            var date = currentTime.AddDays(UnityEngine.Random.Range(0, 3));
            List<int> timeRange = GetRange(minTimeForOffer, maxTimeForOffer, dividerTimeForOffer);

            var selectedTime = timeRange[UnityEngine.Random.Range(0, timeRange.Count)];
            // Converts the chosen minute count to clock time: 615 gives 10:15. The constructor
            // needs hours below 24, so range values above 1439 would throw.
            int hours = selectedTime / 60;
            int minutes = selectedTime % 60;

            return new DateTime(date.Year, date.Month, date.Day, hours, minutes, 0);
        }

        /// <summary>
        /// Get random time of the current day in range from config
        /// </summary>
        public DateTime GetRandomWorkTime()
        {
            // The upper bound is excluded, so with 600 and 1200 the result lies between 10:00 and
            // 19:59 of the current game day. Unlike GetRandomDate, it is not snapped to the
            // divider.
            int timeInMinutes =  UnityEngine.Random.Range(minTimeForOffer, maxTimeForOffer);
            DateTime time = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
            time = time.AddMinutes(timeInMinutes);
            return time;
        }

        private List<int> GetRange(int start, int end, int divider)
        {
            List<int> timeRange = new List<int>();

            // The end is included when it lands on a step: 600, 615, ... 1200 gives 41 entries.
            // The divider must be positive or the loop never ends.
            for (int i = start; i <= end; i += divider)
            {
                timeRange.Add(i);
            }
            
            return timeRange;
        }

        public int GetWeeksCount()
        {
            return WeekCountToTime(currentTime);
        }

        public int WeekCountToTime(DateTime time)
        {
            //week starts at monday, so there is some hack
            DayOfWeek day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(time);
            // Monday to Wednesday move to the Thursday to Saturday of the same Monday-based week,
            // and Thursday to Sunday stay put. Every day then gets its week's Thursday number, so
            // a week crossing New Year is numbered by the year holding its Thursday.
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
            {
                time = time.AddDays(3);
            }

            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(time, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        public void SubscribeOnTimer(UnityAction<DateTime> action)
        {
            timerUpdateEvent.AddListener(action);
        }

        public void UnSubscribeOnTimer(UnityAction<DateTime> action)
        {
            timerUpdateEvent.RemoveListener(action);
        }

        public void SubscribeOnDayEnded(UnityAction action)
        {
            dayEndedEvent.AddListener(action);
        }

        public void SubscribeOnWeekEnded(UnityAction<int> action)
        {
            weekEndedEvent.AddListener(action);
        }

        public void UnSubscribeOnWeekEnded(UnityAction<int> action)
        {
            weekEndedEvent.RemoveListener(action);
        }
    }
}
