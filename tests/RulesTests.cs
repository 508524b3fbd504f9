/*
 * Checks OfferSpawner's reward formula and the salaries GameManager.GenerateEmployees assigns,
 * both with the example's settings loaded through a Play.
 */
using System;
using System.Collections.Generic;
using Managers;
using Offers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The reward formula and the salary from an employee's stats, with the example's settings.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Each case places a two-hour, one-animator event hoursAway from now and names the
        /// expected modifier. An event that started 10 hours ago gets 100, one 10 hours ahead gets
        /// 90, and one 150 hours ahead gets 1.
        /// </summary>
        [Theory]
        [InlineData(-10, 100)]
        [InlineData(10, 90)]
        [InlineData(150, 1)]
        public void RewardGrowsAsTheEventNearsWithinItsClamp(int hoursAway, int modifier)
        {
            using var play = new Play();
            play.NewAgency();
            var start = Calendar.Instance.GetCurrentTime().AddHours(hoursAway);
            var offer = new OfferData { startTime = start, endTime = start.AddHours(2), animatorsCount = 1 };

            int reward = UnityEngine.Object.FindObjectOfType<OfferSpawner>().CalculateOfferReward(offer);

            // The reward must divide evenly by twice the modifier, with a quotient from 3 to 9.
            // With modifier 90, 900 passes (quotient 5), while 1800 fails (quotient 10).
            Assert.Equal(0, reward % (2 * modifier));
            Assert.InRange(reward / (2 * modifier), 3, 9);
        }

        [Fact]
        public void SalaryFollowsTimeOnEventAndEventsAWeek()
        {
            using var play = new Play();
            // The expected salary for each pair of maxTimeOnEvent minutes and eventsPerWeek. A
            // generated pair missing from the table throws on lookup and fails the test.
            var salaries = new Dictionary<(int, int), float>
            {
                [(180, 2)] = 100, [(180, 3)] = 100, [(180, 4)] = 200,
                [(240, 2)] = 200, [(240, 3)] = 300, [(240, 4)] = 300,
                [(300, 2)] = 300, [(300, 3)] = 400, [(300, 4)] = 500,
            };

            foreach (var employee in Play.Game.GenerateEmployees(100))
            {
                Assert.Equal(salaries[(employee.maxTimeOnEvent, employee.eventsPerWeek)], employee.salary);
            }
        }
    }
}
