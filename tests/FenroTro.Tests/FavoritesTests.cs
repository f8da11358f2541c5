/*
 * Drives the app through Phone to check favourites: starring from the home list, the Favorites
 * tab's order and contents, unstarring there, the limit of 30, and that stars are kept by a new
 * session on the same data folder. Screen i is the screen after input i, so each assertion checks
 * one step of the input list.
 */
using System.Linq;
using Xunit;

namespace FenroTro.Tests
{
    public class FavoritesTests
    {
        [Fact]
        public void Stars_are_kept_newest_first_shown_in_every_list_and_kept_after_a_restart()
        {
            using (var phone = new Phone())
            {
                // Screen 1 is the empty Favorites tab, 3 the home list after starring Cup Noodles
                // Seafood, 5 the Favorites tab with the later star (Sapporo) on top and no NEW
                // tag, 6 after unstarring there, and 7 the home list with that star cleared.
                var screens = phone.Run("tab Favorites", "tab Ramen", "tap ☆ Favorite @ Cup Noodles Seafood",
                    "tap ☆ Favorite @ Sapporo Ichiban Miso", "tab Favorites", "tap ★ Favorite @ Cup Noodles Seafood", "tab Ramen");
                Assert.Contains("No favourite ramen yet.", screens[1]);
                Assert.Contains("NEW | Cup Noodles Seafood | Nissin Foods | [★ Favorite] | [Timer]", Phone.Rows(screens[3]));
                Assert.Equal(new[] { "Sapporo Ichiban Miso Ramen | Sanyo Foods | [★ Favorite] | [Timer]", "Cup Noodles Seafood | Nissin Foods | [★ Favorite] | [Timer]" }, Phone.Rows(screens[5]));
                Assert.Equal(new[] { "Sapporo Ichiban Miso Ramen | Sanyo Foods | [★ Favorite] | [Timer]" }, Phone.Rows(screens[6]));
                Assert.Contains("NEW | Cup Noodles Seafood | Nissin Foods | [☆ Favorite] | [Timer]", Phone.Rows(screens[7]));

                // A second Run is a new process on the same data folder, so the one remaining star
                // must come from storage.
                var restarted = phone.Run("tab Favorites")[1];
                Assert.Equal(new[] { "Sapporo Ichiban Miso Ramen | Sanyo Foods | [★ Favorite] | [Timer]" }, Phone.Rows(restarted));
            }
        }

        [Fact]
        public void The_thirty_first_favourite_is_refused_with_the_limit_message_until_one_is_released()
        {
            using (var phone = new Phone())
            {
                // A separate session scrolls three times so that the list holds at least the 31
                // names the next session stars.
                var names = Phone.Names(phone.Run("scroll", "scroll", "scroll")[3]);
                var inputs = new[] { "scroll", "scroll", "scroll" }.ToList();
                inputs.AddRange(names.Take(30).Select(name => "tap ☆ Favorite @ " + name));
                inputs.AddRange(new[] { "tap ☆ Favorite @ " + names[30], "tap Confirm", "tap ★ Favorite @ " + names[0], "tap ☆ Favorite @ " + names[30] });
                var screens = phone.Run(inputs.ToArray());
                // From the end: the refused 31st star, then the screen after Confirm with that row
                // still unstarred, then unstarring names[0], then the 31st star accepted.
                int last = screens.Count - 1;
                Assert.Contains("You can keep up to 30 favourites.", screens[last - 3]);
                Assert.Contains($"{names[30]} | ", screens[last - 2]);
                Assert.Contains(Phone.Rows(screens[last - 2]), row => row.Contains(names[30]) && row.Contains("[☆ Favorite]"));
                Assert.Contains(Phone.Rows(screens[last]), row => row.Contains(names[30]) && row.Contains("[★ Favorite]"));
            }
        }
    }
}
