using System.IO;
using Xunit;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;

namespace BTT.Tests
{
    [Collection("Static state")]
    public class BTT_WordTests
    {
        [Fact]
        public void W1_Word_ReadDocAndCRDir_counts_characters_with_and_without_spaces()
        {
            string dir = Temp.NewDir();
            File.WriteAllLines(dir + "doc.txt", new[] { "Ab cd. Ef", "gh ij" });

            DB_Doc d = new BTT_Word.BTT_word().Word_ReadDocAndCRDir(dir + "doc.txt", dir, false);

            Assert.Equal(14, d.DCharWSpaceCC);
            Assert.Equal(11, d.DCharNoSpaceCC);
        }
    }
}
