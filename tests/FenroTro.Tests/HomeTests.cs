/*
 * Checks the home list: the first page and its row order, the pages loaded as the list is
 * scrolled, and the detail popup opened from a row's image.
 */
using System.Linq;
using Xunit;

namespace FenroTro.Tests
{
    public class HomeTests
    {
        [Fact]
        public void Home_lists_ten_ramen_a_page_in_view_order_and_loads_the_next_page_at_the_bottom()
        {
            using (var phone = new Phone())
            {
                var screens = phone.Run("scroll", "scroll", "scroll", "scroll");
                var first = Phone.Rows(screens[0]);
                Assert.Equal(10, first.Count);
                Assert.Equal("NEW | Cup Noodles Seafood | Nissin Foods | [☆ Favorite] | [Timer]", first[0]);
                Assert.Equal("NEW | Maruchan Regular Noodles Cup Miso | Toyo Suisan | [☆ Favorite] | [Timer]", first[1]);
                Assert.Equal("Cup Noodles | Nissin Foods | [☆ Favorite] | [Timer]", first[2]);
                Assert.Equal("Sapporo Ichiban Miso Ramen | Sanyo Foods | [☆ Favorite] | [Timer]", first[3]);
                Assert.Contains("image: image.icon_ramen.com_1.s_1.icon_106.png", screens[0]);
                // Each scroll asks for the next page: 10 rows grow to 20, 30 and then 32, so the
                // last page holds two rows and the fourth scroll adds none.
                Assert.Equal(new[] { 20, 30, 32, 32 }, screens.Skip(1).Select(screen => Phone.Rows(screen).Count));
                // Later pages are only appended below, so the first ten rows keep their place
                // after every load.
                Assert.Equal(first, Phone.Rows(screens[4]).Take(10));
            }
        }

        [Fact]
        public void Ramen_detail_popup_shows_name_maker_calorie_and_weight_and_closes()
        {
            using (var phone = new Phone())
            {
                var screens = phone.Run("tap image @ Nissin Donbei", "tap Confirm");
                Assert.Contains("popup:\nNissin Donbei Kitsune Udon\nimage: image.icon_ramen.com_1.s_2.icon_102.png\nMaker: Nissin Foods\nCalories: 432 kcal\nWeight: 96 g\n[Confirm]", screens[1]);
                // Confirm closes the popup and leaves the list page.
                Assert.DoesNotContain("popup:", screens[2]);
            }
        }
    }
}
