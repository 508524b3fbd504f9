/*
 * xUnit tests that play the game end to end through a Play harness, one fresh session per test.
 * Each test disposes its session through a using declaration. Most tests start a new agency, then
 * send text commands ("click" a path, "show" the screen), read displayed texts by object path and
 * advance game time in minutes. Each test checks what the screen shows against the game and save
 * state behind it, read from Play.Game and Play.Data. A "(Clone)" segment in a path marks a row or
 * notification made by Instantiate, which appends that suffix to the name.
 */
using System;
using System.Linq;
using Sound;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Staff, costumes, salary, game over, screens and sound, driven through the example's scene.
    /// </summary>
    public class AgencyTests
    {
        [Fact]
        public void EmployeesAreHiredReleasedRejectedAndUpgraded()
        {
            using var play = new Play();
            play.NewAgency();
            play.Do("click EmployeesToggle");
            var staff = Play.Game.OurEmployees.ToList();
            // The first worker row must show the salary of the first of our employees, so the rows
            // follow the order of OurEmployees.
            Assert.Equal(staff[0].Data.salary.ToString(), play.Value("ourWorkerContainer/workerRow(Clone)/salaryText"));

            var candidate = Play.Game.HireEmployees[0];
            play.Do("click hireWorkerContainer/workerRow(Clone)/button");
            Assert.Equal(candidate.Data.fullname, play.Value("hireReadyDetails/nameText"));
            play.Do("click hireButton");
            // Four after one hire means the new agency starts with three employees; the hired
            // candidate must also reach the saved employee list.
            Assert.Equal(4, Play.Game.OurEmployees.Count);
            Assert.Contains(candidate.Data, Play.Data.Employees);

            var rejected = Play.Game.HireEmployees[0];
            play.Do("click hireWorkerContainer/workerRow(Clone)/button");
            // The release button of the candidate details rejects the candidate, so it leaves the
            // hire list without joining the staff.
            play.Do("click releaseButton");
            Assert.DoesNotContain(rejected, Play.Game.HireEmployees);
            Assert.Equal(2, Play.Game.HireEmployees.Count);

            play.Do("click ourWorkerContainer/workerRow(Clone)/button");
            play.Do("click releaseButton");
            Assert.DoesNotContain(staff[0], Play.Game.OurEmployees);
            // Releasing a staff member takes them out of both the game list and the saved data.
            Assert.DoesNotContain(staff[0].Data, Play.Data.Employees);

            var upgraded = Play.Game.OurEmployees[0];
            var (time, events) = (upgraded.Data.maxTimeOnEvent, upgraded.Data.eventsPerWeek);
            play.Do("click ourWorkerContainer/workerRow(Clone)/button");
            play.Do("click upgradeTimeOnEventButton");
            play.Do("click upgradeMaxEventsPerWeekButton");
            // Both upgrades together cost 500: the budget drops from the starting 10000 to 9500,
            // while the event time grows by 30 minutes and the weekly events by one.
            Assert.Equal((time + 30, events + 1, 9500), (upgraded.Data.maxTimeOnEvent, upgraded.Data.eventsPerWeek, Play.Data.Budget));
            // The time shows as two-digit hours and minutes; for example, 60 + 30 = 90 minutes
            // gives 90 / 60 = 1 and 90 % 60 = 30, so the text reads "01h 30m".
            Assert.Equal($"{(time + 30) / 60:00}h {(time + 30) % 60:00}m", play.Value("ourWorkersDetails/workerDetails/timeOnEventText"));
            Assert.Equal((events + 1).ToString(), play.Value("ourWorkersDetails/workerDetails/eventsPerWeekText"));
        }

        [Fact]
        public void CostumesAreBrowsedBoughtAndSold()
        {
            using var play = new Play();
            play.NewAgency();
            play.Do("click CostumesToggle");
            Assert.Equal(("1/9", "Rabbit", "2"), (play.Value("costumeIndexText"), play.Value("costumeNameText"), play.Value("costumeAmountText")));
            play.Do("click prevCostumeButton");
            // Going back from the first of nine costumes wraps round to the last one. The last
            // costume is owned zero times, so its sell button must be disabled.
            Assert.Equal(("9/9", "Tomato", "0"), (play.Value("costumeIndexText"), play.Value("costumeNameText"), play.Value("costumeAmountText")));
            Assert.Contains("sellCostumeButton [button, disabled]", play.Do("show"));
            play.Do("click nextCostumeButton");
            Assert.Equal("1/9", play.Value("costumeIndexText"));

            play.Do("click buyCostumeButton");
            // Buying one Rabbit takes 1500 (10000 to 8500), and selling one gives back 700 (8500
            // to 9200), so the sell price is lower than the buy price.
            Assert.Equal(("3", 8500), (play.Value("costumeAmountText"), Play.Data.Budget));
            play.Do("click sellCostumeButton");
            Assert.Equal(("2", 9200), (play.Value("costumeAmountText"), Play.Data.Budget));
            Assert.Equal(4, Play.Data.Costumes.Count);

            play.Do("click nextCostumeButton 1");
            play.Do("click nextCostumeButton");
            Assert.Equal(("Mickey Mouse", "3000$"), (play.Value("costumeNameText"), play.Value("buyCostumePriceText")));
            for (int i = 0; i < 3; i++)
            {
                play.Do("click buyCostumeButton");
            }

            // Three Mickey Mouse costumes at 3000 each take the budget from 9200 to 200. That is
            // below the price, so a fourth purchase is refused.
            Assert.Equal(200, Play.Data.Budget);
            Assert.Contains("is disabled", play.Do("click buyCostumeButton"));
        }

        [Fact]
        public void SalaryLeavesTheBudgetAtTheStartOfTheWeek()
        {
            using var play = new Play();
            play.NewAgency();
            var now = Play.Data.CurrentTime;
            // DayOfWeek counts Sunday as 0, so (day + 6) % 7 gives the days since Monday. Seven
            // minus that is the number of days to the next Monday, from 1 to 7. For example,
            // Wednesday (3) gives (3 + 6) % 7 = 2, so the Monday is 7 - 2 = 5 days ahead. On a
            // Monday the result is 7, the Monday a week later.
            var monday = now.Date.AddDays(7 - ((int)now.DayOfWeek + 6) % 7);
            int salaries = (int)Play.Game.OurEmployees.Sum(x => x.Data.salary);

            // One minute before Monday midnight nothing has been paid. The very next minute must
            // take all salaries at once and show them as a negative notification with its sound.
            play.Wait(Play.MinutesTo(monday) - 1);
            Assert.Equal(10000, Play.Data.Budget);
            play.Wait(1);

            Assert.Equal(10000 - salaries, Play.Data.Budget);
            Assert.Equal("-" + salaries, play.Value("salaryNotification(Clone)/salaryText"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), x => x.clip?.name == "Notification" && x.isPlaying);
        }

        [Fact]
        public void GameOverShowsTheSummaryAndStopsTheClockAndTheMusic()
        {
            using var play = new Play();
            play.NewAgency();
            // Half an hour of play passes before the money is spent, yet the summary still counts
            // zero working days and zero earnings.
            play.Wait(30);

            play.SpendAll();

            Assert.True(Play.Data.Budget <= 0);
            Assert.Equal(("Acme", "0", "0$"), (play.Value("companyName"), play.Value("workingDays"), play.Value("earnings")));
            Assert.Contains("GameOverScreen/companyIcon [image]: logo_star", play.Do("show"));
            // After game over the game clock no longer moves: sixty more minutes leave the current
            // time unchanged, and the music has stopped.
            var stopped = Play.Data.CurrentTime;
            play.Wait(60);
            Assert.Equal(stopped, Play.Data.CurrentTime);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), x => x.clip?.name == "Music" && x.isPlaying);
        }

        [Fact]
        public void ToggleShowsOneWindowAtATime()
        {
            using var play = new Play();
            // An accepted offer and a first waiting offer give the email and offer windows some
            // content to show.
            play.NewAgency().AcceptFirstOffer();
            play.Do("click EmailToggle");
            play.WaitForOffers(1);
            string[] windows = { "EmailWindow/", "OffersWindow/", "EmployeePanel/panel/", "CostumePanel/panel/" };
            string[] toggles = { "EmailToggle", "OffersToggle", "EmployeesToggle", "CostumesToggle" };

            for (int i = 0; i < toggles.Length; i++)
            {
                play.Do("click " + toggles[i]);
                string shown = play.Do("show");
                // The comparison is done as a sequence of flags, one for each window. Exactly one
                // window, the one belonging to the clicked toggle, must appear in the shown
                // screen.
                Assert.Equal(windows.Select(x => x == windows[i]), windows.Select(x => shown.Contains(x)));
            }

            // Clicking the toggle of the window that is already open closes it, so no window is
            // left on screen.
            play.Do("click CostumesToggle");
            Assert.DoesNotContain(play.Do("show").Split(Environment.NewLine), x => windows.Any(x.Contains));
        }

        [Fact]
        public void ClicksPlayTheirSoundsMusicPlaysAndPreferencesMuteIt()
        {
            using var play = new Play();
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), x => x.clip?.name == "Music" && x.isPlaying);

            play.Do("click nextLogoButton");

            var playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(x => x.isPlaying).Select(x => x.clip.name);
            Assert.Contains("UIClick", playing);
            // One click plays two sounds, UIClick and Click. A minute later no source with the
            // UIClick clip is left.
            Assert.Contains("Click", playing);
            play.Wait(1);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), x => x.clip?.name == "UIClick");

            PlayerPrefs.SetInt("musicEnabled", 0);
            // The preference is read when the scene loads again, so it is set before the reload.
            play.Reload();
            // The mixer sits in a private field of the sound controller, so reflection reads it.
            var mixer = (AudioMixer)typeof(SoundController).GetField("_mixer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(SoundController.Instance);
            mixer.GetFloat("musicVolume", out float music);
            mixer.GetFloat("soundVolume", out float sound);
            // Muted music sits at -80 dB, the bottom of a Unity mixer's volume range, while sound
            // effects stay at 0 dB.
            Assert.Equal((-80f, 0f), (music, sound));
        }
    }
}
