/*
 * Runs searches through the Search tab: typed text with suggestions, paging, and the notices for
 * no match or no word; the recent-word list across sessions; barcode scans through the camera
 * stub; and maker or kind words that filter rather than match names. Stars set on search results
 * are checked in the home list too.
 */
using System.Linq;
using Xunit;

namespace FenroTro.Tests
{
    public class SearchTests
    {
        [Fact]
        public void Text_search_suggests_names_lists_matches_ten_a_page_and_tells_when_nothing_or_no_word_is_given()
        {
            using (var phone = new Phone())
            {
                // Screens 2 and 3 hold suggestions, 4 the search started by a tapped suggestion, 6
                // and 7 the bag results before and after a scroll, 9 the no-match notice, 11 the
                // popup for a word of only spaces, 14 to 17 the udon results with a star and a
                // detail popup, and 18 the home list.
                var screens = phone.Run("tab Search", "type a", "type cup no", "tap Nissin Microwave Cup Noodles",
                    "type bag", "search", "scroll", "type zzz", "search", "type \"   \"", "search",
                    "tap Confirm", "type udon", "search", "tap ☆ Favorite @ Maruchan Red Kitsune Udon", "tap image @ Nissin Donbei Kitsune Udon",
                    "tap Confirm", "tab Ramen");
                Assert.Equal(7, Phone.Rows(screens[2]).Count);
                Assert.Equal(new[] { "Cup Noodles Seafood", "Cup Noodles", "Nissin Microwave Cup Noodles" }, Phone.Rows(screens[3]));
                Assert.Contains("search: Nissin Microwave Cup Noodles", screens[4]);
                Assert.Equal(new[] { "Nissin Microwave Cup Noodles | Nissin Foods | [☆ Favorite] | [Timer]" }, Phone.Rows(screens[4]));
                Assert.Equal(10, Phone.Rows(screens[6]).Count);
                Assert.Equal(12, Phone.Rows(screens[7]).Count);
                Assert.Contains("Nothing matches your search.", screens[9]);
                // The notice for a missing word stays in Japanese although this session runs under
                // en_US.
                Assert.Contains("popup:\nNotice\n入力されておりません。", screens[11]);
                Assert.Equal(new[] { "Nissin Donbei Kitsune Udon", "Maruchan Red Kitsune Udon" }, Phone.Names(screens[14]));
                Assert.Contains("Maruchan Red Kitsune Udon | Toyo Suisan | [★ Favorite] | [Timer]", Phone.Rows(screens[15]));
                Assert.Contains("popup:\nNissin Donbei Kitsune Udon", screens[16]);
                Assert.Contains("Maruchan Red Kitsune Udon | Toyo Suisan | [★ Favorite] | [Timer]", Phone.Rows(screens[18]));
            }
        }

        [Fact]
        public void Recent_words_keep_the_five_newest_across_restarts_search_again_and_can_all_be_deleted()
        {
            using (var phone = new Phone())
            {
                // Six searches, the last started by tapping Nissin RAOH with the box emptied, so
                // the oldest word, udon, must drop out of the five kept.
                var first = phone.Run("tab Search", "type udon", "search", "type ufo", "search", "type bag", "search",
                    "type cup", "search", "type soba", "search", "type \"\"", "tap Nissin RAOH");
                Assert.Equal(new[] { "Nissin RAOH Shoyu" }, Phone.Names(first[13]));
                var screens = phone.Run("tab Search", "tap bag", "type \"\"", "tap Delete all");
                // The new session lists the words newest first; searching bag again moves it to
                // the top without a second entry, and Delete all removes the whole section, also
                // for the next session.
                Assert.Contains("Recent searches\nDelete all\nNissin RAOH\nsoba\ncup\nbag\nufo\nPopular searches", screens[1]);
                Assert.Contains("search: bag", screens[2]);
                Assert.Contains("Recent searches\nDelete all\nbag\nNissin RAOH\nsoba\ncup\nufo\nPopular searches", screens[3]);
                Assert.DoesNotContain("Recent searches", screens[4]);
                Assert.DoesNotContain("Recent searches", phone.Run("tab Search")[1]);
            }
        }

        [Fact]
        public void Barcode_search_asks_for_the_camera_scans_and_shows_the_matching_ramen()
        {
            using (var phone = new Phone())
            {
                // After camera deny the Barcode button leads to the permission message; the second
                // session opens the camera without that input.
                Assert.Contains("The camera permission is needed to scan barcodes.", phone.Run("camera deny", "tab Search", "tap Barcode")[3]);
                var screens = phone.Run("tab Search", "tap Barcode", "tap Flash", "barcode 4901007001037",
                    "tap Barcode", "barcode 4909999999998", "tap Barcode", "tap Cancel");
                // Screen 2 is the scanner with its overlay texts, 3 the torch set by Flash, 4 the
                // search a known code starts with the product name as the word, 6 an unknown
                // code's notice, and 8 the Search tab again after Cancel.
                Assert.Contains("camera\nScan a ramen barcode\n[Flash]\nLine the barcode up in the frame\n[Cancel]", screens[2]);
                Assert.Contains("camera (torch on)", screens[3]);
                Assert.Contains("search: Nissin Yakisoba UFO", screens[4]);
                Assert.Equal(new[] { "Nissin Yakisoba UFO" }, Phone.Names(screens[4]));
                Assert.Contains("No ramen has this barcode.", screens[6]);
                Assert.Contains("tabs: Ramen <Search> Favorites", screens[8]);
            }
        }

        [Fact]
        public void Maker_and_kind_words_filter_by_maker_and_product_type_and_other_words_match_names()
        {
            using (var phone = new Phone())
            {
                var screens = phone.Run("tab Search", "type Nissin cup", "search", "type ace cook bag", "search",
                    "type マルちゃん", "search", "type Nissin", "search", "scroll");
                // Nissin as a maker and cup as a kind pick Nissin cup products whose names lack
                // Cup, such as Donbei; ace cook bag works the same way, and the maker's Japanese
                // name finds products named in Latin letters.
                Assert.Equal(new[] { "Cup Noodles Seafood", "Cup Noodles", "Nissin Donbei Kitsune Udon", "Nissin Yakisoba UFO", "Nissin Microwave Cup Noodles", "Nissin Curry Meshi Beef" }, Phone.Names(screens[3]));
                Assert.Equal(new[] { "Ace Cook Wantanmen" }, Phone.Names(screens[5]));
                Assert.Equal(new[] { "Maruchan Regular Noodles Cup Miso", "Maruchan Regular Noodles Shoyu", "Maruchan Red Kitsune Udon", "Maruchan Green Tanuki Soba", "Maruchan Maji-mori Shoyu Tonkotsu", "Maruchan Yakisoba Bento" }, Phone.Names(screens[7]));
                Assert.Equal(8, Phone.Names(screens[10]).Length);
            }
        }

        [Fact]
        public void A_barcode_matches_only_the_whole_code()
        {
            using (var phone = new Phone())
            {
                // The known code cut by its last digit finds nothing, so codes are not matched by
                // prefix.
                var screens = phone.Run("tab Search", "tap Barcode", "barcode 490100700103", "tap Barcode", "barcode 4905007005057");
                Assert.Contains("No ramen has this barcode.", screens[3]);
                Assert.Equal(new[] { "Ace Cook Wantanmen" }, Phone.Names(screens[5]));
            }
        }
    }
}
