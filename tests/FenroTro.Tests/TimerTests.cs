/*
 * Covers the cooking timer page opened from a list row: its texts, counting down with pause,
 * resume and reset, closing while it runs, and the ad offer. The classes below cover the alarm and
 * interstitial at zero, rewarded ads, and a run in the background with its notification.
 */
using System.Linq;
using Xunit;

namespace FenroTro.Tests
{
    public class TimerTests
    {
        [Fact]
        public void Timer_page_shows_the_ramen_its_water_time_and_how_to_cook_it()
        {
            using (var phone = new Phone())
            {
                // Screen 2 is the Tanuki Soba timer, with a fill-line instruction in place of a
                // water amount, 5 the notice for a ramen not yet on sale, and 7 a pot ramen with
                // its water amount and 3 min 30 sec.
                var screens = phone.Run("scroll", "tap Timer @ Maruchan Green Tanuki Soba", "back", "scroll",
                    "tap Timer @ Ace Cook Limited Spicy Miso Ramen", "back", "tap Timer @ Myojo Chuka Zanmai Cantonese Shoyu");
                Assert.Contains("image: image.icon.icon_ramen_default.png\nMaruchan Green Tanuki Soba\nToyo Suisan\nPour hot water up to the inner line\nimage: image.icon.icon_alarm_clock.png\n3 min\n03:00.00", screens[2]);
                Assert.Contains("Pour in boiling water, close the lid and wait.", screens[2]);
                Assert.Contains("This ramen is not on sale yet.", screens[5]);
                Assert.Contains("Myojo Foods\nimage: image.icon.icon_pot.png\nWater 500 ml\nimage: image.icon.icon_alarm_clock.png\n3 min 30 sec\n03:30.00", screens[7]);
                Assert.Contains("Boil the noodles, then add the soup.", screens[7]);
            }
        }

        [Fact]
        public void Timer_counts_down_pauses_resumes_and_resets_to_the_full_time()
        {
            using (var phone = new Phone())
            {
                var screens = phone.Run("tap Timer @ Cup Noodles", "tap Start", "wait 2", "tap Pause", "wait 1", "tap Start", "wait 1", "tap Pause", "tap Reset");
                // Left takes the first line starting with 0, the mm:ss.ff countdown, which holds
                // only for times under ten minutes.
                string Left(int i) => screens[i].Split('\n').First(line => line.StartsWith("0"));
                Assert.Equal("03:00.00", Left(1));
                Assert.StartsWith("02:57.", Left(3));
                Assert.Contains("[Reset]\n[Start]", screens[4]);
                Assert.Equal(Left(4), Left(5));
                // The fixed-width format makes ordinal order match time order, e.g. 02:55.80 sorts
                // before 02:56.90, so this shows the resumed timer went on counting down.
                Assert.True(string.CompareOrdinal(Left(7), Left(5)) < 0);
                Assert.Equal("03:00.00", Left(9));
                // Reset restores the full 03:00.00 and shows the Reset button as off.
                Assert.Contains("[Reset] (off)\n[Start]", screens[9]);
            }
        }

        [Fact]
        public void Closing_a_running_timer_is_confirmed_and_back_closes_it_only_on_a_second_press()
        {
            using (var phone = new Phone())
            {
                // Screen 3 is the close confirmation, 4 the timer still running after Cancel, 5
                // the back warning while it runs, and 6 the main view after the second back; a
                // timer never started closes on one back (8), and Confirm closes a running one
                // (12).
                var screens = phone.Run("tap Timer @ Cup Noodles", "tap Start", "tap Close", "tap Cancel", "back", "back",
                    "tap Timer @ Cup Noodles", "back", "tap Timer @ Cup Noodles", "tap Start", "tap Close", "tap Confirm");
                Assert.Contains("popup:\nNotice\nStop the timer and close it?\n[Cancel]\n[Confirm]", screens[3]);
                Assert.Contains("[Pause]", screens[4]);
                Assert.Contains("toast: Press back again to close the timer.", screens[5]);
                Assert.Contains("[Pause]", screens[5]);
                Assert.Contains("tabs: <Ramen> Search Favorites", screens[6]);
                // The reopened timer shows the full time, so the closed run was not kept.
                Assert.Contains("03:00.00", screens[7]);
                Assert.Contains("tabs: <Ramen> Search Favorites", screens[8]);
                Assert.Contains("tabs: <Ramen> Search Favorites", screens[12]);
            }
        }

