using System;
using System.IO;
using System.Linq;
using Example;
using Managers;
using Offers;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// A game played through the example's host, as a player plays it, on a save file of its own.
    /// </summary>
    public sealed class Play : IDisposable
    {
        private readonly string save = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

        public Play()
        {
            Reload();
        }

        public Host Host { get; private set; }
        public static DataManager Data => DataManager.Instance;
        public static GameManager Game => GameManager.Instance;

        /// <summary>
        /// Tears the scene down and builds it again on the same save.
        /// </summary>
        public void Reload()
        {
            FrameRunner.Reset();
            PlayerPrefs.path = save;
            Host = new Host();
        }

        public string Do(string command)
        {
            return Host.Execute(command);
        }

        public string[] Lines()
        {
            return Do("show").Split(Environment.NewLine);
        }

        /// <summary>
        /// The text shown at the path, or null where nothing is shown.
        /// </summary>
        public string Value(string path)
        {
            return Lines().FirstOrDefault(x => x.Contains("/" + path + ": "))?.Split(": ", 2)[1];
        }

        public bool Shows(string path)
        {
            return Lines().Any(x => x.Contains("/" + path));
        }

        public Play NewAgency()
        {
            Do("type agencyNameField Acme");
            Do("click createButton");
            return this;
        }

        public void Wait(int seconds)
        {
            if (seconds > 0)
            {
                Do("wait " + seconds);
            }
        }

        /// <summary>
        /// Game minutes until the clock ticks at or past the time.
        /// </summary>
        public static int MinutesTo(DateTime time)
        {
            return Math.Max(1, (int)Math.Ceiling((time - Data.CurrentTime).TotalMinutes));
        }

        /// <summary>
        /// Runs the clock a game minute at a time until the condition holds, two game days at most.
        /// </summary>
        public void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 2880 && !condition(); i++)
            {
                Wait(1);
            }
        }

        public void WaitForOffers(int count)
        {
            WaitUntil(() => Game.GetCreatedOffers().Count >= count);
        }

        /// <summary>
        /// Opens the email window afresh on the first new offer.
        /// </summary>
        public void OpenEmail()
        {
            if (Shows("EmailWindow"))
            {
                Do("click EmailToggle");
            }

            Do("click EmailToggle");
        }

        /// <summary>
        /// Accepts the first offer whose event is still to come; an offer can start earlier that
        /// day than the present time.
        /// </summary>
        public Offer AcceptFirstOffer()
        {
            Predicate<Offer> ahead = x => x.StartTime > Data.CurrentTime;
            WaitUntil(() => Game.GetCreatedOffers().Exists(ahead));
            OpenEmail();
            var offer = Game.GetCreatedOffers().Find(ahead);
            Do("click rowButton " + (Game.GetCreatedOffers().IndexOf(offer) + 1));
            Do("click acceptButton");
            return offer;
        }

        /// <summary>
        /// Upgrades a staff member until the budget runs out.
        /// </summary>
        public void SpendAll()
        {
            Do("click EmployeesToggle");
            Do("click ourWorkerContainer/workerRow(Clone)/button");
            while (!Shows("GameOverScreen"))
            {
                Do("click upgradeTimeOnEventButton");
            }
        }

        public static bool Free(Offer offer, int costumes, int staff)
        {
            return UnityEngine.Object.FindObjectOfType<CostumesManager>().IsFreeCostumes(costumes, offer.StartTime, offer.EndTime)
                && UnityEngine.Object.FindObjectOfType<EmployeeManager>().IsFreeEmployees(staff, offer.StartTime, offer.EndTime);
        }

        public void Dispose()
        {
            FrameRunner.Reset();
            File.Delete(save);
        }
    }
}
