using FenroTro.AppLogic.Common;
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
            Assert.Equal(expected, ResFilePath.GetEmbeddedEncryptFilePath(name, is_encrypt));
        }
    }
}