        [Fact]
        public void The_ad_offer_counts_down_and_closing_by_itself_counts_as_no()
        {
            using (var phone = new Phone())
            {
                // Six seconds into the run the offer appears with its own countdown; sixteen
                // seconds later it has closed by itself without an ad, and the timer still runs.
                var screens = phone.Run("tap Timer @ Nissin Donbei Kitsune Udon", "tap Start", "wait 6", "wait 16");
                Assert.Contains("popup:\nNotice\nWould you watch an ad to support the app?\nCloses in ", screens[3]);
                Assert.Contains("[No]\n[Watch ad]", screens[3]);
                Assert.DoesNotContain("popup:", screens[4]);
                Assert.DoesNotContain("ad shown", screens[4]);
                Assert.Contains("[Pause]", screens[4]);
            }
        }
    }

    /// <summary>
    /// The alarm at zero and the interstitial shown when the ready popup is confirmed.
    /// </summary>
    public class TimerCompletionTests
    {
        [Fact]
        public void At_zero_the_alarm_rings_and_vibrates_and_confirming_shows_the_interstitial_and_readies_the_timer()
        {
            using (var phone = new Phone())
            {
                // A one-minute timer: screen 4 is the alarm after 62 seconds; ads empty makes the
                // next load fail; screen 6 shows the interstitial loaded before that, the sound
                // stopped and the timer reset; after ads fill the second run shows one again at
                // 10.
                var screens = phone.Run("scroll", "tap Timer @ Ace Cook Soup Harusame Mini", "tap Start", "wait 62", "ads empty", "tap Confirm",
                    "ads fill", "tap Start", "wait 62", "tap Confirm");
                Assert.Contains("popup:\nYour ramen is ready!", screens[4]);
                Assert.Contains("vibrate: 1.5 s", screens[4]);
                Assert.Contains("sound playing", screens[4]);
                Assert.Contains("ad shown: interstitial", screens[6]);
                Assert.DoesNotContain("sound playing", screens[6]);
                Assert.Contains("01:00.00\n[Reset] (off)\n[Start]", screens[6]);
                // The reload after the first ad failed; the next timer loads a new one.
                Assert.Contains("ad shown: interstitial", screens[10]);
            }
        }
    }

    public class TimerRewardTests
    {
        [Fact]
        public void A_reward_earned_while_cooking_spares_the_interstitial_at_the_end()
        {
            using (var phone = new Phone())
            {
                // The rewarded ad is watched at screen 6, so confirming the ready popup after 6 +
                // 117 = 123 seconds of a two-minute timer shows no ad and resets to 02:00.00.
                var screens = phone.Run("scroll", "scroll", "tap Timer @ Nissin Microwave Cup Noodles", "tap Start", "wait 6", "tap Watch ad", "wait 117", "tap Confirm");
                Assert.Contains("ad shown: rewarded", screens[6]);
                Assert.Contains("popup:\nYour ramen is ready!", screens[7]);
                Assert.DoesNotContain("ad shown", screens[8]);
                Assert.Contains("02:00.00", screens[8]);
            }
        }

        [Fact]
        public void A_rewarded_ad_whose_reload_failed_is_loaded_again_when_the_app_is_opened_anew()
        {
            using (var phone = new Phone())
            {
                // With ads empty the loaded rewarded ad still shows and its reload fails; after
                // ads fill, the app is left, the alarm fires and the notification reopens it, and
                // the offer at screen 15 shows that a rewarded ad was loaded on that opening.
                var screens = phone.Run("scroll", "scroll", "tap Timer @ Nissin Microwave Cup Noodles", "tap Start", "wait 6", "ads empty", "tap Watch ad",
                    "ads fill", "home", "wait 117", "notification", "tap Confirm", "tap Confirm", "tap Start", "wait 6");
                Assert.Contains("ad shown: rewarded", screens[7]);
                Assert.Contains("popup:\nNotice\nWould you watch an ad to support the app?", screens[15]);
            }
        }
    }

    public class TimerBackgroundTests
    {
        [Fact]
        public void A_timer_running_in_the_background_posts_its_notification_and_tapping_it_opens_that_timer()
        {
            using (var phone = new Phone())
            {
                // Screen 4 lists the alarm set when the app leaves with a running timer, 5 shows
                // it cancelled on return, 7 the notification posted at zero, 8 it removed once
                // tapped, and 10 that ramen's timer page after the two Confirms.
                var screens = phone.Run("scroll", "tap Timer @ Ace Cook Soup Harusame Mini", "tap Start", "home", "open", "home", "wait 62", "notification", "tap Confirm", "tap Confirm");
                Assert.Contains("(home screen)\nalarm at ", screens[4]);
                Assert.DoesNotContain("alarm at", screens[5]);
                Assert.Contains("notification 0: Your ramen is ready!", screens[7]);
                Assert.DoesNotContain("alarm at", screens[7]);
                Assert.DoesNotContain("notification 0", screens[8]);
                Assert.Contains("[Close]\nTimer\nimage: image.icon.icon_ramen_default.png\nAce Cook Soup Harusame Mini\nAcecook", screens[10]);
            }
        }
    }
}
