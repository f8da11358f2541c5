/*
 * Checks the settings page reached from the Favorites tab: changing the language with a
 * confirmation, resetting favourites, sharing, and how back behaves on the root page; stored
 * choices are also checked in a new session.
 */
using Xunit;

namespace FenroTro.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void Language_change_is_confirmed_rebuilds_the_main_screen_and_is_kept_after_a_restart()
        {
            using (var phone = new Phone())
            {
                // Screen 2 is the settings page with English chosen, 3 the confirmation, 4 after
                // Cancel with English kept, and 6 the main view rebuilt in Japanese once the
                // second choice is confirmed.
                var screens = phone.Run("tab Favorites", "tap Settings", "tap Japanese", "tap Cancel", "tap Japanese", "tap Confirm");
                Assert.Contains("Settings\nVersion\n1.0.0\nLanguage\n( ) Japanese\n(x) English", screens[2]);
                Assert.Contains("popup:\nNotice\nChange the language?\n[Cancel]\n[Confirm]", screens[3]);
                Assert.Contains("( ) Japanese\n(x) English", screens[4]);
                Assert.Contains("tabs: <ラーメン> 検索 お気に入り", screens[6]);
                Assert.Contains("カップヌードル | 日清食品 | [☆ お気に入り] | [タイマー]", Phone.Rows(screens[6]));
                // An empty Run returns only the first screen of a new session, which must start in
                // the stored language.
                Assert.Contains("tabs: <ラーメン> 検索 お気に入り", phone.Run()[0]);
            }
        }

        [Fact]
        public void Reset_favourites_is_confirmed_and_empties_every_list_and_the_storage()
        {
            using (var phone = new Phone())
            {
                // The first Reset, with no favourites, gives only a notice; then Cup Noodles is
                // starred from home, a cup search is left open, and the second Reset asks first
                // and clears it.
                var screens = phone.Run("tab Favorites", "tap Settings", "tap Reset", "tap Confirm", "tap Close", "tab Ramen",
                    "tap ☆ Favorite @ Cup Noodles", "tab Search", "type cup", "search", "tab Favorites", "tap Settings", "tap Reset", "tap Confirm", "tap Close",
                    "tab Search", "tab Ramen");
                Assert.Contains("There are no favourites to reset.", screens[3]);
                Assert.Contains("popup:\nNotice\nDelete all your favourites?\n[Cancel]\n[Confirm]", screens[13]);
                Assert.Contains("No favourite ramen yet.", screens[15]);
                // Screens 16 and 17 show the star cleared both in the search results left open and
                // in the home list.
                Assert.Contains("Cup Noodles | Nissin Foods | [☆ Favorite] | [Timer]", Phone.Rows(screens[16]));
                Assert.Contains("Cup Noodles | Nissin Foods | [☆ Favorite] | [Timer]", Phone.Rows(screens[17]));
                Assert.Contains("No favourite ramen yet.", phone.Run("tab Favorites")[1]);
            }
        }

        [Fact]
        public void Share_from_home_and_settings_sends_the_store_address()
        {
            using (var phone = new Phone())
            {
                var screens = phone.Run("tap Share app", "tab Favorites", "tap Settings", "tap Share");
                const string share = "share: FenroTro, the ramen timer https://play.google.com/store/apps/details?id=com.fenrotro.app";
                // Share app on home and Share in settings send the same text.
                Assert.Contains(share, screens[1]);
                Assert.Contains(share, screens[4]);
            }
        }

        [Fact]
        public void Back_on_the_root_page_warns_first_and_a_second_press_closes_the_app()
        {
            using (var phone = new Phone())
            {
                var screens = phone.Run("back", "back");
                // The exit warning stays in Japanese under en_US, and the press right after it
                // closes the app.
                Assert.Contains("toast: 終了してよろしいですか?", screens[1]);
                Assert.Equal("(app closed)", screens[2].Trim());
            }
        }

        [Fact]
        public void A_second_back_press_after_two_seconds_warns_again()
        {
            using (var phone = new Phone())
            {
                // After 2.5 seconds the first press no longer counts, so the next back warns again
                // and only the press after it closes the app.
                var screens = phone.Run("back", "wait 2.5", "back", "back");
                Assert.Contains("toast: 終了してよろしいですか?", screens[3]);
                Assert.Equal("(app closed)", screens[4].Trim());
            }
        }
    }
}
