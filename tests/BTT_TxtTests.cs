/*
 * Tests the plain-text importer. ReadInTxtDoc copies a document into the next numbered folder and
 * saves serialized paragraph and sentence lists there. Paraghraph_ToSentMain splits paragraphs
 * into sentences, and preview writes a copy with translated sentences put in their place.
 * Sentences reads back the list the importer saved, which the preview test edits and passes in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using Trans_Para = BTT_struct.BTT_struct.Trans_Para;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;

namespace BTT.Tests
{
    [Collection("Static state")]
    public class BTT_TxtTests
    {
        BTT_Txt.BTT_TXT Txt = new BTT_Txt.BTT_TXT();

        static List<Trans_Doc> Sentences(string DDir)
        {
            // T_Sent_org.btt holds one serialized string, which DeSerialize splits into Trans_Doc
            // records at the #btt_db# separator.
            string ser = new BTT_IO.BTT_IO().DeSer_Str_FromFile(DDir + "T_Sent_org.btt");
            return new Trans_Doc().DeSerialize(ser, "#btt_db#");
        }

        [Fact]
        public void ReadInTxtDoc_imports_into_numbered_folder()
        {
            string dir = Temp.NewDir();
            string doc = dir + "doc.txt";
            File.WriteAllLines(doc, new[] { "Hello world. Second one.", "Third line here" });

            DB_Doc d = Txt.ReadInTxtDoc(doc, dir);

            // The first import into an empty folder lands in subfolder 0, named with a trailing
            // backslash.
            Assert.Equal(dir + "0\\", d.DDir);
            Assert.True(File.Exists(d.DDir + "doc.txt"));
            // The document has two paragraphs, two lines and 4+3=7 words.
            Assert.Equal(new[] { 2, 2, 7 }, new[] { d.DParaCC, d.DLineCC, d.DwordCC });
            string ser = new BTT_IO.BTT_IO().DeSer_Str_FromFile(d.DDir + "Paraghraph_org.btt");
            Assert.Equal("Third line here", new Trans_Para().DeSerialize(ser, "#btt_db#")[1].Para_org);
            List<Trans_Doc> sent = Sentences(d.DDir);
            // Sentences lose their closing punctuation. Para_Nr counts paragraphs from 0, and
            // Para_pos counts sentences within a paragraph from 0.
            Assert.Equal(new[] { "Hello world", "Second one", "Third line here" }, sent.ConvertAll(s => s.Sent_org));
            Assert.Equal(new[] { 0, 0, 1 }, sent.ConvertAll(s => s.Para_Nr));
            Assert.Equal(new[] { 0, 1, 0 }, sent.ConvertAll(s => s.Para_pos));
        }

        [Fact]
        public void second_import_goes_to_the_next_folder_and_a_missing_document_gives_defaults()
        {
            string dir = Temp.NewDir();
            File.WriteAllLines(dir + "doc.txt", new[] { "One." });
            Txt.ReadInTxtDoc(dir + "doc.txt", dir);
            DB_Doc second = Txt.ReadInTxtDoc(dir + "doc.txt", dir);
            Assert.Equal(dir + "1\\", second.DDir);
            Assert.Equal(new[] { "One" }, Sentences(second.DDir).ConvertAll(s => s.Sent_org));

            DB_Doc none = Txt.ReadInTxtDoc(dir + "none.txt", dir);
            // A missing document gives an unfilled DB_Doc with a null folder and zero counts.
            Assert.Null(none.DDir);
            Assert.Equal(0, none.DParaCC);
        }

        [Fact]
        public void Paraghraph_ToSentMain_splits_sentences_and_keeps_hyperlinks_whole()
        {
            List<Trans_Para> P = new List<Trans_Para> { new Trans_Para(4, "Go! Now?\tTab", "Go! Now?\tTab"), new Trans_Para(5, "link#btt#http://x", "Hyperlink") };

            List<Trans_Doc> S = Txt.Paraghraph_ToSentMain(P);

            // '!', '?' and the tab each end a sentence, and the text after the tab keeps a
            // trailing space. The paragraph marked Hyperlink stays one sentence, with the part
            // after #btt# in Sent_LastUpd.
            Assert.Equal(new[] { "Go", "Now", "Tab ", "link" }, S.ConvertAll(s => s.Sent_org));
            Assert.Equal("http://x", S[3].Sent_LastUpd);
            Assert.Equal(new[] { 4, 4, 4, 5 }, S.ConvertAll(s => s.Para_Nr));
        }

        [Fact]
        public void preview_writes_the_translated_copy()
        {
            string dir = Temp.NewDir();
            File.WriteAllLines(dir + "doc.txt", new[] { "Hello there. Bye.", "Hello there." });
            DB_Doc d = Txt.ReadInTxtDoc(dir + "doc.txt", dir);
            List<Trans_Doc> S = Sentences(d.DDir);
            // Index 2 is the second paragraph's "Hello there". Only that occurrence changes,
            // though the same words start paragraph 0.
            S[2].Sent_LastUpd = "Hallo";

            string created = Txt.preview(d.DDirFileN, S, 1);

            // Type 1 writes <name>_BTTCreated.txt and type 0 writes <name>_preview.txt, both
            // beside the imported copy, which stays as it was. The closing period survives the
            // substitution.
            Assert.Equal(d.DDir + "doc_BTTCreated.txt", created);
            Assert.Equal(new[] { "Hello there. Bye.", "Hallo." }, File.ReadAllLines(created));
            Assert.Equal(new[] { "Hello there. Bye.", "Hello there." }, File.ReadAllLines(d.DDirFileN));
            Assert.Equal(d.DDir + "doc_preview.txt", Txt.preview(d.DDirFileN, S, 0));
            Assert.Equal("Hallo.", File.ReadAllLines(d.DDir + "doc_preview.txt")[1]);
        }

        [Fact]
        public void Feedback_stores_and_reads_progress()
        {
            Txt.Feedback(0, 100, 40);
            Assert.Equal("100#btt#40", Txt.Feedback(1, 0, 0));
            // Mode 0 stores the two numbers, mode 1 returns them joined by #btt#, and mode 2
            // returns an empty string.
            Assert.Equal("", Txt.Feedback(2, 0, 0));
        }
    }
}
