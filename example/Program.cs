using System;
using System.Collections.Generic;
using System.IO;
using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;

namespace Example
{
    /// <summary>
    /// Runs the library's main flow on one plain text document: import, sentences, translated
    /// copy, then the same document through the Word stand-in and its update queue.
    /// </summary>
    public class Program
    {
        static string DBsep = "#btt_db#";
        static string Mainsep = "#btt#";

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: Example.exe <document.txt> <work-folder>/ [translation of the first sentence]");
                return 1;
            }
            // Mono maps the library's backslash paths only in absolute paths.
            string FILENAME = Path.GetFullPath(args[0]);
            string Dir = Path.GetFullPath(args[1]);
            BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();
            Trans_Doc Item = new Trans_Doc();

            // 1. import the text document into a new numbered folder
            BTT_Txt.BTT_TXT Txt = new BTT_Txt.BTT_TXT();
            DB_Doc Doc = Txt.ReadInTxtDoc(FILENAME, Dir);
            Console.WriteLine("folder: " + Doc.DDir);
            Console.WriteLine("paragraphs: " + Doc.DParaCC + " lines: " + Doc.DLineCC + " words: " + Doc.DwordCC);

            // 2. the sentences read back from T_Sent_org.btt
            List<Trans_Doc> DB = Item.DeSerialize(IO.DeSer_Str_FromFile(Doc.DDir + "T_Sent_org.btt"), DBsep);
            for (int i = 0; i < DB.Count; i++)
            {
                Console.WriteLine("paragraph " + DB[i].Para_Nr + " position " + DB[i].Para_pos + ": " + DB[i].Sent_org);
            }
            if (DB.Count == 0)
            {
                Console.WriteLine("no sentences");
                return 1;
            }

            // 3. translate the first sentence and write the translated copy
            string NewSent = args.Length > 2 ? args[2] : DB[0].Sent_org.ToUpper();
            DB[0].Sent_LastUpd = NewSent;
            string Created = Txt.preview(Doc.DDirFileN, DB, 1);
            Console.WriteLine("translated copy: " + Created);
            Console.Write(File.ReadAllText(Created));

            // 4. the same document through the Word stand-in and the update queue
            BTT_Word.BTT_word Word = new BTT_Word.BTT_word();
            DB_Doc WDoc = Word.Word_ReadDocAndCRDir(FILENAME, Dir, false);
            Console.WriteLine("Word folder: " + WDoc.DDir);
            Console.WriteLine("paragraphs: " + WDoc.DParaCC + " lines: " + WDoc.DLineCC + " words: " + WDoc.DwordCC
                + " characters with spaces: " + WDoc.DCharWSpaceCC + " without: " + WDoc.DCharNoSpaceCC);
            List<Trans_Doc> WDB = Item.DeSerialize(IO.DeSer_Str_FromFile(WDoc.DDir + "T_Sent_org.btt"), DBsep);
            // para, source, key, org, new, startchrpos
            Word.UpdateAndRelease(4, WDB[0].Para_Nr + Mainsep + WDB[0].Sent_org + Mainsep + WDB[0].KeyPos + Mainsep
                + WDB[0].Sent_org + Mainsep + NewSent + Mainsep + "0", WDB[0].KeyPos.ToString());
            Word.UpdateAndRelease(3, WDoc.DDirFileN, "");
            Word.CreateFinDoc(WDoc.DDirFileN);
            Console.WriteLine("updated Word copy: " + WDoc.DDirFileN);
            Console.Write(File.ReadAllText(WDoc.DDirFileN));
            return 0;
        }
    }
}
