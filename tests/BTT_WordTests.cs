/*
 * Tests BTT_word against the Word document types. It covers import into numbered folders, document
 * statistics, closing with and without saving, placing translated sentences into paragraphs, and
 * whole-word replacement. It also covers the update queue that UpdateAndRelease fills, which a
 * background worker or CreateFinDoc works off and which is saved to Queue.btt beside the document.
 * Queue entries are six fields joined by #btt#, built here by Entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Word = Microsoft.Office.Interop.Word;
using BTT_word = BTT_Word.BTT_word;
using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using Trans_Para = BTT_struct.BTT_struct.Trans_Para;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;

namespace BTT.Tests
{
    [Collection("Static state")]
    public class BTT_WordTests
    {
        BTT_word W = new BTT_word();

        public BTT_WordTests()
        {
            // These collections are static and outlive each BTT_word instance; without clearing
            // them, entries from an earlier test would be released or applied here.
            BTT_word.SL_DocQueue.Clear();
            BTT_word.TDocQueue.Clear();
            BTT_word.TBackToMain.Clear();
            BTT_word.TUpdated.Clear();
        }

        static string NewDoc(params string[] lines)
        {
            string file = Temp.NewDir() + "doc.txt";
            File.WriteAllLines(file, lines);
            return file;
        }

        static string[] Lines(string file)
        {
            return File.ReadAllLines(file);
        }

        // para, source, key, org, new, startchrpos
        static string Entry(int para, string source, string org, string neu)
        {
            // The key is 0 and the start position is 5, which is why Doc_Update answers "5#btt#"
            // followed by the new text.
            return para + "#btt#" + source + "#btt#0#btt#" + org + "#btt#" + neu + "#btt#5";
        }

        [Fact]
        public void Word_ReadDocAndCRDir_imports_into_numbered_folder()
        {
            string file = NewDoc("Hello world. Second one.", "", "Third line here");
            string dir = Path.GetDirectoryName(file) + "/";

            DB_Doc d = W.Word_ReadDocAndCRDir(file, dir, false);

            Assert.Equal(dir + "0\\", d.DDir);
            Assert.Equal(d.DDir + "doc.txt", d.DDirFileN);
            Assert.Equal(new[] { 3, 3, 7 }, new[] { d.DParaCC, d.DLineCC, d.DwordCC });
            BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();
            List<Trans_Para> P = new Trans_Para().DeSerialize(IO.DeSer_Str_FromFile(d.DDir + "Paraghraph_org.btt"), "#btt_db#");
            // The Word import numbers paragraphs from 1, unlike the text import, and the empty
            // paragraph yields no sentence.
            Assert.Equal(new[] { 1, 2, 3 }, P.ConvertAll(p => p.Para_Nr));
            List<Trans_Doc> S = new Trans_Doc().DeSerialize(IO.DeSer_Str_FromFile(d.DDir + "T_Sent_org.btt"), "#btt_db#");
            Assert.Equal(new[] { "Hello world", "Second one", "Third line here" }, S.ConvertAll(s => s.Sent_org));
            Assert.Equal(new[] { 1, 1, 3 }, S.ConvertAll(s => s.Para_Nr));
        }

        [Fact]
        public void Word_ReadDocAndCRDir_counts_characters_with_and_without_spaces()
        {
            string dir = Temp.NewDir();
            File.WriteAllLines(dir + "doc.txt", new[] { "Ab cd. Ef", "gh ij" });

            DB_Doc d = W.Word_ReadDocAndCRDir(dir + "doc.txt", dir, false);

            // Paragraph marks are not counted: 9+5=14 characters with spaces, and 14 minus the 3
            // spaces gives 11 without.
            Assert.Equal(14, d.DCharWSpaceCC);
            Assert.Equal(11, d.DCharNoSpaceCC);
        }

        [Fact]
        public void Doc_Open_statistics_and_Word_Close()
        {
            string file = NewDoc("Ab cd.", "ef");
            Word._Application oWord = new Word.ApplicationClass();
            Word.Document oDoc = W.Doc_Open(oWord, file, false, false);
            // For "Ab cd." and "ef" this gives 3 words, 2 paragraphs, 2 lines, 6+2=8 characters
            // with spaces and 5+2=7 without. The end of range is 10 because both paragraph marks
            // count there.
            Assert.Equal(new[] { 3, 2, 2, 8, 7, 10 },
                new[] { W.Doc_WordCount(oDoc), W.Doc_ParaCount(oDoc), W.Doc_Lines(oDoc), W.Doc_CharSpaces(oDoc), W.Doc_CharNoSpaces(oDoc), W.Doc_EndofRange(oDoc) });
            // The replacement keeps the \r mark, so the document still has two paragraphs.
            oDoc.Paragraphs.Item(2).Range.Text = "gh\r";
            // Closing with false drops the edit; reopening and closing with true writes it.
            W.Word_Close(oWord, false);
            Assert.Equal("ef", Lines(file)[1]);

            oDoc = W.Doc_Open(oWord, file, false, false);
            oDoc.Paragraphs.Item(2).Range.Text = "gh\r";
            W.Word_Close(oWord, true);
            Assert.Equal(new[] { "Ab cd.", "gh" }, Lines(file));
        }

        [Fact]
        public void Doc_Update_puts_the_translated_sentence_into_its_paragraph()
        {
            string file = NewDoc("Hello world. Second one.", "Other.");
            Word.Document oDoc = W.Doc_Open(new Word.ApplicationClass(), file, false, false);

            // With the last argument true, the file is already changed when the call returns.
            Assert.Equal("5#btt#Hallo Welt", W.Doc_Update(oDoc, Entry(1, "Hello world", "Hello world", "Hallo Welt"), true));

            Assert.Equal(new[] { "Hallo Welt. Second one.", "Other." }, Lines(file));
        }

        [Fact]
        public void Doc_Update_falls_back_to_the_source_then_the_following_paragraphs()
        {
            string file = NewDoc("Hello world.", "Other para.", "Far away text.", "hello world.");
            Word.Document oDoc = W.Doc_Open(new Word.ApplicationClass(), file, false, false);

            // "Not there" is absent from paragraph 2, so the source text is replaced instead.
            W.Doc_Update(oDoc, Entry(2, "Other para", "Not there", "Anderer"), true);
            Assert.Equal("Anderer.", Lines(file)[1]);
            // Paragraph 1 lacks the text, so the search moves on to later paragraphs and finds it
            // in the third.
            Assert.Equal("5#btt#Weit", W.Doc_Update(oDoc, Entry(1, "Far away text", "Far away text", "Weit"), true));
            Assert.Equal("Weit.", Lines(file)[2]);
            // the case differs, so the plain replace leaves it to Doc_Replace
            Assert.Equal("", W.Doc_Update(oDoc, Entry(4, "x", "Hello world", "Hallo"), true));
            Assert.Equal(new[] { "Hello world.", "Anderer.", "Weit.", "Hallo." }, Lines(file));

            // An entry without the start-position field, and one with key 40000, both return an
            // empty string and leave the first paragraph as it was.
            Assert.Equal("", W.Doc_Update(oDoc, "1#btt#Hello world#btt#0#btt#Hello world#btt#Neu", true));
            Assert.Equal("", W.Doc_Update(oDoc, "1#btt#Hello world#btt#40000#btt#Hello world#btt#Neu#btt#0", true));
            Assert.Equal("Hello world.", Lines(file)[0]);
        }

        [Fact]
        public void Doc_Replace_and_Word_FindReplace_replace_whole_words()
        {
            string file = NewDoc("cat category cat.", "Cat.");
            Word._Application oWord = new Word.ApplicationClass();
            Word.Document oDoc = W.Doc_Open(oWord, file, false, false);
            object all = System.Type.Missing;
            Word.Range range = oDoc.Range(ref all, ref all);

            // Word_FindReplace returns 1 when it replaced and 0 when the text is absent. Matches
            // are whole words regardless of case, so "category" stays and "Cat." becomes "dog.".
            Assert.Equal(1, W.Word_FindReplace(oWord, range, "cat", "dog"));
            Assert.Equal(0, W.Word_FindReplace(oWord, range, "mouse", "dog"));
            Assert.False(W.Doc_Replace(range, oDoc, "mouse", "x"));
            Assert.True(W.Doc_Replace(range, oDoc, "dog", "fox"));
            // Save writes the document text back to the file as lines, so it can be checked.
            oDoc.Save();
            Assert.Equal(new[] { "fox category fox.", "fox." }, Lines(file));
        }

        [Fact]
        public void UpdateAndRelease_queues_in_order_and_overwrites_a_queued_key()
        {
            W.UpdateAndRelease(4, "a", "k2");
            W.UpdateAndRelease(4, "b", "k1");
            // Queueing key k2 again replaces its text. a2 comes out first and b second, and an
            // empty string follows when nothing is left.
            W.UpdateAndRelease(4, "a2", "k2");
            Assert.Equal("a2", W.UpdateAndRelease(5, "", ""));
            Assert.Equal("b", W.UpdateAndRelease(5, "", ""));
            Assert.Equal("", W.UpdateAndRelease(5, "", ""));

            // Modes 6 and 7 queue and release without a key, first in first out.
            W.UpdateAndRelease(6, "x", "");
            W.UpdateAndRelease(6, "y", "");
            Assert.Equal("x", W.UpdateAndRelease(7, "", ""));
            Assert.Equal("y", W.UpdateAndRelease(7, "", ""));
            Assert.Equal("", W.UpdateAndRelease(7, "", ""));
        }

        static bool WaitFor(System.Func<bool> done)
        {
            // Polls up to 200 times at 50 ms, about 10 seconds, and then reports the final state.
            for (int i = 0; i < 200 && !done(); i++) { Thread.Sleep(50); }
            return done();
        }

        [Fact]
        public void background_worker_applies_queued_updates_until_stopped()
        {
            string file = NewDoc("Hello world.");
            // Mode 2 with a file starts the background worker on it. Updates then queued with mode
            // 4 are applied, and their results appear in TUpdated.
            W.UpdateAndRelease(2, file, "");
            W.UpdateAndRelease(4, Entry(1, "Hello world", "Hello world", "Hallo Welt"), "0");

            Assert.True(WaitFor(() => BTT_word.TUpdated.Count > 0));
            Assert.Equal("5#btt#Hallo Welt", BTT_word.TUpdated[0]);
            // Mode 3 stops the worker, which leaves the document saved and Queue.btt written
            // beside it.
            W.UpdateAndRelease(3, file, "");
            Assert.True(WaitFor(() => !BTT_word.WordISRun));
            Assert.Equal(new[] { "Hallo Welt." }, Lines(file));
            Assert.True(File.Exists(Path.GetDirectoryName(file) + "/Queue.btt"));
        }

        [Fact]
        public void CreateFinDoc_applies_the_saved_queue()
        {
            string file = NewDoc("Hello world.", "Bye.");
            // With nothing queued, CreateFinDoc returns the file name and leaves the text
            // unchanged.
            Assert.Equal(file, W.CreateFinDoc(file));
            Assert.Equal(new[] { "Hello world.", "Bye." }, Lines(file));

            W.UpdateAndRelease(4, Entry(1, "Hello world", "Hello world", "Hallo Welt"), "0");
            W.UpdateAndRelease(4, Entry(2, "Bye", "Bye", "Tschüss"), "1");
            W.UpdateAndRelease(3, file, "");
            // Mode 3 empties the in-memory queue, so the updates CreateFinDoc applies come from
            // the saved queue.
            Assert.Empty(BTT_word.TDocQueue);

            Assert.Equal(file, W.CreateFinDoc(file));

            Assert.Equal(new[] { "Hallo Welt.", "Tschüss." }, Lines(file));
            // Results are listed in the order the keys were queued.
            Assert.Equal(new[] { "5#btt#Hallo Welt", "5#btt#Tschüss" }, BTT_word.TUpdated);
        }

        [Fact]
        public void CreateFinDoc_passes_an_index_key_without_entry()
        {
            string file = NewDoc("Hello world.");
            BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();
            // The index names "gone", which has no entry, before "0", which has one.
            SortedList Q = new SortedList { { "index", IO.SerObjToStr(new List<string> { "gone", "0" }) }, { "0", Entry(1, "Hello world", "Hello world", "Hallo Welt") } };
            IO.Ser_To_File(Q, Path.GetDirectoryName(file) + "/Queue.btt");

            // The 10-second wait fails the test if a key without an entry makes CreateFinDoc hang.
            Assert.True(Task.Run(() => W.CreateFinDoc(file)).Wait(10000));

            Assert.Equal(new[] { "Hallo Welt." }, Lines(file));
        }

        [Fact]
        public void a_document_Word_cannot_open_fails_the_import_and_keeps_its_queue()
        {
            string file = NewDoc("Hello world.");
            // A document that cannot be opened throws IOException out of WordDoc_ReadIn.
            Assert.Throws<IOException>(() => W.WordDoc_ReadIn(file + "none", false, "#btt#", ""));

            W.UpdateAndRelease(4, Entry(1, "Hello world", "Hello world", "Hallo Welt"), "0");
            W.UpdateAndRelease(3, file, "");
            // While the document is away, CreateFinDoc cannot apply the queue. The queue stays
            // saved, so the second call after moving the file back still applies it.
            File.Move(file, file + "away");
            W.CreateFinDoc(file);
            File.Move(file + "away", file);
            W.CreateFinDoc(file);

            Assert.Equal(new[] { "Hallo Welt." }, Lines(file));
        }

        [Fact]
        public void PreviewDocument_and_Feedback()
        {
            string file = NewDoc("Hello.");
            W.PreviewDocument(file);
            // PreviewDocument writes doc_preview.doc beside the document, with the same lines.
            Assert.Equal(new[] { "Hello." }, Lines(Path.GetDirectoryName(file) + "/doc_preview.doc"));

            W.Feedback(0, 9, 4);
            Assert.Equal("9#btt#4", W.Feedback(1, 0, 0));
            Assert.Equal("", W.Feedback(2, 0, 0));
            BTT_word.TFeedback.Add("msg");
            // Feedback_get returns the collected messages and empties TFeedback, so a second call
            // gets none.
            Assert.Equal(new[] { "msg" }, W.Feedback_get());
            Assert.Empty(W.Feedback_get());
        }
    }
}
