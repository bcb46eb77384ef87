/*
 * Reads a text file into a fresh numbered working folder, splits its paragraphs into sentences and
 * saves both lists as separator-joined files, returning a DB_Doc that describes the copy.
 * ReadInTxtDoc drives this: it copies the file, parses the header line, normalizes paragraphs,
 * then calls Paraghraph_ToSentMain, which uses Paraghraph_ToSent and SepToList for the splitting.
 * Progress goes through Feedback into static counters under one static mutex, so other threads can
 * poll it. preview writes a copy of a source file with each sentence's Sent_org swapped for its
 * Sent_LastUpd.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using Trans_Para = BTT_struct.BTT_struct.Trans_Para;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;
using BTT_IO;
using RenraRex;


namespace BTT_Txt
{
public class BTT_TXT
    {
        
        public BTT_TXT() { }
        /// <summary>
        /// Joins records when paragraph and sentence lists are serialized to the .btt files.
        /// </summary>
        static string DBsep = "#btt_db#";
        /// <summary>
        /// Separates header fields, the two parts of a hyperlink paragraph and the two numbers in
        /// the Feedback string; it has no regex metacharacters, so r3 matches it literally.
        /// </summary>
        static string Mainsep = "#btt#";
        static Regex r3 = new Regex(Mainsep);
        /// <summary>
        /// Shared by every instance because the feedback counters are static; Release_Feedback must
        /// run on the thread that called Lock_Feedback, since a Mutex is owned by its thread.
        /// </summary>
        static Mutex mut_FeedBack = new Mutex();

        public static List <String > TFeedback = new List<string>();
        public static int FeedbackTotNr = 0;
        public static int FeedbackCurrNr=0;


        public static void Lock_Feedback()
        {
            mut_FeedBack.WaitOne();
        }
        public static void Release_Feedback()
        {
            mut_FeedBack.ReleaseMutex();
        }
        
  
        
        /// <summary>
        /// Splits text at each match of r and returns the pieces; if r never matches, the whole
        /// text comes back as one item. The next piece starts after the whole match. Example,
        /// type 0 with "#btt#": "a#btt#b" gives "a" and "b".
        /// </summary>
        public List<String> SepToList( String text,String sep ,Regex r ,int type)
        {
            //type 0 = by comand 
            //type 1 = ln_txt 
            //type 2= Trans
            //type 3= Trans - start stop
            if (type == 1) { text = text.ToLower().Normalize(); }
            // Types 2 to 4 append a space so a final ".", "!" or "?" still matches the "followed
            // by whitespace" pattern.
            if (type == 2) { text = text + " "; }
            if (type == 3) { text = text + " "; }
            if (type == 4) { text = text + " "; }
            List<String> TSep = new List<string>();
            
            int s = 0; int e = 0; int l = 0;
            
             Match mr = r.Match(text);
             while (mr.Success)
             {

                 e = mr.Index;
                 
                 l = e - s;
                 
                 
                 // For type 0, "#btt#b" gives "" and then "b": an empty first piece is kept.
                 if (type ==0) { try { TSep.Add(text.Substring(s, l)); } catch { } }
                 if (type == 1) { try { TSep.Add(text.Substring(s, l).Trim()); } catch { } }
                 if (type == 2) { try { TSep.Add(text.Substring(s, l).Trim('\t')); } catch { } }
                 // Type 3 records only start offsets: "Hi. Yo." becomes "Hi. Yo. ", the ". "
                 // matches sit at 2 and 6, and the result is "0" and "4".
                 if (type == 3) { TSep.Add(s.ToString()); }
                 if (type == 4) { try { TSep.Add(text.Substring(s, l)); } catch { }}

                 
                 
                 
                 
                 // s must be set before the next match is read, because mr still holds this
                 // match.
                 s = e + mr.Length;
                 mr = mr.NextMatch();
             }
             e = s;
             l = text.Length - e;
             // The tail after the last match is added only if it is non-empty (s < text.Length),
             // so "a#btt#" gives just "a".
             if (TSep.Count > 0)
             {
                 if (type ==0) { if (s < text.Length && e + l <= text.Length) { try { TSep.Add(text.Substring(e, l)); } catch { } } }
                 if (type == 1) { if (s < text.Length && e + l <= text.Length) { try { TSep.Add(text.Substring(e, l).Trim()); } catch { } } }
                 if (type == 2) { if (s < text.Length && e + l <= text.Length) { TSep.Add(text.Substring(e, l).Trim('\t')); } }
                 if (type == 3) { if (s < text.Length && e + l <= text.Length) { TSep.Add(e.ToString()); } }
                 if (type == 4) { if (s < text.Length && e + l <= text.Length) { try { TSep.Add(text.Substring(e, l)); } catch { }} }

                 
             }
             if (TSep.Count == 0)
             {
                 if (type == 0) { TSep.Add(text); }
                 if (type == 1) { TSep.Add(text.Trim()); }
                 // With no match the whole text is returned, and for type 2 vertical tabs are
                 // trimmed too, unlike the split pieces.
                 if (type == 2) { TSep.Add(text.Trim('\t', '\v')); }
                 if (type == 3) { TSep.Add("0"); }
                 if (type == 4) { TSep.Add(text); }
                 
            }
            mr = null;    
            return TSep;    
        }
        /// <summary>
        /// Builds one Trans_Doc entry per sentence, carrying the list index n, the paragraph's
        /// Para_Nr and the sentence index b; SentDoc.Add returns the list, so TSentDoc is
        /// reassigned on each call.
        /// </summary>
        public List<Trans_Doc> Paraghraph_ToSentMain( List<Trans_Para>DBPara)
        
        {
 
            
            List<Trans_Doc> TSentDoc = new List<Trans_Doc>();
            Trans_Doc SentDoc = new Trans_Doc();
            List<String > S = new List<string>();
            int n = 0; int b = 0;
            for (n = 0;n < DBPara.Count ;n++ ) 
            {   b = 0;
                // A hyperlink paragraph is not sentence-split; its text is cut at Mainsep, and the
                // first and second pieces fill the two text slots that other paragraphs fill with
                // the same sentence twice.
                if (DBPara[n].Para_org == "Hyperlink")
                {
                    S= SepToList(DBPara[n].Para_Txt,Mainsep,r3,0);
                     TSentDoc = SentDoc.Add(n, DBPara[n].Para_Nr, 0, S[0], S[1], "", TSentDoc);
                 }
                else
                 {
                     S= Paraghraph_ToSent(DBPara[n].Para_Txt, 0,2);
                     for (b = 0; b < S.Count; b++)
                     {
                         TSentDoc = SentDoc.Add(n, DBPara[n].Para_Nr, b, S[b], S[b], "", TSentDoc);
                     }
                  }
            } 
            return TSentDoc ;
        } 
        /// <summary>
        /// Splits at runs of ".", "!" or "?" followed by whitespace, or at a CR, LF or tab.
        /// SepToList steps over each whole match, so ParaCC has no effect.
        /// </summary>
        private  List<String > Paraghraph_ToSent(String Sent,int ParaCC,int type)
        {
            List<String > Tsent = new List<string>();

            // This local r3 hides the static Mainsep regex of the same name.
            Regex r3 = new Regex("((\\.|\\!|\\?)+\\s)|(\\r|\\n|\\t)");
            Tsent = SepToList(Sent,ParaCC.ToString(), r3,type);

            return Tsent;

        }
        /// <summary>
        /// Type 0 stores tot and curr; type 1 returns them joined by Mainsep, e.g. "100#btt#40"
        /// after Feedback(0, 100, 40); any other type returns "" and changes nothing.
        /// </summary>
        public string Feedback(int type,int tot,int curr)
        {
            string ReturnValue = "";
            
                Lock_Feedback();

                if (type == 0)
                {
                    FeedbackTotNr = tot;
                    FeedbackCurrNr = curr;

                }
                if (type == 1)
                {
                    ReturnValue = FeedbackTotNr + Mainsep + FeedbackCurrNr;
                }


                Release_Feedback();
            

            return ReturnValue;
        }
        /// <summary>
        /// Type 0 writes "&lt;name&gt;_preview.txt" and opens it in Notepad; type 1 writes
        /// "&lt;name&gt;_BTTCreated.txt" without opening it. The path of the written file is
        /// returned.
        /// </summary>
        public string preview(string FILENAME, List<Trans_Doc> DBTRDOC,int type)
        {
            BTT_IO.BTT_IO BTT_IO = new BTT_IO.BTT_IO();
            string preview_File = "";
            if (type==0) { preview_File = BTT_IO.FILEDIR_Path(FILENAME, true) + BTT_IO.File_GetName(FILENAME, false) + "_preview.txt"; }
            if (type==1) { preview_File = BTT_IO.FILEDIR_Path(FILENAME, true) + BTT_IO.File_GetName(FILENAME, false) + "_BTTCreated.txt"; }
            int zFILE_CopyMove=BTT_IO.FILE_CopyMove(FILENAME,preview_File ,true,false );
            List<String > Txt = new List<string>();
            Txt  =BTT_IO.ReadFromFile (preview_File, 0, 0, 0, "");
            int n = 0; int l = 0;
            // Replacements happen only when the copy reported 0, but the file is still read and
            // written back either way.
            if (zFILE_CopyMove == 0)
            {
                for (n = 0; n < DBTRDOC.Count; n++)
                {
                    // Para_Nr is used directly as a line index into the copied file, and Replace
                    // swaps every occurrence of Sent_org in that line.
                    l = DBTRDOC[n].Para_Nr;
                    Txt[l] = Txt[l].Replace(DBTRDOC[n].Sent_org,DBTRDOC[n].Sent_LastUpd );
                }
            }
            BTT_IO.WriteToFile(preview_File,false ,Txt);

            if (type==0) { try { Process.Start("notepad.exe", preview_File); } catch{ }     }
            
            BTT_IO = null;
            return preview_File;
        }


   

        /// <summary>
        /// Returns a DB_Doc with default values if the folder cannot be created or the copy fails.
        /// </summary>
        public DB_Doc ReadInTxtDoc(String FILENAME, String Dir)
        {
           BTT_IO.BTT_IO BTT_IO= new BTT_IO.BTT_IO();
           RenraRex.RenraRex Arr = new RenraRex.RenraRex();
            Trans_Doc TransDoc = new Trans_Doc();
            List<Trans_Para> TPara = new List<Trans_Para>();
            Trans_Para TransPara = new Trans_Para();
           
            List<Trans_Doc>TSentDoc = new List<Trans_Doc>();

 
            DB_Doc DBDoc = new DB_Doc(); 
            
            string FN = BTT_IO.File_GetName(FILENAME, true);
            // Paths are built by plain string concatenation, so Dir and the returned folder name
            // must carry their own trailing separators.
            string DDir = BTT_IO.Dir_NextFree(Dir, "*.*");
            bool ZDir_Create = BTT_IO.Dir_Create(Dir, DDir);
            // Progress is reported as 10, 40, 70 and 100 out of 100 as each stage finishes.
            Feedback(0, 100, 10);
            if (ZDir_Create)
            {
                DDir = Dir + DDir;
                
                int CopyF_Ok = BTT_IO.FILE_CopyMove(FILENAME, DDir + FN, true,false );
                if (CopyF_Ok==0)
                {

                    List<String> DData = new List<string>();
                    String DPara_org = DDir + "Paraghraph_org.btt";
                    String DSent_org = DDir + "T_Sent_org.btt";


                    DData = BTT_IO.ReadFromFile(DDir + FN, 0, 0, 10, "");


               
                    Feedback(0, 100, 40);
                    //Then read in the text as paragraphs 
                    List<String> TCCData = new List<string>();
                    if (DData.Count > 0)
                    {
                      // The first line is a header whose Mainsep-separated fields hold counts.
                      TCCData =   SepToList(DData[0],Mainsep, r3, 0);

                        // The first field fills both DParaCC and DLineCC, and the second fills
                        // DwordCC; a field that is missing or not numeric leaves its default
                        // value.
                        try { DBDoc.DParaCC = System.Convert.ToInt32(TCCData[0]); } catch { }
                        try { DBDoc.DLineCC = System.Convert.ToInt32(TCCData[0]); } catch { }
                        try { DBDoc.DwordCC = System.Convert.ToInt32(TCCData[1]); } catch { }
                        DBDoc.DCharWSpaceCC = 0;
                        DBDoc.DCharNoSpaceCC = 0;

                       // The header is dropped so that only body lines reach paragraph
                       // normalization.
                       DData.RemoveAt(0);
                    }
                    
                    TPara = Arr.Array_NormalizeParagrapghtxt(DData);
                   
                    string Ser_TPara = TransPara.Serialize(TPara, DBsep);
                    BTT_IO.Ser_To_File(Ser_TPara, DPara_org);
                    

                    string zSentKey = DDir + BTT_IO.File_GetName(FILENAME, true);

                    //Here we have to add all data to the Sent DB its ferom the paraghraph
                    DBDoc.DKey = zSentKey.GetHashCode();
                    DBDoc.DDir = DDir;
                    DBDoc.DOrgFileN =FILENAME;
                    DBDoc.DName = BTT_IO.File_GetName(FILENAME, true);
                    DBDoc.DDirFileN = DDir + BTT_IO.File_GetName( FN, true);

                    TSentDoc = Paraghraph_ToSentMain(TPara); 
                    // Sentences are normalized only after splitting, and the serialized result
                    // goes to T_Sent_org.btt, while Paraghraph_org.btt holds the paragraphs from
                    // before the split.
                    TSentDoc =Arr.Array_NormalizeDB(TSentDoc,true);

                    Ser_TPara = TransDoc.Serialize(TSentDoc, DBsep);

                    Feedback(0, 100, 70);
                    BTT_IO.Ser_To_File(Ser_TPara, DSent_org);

                    Feedback(0, 100, 100);

                }
            }
            return DBDoc;
        }

    }
}
