using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;

namespace BTT.Tests
{
    public class BTT_TxtTests
    {
        [Fact]
        public void T1_ReadInTxtDoc_imports_into_numbered_folder()
        {
            string dir = Temp.NewDir();
            string doc = dir + "doc.txt";
            File.WriteAllLines(doc, new[] { "Hello world. Second one.", "Third line here" });

            DB_Doc d = new BTT_Txt.BTT_TXT().ReadInTxtDoc(doc, dir);

            Assert.True(File.Exists(d.DDir + "doc.txt"));
            Assert.Equal(2, d.DParaCC);
            string ser = new BTT_IO.BTT_IO().DeSer_Str_FromFile(d.DDir + "T_Sent_org.btt");
            List<Trans_Doc> sent = new Trans_Doc().DeSerialize(ser, "#btt_db#");
            Assert.Equal(new[] { "Hello world", "Second one", "Third line here" }, sent.ConvertAll(s => s.Sent_org));
            Assert.Equal(new[] { 0, 0, 1 }, sent.ConvertAll(s => s.Para_Nr));
        }
    }
}
