/*
 * Drives Word through COM interop to turn a document into paragraph and sentence records, and
 * later to write replacement texts back into it. Word_ReadDocAndCRDir copies the file into a new
 * directory and reads the copy paragraph by paragraph, with the document statistics in a header
 * record. It splits the paragraphs into sentences with SepToList and serializes both lists to
 * files there. Replacement records, with fields joined by Mainsep, are queued through
 * UpdateAndRelease type 4; a BackgroundWorker started by type 2, or CreateFinDoc, pops them in
 * insertion order, applies each with Doc_Update and pushes the results onto TUpdated. Static lists
 * shared by every instance are guarded by three mutexes, each taken and released within one call,
 * because a Mutex must be released by the thread that acquired it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using BTT_IO;
using RenraRex;
using Trans_Para = BTT_struct.BTT_struct.Trans_Para;
using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace BTT_Word
{


public class BTT_word
{

    /// <summary>
    /// Passed by ref for every optional COM argument, so Word falls back to its own default for
    /// that parameter.
    /// </summary>
    object Unknown = System.Type.Missing;
    
    #region Lockings Feedback Backgrounwork
    /// <summary>
    /// Replaced by a fresh worker in StartBackWorker; UpdateAndRelease type 2 checks IsBusy on it
    /// and type 3 asks it to cancel.
    /// </summary>
    private static System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
    /// <summary>
    /// Guards TFeedback and the two progress counters; Lock_Feedback and Release_Feedback must be
    /// called in pairs on the same thread.
    /// </summary>
    private static System.Threading.Mutex mut_FeedBack = new System.Threading.Mutex();
    public static List<string> TFeedback = new List<string>();

    /// <summary>
    /// Progress of the paragraph read: Doc_GetALLParag sets the total to the paragraph count and
    /// the current value to the paragraph number being read.
    /// </summary>
    public static int FeedbackTotNr = 0;
    public static int FeedbackCurrNr = 0;

    public static void Lock_Feedback()
    {
        mut_FeedBack.WaitOne();
    }
    public static void Release_Feedback()
    {
        mut_FeedBack.ReleaseMutex();
    }

    /// <summary>
    /// Guards SL_DocQueue, TDocQueue and TBackToMain in UpdateAndRelease, SaveQueueDoc and
    /// LoadQueueDoc.
    /// </summary>
    private static System.Threading.Mutex mut_INDEX = new System.Threading.Mutex();
    /// <summary>
    /// Maps a position key to its queued update record; when saved it also holds an "index" entry
    /// with TDocQueue serialized.
    /// </summary>
    public static System.Collections.SortedList SL_DocQueue = new System.Collections.SortedList();
    /// <summary>
    /// Keys in the order they were first queued, which the SortedList cannot keep because it orders
    /// by key.
    /// </summary>
    public static List<string> TDocQueue = new List<string>();
    public static void Lock_Index_Para()
    {
        mut_INDEX.WaitOne();
    }
    public static void Release_Index_Para()
    {
        mut_INDEX.ReleaseMutex();
    }
    /// <summary>
    /// Guards TUpdated, which collects Doc_Update results of the form start position + Mainsep +
    /// new text.
    /// </summary>
    private static System.Threading.Mutex mut_I2 = new System.Threading.Mutex();
    public static List<string> TUpdated = new List<string>();
    public static void Lock_Index()
    {
        mut_I2.WaitOne();
    }
    public static void Release_Index()
    {
        mut_I2.ReleaseMutex();
    }
    #endregion

    #region Sep a string by Any char, produce List<string>
    /// <summary>
    /// Joins fields in feedback strings, the statistics header and update records; r3 splits on it
    /// and needs no escaping, since '#' is literal in a default Regex.
    /// </summary>
    private static string Mainsep = "#btt#";
    private static Regex r3 = new Regex(Mainsep);
    // type0= no trim, type1=trim
    // type2= trim tab
    // type3= positions in text 
    // type 4= no trim
    public List<string> SepToList(string text, string sep, Regex r, int type)
    {       // for para and lines save all whitechr including {\t\r\n}
        // only the soure text (not sep) is saved to list, the next piece starts after match.length
        if (type == 1) //norm text upper and lower case
            text = text.ToLower().Normalize();
        // Types 2 to 4 append a space so that final punctuation still matches a pattern that wants
        // trailing whitespace, and a separator at the very end still leaves a last piece. Type 1
        // lowercases and normalizes the text instead, and its pieces are trimmed.
        if (type == 2)
        {
            text = text + " ";
        }
        if (type == 3)
        {
            text = text + " ";
        }
        if (type == 4)
        {
            text = text + " ";
        }
        // Each piece is the text between the end of one match and the start of the next; type 3
        // records that start offset instead of the text.
        List<string> outlist = new List<string>();
        // start of Source text
        int lastIndex = 0;
        int res = 0; int tablen = 0;
        Match m = r.Match(text);
        while (m.Success)
        {
            res = m.Index;
            tablen = res - lastIndex;
            if (type == 0)
            { try { outlist.Add(text.Substring(lastIndex, tablen)); } catch { } }
            if (type == 1)
            { try { outlist.Add(text.Substring(lastIndex, tablen).Trim()); } catch { } }
            if (type == 2)
            { try { outlist.Add(text.Substring(lastIndex, tablen).Trim('\t')); } catch { } }
            if (type == 3)
            { outlist.Add(lastIndex.ToString()); }
            if (type == 4)
            { try { outlist.Add(text.Substring(lastIndex, tablen)); } catch { } }
            // The next piece starts after the whole match.
            lastIndex = res + m.Length;
            m = m.NextMatch();
        }
        // The tail after the last match is added only when a match was found; with no match at
        // all, the block below adds the whole text, or "0" for type 3.
        res = lastIndex;
        tablen = text.Length - res;
        if (outlist.Count > 0)
        {
            // Since tablen is length minus res, this reduces to res < length: a separator ending
            // the text adds no empty last piece. With type 0, "a#btt#b#btt#" gives ["a","b"] and
            // "a#btt##btt#b" gives ["a","","b"].
            if (res < text.Length && (res + tablen) <= text.Length)
            {
                if (type == 0)
                { try { outlist.Add(text.Substring(res, tablen)); } catch { } }
                if (type == 1)
                { try { outlist.Add(text.Substring(res, tablen).Trim()); } catch { } }
                if (type == 2)
                { outlist.Add(text.Substring(res, tablen).Trim('\t')); }
                if (type == 3)
                { outlist.Add(res.ToString()); }
                if (type == 4)
                { try { outlist.Add(text.Substring(res, tablen)); } catch { } }
            }
                
        }
        if (outlist.Count == 0)
        {
            if (type == 0)
            { outlist.Add(text); }
            if (type == 1)
            { outlist.Add(text.Trim()); }
            if (type == 2)
            { outlist.Add(text.Trim('\t', '\v')); }
            if (type == 3)
            { outlist.Add("0"); }
            if (type == 4)
            { outlist.Add(text); }
        }
        m = null;
        return outlist;
    }
    #endregion

    #region Files
    /// <summary>
    /// True only when the file existed and was deleted; a missing file also gives false.
    /// </summary>
    private bool File_Del(string FILE_NAME)
    {
        bool ok = File_Exists(FILE_NAME);
        if (ok)
        {
            try
            {
                System.IO.File.Delete(FILE_NAME);
            }
            catch
            {
                ok = false;
            }
        }
        return ok;
    }
    public bool File_Exists(string FILE_NAME)
    {
        bool ok = false;
        if (System.IO.File.Exists(FILE_NAME))
        {
            ok = true;
        }
        return ok;
    }

    /// <summary>
    /// Serializes SL with BinaryFormatter into a newly created file. A failed Serialize returns
    /// false and leaves a partly written file; errors from Delete or from opening the stream are
    /// not caught.
    /// </summary>
    private bool Ser_To_File(object SL, string FILE_NAME)
    {
        bool ok = true;
        if (System.IO.File.Exists(FILE_NAME))
        {
            System.IO.File.Delete(FILE_NAME);
        }
        FileStream fs = new FileStream(FILE_NAME, FileMode.Create);
        BinaryFormatter bFormt = new BinaryFormatter();
        try
        {
            bFormt.Serialize(fs, SL);
        }
        catch { ok = false; }
        finally { fs.Close(); }
        return ok;
    }

    /// <summary>
    /// Without append the old file is removed first; AppendText creates the file when it is
    /// missing, so both modes write line by line from T.
    /// </summary>
    private bool WriteToFile(string FILE_NAME, bool append, List<string> T)
    {
        bool ok = true;
        if (!append) // delete File if exists
        {
            File_Del(FILE_NAME);
        }
        //create Dir and save the file
        try
        {
            using (StreamWriter sww = File.AppendText(FILE_NAME))
            {
                for (int i = 0; i < T.Count; i++)
                {
                    sww.WriteLine(T[i]);
                }
            }
        }
        catch { ok = false; }
        return ok;
    }
    #endregion

    #region open close
    /// <summary>
    /// Returns null when the application settings or Documents.Open throw; failures while switching
    /// off proofing and revision display on an opened document are swallowed, and the document is
    /// still returned.
    /// </summary>
    public Word.Document Doc_Open
        (Word._Application oWord
       , string FILE_NAME, bool Visible, bool ReadOnly)
    {

        object FileName = FILE_NAME;
        object ReadOnly2 = ReadOnly;
        object AddtoRecentFiles2 = false;
        oWord.Visible = Visible;
        bool ok = true;
        try
        {
            // Suppresses dialogs, feature installs and language checks, so a hidden automated
            // instance does not stop on a prompt.
            oWord.DisplayAlerts
                = Word.WdAlertLevel.wdAlertsNone;
            oWord.FeatureInstall = Office.MsoFeatureInstall.msoFeatureInstallNone;
            oWord.CheckLanguage = false;
            oWord.PrintPreview = false;
            if (!Visible)
            {
                oWord.WindowState = Word.WdWindowState.wdWindowStateMinimize;
            }
            else
            {
                oWord.WindowState
                    = Word.WdWindowState.wdWindowStateNormal;
            }
        }
        catch { ok = false; }
        if (ok)
        {
            try
            {
                oWord.Visible = Visible;
                // Only FileName, ReadOnly and AddToRecentFiles are set; every other argument takes
                // Word's default.
                oWord.Documents.Open(
                   ref FileName
                 , ref Unknown//ConfirmConversions
                 , ref ReadOnly2
                 , ref AddtoRecentFiles2
                 , ref Unknown//PasswordDocument
                 , ref Unknown//PasswordTemplate
                 , ref Unknown//  Revert 
                 , ref Unknown// WritepasswordDocument 
                 , ref Unknown
                 , ref Unknown
                 , ref Unknown
                 , ref Unknown);
            }
            catch (Exception e)
            {
                ok = false;
                System.Console.WriteLine("error" + e.ToString());
            }
        }
        Word.Document oDoc = null;
        if (ok)
        {
            try
            {
                // The document just opened is taken as the active one, which holds because callers
                // open a single document in their own Word instance.
                oDoc = oWord.ActiveDocument;
                oDoc.Application.Visible = Visible;
                oDoc.AutoHyphenation = false;
                oDoc.LanguageDetected = false;
                oDoc.PrintRevisions = false;
                oDoc.ShowGrammaticalErrors = false;
                oDoc.ShowRevisions = false;
                oDoc.ShowSpellingErrors = false;
                oDoc.ShowSummary = false;
                oDoc.SpellingChecked = false;
                oDoc.TrackRevisions = false;
                oDoc.UpdateStylesOnOpen = false;
            }
            catch { }
        }
        return oDoc;
    }

    /// <summary>
    /// Quits the whole Word instance, saving or discarding changes in every document it has open,
    /// not only one.
    /// </summary>
    public void Word_Close(Word._Application oWord, bool savechanges)
    {
        object nosave = Word.WdSaveOptions.wdDoNotSaveChanges;
        if (savechanges)
        {
            nosave =
                Word.WdSaveOptions.wdSaveChanges;
        }
        oWord.Quit(ref nosave,
                  ref Unknown, ref Unknown);
    }
    #endregion

    #region info
    /// <summary>
    /// These statistic helpers return 0 when ComputeStatistics throws, so a zero can mean either an
    /// empty document or a failure.
    /// </summary>
    public int Doc_WordCount(Word.Document Docs)
    {
        Word.WdStatistic stat
          = Word.WdStatistic.wdStatisticWords;
        int totalCount = 0;
        try { totalCount = Docs.ComputeStatistics(stat, ref Unknown); }
        catch { }
        return totalCount;
    }

    public int Doc_ParaCount(Word.Document Docs)
    {
        Word.WdStatistic stat = Word.WdStatistic.wdStatisticParagraphs;
        int totalCount = 0;
        try { totalCount = Docs.ComputeStatistics(stat, ref Unknown); }
        catch { }
        return totalCount;
    }
    public int Doc_CharSpaces(Word.Document Docs)
    {
        Word.WdStatistic stat = Word.WdStatistic.wdStatisticCharactersWithSpaces;
        int totalCount = 0;
        try { totalCount = Docs.ComputeStatistics(stat, ref Unknown); }
        catch { }
        return totalCount;
    }
    public int Doc_Lines(Word.Document Docs)
    {
        Word.WdStatistic stat = Word.WdStatistic.wdStatisticLines;
        int totalCount = 0;
        try { totalCount = Docs.ComputeStatistics(stat, ref Unknown); }
        catch { }
        return totalCount;
    }
    public int Doc_CharNoSpaces(Word.Document Docs)
    {
        Word.WdStatistic stat = Word.WdStatistic.wdStatisticCharacters;
        int totalCount = 0;
        try { totalCount = Docs.ComputeStatistics(stat, ref Unknown); }
        catch { }
        return totalCount;
    }
    /// <summary>
    /// Character position of the end of the main text story.
    /// </summary>
    public int Doc_EndofRange(Word.Document docs)
    {
        return docs.Content.End;
    }
    #endregion

    /// <summary>
    /// Returns 0 when WordFind is not in range, 1 when it was found and the replace-all ran through
    /// the Selection, and 2 when Word threw.
    /// </summary>
    public int Word_FindReplace(Word._Application oWord
      , Word.Range range
      , string WordFind, string Replace)
   {
        // Long find texts are cut to 250 characters to stay within the length Word accepts for
        // find text; only that prefix is searched and replaced.
        if (WordFind.Length > 250)
        {
            WordFind = WordFind.Substring(0, 250);
        }
        int ft = 0;
        object Replace2 = Replace;
        object WordFind2 = WordFind;
        object ofalse = false;
        object otrue = true;
        // 2 is the value of Word's wdReplaceAll option.
        object oReplaceAll = 2;

        range.Find.ClearFormatting();
        oWord.Selection.Find.ClearFormatting();
        try
        {
            if (range.Find.Execute(ref WordFind2, ref Unknown
               , ref Unknown, ref Unknown
               , ref Unknown, ref Unknown
               , ref Unknown, ref Unknown
               , ref Unknown, ref Unknown
               , ref Unknown, ref Unknown
               , ref Unknown, ref Unknown, ref Unknown))
            {

                // Replacement runs on the application Selection, case-insensitive and matching
                // whole words only, so its scope is the current selection, not range.
                oWord.Selection.Find.Execute(
                    ref WordFind2 //FindText 
                    , ref ofalse // MatchCase 
                    , ref otrue //MatchWholeWord 
                    , ref ofalse //MatchWildcards            
                    , ref ofalse //MatchSoundsLike       
                    , ref ofalse// MatchAllWordForms
                    , ref otrue //Forward 
                    , ref Unknown // Wrap searching            
                    , ref ofalse // Format
                    , ref Replace2 //Replace 
                    , ref oReplaceAll // ReplaceAll 
                    , ref ofalse// MatchKashida
                    , ref ofalse// MatchDiacritics
                    , ref ofalse// MatchAlefHamza
                    , ref ofalse);// MatchControl
                ft = 1;
            }
            // Collapsing leaves the selection as an insertion point, so a later find does not
            // start from a leftover selection.
            oWord.Selection.Collapse(ref Unknown);
        }
        catch
        {
            ft = 2;
        }
        return ft;
    }

    #region Feedback
    /// <summary>
    /// Type 0 stores tot and curr; type 1 returns them joined by Mainsep, e.g. tot 40 and curr 7
    /// give "40#btt#7". Any other type returns "" and changes nothing.
    /// </summary>
    public string Feedback(int type, int tot, int curr)
    {
        string res = "";
        Lock_Feedback();
        if (type == 0)
        {
            // set
            FeedbackTotNr = tot;
            FeedbackCurrNr = curr;
        }
        if (type == 1)
        {
            //get
            res = FeedbackTotNr + Mainsep + FeedbackCurrNr;
        }
        Release_Feedback();
        return res;
    }

    #endregion

    #region Paraghraph read to Trans_Para

    /// <summary>
    /// Opens the file read-only in a hidden Word instance of its own, and quits it before throwing
    /// IOException when opening fails.
    /// </summary>
    private List<Trans_Para> Doc_GetALLParag(string FILENAME, bool includehiddentxt, string sep, string Dir)
    {
        Word._Application oWord = new Word.ApplicationClass();
        oWord.Visible = false;
        Word.Document oDoc = Doc_Open(oWord, FILENAME, false, true);
        if (oDoc == null)
        {
            Word_Close(oWord, false);
            throw new IOException("Word could not open " + FILENAME);
        }
        Word.Range range = oDoc.Range(ref Unknown, ref Unknown);
        int docountwords = Doc_WordCount(oDoc);
        int docountcharspace = Doc_CharSpaces(oDoc);
        int docountcharnospace = Doc_CharNoSpaces(oDoc);
        int docountpara = Doc_ParaCount(oDoc);
        int docountlines = Doc_Lines(oDoc);
        // The statistics are joined in the order paragraphs, lines, words, characters with spaces,
        // characters without spaces; Word_ReadDocAndCRDir parses them back in this order.
        string para_org = docountpara + Mainsep + docountlines + Mainsep + docountwords + Mainsep + docountcharspace
            + Mainsep + docountcharnospace;


        List<Trans_Para> DBPara = new List<Trans_Para>();
        Trans_Para Para = new Trans_Para();
        
        range.TextRetrievalMode.IncludeHiddenText = includehiddentxt;
        int DocParaNr = oDoc.Paragraphs.Count;
        int j = 1;
        // build in chr13 and real lenn as text wont give starting point
        // for item #1, up#down version
        int diff = 10;
        // Each pass takes a 10-character window from startpos, clamped to the document end, and
        // reads the whole first paragraph touching it.
        object startpos = 0;
        object endpos = diff;
        string all = "";
        int fullend;
        // Passes a record numbered -1 with the statistics string, the form Word_ReadDocAndCRDir
        // checks for at index 0.
        Para.Add(-1, "", para_org, DBPara);
        if (DocParaNr == 1)
        {
            // A single-paragraph document is read directly without the window walk.
            DBPara = Para.Add(1, "", oDoc.Paragraphs.Item(1).Range.Text, DBPara);
        }
        else
        {
            all = "";
            //FEEDBACK
            Feedback(0, DocParaNr, 1);
            //
            diff = 10; startpos = 0; endpos = diff;
            // Upper bound for the window end; a Range past the end of the content is not
            // requested.
            fullend = oDoc.Content.End;

            while (j <= DocParaNr)
            {
                //FEEDBACK
                if (!cancel)
                {
                    if (System.Convert.ToInt32(endpos) > fullend)
                        endpos = fullend;
                    try
                    {
                        range = oDoc.Range(ref startpos, ref endpos);
                        range.TextRetrievalMode.IncludeHiddenText = includehiddentxt;
                        range = range.Paragraphs.Item(1).Range;
                        all = range.Text;

                        DBPara = Para.Add(j, "", all, DBPara);
                        // The next window starts where this paragraph ends. Example: paragraph 1
                        // spans 0..25, so window 0..10 yields it and the next window is 25..35.
                        startpos = range.Paragraphs.Item(1).Range.End;
                        //
                        endpos = System.Convert.ToInt32(startpos) + diff;
                    }
                    catch { }
                }
                else
                {
                    // Setting cancel stops the walk after the paragraphs read so far; those
                    // records are still returned.
                    j = DocParaNr + 1;
                }
                j = j + 1;
                // j is already advanced here, so the last report is DocParaNr + 1.
                Feedback(0, DocParaNr, j);
            }
        }
        // ends

        oWord.ActiveDocument.Saved = true;
        // The document is marked saved first, and Word quits discarding changes, so no save prompt
        // can block the hidden instance.
        Word_Close(oWord, false);
        oWord = null;
        oDoc = null;
        range = null;
        return DBPara;
    }

    public List<Trans_Para> WordDoc_ReadIn(string FILENAME, bool hiddentxt, string sep, string Dir)
    {
        List<Trans_Para> DBPara = new List<Trans_Para>();
        DBPara = Doc_GetALLParag(FILENAME, hiddentxt, sep, Dir);
        return DBPara;
    }
    #endregion

    #region Paraghraph 2 sent by Trans_Doc

    /// <summary>
    /// Paragraphs whose text is exactly "Hyperlink" are skipped. i is the position in the list
    /// while Para_Nr is the paragraph number, and the sentence text is passed twice.
    /// </summary>
    public List<Trans_Doc> Paraghraph_ToSentMain(List<Trans_Para> DBPara)
    {
        List<Trans_Doc> DB = new List<Trans_Doc>();
        Trans_Doc Item = new Trans_Doc();
        List<string> sentlist = new List<string>();
        int i = 0, j = 0;
        for (i = 0; i < DBPara.Count; i++)
        {
            j = 0;
            if (DBPara[i].Para_Txt != "Hyperlink")
            {
                sentlist = Paraghraph_ToSent(DBPara[i].Para_Txt, 0, 2);
                for (; j < sentlist.Count; j++)
                {
                    DB = Item.Add(i, DBPara[i].Para_Nr, j, sentlist[j], sentlist[j], "", DB);
                }
            }
        }
        return DB;
    }

    /// <summary>
    /// With type 2 a trailing space is appended and tabs are trimmed: "Hi. Bye.\r" gives
    /// ["Hi","Bye"," "], the last piece being the space left after the paragraph mark.
    /// </summary>
    private List<string> Paraghraph_ToSent(string Sent, int ParaCC, int type)
    {
        List<string> BTSent = new List<string>();
        // A sentence ends at a run of '.', '!' or '?' followed by whitespace, or at any CR, LF or
        // tab. SepToList steps over each whole match, so ParaCC has no effect.
        Regex r = new Regex(@"((\.|\!|\?)+\s)|(\r|\n|\t)");
        BTSent = SepToList(Sent, ParaCC.ToString(), r, type);
        return BTSent;
    }

    #endregion

    #region Word_doc Update and Save


    // uses a queue fed from main, takes date from queue counted down, 
    //doc save happens on start wordwork cancel and afeter every txt written to doc
    // passes string as array sep to main with postitiuon for mainly update
    // paraghraph key is used for tracking only, should not be in the GUI


    public string Doc_Update(Word.Document Docs, string txt, bool autoSave)
    {
        // Record fields: paragraph number, source text, key, original output, new text, start
        // character position. A record with fewer than six fields, or a non-numeric field, sets ok
        // to false and changes nothing.
        List<string> ar = new List<string>();
        Regex r4 = new Regex(Mainsep);
        bool ok = true; string xoutput = "";
        ar = SepToList(txt, Mainsep, r4, 0);
        // para 0, source 1, key 2, org 3, new 4, startchrpos 5
        int PosPar = -1;
        string orgOut = "";
        string newOut = "";
        string source = "";
        int StartChrPos = -1;
        try
        {
            PosPar = System.Convert.ToInt32(ar[0]);
            source = ar[1];
            orgOut = ar[3];
            // The key must fit in 16 bits, or the whole record is rejected.
            int key = System.Convert.ToInt16(ar[2]);
            newOut = ar[4];
            StartChrPos = System.Convert.ToInt32(ar[5]);
        }
        catch { ok = false; }

        if (ok) // if none of the sentences failed to have para and sen pos as int32
        {
            // Paragraphs.Item is 1-based; a number past the last paragraph throws out of
            // Doc_Update, and both callers catch that and treat it as no result.
            Word.Range range = Docs.Paragraphs.Item(PosPar).Range;

            // first attempt to match source in target for sent replace sent. 
            // from otput pos, selct source sent and replace with org sent

            if (!Text_chTargetInSource(range.Text, orgOut))
            {
                // if not found in Para (no diff layout)
                // try to replace source with target text where source text is known

                if (Text_chTargetInSource(range.Text, source))
                {
                    // When the original output is absent but the source text is present, the
                    // source text becomes the text to replace.
                    ok = true;
                    orgOut = source;
                }
                else
                    ok = false;
            }
            // 2 attempt to find source in Para after starting pos
            if (!ok)
            {
                //
                // attempt to find nearest match, mostly like paras have gaps attached or n liune merg etxt
                // or chars attached
                // in curr para and prev(diff version), curr prev two, ccurr prev, curr prv prvprv paragrapghs.
                int ii = 0;
                bool paraok = false;
                // Searches up to ten following paragraphs, PosPar+1 to PosPar+10, for the source
                // text first and then the original output; ii = 10 ends the loop on a hit.
                for (PosPar = PosPar + 1; ii < 10; ii++)
                {
                    range = Docs.Paragraphs.Item(PosPar).Range;
                    if (Text_chTargetInSource(range.Text, source))
                    {
                        paraok = true;
                        orgOut = source;
                    }
                    if (!paraok)
                    {
                        if (Text_chTargetInSource(range.Text, orgOut))
                            paraok = true;
                    }
                    if (paraok)
                    {
                        ok = true;
                        // set ii to break out of loop
                        ii = 10;
                    }
                    else
                        PosPar = PosPar + 1;
                }
            }
            if (ok)
            {  // paragraph to be updated is in focus
                // we have an orginal sentence to be replaced, do a exact match first
                if (Text_chTargetInSource(range.Text, orgOut))
                {
                    try
                    {
                        // string.Replace is case-sensitive while the check above is not, so a
                        // match differing only in case changes nothing here and falls through to
                        // Doc_Replace.
                        range.Text = range.Text.Replace(orgOut, newOut);
                    }
                    catch { }
                }
                // Brake to save old out and  provide new.
                range = Docs.Paragraphs.Item(PosPar).Range;
                if (Text_chTargetInSource(range.Text, newOut)) // we have new out in para!
                {
                    // Example: "3#btt#Hallo#btt#5#btt#Hello#btt#Hi#btt#120" with "Hello world" in
                    // paragraph 3 yields "Hi world" and returns "120#btt#Hi". An empty new text
                    // always counts as found.
                    xoutput = StartChrPos + Mainsep + newOut;
                }
                else
                {
                    // we have to do a search and replace here
                    range = Docs.Paragraphs.Item(PosPar).Range;
                    range.Select();
                    // The result of Doc_Replace is not reported, so this path returns "".
                    Doc_Replace(range, Docs, orgOut, newOut);
                }
            }
        }
        // temp final save needed also to check if it is saved, and the new system, else its nonsaved so doc_replace failed
        if (autoSave)
        {
            try
            {
                // Saving after each record means a cancelled worker loses no update already
                // applied.
                Docs.Save();
                Docs.Saved = true;
            }
            catch { }
        }
        ar = null;
        return xoutput;
    }

    /// <summary>
    /// Case-insensitive literal substring test: Regex.Escape turns the target into a literal
    /// pattern, and an empty target always matches.
    /// </summary>
    private bool Text_chTargetInSource(string source, string Target)
    {
        bool ch = true;
        Regex r = new Regex(Regex.Escape(Target.ToLower()));
        if (!r.IsMatch(source.ToLower()))
        {
            ch = false;
        }
        return ch;
    }

    /// <summary>
    /// Returns true once txt_org is found in range and the replace-all through the active window's
    /// Selection returns without throwing, whatever that call itself reports.
    /// </summary>
    public bool Doc_Replace(Word.Range range
        , Word.Document doc
        , string txt_org, string txt_rep)
    {
        bool outok = false;
        object Replace2 = txt_rep;
        object WordFind2 = txt_org;
        object ofalse = false;
        object otrue = true;
        object oReplaceAll = 2;
        range.Find.ClearFormatting();
        doc.ActiveWindow.Selection.Find.ClearFormatting();
        try
        {
            if (range.Find.Execute(ref WordFind2, ref Unknown
              , ref Unknown, ref Unknown, ref Unknown, ref Unknown
              , ref Unknown, ref Unknown, ref Unknown, ref Unknown
              , ref Unknown, ref Unknown, ref Unknown, ref Unknown, ref Unknown))
            {
                outok = doc.ActiveWindow.Selection.Find.Execute(
                    ref WordFind2 //FindText 
                    , ref ofalse // MatchCase 
                    , ref otrue //MatchWholeWord 
                    , ref ofalse //MatchWildcards            
                    , ref ofalse //MatchSoundsLike       
                    , ref ofalse// MatchAllWordForms
                    , ref otrue //Forward 
                    , ref Unknown // Wrap searching            
                    , ref ofalse // Format
                    , ref Replace2 //Replace 
                    , ref oReplaceAll // ReplaceAll 
                    , ref ofalse// MatchKashida
                    , ref ofalse// MatchDiacritics
                    , ref ofalse// MatchAlefHamza
                    , ref ofalse);// MatchControl
                outok = true;
            }
        }
        catch { outok = false; }
        doc.ActiveWindow.Selection.Collapse(ref Unknown);
        return outok;
    }
    #endregion

    #region tools
    /// <summary>
    /// Word opens the copy, not FILENAME, and is left running and visible for the user. Nothing
    /// opens unless the copy call returns 0, and Saved is set so closing does not prompt.
    /// </summary>
    public void PreviewDocument(string FILENAME)
    {
        BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();
        //copy to preview
        string FILENAME2 = IO.FILEDIR_Path(FILENAME, true) + IO.File_GetName(FILENAME, false)
                + "_preview.doc";
        int CopyF_Ok = IO.FILE_CopyMove(FILENAME, FILENAME2, true, false);
        if (CopyF_Ok == 0)
        {
            Word._Application oWord
                   = new Word.ApplicationClass();
            oWord.Visible = true;
            Word.Document oDoc
                = Doc_Open(oWord, FILENAME2, true, true);
            if (oDoc == null)
            {
                Word_Close(oWord, false);
                throw new IOException("Word could not open " + FILENAME2);
            }
            oDoc.Saved = true;
        }

        IO = null;
    }

    #endregion

    #region Main sub prog and BackGroundStuff

    // copy org to dir dditional copy as viewable, make para data obj, make trans_doc obj
    // also save info data.

    public DB_Doc Word_ReadDocAndCRDir(string FILENAME, string Dir, bool hiddtxt)
    {
        // cancel is static, so resetting it here clears a cancel request left by any earlier read.
        cancel = false;
        
        // this is after open doc and read para data into Trans_para, in doinf so
        // the copy is made for faster paraghraph load.
        List<Trans_Para> DBPara = new List<Trans_Para>();
        Trans_Para Para = new Trans_Para();

        List<Trans_Doc> DB = new List<Trans_Doc>();
        Trans_Doc Item = new Trans_Doc();
        //
        DB_Doc Item_DB = new DB_Doc();
        BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();
        RenraRex.RenraRex Arr = new RenraRex.RenraRex();
        string orgshortN = IO.File_GetName(FILENAME, true);
        // A new directory under Dir is created per read; the document is copied into it and only
        // the copy is opened.
        string Dir2 = IO.Dir_NextFree(Dir, "*.*");
        bool DirCreated = IO.Dir_Create(Dir, Dir2);
        if (DirCreated)
        {
            Dir2 = Dir + Dir2;
            string PFile = Dir2 + @"Paraghraph_org.btt";
            string TFile = Dir2 + @"T_Sent_org.btt";
            int CopyF_Ok = IO.FILE_CopyMove(FILENAME, Dir2 + orgshortN, true, false);
            if (CopyF_Ok == 0)
            {
                DBPara = WordDoc_ReadIn(Dir2 + orgshortN, hiddtxt, Mainsep, Dir2);
                if (DirCreated)
                {
                    DBPara = Arr.Array_NormalizeParagrapgh(DBPara);
                    // The header record holding the statistics is parsed and removed, so the saved
                    // paragraph list has only real paragraphs.
                    if (DBPara[0].Para_Nr == -1)
                    {
                        List<string> t = new List<string>();
                        if (DBPara[0].Para_org.Length > 0)
                        {
                            t = SepToList(DBPara[0].Para_org, Mainsep, r3, 0);
                            // Each count is guarded on its own, so a bad field leaves only that
                            // count at its default.
                            try { Item_DB.DParaCC = System.Convert.ToInt32(t[0]); }
                            catch { }
                            try { Item_DB.DLineCC = System.Convert.ToInt32(t[1]); }
                            catch { }
                            try { Item_DB.DwordCC = System.Convert.ToInt32(t[2]); }
                            catch { }
                            try { Item_DB.DCharWSpaceCC = System.Convert.ToInt32(t[3]); }
                            catch { }
                            try { Item_DB.DCharNoSpaceCC = System.Convert.ToInt32(t[4]); }
                            catch { }
                        }
                        DBPara.RemoveAt(0);
                    }

                    // Paragraphs are joined with DBsep and written to Paraghraph_org.btt; the
                    // sentence file follows only when the read was not cancelled.
                    string xSerialized = Para.Serialize(DBPara,DBsep);
                    if (!cancel)
                    {
                        IO.Ser_To_File(xSerialized, PFile);
                        //make object for data
                        string DocKey = Dir2 + IO.File_GetName(FILENAME, true);
                        // The key is the hash code of the copy's path string.
                        Item_DB.DKey = DocKey.GetHashCode();
                        Item_DB.DDir = Dir2;
                        Item_DB.DOrgFileN = FILENAME;
                        Item_DB.DName = IO.File_GetName(FILENAME, true);
                        Item_DB.DDirFileN = Dir2 + IO.File_GetName(orgshortN, true);
                        //save doc data
                        DB = Paraghraph_ToSentMain(DBPara);
                        // Sentences come from the normalized paragraphs and are normalized again
                        // before being written to T_Sent_org.btt.
                        DB = Arr.Array_NormalizeDB(DB,true); // filter empty and none chars and trim chars
                        xSerialized = Item.Serialize(DB,DBsep);
                        IO.Ser_To_File(xSerialized, TFile);
                    }
                }
            }
        }
        if (!DirCreated)
        {
            // An empty DDir tells the caller no directory was created and nothing was read.
            Item_DB.DDir = "";
        }
        IO = null;
        Arr = null;
        DB = null;
        DBPara = null;
        Item = null;
        Para = null;
        cancel = false;
        // Set when the import ends, whether or not it succeeded.
        doneimp = true;
        return Item_DB;
    }

    /// <summary>
    /// Stores TDocQueue in SL_DocQueue under "index", writes the SortedList to Queue.btt in the
    /// file's directory, then clears both in memory, so a running worker finds nothing more to pop.
    /// </summary>
    private void SaveQueueDoc(string txt)
    {
        BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();
        Lock_Index_Para();
        string FileSer = IO.SerObjToStr(TDocQueue);
        string FILEDIR = IO.FILEDIR_Path(txt, true);
        if (SL_DocQueue.ContainsKey("index"))
        {
            SL_DocQueue["index"] = FileSer;
        }
        else
            SL_DocQueue.Add("index", FileSer);
        if (SL_DocQueue.Count >= 1)
        {
            IO.Ser_To_File(SL_DocQueue, FILEDIR + "Queue.btt");
        }
        IO = null;
        SL_DocQueue.Clear();
        TDocQueue.Clear();
        Release_Index_Para();
    }

    /// <summary>
    /// Replaces SL_DocQueue with the contents of Queue.btt; TDocQueue is rebuilt from its "index"
    /// entry and keeps its old contents when that entry is missing.
    /// </summary>
    private void LoadQueueDoc(string txt)
    {
        BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();
        string FILEDIR = IO.FILEDIR_Path(txt, true);
        Lock_Index_Para();
        SL_DocQueue = IO.DeSer_SL_FromFile(FILEDIR + "Queue.btt");
        if (SL_DocQueue.ContainsKey("index"))
        {
            // The "index" entry stays in SL_DocQueue, but type 5 pops keys from TDocQueue only, so
            // it is never returned as an update.
            TDocQueue = IO.SerStrToListStr(SL_DocQueue["index"].ToString());
        }
        Release_Index_Para();
        IO = null;

    }

    //idx pop str
    //int 0 Q from Main AddDocQ txt=DocFullN  new start load
    // int2 loadChanges in QOrdSl
    // int3 SaveChanges in QordSL 
    // int4 Q from Main addParaQ
    // int5 Q retrun from wordFront to Main  AddTo Trans_DocQ dasdbase updates
    // int6= add to Main on word
    //int7 Main in getNexttoWord
    public string UpdateAndRelease(int type, string txt, string PosArray)
    {
        string r = string.Empty;

        // Loading and starting are skipped while a worker is still busy, so a second worker is not
        // started for the same queue.
        if (type == 2 && !bw.IsBusy)
        {
            LoadQueueDoc(txt);
            StartBackWorker(txt);
        }
        if (type == 3)
        {
            try
            {
                SaveQueueDoc(txt);
                // The queue is written out before cancel is requested, so the worker stops with
                // nothing left in memory.
                bw.CancelAsync();
            }
            catch { }
        }
        // A key already queued has its text overwritten and keeps its place. Example: adding "7"
        // then "3" orders the SortedList "3","7", but type 5 returns the text for "7" first.
        if (type == 4)
        {
            Lock_Index_Para();
            if (TDocQueue.Contains(PosArray))
            { SL_DocQueue[PosArray] = txt; }
            else
            {
                SL_DocQueue.Add(PosArray, txt);
                TDocQueue.Add(PosArray);
            }
            Release_Index_Para();
        }
        if (type == 5)
        {
            Lock_Index_Para();
            if (TDocQueue.Count > 0)
            {
                string headKey = TDocQueue[0];
                // TDocQueue keeps the order in which entries were added, because the SortedList
                // sorts by key. The head is dropped even when its key has no entry, so an orphaned
                // key gives "" once and no longer blocks the queue.
                if (SL_DocQueue.ContainsKey(headKey))
                {
                    r = SL_DocQueue[headKey].ToString();
                    SL_DocQueue.Remove(headKey);
                }
                TDocQueue.RemoveAt(0);
            }
            Release_Index_Para();
        }
        // Types 6 and 7 make TBackToMain a first-in, first-out list; type 7 returns "" when it is
        // empty, as any other type does.
        if (type == 6)
        {
            Lock_Index_Para();
            TBackToMain.Add(txt);
            Release_Index_Para();
        }
        if (type == 7)
        { // return update from Word_Obj to TMain
            Lock_Index_Para();
            if (TBackToMain.Count > 0)
            { r = TBackToMain[0]; TBackToMain.RemoveAt(0); }
            Release_Index_Para();
        }
        return r;
    }

    public static List<string> TBackToMain = new List<string>();
    /// <summary>
    /// A new worker is made on each start, so handlers are never attached twice to one object;
    /// FILENAME reaches bw_DoWork as e.Argument.
    /// </summary>
    public static void StartBackWorker(string FILENAME)
    {
        bw = new System.ComponentModel.BackgroundWorker();
        bw.WorkerSupportsCancellation = true;
        bw.DoWork +=
        new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
        bw.RunWorkerCompleted +=
            new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        bw.RunWorkerAsync(FILENAME);
    }
    public static bool chCancel = false;
    /// <summary>
    /// Shared by all instances: Word_ReadDocAndCRDir and the paragraph walk check it between steps.
    /// </summary>
    public static bool cancel = false; // to cancel doc open doc startup

    // update is sent from background to Mainu into the word dbpara
    public static bool doneimp = false;

    /// <summary>
    /// Runs on its own Word instance and BTT_word object, with the document open for writing, until
    /// cancellation. Each pass applies at most one queued record and then sleeps 500 ms.
    /// </summary>
    private static void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        string FILENAME = e.Argument as string;
        BTT_word BTT_WORD = new BTT_word();
        Word._Application oWord
                   = new Word.ApplicationClass();
        oWord.Visible = false;
        Word.Document oDoc
            = BTT_WORD.Doc_Open(oWord, FILENAME, false, false);
        // Set even when opening failed; bw_RunWorkerCompleted clears it when the worker ends.
        WordISRun = true;
        string xFromQueue = "";
        string xToMain = "";
        if (oDoc != null)
        {
            bool docontb = true;
            while (docontb)
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    docontb = false;
                    // Quits Word saving changes and nulls oWord, so the close below does not run a
                    // second time.
                    BTT_WORD.Word_Close(oWord, true);
                    oWord = null;
                    oDoc = null;
                    WordISRun = false;
                }

                if (docontb)
                {
                    xFromQueue = BTT_WORD.UpdateAndRelease(5, "", "");
                    if (xFromQueue.Length > 0)
                    {
                        try
                        {
                            xToMain = BTT_WORD.Doc_Update(oDoc, xFromQueue, true);
                        }
                        catch { xToMain = ""; }
                        if (xToMain.Length > 0)
                        {
                            // TUpdated has its own mutex, separate from the queue's, so readers of
                            // results do not wait on queue updates.
                            Lock_Index();
                            TUpdated.Add(xToMain);
                            Release_Index();
                        }
                    }
                    System.Threading.Thread.Sleep(500);
                }
            }
        }
        // Reached with Word still set only when the document failed to open; Word is then quit.
        if (oWord != null)
        {
            BTT_WORD.Word_Close(oWord, true);
            oWord = null;
            oDoc = null;
        }
    }
    public static bool WordISRun = false;

    // this returns the result of the completed operation.
    private static void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        // Raised by the BackgroundWorker once DoWork returns, after a normal end or a cancel.
        WordISRun = false;
    }

    /// <summary>
    /// adds a feedback message. 
    /// </summary>
    /// <param name="txt">message for gui taskbar </param>
    private void Feedback_Add(string txt)
    {
        Lock_Feedback();
        TFeedback.Add(txt);
        Release_Feedback();
    }
    public List<string> Feedback_get()
    {
        // Returns a copy and clears the shared list, so each message is handed out once.
        List<string> Tout = new List<string>();
        Lock_Feedback();
        Tout.AddRange(TFeedback);
        TFeedback.Clear();
        Release_Feedback();
        return Tout;
    }

    /// <summary>
    /// Applies every queued record for FILENAME synchronously, without the worker's sleep, then
    /// writes the emptied queue back and quits Word saving the document.
    /// </summary>
    public string CreateFinDoc(string FILENAME)
    {
        LoadQueueDoc(FILENAME);
         if (TDocQueue.Count > 0)
        {
            Word._Application oWord
                = new Word.ApplicationClass();
            oWord.Visible = false;
            Word.Document oDoc
                = Doc_Open(oWord, FILENAME, false, false);
            WordISRun = true;
            string xFromQueue = "";
            string xToMain = "";
            // The loop ends when TDocQueue is empty; each pass pops its head. A document Word
            // could not open keeps its queue, which is saved again below.
            while (oDoc != null && TDocQueue.Count > 0)
            {
                xFromQueue = UpdateAndRelease(5, "", "");
                if (xFromQueue.Length > 0)
                {
                    try
                    {
                        xToMain = Doc_Update(oDoc, xFromQueue, true);
                    }
                    catch { xToMain = ""; }
                    if (xToMain.Length > 0)
                    {
                        Lock_Index();
                        TUpdated.Add(xToMain);
                        Release_Index();
                    }
                }
            }

            // Runs even when the document could not open, so Queue.btt is written back with the
            // loaded entries.
            SaveQueueDoc(FILENAME);
            Word_Close(oWord, true);
            oWord = null;
            oDoc = null;
            WordISRun = false;
        }
        return FILENAME;
    }
    /// <summary>
    /// Separates records when paragraph and sentence lists are serialized, distinct from Mainsep,
    /// which separates fields inside records.
    /// </summary>
    private static string DBsep = "#btt_db#";
    #endregion

    
}
}
