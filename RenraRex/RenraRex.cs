/*
 * Splits, joins, keys, sorts and filters text records whose fields are separated by the marker in
 * Mainsep. Most methods split a record into a field list with SepToList, work on the fields, and
 * join them again with Array_CombineText. Keys for sorting and lookup come from the first field,
 * read as an integer or as a string hash. The static Mainsep and its regex r are the only shared
 * state, so calls need no fixed order. Other helpers strip index-entry fields marked by control
 * characters and build paragraph and sentence lists of BTT_struct items.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RenraRex
{
    /// <summary>
    /// Has no instance fields, so every instance behaves the same; only the static Mainsep and r
    /// are shared.
    /// </summary>
    public class RenraRex
    {

        /// <summary>
        /// Splits text at each regex match. sep is used only for its length, so every match must be
        /// exactly sep.Length characters long. Otherwise the start of the next piece drifts. Empty
        /// pieces between adjacent separators are kept. Text with no match comes back as a single
        /// element. For example, "a#galdavik#b" gives ["a","b"].
        /// </summary>
        public List<string> SepToList(string text, string sep, Regex r, int type)
        {

            // Type 1 lowers and Unicode-normalizes the text before matching, so the regex runs on
            // the lowered text and the pieces come back lowered and trimmed.
            if (type == 1)
            {
                text = text.ToLower().Normalize();
            }
            if (type == 2)
            {
                // The added space keeps the piece after the last separator from being empty, so it
                // is always added: "a#galdavik#" gives ["a"," "] here, but ["a"] with type 0.
                text = text + " ";
            }
            List<string> T = new List<string>();
            int currentIndex = 0;             // Find each occurrence of separator  
            int matchIndex = 0;
            int length = 0;
            Match m = r.Match(text);
            while (m.Success)
            {
                matchIndex = m.Index;
                // If a match starts before currentIndex, length is negative, Substring throws, and
                // the empty catch drops that piece.
                length = matchIndex - currentIndex;
                if (type == 0)  // 0 -original; 1 null and blank out normalize  2 to db Trans dic
                {
                    try
                    {
                        T.Add(text.Substring(currentIndex, length));
                    }
                    catch
                    { }
                }
                if (type == 1)
                {
                    try
                    {
                        T.Add(text.Substring(currentIndex, length).Trim());
                    }
                    catch
                    {

                    }
                }
                if (type == 2)
                {
                    try
                    {
                        T.Add(text.Substring(currentIndex, length));
                    }
                    catch
                    {

                    }

                }
                m = m.NextMatch();
                // The next piece starts sep.Length characters after the match, not after the
                // match's own length.
                currentIndex = matchIndex + sep.Length;
            }
            // matchIndex still holds the start of the last match, or 0 if nothing matched, so
            // adding sep.Length gives the start of the tail piece.
            matchIndex = matchIndex + sep.Length;
            length = text.Length - matchIndex;

            // The tail is added only if a piece was already found and text remains, so a record
            // that ends in a separator gets no trailing empty piece for types 0 and 1.
            if (T.Count > 0 && matchIndex < text.Length && matchIndex + length <= text.Length)
            {
                if (type == 0) // 0 -original; 1 null and blank out normalize  2 to db Trans dic
                {
                    try
                    {
                        T.Add(text.Substring(matchIndex, length));
                    }
                    catch
                    { }
                }
                if (type == 1)
                {
                    T.Add(text.Substring(matchIndex, length).Trim());
                }
                if (type == 2)
                {
                    try
                    {
                        T.Add(text.Substring(matchIndex, length));
                    }
                    catch
                    {

                    }
                }
            }
            // The list is empty here only when nothing matched or every piece was dropped, so the
            // result always has at least one element.
            if (T.Count == 0)
            {
                if (type == 0)
                {
                    T.Add(text);
                }
                if (type == 1)
                {
                    T.Add(text.Trim());
                }
                if (type == 2)
                {
                    T.Add(text);
                }
            }
            m = null;
            return T;

        }

       
        /// <summary>
        /// Equal strings, after the optional trim and lowering, give equal values, but different
        /// strings can share one hash.
        /// </summary>
        public int txt_ToHash(string txt, bool normalize)
        {
            string txt1 = txt;
            if (normalize)
            {
                txt1 = txt_Normalize(txt1, true);
            }
            return txt1.GetHashCode();

        }

        public string txt_Normalize(string txt, bool lower)
        {
            string txta = txt;
            // Only these characters are trimmed, and only at the ends; form feed and inner
            // whitespace stay.
            txta = txta.Trim(' ', '\t', '\r', '\v', '\b', '\a', '\n');
            if (lower)
            {
                txta = txta.ToLower();
            }

            return txta;
        }


        /// <summary>
        /// Reads the field before the first match as an integer, so " 12 #galdavik#x" gives 12.
        /// With no match, an empty or non-numeric field, or overflow, it returns -1, which is the
        /// same as a stored "-1".
        /// </summary>
        public int txt_FSepInt32(string tx, Regex r)
        {

            Match m = r.Match(tx);
            int nr = -1;
            if (m.Success)
            {
                try
                {
                    nr = System.Convert.ToInt32(txt_Normalize(tx.Substring(0, m.Index), false));
                }
                catch
                { }

            }
            return nr;
        }


        /// <summary>
        /// normalize trims through txt_Normalize and also lowers when lower is set; lower alone
        /// only lowers. With no match the result is -1, the same as a real hash of -1.
        /// </summary>
        public int txt_FSepToHash(string tx, Regex r, bool normalize, bool lower)
        {

            Match m = r.Match(tx);
            string nrs = "-1";
            bool OK = true;
            int h = -1;

            if (m.Success)
            {
                try
                {
                    nrs = tx.Substring(0, m.Index);
                }
                catch
                {
                    OK = false;
                }
                if (OK)
                {
                    if (normalize)
                    {
                        nrs = txt_Normalize(nrs, lower);
                    }
                    else
                    {
                        if(lower)
                        {
                            nrs = nrs.ToLower();
                        }
                                    
                    }
                    h = nrs.GetHashCode();
                }
            }
            return h;

           
        }


        /// <summary>
        /// Sorts T in place and returns the same list object. Type 0 sorts by the integer first
        /// field, types 1 to 4 by the hash of the first field with the flags listed below, and type
        /// 5 by the length of the first Mainsep field.
        /// </summary>
        public List<string> SortArray(List<string> T, string sep, int type)
        {
            // sep is compiled as a regex pattern and used only by types 0 to 4. Type 5 uses the
            // static r instead.
            Regex r = new Regex(sep);
            // type must be 0 to 5, because only those branches fill test and test1.
            string[] test = new string[T.Count];
            int[] test1 = new int[T.Count];
            int t = 0;
            int l = 0;
            // 0 nr; 1 hash; 2 normalize lower to hash; 3 normalize to hash; 4 only lower to hash
            //5 text length
            for (t = 0; t < T.Count; t++)
            {
                if (type == 0)
                {
                    l = this.txt_FSepInt32(T[t], r);
                    test1[t] = l;
                    test[t] = T[t];
                }
                if (type == 1)
                {
                    l = this.txt_FSepToHash(T[t], r, false,false);
                    test1[t] = l;
                    test[t] = T[t];
                }
                if (type == 2)
                {
                    l = this.txt_FSepToHash(T[t], r, true,true);
                    test1[t] = l;
                    test[t] = T[t];
                }
                if (type == 3)
                {
                    l = this.txt_FSepToHash(T[t], r, true,false);
                    test1[t] = l;
                    test[t] = T[t];
                }
                if (type == 4)
                {
                    l = this.txt_FSepToHash(T[t], r, false,true);
                    test1[t] = l;
                    test[t] = T[t];
                }
                if (type == 5)
                {
                    l = text_GetFirstMatchdbdic(T[t], false).Length;
                    test1[t] = l;
                    test[t] = T[t];
                }

            }

            // Sorts test by the keys in test1. The sort is not stable, so equal keys may swap
            // places. Hash keys put equal first fields together but give no readable order.
            // Example with type 0: "3#galdavik#c" and "1#galdavik#a" have keys 3 and 1, so
            // "1#galdavik#a" comes first.
            Array.Sort(test1, test);
            T.Clear();
            T.AddRange(test);
            test = null;
            test1 = null;
            return T;
        }

        /// <summary>
        /// Puts sep between the items and not after the last one, so ["a","b"] with "#galdavik#"
        /// gives "a#galdavik#b" and an empty list gives "". Setting T to null clears only the local
        /// reference.
        /// </summary>
        public string Array_CombineText(List<string> T, string sep)
        {
            int i = 0;
            System.Text.StringBuilder SB_txt = new System.Text.StringBuilder();
            for (i = 0; i < T.Count; i++)
            {
                SB_txt.Append(T[i] + sep);
            }
            // In a non-empty list the last thing appended is sep, so removing sep.Length
            // characters strips exactly that separator.
            if (SB_txt.Length >= sep.Length)
            {
                SB_txt.Remove(SB_txt.Length - sep.Length, sep.Length);
            }
            T = null;
            return SB_txt.ToString();
        }

        /// <summary>
        /// '#' is literal in a regex built without options, so r matches this marker text exactly.
        /// r is shared by every method that splits on Mainsep and by text_GetFirstMatchdbdic.
        /// </summary>
        private static string Mainsep = "#galdavik#";
        private static Regex r = new Regex(Mainsep);


        /// <summary>
        /// Keeps only records whose field pos contains text, trims that field, copies it into field
        /// pos1 when usePos1 is set and that field exists, and rejoins the record. Example with pos
        /// 1 and pos1 2: "12#galdavik# Hi #galdavik#x" becomes "12#galdavik#Hi#galdavik#Hi".
        /// </summary>
        public List<string> Array_Normalize(List<string> T, int pos, int pos1, bool IfEmptyDel, bool usePos1)
        {
            int i = 0;
            List<string> T1 = new List<string>();
            List<string> ret = new List<string>();
            for (i = 0; i < T.Count; i++)
            {

                T1 = SepToList(T[i], Mainsep, r, 0);
                if (T1.Count - 1 >= pos)
                {
                    // A field passes only if it has a word character that is not a digit, such as
                    // a letter or underscore. Records with too few fields, or whose field holds
                    // only digits, punctuation or spaces, are left out.
                    if (Regex.Replace(T1[pos], @"(\d|\W)", "").Length > 0)
                    {
                        T1[pos] = T1[pos].Trim('\t', '\a', '\v', '\r', '\n', ' ');
			if (IfEmptyDel)
                        {
                            if (usePos1 && T1.Count - 1 >= pos1)
                            {
                                T1[pos1] = T1[pos];
                            }
                            
                            // Because SepToList drops a trailing empty piece, a record ending in
                            // Mainsep comes back without that ending.
                            ret.Add(Array_CombineText(T1, Mainsep));
                        }
                        else
                        {
                            if (usePos1 && T1.Count - 1 >= pos1)
                            {
                                T1[pos1] = T1[pos];
                            }
                            ret.Add(Array_CombineText(T1, Mainsep));
                        }
                    }
                }

            }
            T = null;
            return ret;
        }


        /// <summary>
        /// Uses the same letter check on Sent_org. The trimmed sentence is written back to the
        /// input items, so the caller's list sees it. Each kept item goes to Y.Add with Sent_org in
        /// two argument places and "" as the sixth, and res is replaced by the list Add returns.
        /// </summary>
        public List<BTT_struct.BTT_struct.Trans_Doc> Array_NormalizeDB(List<BTT_struct.BTT_struct.Trans_Doc> T, bool IfEmptyDel)
        {
            List<BTT_struct.BTT_struct.Trans_Doc> res = new List<BTT_struct.BTT_struct.Trans_Doc>();
            BTT_struct.BTT_struct.Trans_Doc Y = new BTT_struct.BTT_struct.Trans_Doc();
            int i = 0;
            for (i = 0; i < T.Count; i++)
            {
                    if (Regex.Replace(T[i].Sent_org, @"(\d|\W)", "").Length > 0)
                    {
                        // Trims only vertical tab, bell, form feed and space, so tabs and line
                        // breaks at the ends stay.
                        T[i].Sent_org = T[i].Sent_org.Trim('\v', '\a', '\f', ' ');
                        

                        if (IfEmptyDel)
                        {
                            if (T[i].Sent_org.Length>0)
                            {

                                res = Y.Add(T[i].KeyPos, T[i].Para_Nr, T[i].Para_pos, T[i].Sent_org, T[i].Sent_org, "", res);
                            }
                        }
                        else
                        {
                            res = Y.Add(T[i].KeyPos, T[i].Para_Nr, T[i].Para_pos, T[i].Sent_org, T[i].Sent_org, "", res);
                        }

                    }
             }
            
            return res;
        }


       
        

        
        /// <summary>
        /// Changes the items in place and returns the same list it was given.
        /// </summary>
        public List<BTT_struct.BTT_struct.Trans_Para> Array_NormalizeParagrapgh(List<BTT_struct.BTT_struct.Trans_Para> DBPara)
        {
            int i = 0;

            for (i = 0; i < DBPara.Count; i++)
            {
                // Records whose Para_Txt is "Hyperlink" keep their text. For all others Para_Txt
                // is rebuilt from Para_org without its carriage returns.
                if (DBPara[i].Para_Txt != "Hyperlink")
                {
                    DBPara[i].Para_Txt =  DBPara[i].Para_org.Replace("\r","");
                }
               
            }
            return DBPara;
        }


        public List<BTT_struct.BTT_struct.Trans_Para> Array_NormalizeParagrapghtxt(List<string> T)
        {
            List<BTT_struct.BTT_struct.Trans_Para> DBPara = new List<BTT_struct.BTT_struct.Trans_Para>();
            BTT_struct.BTT_struct.Trans_Para P = new BTT_struct.BTT_struct.Trans_Para();
            int i = 0;
            //create para DB
            for (i = 0; i < T.Count; i++)
            {
                // Each string goes to Add with its list index as the first argument and the string
                // twice, and DBPara is replaced by the list Add returns.
                DBPara = P.Add(i, T[i], T[i], DBPara);
            }
            return DBPara;
        }


        /// <summary>
        /// find is a regex pattern with Multiline set. Returns where the match with zero-based
        /// number match_nr starts, or -1 if there are fewer matches. For example, with the pattern
        /// "\"" on a"b"c and match_nr 1 the result is 3.
        /// </summary>
        public int text_MatchtxtRetPos(string txt, string find, int match_nr)
        {
            int matchIndex = -1; //-1 not found
            Regex r = new Regex(find, RegexOptions.Multiline);
            MatchCollection m = r.Matches(txt);
            if (match_nr >= m.Count)
            {
                matchIndex = -1;
            }
            else
            {
                // match_nr must not be negative, because a negative index throws from the match
                // collection.
                matchIndex = m[match_nr].Index;
                
            }
            return matchIndex;
        }

        /// <summary>
        /// Removes index-entry fields that start at an "xe" mark. The character just before "xe"
        /// must have code 19, and the character after the field's second double quote must have
        /// code 21. Otherwise the text is returned unchanged. Only type 0 does anything;
        /// any other type returns the input as it is.
        /// </summary>
        public string ExcludeControlText(string text, int type, bool OnlyHiddentxt)
        {
            bool OK = true;
            int currentIndex = -1;
            int fieldEnd = -1;
            int charCode = -1;
            if (type == 0)
            {
                // Repeats until a pass leaves the text unchanged, so it stops at the first field
                // that cannot be removed, even if later fields could be.
                while (OK)
                {
                    string before = text;

                    if (Regex.IsMatch(text, @"xe"))
                    {
                        // The lookbehind needs a code-19 character just before "xe". A plain "xe"
                        // gives -1, nothing changes, and the loop ends.
                        currentIndex = text_MatchtxtRetPos(text, "(?<=\\x13)xe", 0); //store pos so we could cut remove ControlSign
                        if (currentIndex >= 1)
                        {
                            // Steps back onto the code-19 character, so the cut starts there.
                            currentIndex = currentIndex - 1;

                            // The quote index is counted from the field's start; with no second
                            // quote it falls on the code-19 character, which fails the check.
                            fieldEnd = currentIndex + text_MatchtxtRetPos(text.Substring(currentIndex), "\"", 1); //so we store pos in this length will Control Sign End to be removed
                            if (fieldEnd + 2 <= text.Length)
                            {
                                // Reads the character just after the second quote and takes its
                                // code. Example: with A, code 19, xe "B", code 21, C, the field
                                // starts at 1, the second quote is at 7 and the check reads the
                                // code-21 character at 8.
                                charCode = Convert.ToChar(text.Substring(fieldEnd + 1, 1));
                                if (charCode == 21)
                                {
                                    fieldEnd = fieldEnd + 2;
                                    // The cut runs from the code-19 character through the code-21
                                    // character. In the example that is 8 characters starting at
                                    // 1.
                                    string cutStr = text.Substring(currentIndex, fieldEnd - currentIndex);
                                    if (!OnlyHiddentxt)
                                    {
                                        // Replace removes every copy of the cut text, so the
                                        // example gives "AC".
                                        text = text.Replace(cutStr, "");
                                    }
                                    else
                                    {
                                        // Keeps only the inner text, xe "B" in the example. The
                                        // next pass finds no code-19 mark, and the pass after that
                                        // changes nothing, so the loop ends.
                                        text = cutStr.Substring(1, cutStr.Length - 2);
                                    }
                                }
                            }
                        }
                        if (text == before)
                        {
                            OK = false;
                        }
                    }
                    else
                    {
                        OK = false;//no more xe marks
                    }

                }
            }//Controlled Text END
            return text;
        }




        /// <summary>
        /// Splits with a regex built from sep, using type 0 of SepToList, so the rules for drift
        /// and trailing pieces given there apply.
        /// </summary>
        public string[] StrToArr(string txt, string sep)
        {
            string[] T;
            Regex r1 = new Regex(sep);
            List<string> parts = new List<string>();
            parts = SepToList(txt, sep, r1, 0);
            T = new string[parts.Count];
            for (int ic = 0; ic < parts.Count; ic++)
            {
                T[ic] = parts[ic];
            }
            r1 = null;
            parts = null;
            return T;

        }

        /// <summary>
        /// Joins like Array_CombineText but for an array; an empty array gives "".
        /// </summary>
        public string ArrToString(string[] Arr, string sep)
        {
            int le = Arr.Length;
            int t = 0;
            string txt = "";
            for (t = 0; t < le; t++)
            {
                txt = txt + Arr[t] + sep;
            }
            if (txt.Length >= sep.Length)
            {
                txt = txt.Substring(0, txt.Length - sep.Length); //remove last sep
            }
            return txt;
        }


        /// <summary>
        /// Returns the text between the first and second matches: "a#galdavik#b#galdavik#c" gives
        /// "b". With one match it returns everything after it, and with none it returns the whole
        /// source. It skips sep.Length characters, so a match must be that long.
        /// </summary>
        public string txt_Get2ndMatch(string txt_Source, string sep) //match more get first match end
        {
            string txt = "";
            Regex r = new Regex(sep);
            Match m = r.Match(txt_Source);
            if (m.Success)
            {
                string tx = txt_Source.Substring(m.Index + sep.Length);
                m = r.Match(tx);
                if (m.Success)
                {
                    txt = tx.Substring(0, m.Index);
                }
                else
                {
                    txt = tx;
                }
            }
            else
            {
                txt = txt_Source;
            }
            m = null;
            r = null;
            return txt;
        }



        /// <summary>
        /// Returns the text before the first match, or the whole source if nothing matches.
        /// </summary>
        public string text_GetFirstMatch(string txt_Source, string sep) //match more get first match end
        {
            string txt = "";
            Regex r = new Regex(sep);
            Match m = r.Match(txt_Source);
            if (m.Success)
            {
                txt = txt_Source.Substring(0, m.Index);
            }
            else
            {
                txt = txt_Source;
            }
            m = null;
            r = null;
            return txt;
        }

        /// <summary>
        /// Always splits on the static Mainsep regex. normalize trims spaces, tabs and line breaks
        /// and lowers the result.
        /// </summary>
        private string text_GetFirstMatchdbdic(string txt_Source, bool normalize) //match more get first match end
        {
            string txt = "";
            Match m = r.Match(txt_Source);
            if (m.Success)
            {
                txt = txt_Source.Substring(0, m.Index);
            }
            else
            {
                txt = txt_Source;
            }
            if (normalize)
            {
                if (txt.Length > 0)
                {
                    txt = txt.Trim(' ', '\t', '\r','\n').ToLower();
                    
 
                }
            }
            m = null;
            return txt;
        }

        /// <summary>
        /// Returns -1 for any value Convert.ToInt32 cannot convert, so that result cannot be told
        /// apart from a real -1.
        /// </summary>
        public int Text_ConvToInt32(object txt)
        {
            try
            {
                return System.Convert.ToInt32(txt);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Keys a record by its first Mainsep field, as a hash when HashYN is set and otherwise as
        /// an integer, with -1 when that field is not a number.
        /// </summary>
        public int text_GetFirstHash_dbdic(string txt_Source, bool normalize, bool HashYN) //match more get first match end
        {

            int nr = 0;
            string txt = this.text_GetFirstMatchdbdic(txt_Source, normalize);
            if (HashYN)
            {
                try
                {
                    nr = txt.GetHashCode();
                }
                catch
                {
                    nr = 0;
                }
            }
            else
            {
                nr = this.Text_ConvToInt32(txt);
            }
            return nr;
        }


        /// <summary>
        /// Appends each field of txt2 from its third field onward that txt1 does not already hold,
        /// then joins with sep. Example with ";": "1#galdavik#a#galdavik#x" and
        /// "2#galdavik#b#galdavik#x#galdavik#y" give "1;a;x;y".
        /// </summary>
        public string text_Combine2to1(string txt1, string txt2, string sep)
        {
            List<string> T = new List<string>();
            List<string> T2 = new List<string>();
            T = this.SepToList(txt1, Mainsep, r, 0);
            T2 = this.SepToList(txt2, Mainsep, r, 0);
            int i = 0;

            for (i = 2; i < T2.Count; i++)
            {
                if (!T.Contains(T2[i]))
                {
                    T.Add(T2[i]);
                }
            }
            string txt=this.Array_CombineText(T,sep);
            T = null;
            T2 = null;
            return txt;
        }



        /// <summary>
        /// Hashes each entry after trimming and lowering it through txt_Normalize, and keeps the
        /// list order so H[i] belongs to T[i].
        /// </summary>
        public List<int> ListstrConvToHash(List<string> T)
        {
            List<int> H = new List<int>();
            for (int i = 0; i < T.Count; i++)
            {
                H.Add(this.txt_Normalize(T[i], true).GetHashCode());
            }
            return H;
        }

        public List<int> ListstrConvToHash2(List<string> T)
        {
            List<int> H = new List<int>();
            for (int i = 0; i < T.Count; i++)
            {
                // Trims only spaces and the listed punctuation at the ends, not tabs or line
                // breaks, before lowering.
                H.Add(T[i].Trim(' ', ',', '.', ';', ':', '?', '!').ToLower().GetHashCode());
            }
            return H;
        }

        /// <summary>
        /// Drops the first nrRe fields, so "1#galdavik#2#galdavik#a" with 2 gives ["a"]. With fewer
        /// fields nothing is removed, and nrRe must not be negative.
        /// </summary>
        public List<string> txt_RemovHashDefReListstr(string txt, int nrRe)
        {
            List<string> T = new List<string>();
            T = this.SepToList(txt, Mainsep, r, 0);
            if (T.Count >= nrRe)
            {
                T.RemoveRange(0, nrRe);
            }
            return T;
        }



        /// <summary>
        /// Returns every field after the first. SepToList always returns at least one field, so
        /// RemoveAt(0) has an element to remove.
        /// </summary>
        private List<string> txt_RemovHashCreatList(string txt)
        {
            List<string> T = new List<string>();
            T = this.SepToList(txt, Mainsep, r, 0);
            int i = 1;
            List<string> T2 = new List<string>();
            for (i = 1; i < T.Count; i++)
            {
                if (!T2.Contains(T[0] + Mainsep + T[i]))
                {
                    T2.Add(T[0] + Mainsep + T[i]);
                }
            }
            T.RemoveAt(0);
            return T;
        }

        /// <summary>
        /// Joins the fields after the first field of every record into one list, in input order.
        /// </summary>
        public List<string> Array_SearchRes(List<string> T)
        {
            List<string> res = new List<string>();
            for (int i = 0; i < T.Count; i++)
            {
                res.AddRange(txt_RemovHashCreatList(T[i]));
            }
            return res;
        }


        /// <summary>
        /// True only when the trimmed text ends in '*': "ab* " gives true and "a*b" gives false.
        /// </summary>
        public bool IsWildCardSe(string txt)
        {
            bool ok = false;
            if (Regex.IsMatch(txt, @"(\*)"))
            {
                txt = txt.Trim('\n', ' ', '\r', '\t', '\v', '\a');
                if (txt.Substring(txt.Length - 1, 1) == "*")
                {
                    ok = true;
                }

            }
            return ok;
        }



        public List<string> FixedSpecCharStr(string[] charSpec1, string sep)
        {
            List<string> L = new List<string>();
            int i = 0;
            int ix = 1;
            string txtSp = "";
            for (i = 0; i < charSpec1.Length; i++)
            {
                ix = i + 1;
                if (charSpec1[i] == "#")
                {
                    txtSp = "";
                }
                else
                {
                    txtSp = charSpec1[i];
                }

                // Numbers from 1: ["x","#"] with ";" gives ["F1;x","F2;"], because a "#" entry
                // becomes an empty value.
                L.Add("F" + ix + sep + txtSp); //add F for excel file format
            }

            return L;
        }

    }
}
