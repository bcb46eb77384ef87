// Stand-in for Microsoft Word's automation types, as BTT_word drives them. Word is a host program
// this machine lacks, so this is not Word: a document is a plain text file, one paragraph per
// line, and only the members BTT_word calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Core
{
    public enum MsoFeatureInstall { msoFeatureInstallNone }
}

namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel { wdAlertsNone }
    public enum WdWindowState { wdWindowStateMinimize, wdWindowStateNormal }
    public enum WdSaveOptions { wdDoNotSaveChanges, wdSaveChanges }
    public enum WdStatistic { wdStatisticWords, wdStatisticLines, wdStatisticCharacters, wdStatisticParagraphs, wdStatisticCharactersWithSpaces }

    public class _Application
    {
        public bool Visible;
        public WdAlertLevel DisplayAlerts;
        public Microsoft.Office.Core.MsoFeatureInstall FeatureInstall;
        public bool CheckLanguage;
        public bool PrintPreview;
        public WdWindowState WindowState;
        public Documents Documents;
        public Document ActiveDocument;

        public _Application()
        {
            Documents = new Documents(this);
        }

        public Selection Selection
        {
            get { return ActiveDocument.ActiveWindow.Selection; }
        }

        /// <summary>
        /// With wdSaveChanges every open document that was not opened read-only is saved first.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object Other1, ref object Other2)
        {
            if (SaveChanges is WdSaveOptions && (WdSaveOptions)SaveChanges == WdSaveOptions.wdSaveChanges)
            {
                foreach (Document d in Documents.Open_Docs)
                {
                    if (!d.ReadOnly) { d.Save(); }
                }
            }
            Documents.Open_Docs.Clear();
            ActiveDocument = null;
        }
    }

    public class ApplicationClass : _Application { }

    public class Documents
    {
        internal List<Document> Open_Docs = new List<Document>();
        private _Application App;

        public Documents(_Application App1) { App = App1; }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object Other1, ref object Other2, ref object Other3, ref object Other4)
        {
            Document d = new Document(App, FileName.ToString(), ReadOnly is bool && (bool)ReadOnly);
            Open_Docs.Add(d);
            App.ActiveDocument = d;
            return d;
        }
    }

    /// <summary>
    /// The whole text, each paragraph ending in the paragraph mark '\r'. Positions are character
    /// offsets in it.
    /// </summary>
    public class Document
    {
        public _Application Application;
        public Window ActiveWindow;
        internal bool ReadOnly;
        public bool Saved;
        public bool AutoHyphenation;
        public bool LanguageDetected;
        public bool PrintRevisions;
        public bool ShowGrammaticalErrors;
        public bool ShowRevisions;
        public bool ShowSpellingErrors;
        public bool ShowSummary;
        public bool SpellingChecked;
        public bool TrackRevisions;
        public bool UpdateStylesOnOpen;
        internal string Text = "";
        private string FileName;

        public Document(_Application App, string FileName1, bool ReadOnly1)
        {
            Application = App;
            FileName = FileName1;
            ReadOnly = ReadOnly1;
            foreach (string line in File.ReadAllLines(FileName)) { Text = Text + line + "\r"; }
            if (Text.Length == 0) { Text = "\r"; }
            ActiveWindow = new Window(this);
        }

        public void Save()
        {
            string body = Text.EndsWith("\r") ? Text.Remove(Text.Length - 1) : Text;
            File.WriteAllLines(FileName, body.Split('\r'));
        }

        public Range Range(ref object Start, ref object End)
        {
            int s = (Start == Type.Missing) ? 0 : Convert.ToInt32(Start);
            int e = (End == Type.Missing) ? Text.Length : Convert.ToInt32(End);
            return new Range(this, s, e);
        }

        public Range Content
        {
            get { return new Range(this, 0, Text.Length); }
        }

        public Paragraphs Paragraphs
        {
            get { return Content.Paragraphs; }
        }

        /// <summary>
        /// Words are whitespace-separated tokens; there is no layout, so a paragraph is one line.
        /// Paragraph marks are not counted as characters.
        /// </summary>
        public int ComputeStatistics(WdStatistic Statistic, ref object IncludeFootnotesAndEndnotes)
        {
            string body = Text.Replace("\r", "");
            if (Statistic == WdStatistic.wdStatisticWords) { return Regex.Matches(Text, @"\S+").Count; }
            if (Statistic == WdStatistic.wdStatisticCharacters) { return Regex.Replace(body, @"\s", "").Length; }
            if (Statistic == WdStatistic.wdStatisticCharactersWithSpaces) { return body.Length; }
            return Paragraphs.Count;
        }
    }

    public class Window
    {
        public Selection Selection;

        public Window(Document Doc) { Selection = new Selection(Doc); }
    }

    public class TextRetrievalMode
    {
        public bool IncludeHiddenText;
    }

    public class Range
    {
        public int Start;
        public int End;
        public TextRetrievalMode TextRetrievalMode = new TextRetrievalMode();
        public Find Find;
        internal Document Doc;

        public Range(Document Doc1, int Start1, int End1)
        {
            Doc = Doc1;
            Start = Start1;
            End = End1;
            Find = new Find(this);
        }

        /// <summary>
        /// Setting the text replaces this span of the document.
        /// </summary>
        public string Text
        {
            get { return Doc.Text.Substring(Start, End - Start); }
            set
            {
                Doc.Text = Doc.Text.Remove(Start, End - Start).Insert(Start, value);
                End = Start + value.Length;
            }
        }

        /// <summary>
        /// The paragraphs this range touches; the first holds its start.
        /// </summary>
        public Paragraphs Paragraphs
        {
            get { return new Paragraphs(Doc, Start, Math.Max(Start, End - 1)); }
        }

        public void Select()
        {
            Doc.ActiveWindow.Selection.Start = Start;
            Doc.ActiveWindow.Selection.End = End;
        }
    }

    public class Selection : Range
    {
        public Selection(Document Doc1) : base(Doc1, 0, 0) { }

        public void Collapse(ref object Direction)
        {
            End = Start;
        }
    }

    public class Paragraphs
    {
        private List<Paragraph> Items = new List<Paragraph>();

        /// <summary>
        /// Every paragraph that holds a position from First to Last.
        /// </summary>
        public Paragraphs(Document Doc, int First, int Last)
        {
            int start = 0;
            while (start < Doc.Text.Length)
            {
                int end = Doc.Text.IndexOf('\r', start) + 1;
                if (end == 0) { end = Doc.Text.Length; }
                if (end > First && start <= Last) { Items.Add(new Paragraph(new Range(Doc, start, end))); }
                start = end;
            }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// 1-based; an index past the last paragraph throws.
        /// </summary>
        public Paragraph Item(int Index)
        {
            return Items[Index - 1];
        }
    }

    public class Paragraph
    {
        public Range Range;

        public Paragraph(Range Range1) { Range = Range1; }
    }

    public class Find
    {
        private Range Owner;

        public Find(Range Owner1) { Owner = Owner1; }

        public void ClearFormatting() { }

        /// <summary>
        /// True when FindText occurs in the owner range; a collapsed range searches the whole
        /// document. With ReplaceWith and Replace passed, Replace 1 (replace one) replaces the
        /// first occurrence in that range, any other value every occurrence.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl)
        {
            string pattern = Regex.Escape(FindText.ToString());
            if (MatchWholeWord is bool && (bool)MatchWholeWord) { pattern = @"(?<!\w)" + pattern + @"(?!\w)"; }
            RegexOptions options = (MatchCase is bool && (bool)MatchCase) ? RegexOptions.None : RegexOptions.IgnoreCase;
            Range area = Owner;
            if (Owner.Start == Owner.End) { area = Owner.Doc.Content; }
            string txt = area.Text;
            bool found = Regex.IsMatch(txt, pattern, options);
            if (found && ReplaceWith != Type.Missing && Replace != Type.Missing)
            {
                string with = ReplaceWith.ToString();
                int count = (Replace is int && (int)Replace == 1) ? 1 : -1;
                area.Text = new Regex(pattern, options).Replace(txt, delegate(Match m) { return with; }, count);
            }
            return found;
        }
    }
}
