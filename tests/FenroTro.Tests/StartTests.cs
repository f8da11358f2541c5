/*
 * Checks the first screen of a new session: the status bar colour and the three tabs with Ramen
 * selected.
 */
using Xunit;

namespace FenroTro.Tests
{
    public class StartTests
    {
        [Fact]
        public void App_starts_on_the_main_view_with_three_tabs_and_the_primary_status_bar()
        {
            using (var phone = new Phone())
            {
                string screen = phone.Run()[0];
                Assert.Contains("status bar: #F57C00", screen);
                Assert.Contains("tabs: <Ramen> Search Favorites", screen);
            }
        }
    }
}
