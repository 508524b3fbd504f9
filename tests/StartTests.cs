/*
 * Tests how a game starts and ends through Play: the login window, saving a new agency, continuing
 * from a save, the game clock, restarting after game over, and exiting. One test also checks
 * directly that only one Calendar survives when two are enabled together. Each Play runs on a save
 * file of its own, and Reload rebuilds the host on that same save to test continuing.
 */
using Managers;
using Saver;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// New agency, continue, clock, reset and exit, driven through the example's scene.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void NewAgencyIsSavedShownAndStartsTheClock()
        {
            using var play = new Play();
            // With the name field empty, the create button starts out disabled.
            Assert.Contains("createButton [button, disabled]", play.Do("show"));
            play.Do("type agencyNameField Acme");
            Assert.Equal("Acme!", play.Value("welcomeMessageName"));
            // A name made only of spaces disables create again.
            play.Do("type agencyNameField   ");
            Assert.Contains("createButton [button, disabled]", play.Do("show"));
            // Going back from the default logo shows logo_crown. Going forward again returns to
            // logo_star, which is the logo then saved.
            play.Do("click prevLogoButton");
            Assert.Contains("logoIcon [image]: logo_crown", play.Do("show"));
            play.Do("click nextLogoButton");
            Assert.Contains("logoIcon [image]: logo_star", play.Do("show"));

            play.NewAgency();

            var saved = SaveManager.Load();
            // A new agency is saved with a budget of 10000, 3 employees and 4 costumes.
            Assert.Equal(("Acme", "logo_star", 10000, 3, 4), (saved.agencyName, saved.logoID, saved.budget, saved.employees.Count, saved.costumes.Count));
            Assert.Equal("Acme", play.Value("agencyText"));
            Assert.Equal("10000", play.Value("budgetText"));
            Assert.False(play.Shows("loginWindow"));
            var started = Play.Data.CurrentTime;
            // 600 seconds of waiting move the clock by exactly 600 game minutes.
            play.Wait(600);
            Assert.Equal(started.AddMinutes(600), Play.Data.CurrentTime);
        }

        [Fact]
        public void ContinueBringsTheGameBackWithoutTheLoginWindow()
        {
            using var play = new Play();
            var offer = play.NewAgency().AcceptFirstOffer();
            play.Wait(1);
            // The save is read after one more minute and before the reload, so the rebuilt state
            // can be compared with it.
            var saved = SaveManager.Load();

            play.Reload();

            Assert.False(play.Shows("loginWindow"));
            Assert.Equal("Acme", play.Value("agencyText"));
            // The saved offer count is one higher because the accepted offer is saved but is not
            // in the created list.
            Assert.Equal((saved.budget, saved.currentTime, saved.offers.Count, saved.offerSpawnerID),
                (Play.Data.Budget, Play.Data.CurrentTime, Play.Game.GetCreatedOffers().Count + 1, Play.Data.OfferSpawnerID));
            Assert.Equal(offer.GetData().ID, Assert.Single(Play.Game.GetAcceptedOffers()).GetData().ID);
            Assert.Equal((3, 4), (Play.Game.OurEmployees.Count, Play.Data.Costumes.Count));
            // After the reload, the accepted offer still holds one costume and one staff member.
            Assert.True(Play.Free(offer, 3, 2));
            Assert.False(Play.Free(offer, 4, 1));
            Assert.False(Play.Free(offer, 1, 3));
            play.Wait(1);
            // The clock carries on from the saved time.
            Assert.Equal(saved.currentTime.AddMinutes(1), Play.Data.CurrentTime);
        }

        [Fact]
        public void ClockAdvancesAMinuteASecondAndTheTopPanelFollowsTheBudget()
        {
            using var play = new Play();
            play.NewAgency();
            var started = Play.Data.CurrentTime;

            play.Wait(90);

            Assert.Equal(started.AddMinutes(90), Play.Data.CurrentTime);
            Assert.Equal(Play.Data.CurrentTime.ToString("MMMM, ddd dd, HH:mm"), play.Value("dateTimeText"));
            int budget = Play.Data.Budget;
            play.Do("click CostumesToggle");
            play.Do("click buyCostumeButton");
            // Buying a costume costs 1500, and the top panel shows the new budget straight away.
            Assert.Equal((budget - 1500).ToString(), play.Value("budgetText"));
        }

        [Fact]
        public void RestartErasesTheSaveAndReturnsToTheLoginWindow()
        {
            using var play = new Play();
            play.NewAgency();
            // SpendAll keeps upgrading a worker until the game over screen appears.
            play.SpendAll();

            Assert.Contains("clicked", play.Do("click RestartButton"));

            Assert.Contains("loginWindow/createButton [button, disabled]", play.Do("show"));
            // Restarting clears the saved GameData and brings the login window back.
            Assert.Equal("", PlayerPrefs.GetString("GameData", ""));
            Assert.False(play.Shows("GameOverScreen"));
            play.NewAgency();
            play.Do("click CostumesToggle");
            play.Do("click sellCostumeButton");
            Assert.Equal(Play.Data.Budget.ToString(), play.Value("budgetText"));
            play.Wait(10);
            var (budget, time) = (Play.Data.Budget, Play.Data.CurrentTime);
            play.Reload();
            // After the restart, the new game is saved again, so reloading keeps its agency,
            // budget and time.
            Assert.Equal(("Acme", budget, time), (play.Value("agencyText"), Play.Data.Budget, Play.Data.CurrentTime));
        }

        [Fact]
        public void OfTwoCopiesOfASingletonEnabledTogetherOneStays()
        {
            FrameRunner.Reset();
            var scene = new GameObject("Scene");
            scene.SetActive(false);
            // Both copies are added under an inactive parent, so neither becomes active until the
            // parent does.
            for (int i = 0; i < 2; i++)
            {
                var copy = new GameObject("Calendar");
                copy.transform.SetParent(scene.transform);
                copy.AddComponent<Calendar>();
            }

            scene.SetActive(true);
            // One frame after enabling, only one Calendar is left.
            FrameRunner.RunFrame(0f);

            Assert.Single(Object.FindObjectsOfType<Calendar>());
            // This test does not use Play, so it resets the runner itself to leave no scene
            // behind.
            FrameRunner.Reset();
        }

        [Fact]
        public void ExitButtonQuits()
        {
            using var play = new Play();

            play.Do("click exitButton");

            // The exit button sets the host's Quit flag.
            Assert.True(play.Host.Quit);
        }
    }
}
