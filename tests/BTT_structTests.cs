using System.Collections.Generic;
using Xunit;
using DB_DICSENT = BTT_struct.BTT_struct.DB_DICSENT;

namespace BTT.Tests
{
    public class BTT_structTests
    {
        [Fact]
        public void S5_DB_DICSENT_Update_finds_the_range_by_the_given_type()
        {
            DB_DICSENT D = new DB_DICSENT();
            List<DB_DICSENT> list = new List<DB_DICSENT>();
            D.Add(3, 0, 9, "a", "", list);
            D.Add(3, 10, 19, "b", "", list);

            D.Update(3, 10, 10, 19, "x", "", list, false);

            Assert.Equal("a", D.Find(3, 5, list).Values);
            Assert.Equal("x", D.Find(3, 15, list).Values);
        }
    }
}
