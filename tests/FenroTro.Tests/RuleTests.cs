/*
 * Unit tests that call two helpers directly, without the host: the embedded resource path builder
 * and the list paging checker. The assembly attribute turns off parallel runs for every test class
 * in this assembly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenroTro.AppContents.Common;
using FenroTro.AppLogic.Common;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenroTro.Tests
{
    public class RuleTests
    {
        [Theory]
        [InlineData("cdb.cdb_list", false, "cdb.src.cdb_list.xml")]
        [InlineData("cdb.ramen", false, "cdb.src.ramen.xml")]
        [InlineData("cdb.ramen", true, "cdb.ramen.cml")]
        public void Embedded_file_path_has_plain_src_and_encrypted_forms(string name, bool is_encrypt, string expected)
        {
            // The plain form puts src before the last dot-separated part and adds .xml; the
            // encrypted form only adds .cml, so cdb.ramen gives cdb.src.ramen.xml or
            // cdb.ramen.cml.
            Assert.Equal(expected, ResFilePath.GetEmbeddedEncryptFilePath(name, is_encrypt));
        }
    

        [Theory]
        [InlineData(16, false)]
        [InlineData(17, true)]
        [InlineData(19, true)]
        public void The_next_page_is_due_when_three_rows_or_fewer_remain_below_the_row_shown(int index, bool is_bottom)
        {
            // With 20 rows, indexes 17 and 19 count as the bottom and 16 does not, so the check
            // fires once the shown index reaches the count minus three.
            var rows = new ObservableCollection<int>(Enumerable.Range(0, 20));
            var checker = new PagingDataChecker(ScrollUIType.LIST_VIEW);
            Assert.Equal(is_bottom, checker.CheckBottomInListView(rows, new ItemVisibilityEventArgs(rows[index], index)));
        }

        [Fact]
        public void Pages_load_once_each_in_order_until_a_page_adds_nothing()
        {
            var loaded = new List<int>();
            var checker = new PagingDataChecker(ScrollUIType.LIST_VIEW);
            checker.Init();
            // Page 2 is refused before page 1 is loaded, and again before CheckAndSetPagingData
            // confirms page 1; the call for page 2 passes the same 10 as the one for page 1, after
            // which page 3 is refused, so the callback saw only 1 and 2.
            Assert.False(checker.TryLoadLocalData(0, loaded.Add, 2));
            Assert.True(checker.TryLoadLocalData(0, loaded.Add, 1));
            Assert.False(checker.TryLoadLocalData(0, loaded.Add, 2));
            checker.CheckAndSetPagingData(true, 1, 10);
            Assert.True(checker.TryLoadLocalData(10, loaded.Add, 2));
            checker.CheckAndSetPagingData(true, 2, 10);
            Assert.False(checker.TryLoadLocalData(10, loaded.Add, 3));
            Assert.Equal(new[] { 1, 2 }, loaded);
        }
    }
}
