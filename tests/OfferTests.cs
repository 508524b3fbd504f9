/*
 * Tests offers end to end through Play, which sends text commands such as "click", "wait" and
 * "show" to the example's host and reads labels back from the shown scene. Each test makes its own
 * Play on a separate save, creates an agency and runs the clock until offers arrive. It then
 * compares the offer lists in GameManager, the saved offers in DataManager and the state of the
 * email and offers windows. Play.Free asks whether a given number of costumes and staff are free
 * over an offer's times. That shows what accepting, cancelling and completing hold or release.
 */
using System.Linq;
using Offers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Offers from their arrival to their end, driven through the example's scene.
    /// </summary>
    public class OfferTests
    {
        /// <summary>
        /// The only descriptions an offer may carry; the first test checks every created offer
        /// against this list.
        /// </summary>
        private static readonly string[] texts =
        {
            "A birthday party for my son, he loves cartoons.",
            "We open a new shop and want a mascot at the door.",
            "A school fair needs some friendly faces.",
            "Corporate picnic, the kids need entertaining.",
        };

        [Fact]
        public void OffersArriveInWorkingHoursNumberedOnFromTheSave()
        {
            // Disposing Play resets the frame runner and deletes its save file.
            using var play = new Play();
            play.NewAgency();
            play.WaitForOffers(1);
            // A new agency numbers its offers from 1.
            Assert.Equal(1, Play.Game.GetCreatedOffers()[0].OfferNumber);
            // OfferSpawnerID holds the next number to hand out, so a value above 2 means offer 2
            // exists.
            play.WaitUntil(() => Play.Data.OfferSpawnerID > 2);
            Assert.Contains(Play.Game.GetCreatedOffers(), x => x.OfferNumber == 2);

            Assert.All(Play.Game.GetCreatedOffers(), x =>
            {
                // Hours 10 to 19 inclusive, so offers arrive from 10:00 up to 19:59.
                Assert.InRange(x.OfferCreatedTime.Hour, 10, 19);
                Assert.Contains(" ", x.ClientName);
                Assert.Contains(x.Description, texts);
                // Each event lasts from one to three hours.
                Assert.InRange(x.EndTime - x.StartTime, System.TimeSpan.FromMinutes(60), System.TimeSpan.FromMinutes(180));
                Assert.True(x.Reward > 0);
            });

            play.Wait(1);
            int next = Play.Data.OfferSpawnerID;
            // The reload rebuilds the scene on the same save. The next offer must carry the saved
            // counter rather than start again at 1.
            play.Reload();
            play.WaitUntil(() => Play.Data.OfferSpawnerID > next);
            Assert.Contains(Play.Game.GetCreatedOffers(), x => x.OfferNumber == next);
        }

        [Fact]
        public void EmailWindowOpensOffersAcceptsAndRejects()
        {
            using var play = new Play();
            play.NewAgency();
            play.WaitForOffers(2);
            var first = Play.Game.GetCreatedOffers()[0];
            var second = Play.Game.GetCreatedOffers()[1];
            play.OpenEmail();
            Assert.Equal(first.ClientName, play.Value("messageController/clientName"));
            // The window opens on the first offer and shows its reward with a "$" suffix.
            Assert.Equal(first.Reward + "$", play.Value("messageController/rewardText"));

            // Row buttons are numbered from 1 in the order of the created-offers list.
            play.Do("click rowButton 2");
            Assert.Equal(second.ClientName, play.Value("messageController/clientName"));
            play.Do("click rejectButton");
            // Rejecting removes the offer from both the game's list and the saved data.
            Assert.DoesNotContain(second, Play.Game.GetCreatedOffers());
            Assert.DoesNotContain(second.GetData(), Play.Data.Offers);
            Assert.Contains("rejectButton [button, disabled]", play.Do("show"));

            play.Do("click rowButton 1");
            // Before accepting, all 4 costumes and 3 staff are free over the event. Afterwards
            // neither all costumes nor all staff are, so accepting holds at least one of each.
            Assert.True(Play.Free(first, 4, 3));
            play.Do("click acceptButton");
            Assert.Contains(first, Play.Game.GetAcceptedOffers());
            Assert.False(Play.Free(first, 4, 1));
            Assert.False(Play.Free(first, 1, 3));
            Assert.Contains("acceptButton [button, disabled]", play.Do("show"));
            Assert.Contains("rejectButton [button, disabled]", play.Do("show"));

            // Each pass opens the first worker row and releases that worker, so after three passes
            // no staff are left.
            play.Do("click EmployeesToggle");
            for (int i = 0; i < 3; i++)
            {
                play.Do("click ourWorkerContainer/workerRow(Clone)/button");
                play.Do("click releaseButton");
            }

            play.WaitForOffers(1);
            play.OpenEmail();
            // With no staff, a newly arrived offer can still be rejected but no longer accepted.
            Assert.Contains("acceptButton [button, disabled]", play.Do("show"));
            Assert.Contains("rejectButton [button]", play.Do("show"));
        }

        [Fact]
        public void UnansweredOfferLeavesAfterItsDeadline()
        {
            using var play = new Play();
            play.NewAgency();
            play.WaitForOffers(1);
            play.OpenEmail();
            var offer = Play.Game.GetCreatedOffers()[0];

            // MinutesTo rounds up and returns at least 1. The wait therefore stops one minute
            // short of the deadline, while reject is still enabled.
            play.Wait(Play.MinutesTo(offer.GetData().outdatedTime) - 1);
            Assert.Contains("rejectButton [button]", play.Do("show"));
            // The last minute reaches the deadline, so the offer turns Outdated and leaves both
            // lists.
            play.Wait(1);

            Assert.Contains("rejectButton [button, disabled]", play.Do("show"));
            Assert.Contains("acceptButton [button, disabled]", play.Do("show"));
            Assert.Equal(OfferState.Outdated, offer.OfferState);
            Assert.DoesNotContain(offer, Play.Game.GetCreatedOffers());
            Assert.DoesNotContain(offer.GetData(), Play.Data.Offers);
        }

        [Fact]
        public void AcceptedOfferPaysItsRewardWhenItsEventIsOver()
        {
            using var play = new Play();
            // NewAgency returns the Play, so AcceptFirstOffer can chain onto it. It accepts the
            // first offer whose event has not started yet.
            var offer = play.NewAgency().AcceptFirstOffer();
            int budget = Play.Data.Budget;
            // Recorded so that a week boundary crossed during the wait can be accounted for.
            int week = Managers.Calendar.Instance.GetWeeksCount();

            play.Wait(Play.MinutesTo(offer.EndTime) - 1);
            Assert.Equal(0, Play.Data.EarnedMoney);
            play.Wait(1);

            // If the wait crossed into a new week, all employees' salaries were taken from the
            // budget. For example, budget 10000, reward 600 and salaries 300 give 10300.
            int salaries = week == Managers.Calendar.Instance.GetWeeksCount() ? 0 : (int)Play.Game.OurEmployees.Sum(x => x.Data.salary);
            Assert.Equal(OfferState.Completed, offer.OfferState);
            Assert.Equal(offer.Reward, Play.Data.EarnedMoney);
            Assert.Equal(budget + offer.Reward - salaries, Play.Data.Budget);
            // The completion notification shows the reward with a "+" and the order number.
            Assert.Equal("+" + offer.Reward, play.Value("offerComplitedNotification(Clone)/rewardText"));
            Assert.Equal($"Order #{offer.OfferNumber} done :)", play.Value("offerComplitedNotification(Clone)/messageText"));
            // Five more seconds of waiting later, the notification is no longer shown.
            play.Wait(5);
            Assert.False(play.Shows("offerComplitedNotification(Clone)"));
        }

        [Fact]
        public void OffersWindowCancelsAcceptedOffersAndClosesCompletedOnes()
        {
            using var play = new Play();
            var cancelled = play.NewAgency().AcceptFirstOffer();
            play.WaitForOffers(1);
            // This second offer gets exactly the first one's times, so accepting both needs two
            // costumes and two staff over the same range.
            var sameTime = Play.Game.GetCreatedOffers()[0].GetData();
            (sameTime.startTime, sameTime.endTime) = (cancelled.StartTime, cancelled.EndTime);
            play.AcceptFirstOffer();
            play.Do("click OffersToggle");
            // The offers window lists the first accepted offer first, so the first CancelButton
            // belongs to it.
            Assert.Equal(cancelled.ClientName, play.Value("acceptedPrefab(Clone)/clientName"));

            // Cancelling the first offer leaves only the overlapping one. It still holds one
            // costume and one staff member, so 3 and 2 are free, but 4 costumes or 3 staff are
            // not.
            play.Do("click CancelButton");

            Assert.Equal(sameTime, Assert.Single(Play.Game.GetAcceptedOffers()).GetData());
            Assert.True(Play.Free(cancelled, 3, 2));
            Assert.False(Play.Free(cancelled, 4, 1));
            Assert.False(Play.Free(cancelled, 1, 3));
            // The second click cancels the remaining offer, which frees everything and leaves no
            // cancel button.
            play.Do("click CancelButton");
            Assert.Empty(Play.Game.GetAcceptedOffers());
            Assert.DoesNotContain(cancelled.GetData(), Play.Data.Offers);
            Assert.True(Play.Free(cancelled, 4, 3));
            Assert.False(play.Shows("CancelButton"));

            var completed = play.AcceptFirstOffer();
            // Waiting until the end time moves the offer to the completed list. Closing it there
            // removes it from the game and from the save.
            play.Wait(Play.MinutesTo(completed.EndTime));
            play.Do("click OffersToggle");
            Assert.Equal(completed.ClientName, play.Value("completedPrefab(Clone)/clientName"));
            play.Do("click CloseButton");
            Assert.Empty(Play.Game.GetCompletedOffers());
            Assert.DoesNotContain(completed.GetData(), Play.Data.Offers);
            Assert.False(play.Shows("CloseButton"));
        }
    }
}
