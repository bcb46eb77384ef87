/*
 * Keeps several kinds of records in plain List<T> collections. Most record classes carry find, add
 * and update helpers that take the list as an argument, change it in place and hand it back. To
 * save a list, each record is flattened into fields joined by a caller-given separator, with empty
 * text written as "#", and the enclosing class binary-serializes the resulting lines and encodes
 * them as Base64. Loading runs these steps backwards: the Base64 text is deserialized through a
 * binder that admits only string and int lists, each line is split with a regular expression built
 * from the same separator, and "#" is mapped back to a default. A separate pair of methods
 * rewrites or reads a single prefixed line in a UTF-8 text file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace BTT_struct
{
    public partial class BTT_struct
    {
        /// <summary>
        /// Returns the index of the first element of T that equals txt once leading and trailing
        /// periods, commas, colons and semicolons are trimmed from both, or −1 if none does.
        /// Example: txt "end." matches an element "end,". The comparison is case-sensitive, and
        /// punctuation inside the word is kept.
        /// </summary>
        public int NTW_Find(List<string> T, string txt)
        {
            int back = -1;
            txt = txt.Trim(new char[] { '.', ',', ':', ';' });
            back = T.FindIndex(delegate(string P) { return P.Trim(new char[] { '.', ',', ':', ';' }) == txt; });
            return back;
        }

        /// <summary>
        /// Splits text at every match of r, cutting each piece from the end of the previous
        /// separator to the start of the next match. Example with sep ";": "a;;c" gives "a", "",
        /// "c", but "a;b;" gives only "a", "b" because a trailing empty piece is not added. Text
        /// with no match comes back as a one-element list holding the whole text, so an empty
        /// string yields a list with one empty string.
        /// </summary>
        private List<string> SepToList(string text, string sep, Regex r)
        {
            List<string> back = new List<string>();
            int start = 0;
            int pos = 0;
            int len = 0;
            Match m = r.Match(text);

            while (m.Success)
            {
                pos = m.Index;
                len = pos - start;
                try { back.Add(text.Substring(start, len)); }
                catch { }
                m = m.NextMatch();
                // The next piece starts sep.Length characters past the match, not past the match's
                // own length. The pattern is therefore expected to match exactly the text of sep,
                // as a plain literal separator does.
                start = pos + sep.Length;
            }

            // After the loop, pos holds the index of the last match, and stepping past it gives
            // the start of the tail piece. With "a;b;c" the last match is at 3, so the tail is
            // "c", taken from index 4.
            pos += sep.Length;
            len = text.Length - pos;
            // The tail is added only when at least one match was found and something follows the
            // last separator. When nothing matched, the step below supplies the whole text
            // instead.
            if ((back.Count > 0) && (pos < text.Length) && (pos + len <= text.Length))
            {
                try { back.Add(text.Substring(pos, len)); }
                catch { }
            }
            if (back.Count == 0) { back.Add(text); }
            m = null;
            return back;
        }

        /// <summary>
        /// Compiles sep as a regular expression and copies the pieces from SepToList into an array.
        /// Every deserializer in this file splits a stored record with it, so sep must be the same
        /// string that was given to ArrToString when the record was written.
        /// </summary>
        public string[] StrToArr(string txt, string sep)
        {
            Regex r = new Regex(sep);
            List<string> parts = new List<string>();
            parts = SepToList(txt, sep, r);
            string[] back = new string[parts.Count];
            for (int i = 0; i < parts.Count; i++)
            {
                back[i] = parts[i];
            }
            r = null;
            parts = null;
            return back;
        }

        /// <summary>
        /// Joins the elements with sep between them by appending sep after each one and then
        /// cutting off the final one. A null element is concatenated as empty text. Example:
        /// ["3","x","7"] with ";" first builds "3;x;7;" and then trims it to "3;x;7".
        /// </summary>
        public string ArrToString(string[] Arr, string sep)
        {
            int count = Arr.Length;
            string back = "";
            for (int i = 0; i < count; i++)
            {
                back = back + Arr[i] + sep;
            }
            back = back.Substring(0, back.Length - sep.Length);
            return back;
        }

        /// <summary>
        /// Binary-serializes SL into a memory stream and returns the bytes as Base64 text. It is
        /// the last step of the list serializers in this file, which pass it a List&lt;string&gt;
        /// of joined records. KeyConf also passes it each record's own key list.
        /// </summary>
        public string SerObjToStr(object SL)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, SL);
            // GetBuffer returns the stream's whole internal buffer, which can be longer than what
            // was written, so only the first ms.Length bytes are encoded.
            string back = Convert.ToBase64String(ms.GetBuffer(), 0, Convert.ToInt32(ms.Length));
            ms.Close();
            return back;
        }

        /// <summary>
        /// Reverses SerObjToStr for a List&lt;int&gt;. An empty input gives an empty list;
        /// otherwise the Base64 text is decoded and deserialized through ListOnlyBinder. Malformed
        /// Base64 makes FromBase64String throw, and a payload holding another allowed type, such as
        /// List&lt;string&gt;, fails the cast.
        /// </summary>
        public List<int> SerStrToListInt32(string input)
        {
            List<int> back = new List<int>();
            if (input.Length > 0)
            {
                MemoryStream ms = ConStrToMemStr(input);
                BinaryFormatter bf = new BinaryFormatter();
                // The binder must be set before Deserialize runs so that each type name read from
                // the stream passes through ListOnlyBinder.
                bf.Binder = new ListOnlyBinder();
                back = (List<int>)bf.Deserialize(ms);
                ms.Close();
            }
            return back;
        }

        /// <summary>
        /// Decodes Base64 text into a memory stream positioned at its start. The callers close the
        /// stream after deserializing.
        /// </summary>
        private MemoryStream ConStrToMemStr(string input)
        {
            byte[] bytes = Convert.FromBase64String(input);
            MemoryStream ms = new MemoryStream(bytes);
            return ms;
        }

        /// <summary>
        /// Same steps as SerStrToListInt32, but for a List&lt;string&gt;. Although private, it is
        /// called from the nested record classes below, which C# allows for members of the
        /// enclosing type. It is the first step of all the list deserializers.
        /// </summary>
        private List<string> SerStrToListStr(string input)
        {
            List<string> back = new List<string>();
            if (input.Length > 0)
            {
                MemoryStream ms = ConStrToMemStr(input);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new ListOnlyBinder();
                back = (List<string>)bf.Deserialize(ms);
                ms.Close();
            }
            return back;
        }

        /// <summary>
        /// Limits what the formatter may build: each type name in the stream is resolved and
        /// returned only when it is exactly List&lt;string&gt;, List&lt;int&gt;, string or int. Any
        /// other type raises SerializationException and aborts Deserialize.
        /// </summary>
        private sealed class ListOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes GetType return null instead of throwing when the name does
                // not resolve. Null matches none of the four checks below, so it falls through to
                // the throw.
                Type t = Type.GetType(typeName + ", " + assemblyName, false);
                if ((t == typeof(List<string>)) || (t == typeof(List<int>)) || (t == typeof(string)) || (t == typeof(int)))
                {
                    return t;
                }
                throw new SerializationException("Type not allowed: " + typeName);
            }
        }

        /// <summary>
        /// The nested record classes create an instance through this constructor only to call the
        /// splitting, joining and serialization helpers.
        /// </summary>
        public BTT_struct() { }


        /// <summary>
        /// A named list of strings. Add does not check for an existing name, so the list can hold
        /// duplicates, and FindIndex, Find and update then act on the first match in list order.
        /// </summary>
        public class KeyConf
        {
            public string Name;
            public List<string> KeyS;

            public KeyConf(string Name1, List<string> KeyS1)
            { Name = Name1; KeyS = KeyS1; }
            public KeyConf() { }


            public int FindIndex(string Name1, List<KeyConf> DB)
            {
                return DB.FindIndex(delegate(KeyConf P) { return P.Name == Name1; });
            }

            public KeyConf Find(string Name1, List<KeyConf> DB)
            {
                return DB.Find(delegate(KeyConf P) { return P.Name == Name1; });
            }
            public bool FindExist(string Name1, List<KeyConf> DB)
            {
                bool back = false;
                if (Find(Name1, DB) != null)
                {
                    back = true;
                }
                return back;
            }

            /// <summary>
            /// Collects each distinct Name in order of first appearance, so duplicate names in DB
            /// collapse into one entry.
            /// </summary>
            public List<string> FindALLNames(List<KeyConf> DB)
            {
                List<string> back = new List<string>();
                for (int i = 0; i < DB.Count; i++)
                {
                    if (!back.Contains(DB[i].Name)) { back.Add(DB[i].Name); }
                }
                return back;
            }

            public List<KeyConf> Add(string Name1, List<string> KeyS1, List<KeyConf> DB)
            {
                DB.Add(new KeyConf(Name1, KeyS1));
                return DB;
            }
            /// <summary>
            /// Replaces the KeyS of the first record named Name1 with the caller's list reference
            /// itself. When no record has that name, the list is returned unchanged.
            /// </summary>
            public List<KeyConf> update(string Name1, List<string> KeyS1, List<KeyConf> DB)
            {
                int index = FindIndex(Name1, DB);
                if ((index >= 0) && (index < DB.Count))
                {
                    DB[index].KeyS = KeyS1;
                }
                return DB;
            }
            /// <summary>
            /// Builds one line per record: Name, then sepDB, then the record's KeyS serialized on
            /// its own to Base64, or "#" when KeyS is null. The list of lines is then serialized
            /// once more. The inner value is Base64 text made of letters, digits, '+', '/' and '=',
            /// so sepDB must not match any of those characters, or DeSerialize would split inside
            /// it.
            /// </summary>
            public string Serialize(List<KeyConf> DB, string sepDB)
            {

                BTT_struct Str = new BTT_struct();
                int i = 0;
                List<string> back = new List<string>();
                // The same two-slot array is reused for every record; both slots are overwritten
                // before each join.
                string[] tmpcsv = new string[2];
                string tmp = string.Empty;

                for (i = 0; i < DB.Count; i++)
                {

                    tmpcsv[0] = DB[i].Name;
                    if (DB[i].KeyS != null)
                    {
                        // Each record's key list is serialized on its own, so every line carries
                        // Base64 text inside the outer Base64 payload.
                        tmpcsv[1] = Str.SerObjToStr(DB[i].KeyS);
                    }
                    else
                    {
                        tmpcsv[1] = "#";
                    }



                    // A record with an empty name is therefore absent after a save and load.
                    if (tmpcsv[0].Length > 0) { back.Add(Str.ArrToString(tmpcsv, sepDB)); }//only add when name exist

                }

                tmp = Str.SerObjToStr(back);
                back = null;
                Str = null;

                return tmp;
            }
            /// <summary>
            /// Reverses Serialize. The outer Base64 text becomes the list of lines, each line is
            /// split at sepDB into a name and the key-list text, and SerStrToListStr decodes the
            /// key list. A name of "#" is skipped, and a key field of "#" becomes a null KeyS,
            /// matching the marker Serialize writes for a null list.
            /// </summary>
            public List<KeyConf> DeSerialize(string DBstr, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<KeyConf> back = new List<KeyConf>();

                tmplist = Str.SerStrToListStr(DBstr);
                int i = 0;
                string[] tmpcsv = new string[2];
                bool Ins_F = true;

                for (i = 0; i < tmplist.Count; i++)
                {
                    // Each line is expected to split into exactly two pieces, which holds when
                    // sepDB cannot occur in the name or in the Base64 text.
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);

                    Ins_F = true;
                    if (tmpcsv[0] == "#") { Ins_F = false; }
                    if (tmpcsv[1] == "#") { tmpcsv[1] = null; }

                    if (Ins_F)
                    {
                        if (tmpcsv[1] != null) { back = Add(tmpcsv[0], Str.SerStrToListStr(tmpcsv[1]), back); }
                        else { back = Add(tmpcsv[0], null, back); }
                    }
                }

                return back;
            }

        }
        /// <summary>
        /// A single record of five strings and one int. Unlike the list types in this file, it is
        /// serialized to a plain joined line without Base64 wrapping, and that line is what
        /// Desserialize expects.
        /// </summary>
        public class DBConf
        {
            public string A;
            public string B;
            public string C;
            public int D;
            public string E;
            public string F;
            public DBConf(string A1, string B1, string C1, int D1, string E1, string F1)
            {
                A = A1;
                B = B1;
                C = C1;
                D = D1;
                E = E1;
                F = F1;

            }
            public DBConf() { }

            /// <summary>
            /// Writes A, B, C, D, E, F in that fixed order, joined by sepDB, and turns empty
            /// strings into "#" so that the split in Desserialize finds all six positions. D's text
            /// comes from int.ToString and is never empty, so its "0" fallback does not apply.
            /// Example with ";": A "x", B "", C "y", D 5, E "z", F "z" gives "x;#;y;5;z;z".
            /// </summary>
            public string Searilaize(DBConf DB, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                string[] tmpcsv = new string[6];
                string tmp = string.Empty;
                tmpcsv[0] = DB.A;
                tmpcsv[1] = DB.B;
                tmpcsv[2] = DB.C;
                tmpcsv[3] = DB.D.ToString();
                tmpcsv[4] = DB.E;
                tmpcsv[5] = DB.F;
                if (tmpcsv[0].Length == 0) { tmpcsv[0] = "#"; }
                if (tmpcsv[1].Length == 0) { tmpcsv[1] = "#"; }
                if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }
                if (tmpcsv[3].Length == 0) { tmpcsv[3] = "0"; }
                if (tmpcsv[4].Length == 0) { tmpcsv[4] = "#"; }
                if (tmpcsv[5].Length == 0) { tmpcsv[5] = "#"; }

                tmp = Str.ArrToString(tmpcsv, sepDB);
                Str = null;
                return tmp;
            }
            /// <summary>
            /// Splits tmp at sepDB, maps "#" back to an empty string in the text slots, and builds
            /// a new DBConf. The instance the method is called on is not changed.
            /// </summary>
            public DBConf Desserialize(string tmp, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                DBConf back = new DBConf();
                int di = 0;
                string[] tmpcsv = new string[6];

                tmpcsv = Str.StrToArr(tmp, sepDB);
                if (tmpcsv[0] == "#") { tmpcsv[0] = ""; }
                if (tmpcsv[1] == "#") { tmpcsv[1] = ""; }
                if (tmpcsv[2] == "#") { tmpcsv[2] = ""; }
                if (tmpcsv[3] == "#") { tmpcsv[3] = "0"; }
                if (tmpcsv[4] == "#") { tmpcsv[4] = ""; }
                if (tmpcsv[5] == "#") { tmpcsv[5] = ""; }


                // Convert.ToInt16 accepts only −32768 to 32767. A stored D of 40000 overflows, the
                // exception is swallowed, and D comes back as 0; non-numeric text gives 0 the same
                // way.
                try { di = Convert.ToInt16(tmpcsv[3]); }
                catch { }

                back.A = tmpcsv[0]; back.B = tmpcsv[1]; back.C = tmpcsv[2]; back.D = di; back.E = tmpcsv[4]; back.F = tmpcsv[5];



                return back;
            }
        }
        /// <summary>
        /// An LP/value pair with list helpers, plus two methods that treat a text file as lines
        /// that begin with an LP prefix followed directly by its value. Add does not check for an
        /// existing LP, and update changes only the first match.
        /// </summary>
        public class DBMain
        {
            public string LP;
            public string value;
            public DBMain(string LP1, string value1)
            { LP = LP1; value = value1; }
            public DBMain() { }
            public List<DBMain> Add(string LP1, string value1, List<DBMain> DB)
            {
                DB.Add(new DBMain(LP1, value1));
                return DB;
            }
            public int FindIndex(string LP1, List<DBMain> DB)
            {
                return DB.FindIndex(delegate(DBMain P) { return P.LP == LP1; });
            }
            public List<DBMain> update(string LP1, string value1, List<DBMain> DB)
            {
                int index = FindIndex(LP1, DB);
                if ((index >= 0) && (index < DB.Count))
                {
                    DB[index].value = value1;
                }
                return DB;
            }
            /// <summary>
            /// Rewrites FILENAME1 through a sibling file named FILENAME1 + "tmp". Each line that
            /// begins with LP is written as LP + value, other lines are copied, and the tmp file
            /// then replaces the original. Returns false when reading or writing fails, in which
            /// case the original is not deleted, or when the delete and move fail. Example: with LP
            /// "Lang=" and value "de", the line "Lang=en" becomes "Lang=de".
            /// </summary>
            public bool MainSaveDB(string FILENAME1, string value, string LP)
            {
                string FilenameTmp = FILENAME1 + "tmp";
                bool back = true;
                // AppendText adds to an existing file, so a tmp file left from an earlier run is
                // removed first; otherwise its old lines would come before the new copy.
                if (System.IO.File.Exists(FilenameTmp)) { System.IO.File.Delete(FilenameTmp); }

                try
                {
                    using (StreamReader sr = new StreamReader(FILENAME1, Encoding.UTF8))
                    {
                        // File.AppendText writes UTF-8, the same encoding used to read the
                        // original file.
                        using (StreamWriter sw = System.IO.File.AppendText(FilenameTmp))
                        {
                            string lin;
                            while ((lin = sr.ReadLine()) != null)
                            {
                                // Lines shorter than LP, including blank ones, are not copied,
                                // so they are gone from the rewritten file. A line that is LP
                                // alone holds an empty value and is rewritten. An LP that is absent
                                // from the file is not appended.
                                if (lin.Length >= LP.Length)
                                {
                                    // Every line that starts with LP is replaced, not only the
                                    // first one. The comparison is ordinal and case-sensitive.
                                    if (LP == lin.Substring(0, LP.Length)) { sw.WriteLine(LP + value); }
                                    else { sw.WriteLine(lin); }
                                }

                            }

                        }
                        sr.Close();
                    }
                }
                catch { back = false; }

                // The original is deleted only after the copy finished without an exception. It is
                // deleted before the move because File.Move fails when the destination already
                // exists.
                if (back)
                {
                    try
                    {
                        System.IO.File.Delete(FILENAME1);
                        System.IO.File.Move(FilenameTmp, FILENAME1);
                    }
                    catch { back = false; }
                }

                return back;
            }

            /// <summary>
            /// Returns the value of the first line that begins with LP, or "" when no line matches
            /// or the file cannot be opened. A line must be longer than LP to match, so a line that
            /// holds only LP yields "" here.
            /// </summary>
            public string MainLoadDB(string FILENAME1, string LP)
            {
                string back = "";

                try
                {
                    using (StreamReader sr = new StreamReader(FILENAME1, Encoding.UTF8))
                    {

                        string lin;
                        while ((lin = sr.ReadLine()) != null)
                        {
                            if (lin.Length > LP.Length)
                            {
                                if (LP == lin.Substring(0, LP.Length))
                                {
                                    // Replace removes every occurrence of LP in the line, not only
                                    // the prefix: with LP "ab", the line "ab=xab" gives "=x".
                                    // Closing the reader here makes the next ReadLine throw, the
                                    // empty catch below ends the loop, and so the first match is
                                    // kept.
                                    back = lin.Replace(LP, "");
                                    sr.Close();
                                }
                            }

                        }
                        sr.Close();
                    }
                }
                catch { }

                return back;
            }
        }
        /// <summary>
        /// A typed key range from FirstKey to Last carrying two text values. CompareTo orders
        /// records by Last alone, so List.Sort puts them in ascending order of Last. Add, Update
        /// and DeSerialize sort after every change, and the nearest-match lookups depend on that
        /// order.
        /// </summary>
        public class DB_DICSENT : System.IComparable
        {
            public int type;
            public int FirstKey;
            public int Last;
            public string Values;
            public string Ext_Values;

            public DB_DICSENT(int type1, int FirstKey1, int Last1, string Values1, string Ext_Values1)
            {
                type = type1;
                FirstKey = FirstKey1;
                Last = Last1;
                Values = Values1;
                Ext_Values = Ext_Values1;

            }
            public DB_DICSENT() { }
            /// <summary>
            /// Only Last is compared, so records with equal Last compare as equal. List.Sort is not
            /// stable, so the relative order of such records can change on each sort.
            /// </summary>
            public int CompareTo(object obj)
            {
                DB_DICSENT TmpItem = (DB_DICSENT)obj;
                return Last.CompareTo(TmpItem.Last);
            }
            /// <summary>
            /// Returns every record of the given type, in list order.
            /// </summary>
            public List<DB_DICSENT> FindAll(int type, List<DB_DICSENT> DB)
            {
                return DB.FindAll(delegate(DB_DICSENT P) { return P.type == type; });
            }
            /// <summary>
            /// Returns the first record of the given type whose range contains Find, inclusive at
            /// both ends, or null if none does. Example: a record with FirstKey 10 and Last 20
            /// matches any Find from 10 to 20.
            /// </summary>
            public DB_DICSENT Find(int type, int Find, List<DB_DICSENT> DB)
            {
                return DB.Find(delegate(DB_DICSENT P) { return (P.FirstKey <= Find) && (P.Last >= Find) && (P.type == type); });
            }
            /// <summary>
            /// Returns the first record of the type whose FirstKey is at or above Find. In a list
            /// sorted by Last that holds non-overlapping ranges, this is the nearest range above
            /// Find, and the Last test then holds automatically.
            /// </summary>
            public DB_DICSENT FindClose(int type, int Find, List<DB_DICSENT> DB)
            {
                return DB.Find(delegate(DB_DICSENT P) { return (P.FirstKey >= Find) && (P.Last >= Find) && (P.type == type); });
            }
            /// <summary>
            /// Tries three steps in order: a range containing Find1, then the first range starting
            /// at or after Find1, then the list's final record if it has the requested type.
            /// Example with type 1 ranges 0–5 and 10–20: Find1 3 gives 0–5, Find1 7 gives 10–20,
            /// and Find1 25 falls through to the last record, 10–20. Returns null when all three
            /// steps fail.
            /// </summary>
            public DB_DICSENT FindCloseMatch(int type, int Find1, List<DB_DICSENT> DB)
            {
                DB_DICSENT back = new DB_DICSENT();
                back = Find(type, Find1, DB);

                if (back == null) { back = FindClose(type, Find1, DB); }
                if (back == null)
                {
                    // When the list is kept sorted by Last, the final element is the range with
                    // the highest Last, which serves as the fallback for keys above every range.
                    if ((DB.Count > 0) && (DB[DB.Count - 1].type == type))
                    {
                        back = DB[DB.Count - 1];
                    }
                }
                return back;
            }
            public List<DB_DICSENT> Sort(List<DB_DICSENT> DB)
            {
                DB.Sort();
                return DB;
            }
            /// <summary>
            /// Returns the index of the same inclusive containment match as Find, or −1 when no
            /// range holds Find.
            /// </summary>
            public int FindIndex(int type, int Find, List<DB_DICSENT> DB)
            {
                return DB.FindIndex(delegate(DB_DICSENT P) { return (P.FirstKey <= Find) && (P.Last >= Find) && (P.type == type); });
            }
            /// <summary>
            /// Appends the new range and re-sorts the whole list, so the new record's position
            /// depends on its Last, not on the order of calls.
            /// </summary>
            public List<DB_DICSENT> Add(int type1, int KeyFirst1, int Last1, string Value1, string Ext_Values1, List<DB_DICSENT> DB)
            {
                DB.Add(new DB_DICSENT(type1, KeyFirst1, Last1, Value1, Ext_Values1));
                DB.Sort();
                return DB;
            }
            /// <summary>
            /// Finds the range of type1 that contains KeyFirst1. If none does and the list has
            /// exactly one record, that record is used whatever its type or range. With
            /// OverWriteAllTelseF true, FirstKey, Last, Values and Ext_Values are all replaced;
            /// type is never changed. The list is re-sorted afterwards because Last may have moved.
            /// </summary>
            public List<DB_DICSENT> Update(int type1, int KeyFirst1, int NewKey, int Last1, string Value1, string Ext_Values1, List<DB_DICSENT> DB, bool OverWriteAllTelseF)
            {
                int index = FindIndex(type1, KeyFirst1, DB);
                if ((index == -1) && (DB.Count == 1)) { index = 0; }
                if ((index >= 0) && (index < DB.Count))
                {
                    if (OverWriteAllTelseF)
                    {
                        DB[index].FirstKey = NewKey;
                        DB[index].Last = Last1;
                        DB[index].Values = Value1;
                        DB[index].Ext_Values = Ext_Values1;
                    }
                    else
                    {
                        // An int's ToString is never empty, so this branch also always assigns
                        // FirstKey and Last. Only an empty Value1 or Ext_Values1 leaves the stored
                        // text as it was.
                        if (NewKey.ToString().Length > 0) { DB[index].FirstKey = NewKey; }
                        if (Last1.ToString().Length > 0) { DB[index].Last = Last1; }
                        if (Value1.Length > 0) { DB[index].Values = Value1; }
                        if (Ext_Values1.Length > 0) { DB[index].Ext_Values = Ext_Values1; }

                    }
                }
                DB.Sort();
                return DB;
            }

            /// <summary>
            /// Writes one line per record as type, FirstKey, Last, Values and Ext_Values joined by
            /// sepDB, with empty text replaced by "#", then serializes the list of lines to Base64.
            /// The numeric slots come from int.ToString and are never empty, so every record is
            /// written and only the two text slots can become "#".
            /// </summary>
            public string Serialize(List<DB_DICSENT> DB, string sepDB)
            {

                BTT_struct Str = new BTT_struct();
                int i = 0;
                List<string> back = new List<string>();
                string[] tmpcsv = new string[5];
                string tmp = string.Empty;

                for (i = 0; i < DB.Count; i++)
                {

                    tmpcsv[0] = DB[i].type.ToString();
                    tmpcsv[1] = DB[i].FirstKey.ToString();
                    tmpcsv[2] = DB[i].Last.ToString();
                    tmpcsv[3] = DB[i].Values;
                    tmpcsv[4] = DB[i].Ext_Values;

                    if (tmpcsv[1].Length == 0) { tmpcsv[1] = "#"; }
                    if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }
                    if (tmpcsv[3].Length == 0) { tmpcsv[3] = "#"; }
                    if (tmpcsv[4].Length == 0) { tmpcsv[4] = "#"; }


                    if (tmpcsv[0].Length > 0) { back.Add(Str.ArrToString(tmpcsv, sepDB)); }
                }

                tmp = Str.SerObjToStr(back);
                back = null;
                Str = null;

                return tmp;
            }
            /// <summary>
            /// Decodes the lines and splits each into five fields. "#" maps back to 0 for the
            /// numbers and to "" for the text. Each record goes through Add, so the returned list
            /// is sorted by Last whatever order the lines were stored in.
            /// </summary>
            public List<DB_DICSENT> DeSerialize(string DBstr, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<DB_DICSENT> back = new List<DB_DICSENT>();

                tmplist = Str.SerStrToListStr(DBstr);
                // Fir, La and De are declared outside the loop. When a field fails to convert, the
                // record takes the value parsed for the previous record, or the initial −1 or 0
                // for the first record.
                int i = 0, Fir = -1, La = 0, De = 0;
                string[] tmpcsv = new string[1];
                bool Ins_F = true;

                for (i = 0; i < tmplist.Count; i++)
                {
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);
                    Ins_F = true;
                    if (tmpcsv[0] == "#") { Ins_F = false; }
                    if (tmpcsv[1] == "#") { tmpcsv[1] = "0"; }
                    if (tmpcsv[2] == "#") { tmpcsv[2] = "0"; }
                    if (tmpcsv[3] == "#") { tmpcsv[3] = ""; }
                    if (tmpcsv[4] == "#") { tmpcsv[4] = ""; }

                    if (Ins_F)
                    {
                        try { De = Convert.ToInt32(tmpcsv[1]); }
                        catch { }
                        try { La = Convert.ToInt32(tmpcsv[2]); }
                        catch { }
                        // The type is read with ToInt16, so only values from −32768 to 32767
                        // convert.
                        try { Fir = Convert.ToInt16(tmpcsv[0]); }
                        catch { }

                        back = Add(Fir, De, La, tmpcsv[3], tmpcsv[4], back);
                    }
                }
                return back;
            }
            /// <summary>
            /// Returns the position where an entry with leading number Se would be inserted into T,
            /// where each string begins with an integer followed by a match of sep. Example with
            /// sep ";" and T ["1;a", "5;b"]: Se 3 gives 1, the first entry above 3; Se 9 gives 2,
            /// the end of the list; Se 5 gives −1, since no entry is above 5 and 5 is not above the
            /// last entry. An empty T gives −1.
            /// </summary>
            public int StringSubArr(List<string> T, int Se, string sep)
            {
                int Gs = -1;
                Regex r1 = new Regex(sep);

                // GetFirstInt32 runs on each element until one exceeds Se. An element whose prefix
                // is not a number counts as 0.
                Gs = T.FindIndex(delegate(string P) { return this.GetFirstInt32(P, r1) > Se; });
                if ((T.Count > 0) && (Gs == -1) && (Se > GetFirstInt32(T[T.Count - 1], r1))) { Gs = T.Count; }//no key found just write last
                return Gs;
            }
            /// <summary>
            /// Returns the index of the first value at or above Se, or −1 if there is none, except
            /// that a one-element list whose value is at or above Se returns 1 instead of 0.
            /// Example: [4] with Se 2 gives 1, [4] with Se 9 gives −1, and [2, 6] with Se 5 gives
            /// 1.
            /// </summary>
            public int int32SubArr(List<int> T, int Se)
            {
                int Gs = -1;
                Gs = T.FindIndex(delegate(int P) { return P >= Se; });
                if ((Gs == 0) && (T.Count == 1)) { Gs = 1; }
                return Gs;
            }
            /// <summary>
            /// Parses as an int the text before the first match of r, or the whole text when r does
            /// not match, and returns 0 for unparsable text. Example with ";": "12;abc" gives 12
            /// and "x;1" gives 0.
            /// </summary>
            private int GetFirstInt32(string txt_Source, Regex r)
            {
                string txt = "";
                int tmp = 0;
                Match m = r.Match(txt_Source);

                if (m.Success) { txt = txt_Source.Substring(0, m.Index); }
                else { txt = txt_Source; }
                try { tmp = Convert.ToInt32(txt); }
                catch { }
                return tmp;
            }

        }
        /// <summary>
        /// One sentence of a document, located by KeyPos and by paragraph number and position, with
        /// its original text and two updated versions. Add does not check KeyPos, and the lookups
        /// return the first match in list order.
        /// </summary>
        public class Trans_Doc
        {
            public int KeyPos;
            public int Para_Nr;
            public int Para_pos;
            public string Sent_org;
            public string Sent_LastUpd;
            public string Sent_NewUpd;


            public Trans_Doc(int KeyPos1, int Para_Nr1, int Para_pos1, string Sent_org1, string Sent_LastUpd1, string Sent_NewUpd1)
            {
                KeyPos = KeyPos1;
                Para_Nr = Para_Nr1;
                Para_pos = Para_pos1;
                Sent_org = Sent_org1;
                Sent_LastUpd = Sent_LastUpd1;
                Sent_NewUpd = Sent_NewUpd1;

            }
            public Trans_Doc() { }


            public int FindPosFKeyIndex(int KeyPos1, List<Trans_Doc> DB)
            {
                return DB.FindIndex(delegate(Trans_Doc P) { return P.KeyPos == KeyPos1; });

            }
            public Trans_Doc FindPosFKey(int KeyPos1, List<Trans_Doc> DB_LP1)
            {
                return DB_LP1.Find(delegate(Trans_Doc P) { return P.KeyPos == KeyPos1; });

            }

            /// <summary>
            /// A case-sensitive substring test on Sent_org; every record must have a non-null
            /// Sent_org for the predicate to run.
            /// </summary>
            public List<Trans_Doc> FindALLSentOrg(string SeFor, List<Trans_Doc> DB_LP1)
            {
                return DB_LP1.FindAll(delegate(Trans_Doc P) { return P.Sent_org.Contains(SeFor); });
            }
            public List<Trans_Doc> FindALLSent_LastUpd(string SeFor, List<Trans_Doc> DB_LP1)
            {
                return DB_LP1.FindAll(delegate(Trans_Doc P) { return P.Sent_LastUpd.Contains(SeFor); });
            }

            public List<Trans_Doc> Add(int KeyPos1, int Para_Nr1, int Para_pos1, string Sent_org1, string Sent_LastUpd1, string Sent_NewUpd1, List<Trans_Doc> DB)
            {
                DB.Add(new Trans_Doc(KeyPos1, Para_Nr1, Para_pos1, Sent_org1, Sent_LastUpd1, Sent_NewUpd1));
                return DB;
            }

            /// <summary>
            /// Matches records whose Sent_LastUpd or Sent_org contains SeFor, case-sensitively.
            /// </summary>
            public List<Trans_Doc> FindSourceTarget(string SeFor, List<Trans_Doc> DB)
            {
                return DB.FindAll(delegate(Trans_Doc P) { return P.Sent_LastUpd.Contains(SeFor) || P.Sent_org.Contains(SeFor); });
            }
            /// <summary>
            /// Appends to T the list positions, as strings, of records whose text contains txt.
            /// Type 0 checks Sent_org, type 1 checks Sent_NewUpd, type 2 checks either, and any
            /// other type adds nothing. Only the record side is lower-cased, so txt must already be
            /// lower-case to match. The positions are indexes into DB, not KeyPos values, and T
            /// keeps its earlier contents.
            /// </summary>
            public List<string> FindSourceAndTarget(string txt, List<Trans_Doc> DB, int type, List<string> T)
            {
                int Gi = 0;
                bool Fin = false;

                for (Gi = 0; Gi < DB.Count; Gi++)//extract all source and targets
                {
                    Fin = false;
                    if ((type == 0) && (DB[Gi].Sent_org.ToLower().Contains(txt))) { Fin = true; }
                    if ((type == 1) && (DB[Gi].Sent_NewUpd.ToLower().Contains(txt))) { Fin = true; }
                    if (type == 2)      //search in both textxs
                    {
                        if (DB[Gi].Sent_NewUpd.ToLower().Contains(txt)) { Fin = true; }
                        if (DB[Gi].Sent_org.ToLower().Contains(txt)) { Fin = true; }
                    }
                    if (Fin) { T.Add(Gi.ToString()); }
                }
                return T;

            }

            /// <summary>
            /// On the first record with KeyPos1, Sent_NewUpd is always replaced, even with an empty
            /// string, while Sent_LastUpd is replaced only by a non-empty value. An unknown KeyPos
            /// leaves the list unchanged.
            /// </summary>
            public List<Trans_Doc> Update(int KeyPos1, string Sent_NewUpd1, string Sent_LastUpd1, List<Trans_Doc> DB)
            {
                int index = FindPosFKeyIndex(KeyPos1, DB);
                if (index >= 0)
                {
                    DB[index].Sent_NewUpd = Sent_NewUpd1;
                    if (Sent_LastUpd1.Length > 0) { DB[index].Sent_LastUpd = Sent_LastUpd1; }
                }
                return DB;
            }

            /// <summary>
            /// Writes KeyPos, Para_Nr, Para_pos, Sent_org, Sent_LastUpd and Sent_NewUpd in that
            /// order, with empty text written as "#". Because KeyPos is an int, its slot is never
            /// empty and every record is written.
            /// </summary>
            public string Serialize(List<Trans_Doc> DB, string sepDB)
            {

                BTT_struct Str = new BTT_struct();
                int i = 0;
                List<string> back = new List<string>();
                string[] tmpcsv = new string[6];
                string tmp = string.Empty;

                for (i = 0; i < DB.Count; i++)
                {

                    tmpcsv[0] = DB[i].KeyPos.ToString();

                    tmpcsv[1] = DB[i].Para_Nr.ToString();
                    tmpcsv[2] = DB[i].Para_pos.ToString();
                    tmpcsv[3] = DB[i].Sent_org;
                    tmpcsv[4] = DB[i].Sent_LastUpd;
                    tmpcsv[5] = DB[i].Sent_NewUpd;
                    if (tmpcsv[1].Length == 0) { tmpcsv[1] = "#"; }
                    if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }
                    if (tmpcsv[3].Length == 0) { tmpcsv[3] = "#"; }
                    if (tmpcsv[4].Length == 0) { tmpcsv[4] = "#"; }
                    if (tmpcsv[5].Length == 0) { tmpcsv[5] = "#"; }


                    back.Add(Str.ArrToString(tmpcsv, sepDB));
                }

                tmp = Str.SerObjToStr(back);
                back = null;
                Str = null;

                return tmp;
            }

            /// <summary>
            /// Maps "#" to −1 in the paragraph slots and to "" in the text slots. PosK, Para_Nr and
            /// Para_pos are declared outside the loop, so a failed conversion keeps the previous
            /// record's value. Para_pos goes through ToInt16, so it converts only within −32768 to
            /// 32767.
            /// </summary>
            public List<Trans_Doc> DeSerialize(string DBstr, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<Trans_Doc> back = new List<Trans_Doc>();

                tmplist = Str.SerStrToListStr(DBstr);
                int i = 0, PosK = 0, Para_Nr = -1, Para_pos = -1;
                bool Ins_F = true;

                string[] tmpcsv = new string[1];

                for (i = 0; i < tmplist.Count; i++)
                {
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);

                    Ins_F = true;
                    // A "#" key skips the record. Serialize does not write one there, since KeyPos
                    // always has digits.
                    if (tmpcsv[0] == "#") { Ins_F = false; }
                    if (tmpcsv[1] == "#") { tmpcsv[1] = "-1"; }
                    if (tmpcsv[2] == "#") { tmpcsv[2] = "-1"; }
                    if (tmpcsv[3] == "#") { tmpcsv[3] = ""; }
                    if (tmpcsv[4] == "#") { tmpcsv[4] = ""; }
                    if (tmpcsv[5] == "#") { tmpcsv[5] = ""; }
                    if (Ins_F)
                    {
                        try { PosK = Convert.ToInt32(tmpcsv[0]); }
                        catch { }
                        try { Para_Nr = Convert.ToInt32(tmpcsv[1]); }
                        catch { }
                        try { Para_pos = Convert.ToInt16(tmpcsv[2]); }
                        catch { }


                        back = Add(PosK, Para_Nr, Para_pos, tmpcsv[3], tmpcsv[4], tmpcsv[5], back);
                    }
                }

                return back;
            }
        }

        /// <summary>
        /// A paragraph keyed by Para_Nr, holding its current text and its original text.
        /// </summary>
        public class Trans_Para
        {
            public int Para_Nr;
            public string Para_Txt;
            public string Para_org;

            public Trans_Para(int Para_Nr1, string Para_Txt1, string ParaTxtOrg1)
            {
                Para_Nr = Para_Nr1;
                Para_Txt = Para_Txt1;
                Para_org = ParaTxtOrg1;
            }
            public Trans_Para() { }


            public int FindPosFKeyIndex(int ParaNR1, List<Trans_Para> DB)
            {
                return DB.FindIndex(delegate(Trans_Para P) { return P.Para_Nr == ParaNR1; });
            }
            public Trans_Para Find(int ParaNR1, List<Trans_Para> DB)
            {
                return DB.Find(delegate(Trans_Para P) { return P.Para_Nr == ParaNR1; });
            }


            public List<Trans_Para> Add(int Para_Nr1, string Para_Txt1, string ParaTxtOrg1, List<Trans_Para> DB)
            {
                DB.Add(new Trans_Para(Para_Nr1, Para_Txt1, ParaTxtOrg1));
                return DB;
            }

            /// <summary>
            /// Changes only the first record with Para_Nr1. Passing "-1" for either text keeps its
            /// stored value, while an empty string overwrites it.
            /// </summary>
            public List<Trans_Para> Update(int Para_Nr1, string Para_Txt1, string ParaTxtOrg1, List<Trans_Para> DB)
            {
                int index = FindPosFKeyIndex(Para_Nr1, DB);
                if (index >= 0)
                {
                    if (ParaTxtOrg1 != "-1") { DB[index].Para_org = ParaTxtOrg1; }
                    if (Para_Txt1 != "-1") { DB[index].Para_Txt = Para_Txt1; }
                }
                return DB;
            }
            /// <summary>
            /// Only the first three slots of the six-element array are filled; the rest stay null
            /// and are joined as empty text. Example with ";": Para_Nr 3 with texts "t" and "o"
            /// gives "3;t;o;;;". Splitting that line keeps the two empty middle pieces and drops
            /// the trailing one, and DeSerialize reads only slots 0 to 2.
            /// </summary>
            public string Serialize(List<Trans_Para> DB, string sepDB)
            {

                BTT_struct Str = new BTT_struct();
                int i = 0;
                List<string> back = new List<string>();
                string[] tmpcsv = new string[6];
                string tmp = string.Empty;

                for (i = 0; i < DB.Count; i++)
                {
                    tmpcsv[0] = DB[i].Para_Nr.ToString();
                    tmpcsv[1] = DB[i].Para_Txt;
                    tmpcsv[2] = DB[i].Para_org;
                    if (tmpcsv[1].Length == 0) { tmpcsv[1] = "#"; }
                    if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }


                    back.Add(Str.ArrToString(tmpcsv, sepDB));
                }

                tmp = Str.SerObjToStr(back);
                back = null;
                Str = null;

                return tmp;
            }

            /// <summary>
            /// Rebuilds each paragraph from slots 0 to 2, mapping "#" text back to "". Para_Nr is
            /// declared outside the loop, so it keeps the previous record's value when it fails to
            /// convert.
            /// </summary>
            public List<Trans_Para> DeSerialize(string DBstr, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<Trans_Para> back = new List<Trans_Para>();

                tmplist = Str.SerStrToListStr(DBstr);
                int i = 0, Para_Nr = 0;
                bool Ins_F = true;
                string[] tmpcsv = new string[1];

                for (i = 0; i < tmplist.Count; i++)
                {
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);

                    Ins_F = true;
                    if (tmpcsv[0] == "#") { Ins_F = false; }
                    if (tmpcsv[1] == "#") { tmpcsv[1] = ""; }
                    if (tmpcsv[2] == "#") { tmpcsv[2] = ""; }


                    if (Ins_F)
                    {
                        try { Para_Nr = Convert.ToInt32(tmpcsv[0]); }
                        catch { }


                        back = Add(Para_Nr, tmpcsv[1], tmpcsv[2], back);
                    }
                }

                return back;
            }
        }
        /// <summary>
        /// A named entry with a text value and a decimal value, linked through Contype and ConTo.
        /// FindIndex, Del and Update identify a record by LPKey, Contype and ConTo together, while
        /// FindOnlyKey matches the key alone. Add does not check for duplicates.
        /// </summary>
        public class DB_LP
        {
            public int LPKey;
            public string LPName;
            public string LPExt_Values;
            public decimal LPDec_value;
            public int Contype;
            public int ConTo;

            public DB_LP(int LPKey1, string LPName1, string LPExt_Values1, decimal LPDec_value1, int Contype1, int ConTo1)
            {
                LPKey = LPKey1;
                LPName = LPName1;
                LPExt_Values = LPExt_Values1;
                LPDec_value = LPDec_value1;
                ConTo = ConTo1;
                Contype = Contype1;
            }
            public DB_LP() { }
            public DB_LP FindOnlyKey(int Key1, List<DB_LP> DB_LP1)
            {
                return DB_LP1.Find(delegate(DB_LP P) { return P.LPKey == Key1; });
            }
            public DB_LP FindCon(int Key1, int Contype1, int ConTo1, List<DB_LP> DB_LP1)
            {
                return DB_LP1.Find(delegate(DB_LP P) { return (P.LPKey == Key1) && (P.Contype == Contype1) && (P.ConTo == ConTo1); });
            }
            public int FindIndex(int Key1, int contype1, int ConTo1, List<DB_LP> DB_LP1)
            {
                return DB_LP1.FindIndex(delegate(DB_LP P) { return (P.LPKey == Key1) && (P.Contype == contype1) && (P.ConTo == ConTo1); });
            }

            /// <summary>
            /// Collects distinct strings from the records with the given Contype and ConTo. For
            /// Contype −1 each entry is the name alone; otherwise it is the name, "&amp;" and
            /// LPDec_value in the current culture's format, for example "X&amp;1.5". Duplicates,
            /// compared as whole strings, are dropped in order of first appearance.
            /// </summary>
            public List<string> GetAllNames(int Contype1, int ConTo1, List<DB_LP> DB_LP1)
            {
                List<string> back = new List<string>();
                List<DB_LP> tmp = new List<DB_LP>();
                tmp = FindAllCon(Contype1, ConTo1, DB_LP1);
                for (int i = 0; i < tmp.Count; i++)
                {
                    if (Contype1 != -1)
                    {
                        string nameValue = tmp[i].LPName + "&" + tmp[i].LPDec_value.ToString();
                        if (!back.Contains(nameValue)) { back.Add(nameValue); }
                    }
                    else
                    {
                        if (!back.Contains(tmp[i].LPName)) { back.Add(tmp[i].LPName); }
                    }
                }
                return back;

            }


            public List<DB_LP> FindAllCon(int contype1, int ConTo1, List<DB_LP> DB_LP1)
            {
                return DB_LP1.FindAll(delegate(DB_LP P) { return (P.Contype == contype1) && (P.ConTo == ConTo1); });
            }
            public List<DB_LP> FindAllLP(int contype1, int ConTo1, int LPKey, List<DB_LP> DB_LP1)
            {
                return DB_LP1.FindAll(delegate(DB_LP P) { return (P.Contype == contype1) && (P.ConTo == ConTo1) && (P.LPKey == LPKey); });
            }


            /// <summary>
            /// Removes only the first record that matches the key, Contype and ConTo together.
            /// Nothing happens when none matches.
            /// </summary>
            public List<DB_LP> Del(int Key1, int contype1, int Conto1, List<DB_LP> DB_LP1)
            {
                int index = FindIndex(Key1, contype1, Conto1, DB_LP1);
                if (index >= 0) { DB_LP1.RemoveAt(index); }
                return DB_LP1;
            }

            /// <summary>
            /// Converts a row ordered LPKey, LPName, LPExt_Values, LPDec_value, Contype, ConTo,
            /// then adds it or updates the record it identifies. A key that does not convert leaves
            /// the list untouched. The other numbers fall back to −1, which Update's partial mode
            /// leaves unchanged for all three.
            /// </summary>
            public List<DB_LP> AddUpdateMain(string[] Doc, List<DB_LP> DB_LP1, bool AddTorUF, bool OverWriteATorNotF)
            {
                int Key = -1;
                decimal LPDec_value = -1;
                int Contype = -1;
                int ConTo = -1;

                bool t = true;
                try { Key = Convert.ToInt32(Doc[0]); }
                catch { t = false; }
                try { LPDec_value = Convert.ToDecimal(Doc[3]); }
                catch { }
                try { Contype = Convert.ToInt16(Doc[4]); }
                catch { }
                try { ConTo = Convert.ToInt32(Doc[5]); }
                catch { }

                if (t)
                {
                    if (AddTorUF) { DB_LP1 = this.Add(Key, Doc[1], Doc[2], LPDec_value, Contype, ConTo, DB_LP1); }
                    else { DB_LP1 = this.Update(Key, Doc[1], Doc[2], LPDec_value, Contype, ConTo, DB_LP1, OverWriteATorNotF); }

                }
                return DB_LP1;
            }
            public List<DB_LP> Add(int LPKey1, string LPName1, string LPExt_Values1, decimal LPDec_value1, int Contype1, int ConTo1, List<DB_LP> DB_LP)
            {
                DB_LP.Add(new DB_LP(LPKey1, LPName1, LPExt_Values1, LPDec_value1, Contype1, ConTo1));
                return DB_LP;
            }
            /// <summary>
            /// The record is found by key, Contype and ConTo, so the Contype and ConTo assignments
            /// write back the values it already has; LPName is never changed. In partial mode,
            /// LPExt_Values changes only when non-empty and LPDec_value only when above 0, so a
            /// value of 0 or less cannot be stored this way.
            /// </summary>
            public List<DB_LP> Update(int LPKey1, string LPName1, string LPExt_Values1, decimal LPDec_value1, int Contype1, int ConTo1, List<DB_LP> DB_LP1, bool All_T_orWithValue_F)
            {
                int index = this.FindIndex(LPKey1, Contype1, ConTo1, DB_LP1);
                if ((index >= 0) && (index < DB_LP1.Count))
                {
                    if (All_T_orWithValue_F)
                    {
                        DB_LP1[index].LPExt_Values = LPExt_Values1;
                        DB_LP1[index].LPDec_value = LPDec_value1;
                        DB_LP1[index].Contype = Contype1;
                        DB_LP1[index].ConTo = ConTo1;

                    }
                    else
                    {
                        if (LPExt_Values1.Length > 0) { DB_LP1[index].LPExt_Values = LPExt_Values1; }
                        if (LPDec_value1 > 0) { DB_LP1[index].LPDec_value = LPDec_value1; }
                        if (Contype1 != -1) { DB_LP1[index].Contype = Contype1; }
                        if (ConTo1 != -1) { DB_LP1[index].ConTo = ConTo1; }
                    }
                }
                return DB_LP1;
            }
            /// <summary>
            /// Writes LPKey, LPName, LPExt_Values, LPDec_value, Contype and ConTo on each line. The
            /// name gets no "#" placeholder, so an empty name is stored as an empty middle piece,
            /// which the split keeps. The decimal is formatted with the current culture, and
            /// DeSerializeLPDB parses it with the current culture too.
            /// </summary>
            public string SerializeLPDB(List<DB_LP> DB_LP1, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                int i = 0;
                List<string> back = new List<string>();
                string[] tmpcsv = new string[6];
                string tmp = string.Empty;

                for (i = 0; i < DB_LP1.Count; i++)
                {

                    tmpcsv[0] = DB_LP1[i].LPKey.ToString();
                    tmpcsv[1] = DB_LP1[i].LPName;
                    tmpcsv[2] = DB_LP1[i].LPExt_Values;
                    tmpcsv[3] = DB_LP1[i].LPDec_value.ToString();
                    tmpcsv[4] = DB_LP1[i].Contype.ToString();
                    tmpcsv[5] = DB_LP1[i].ConTo.ToString();
                    if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }
                    if (tmpcsv[3].Length == 0) { tmpcsv[3] = "#"; }
                    if (tmpcsv[4].Length == 0) { tmpcsv[4] = "#"; }
                    if (tmpcsv[5].Length == 0) { tmpcsv[5] = "#"; }


                    back.Add(Str.ArrToString(tmpcsv, sepDB));
                }

                tmp = Str.SerObjToStr(back);
                back = null;
                Str = null;

                return tmp;
            }

            /// <summary>
            /// A "#" in the Contype or ConTo slot becomes "", which Convert.ToInt16 and ToInt32
            /// reject, so those fields keep the previous record's value, starting from −1. Key,
            /// LPDec_value, Contype and Conto are all declared outside the loop and carry over the
            /// same way when a conversion fails.
            /// </summary>
            public List<DB_LP> DeSerializeLPDB(string DBstr, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<DB_LP> back = new List<DB_LP>();

                tmplist = Str.SerStrToListStr(DBstr);
                int i = 0, Key = 0, Contype = -1, Conto = -1; decimal LPDec_value = 0;
                bool Ins_F = true;
                string[] tmpcsv = new string[1];

                for (i = 0; i < tmplist.Count; i++)
                {
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);

                    Ins_F = true;
                    if (tmpcsv[0] == "#") { Ins_F = false; }
                    if (tmpcsv[1] == "#") { tmpcsv[1] = ""; }
                    if (tmpcsv[2] == "#") { tmpcsv[2] = ""; }
                    if (tmpcsv[3] == "#") { tmpcsv[3] = "0"; }
                    if (tmpcsv[4] == "#") { tmpcsv[4] = ""; }
                    if (tmpcsv[5] == "#") { tmpcsv[5] = ""; }

                    if (Ins_F)
                    {
                        try { Key = Convert.ToInt32(tmpcsv[0]); }
                        catch { }
                        try { LPDec_value = Convert.ToDecimal(tmpcsv[3]); }
                        catch { }
                        try { Contype = Convert.ToInt16(tmpcsv[4]); }
                        catch { }
                        try { Conto = Convert.ToInt32(tmpcsv[5]); }
                        catch { }

                        back = Add(Key, tmpcsv[1], tmpcsv[2], LPDec_value, Contype, Conto, back);
                    }
                }


                return back;
            }
        }
        /// <summary>
        /// A record keyed by CKey with name, contact and payment fields. Add refuses a key that is
        /// already present, and every lookup matches on CKey alone.
        /// </summary>
        public class DB_Comp
        {
            public int CKey;
            public string CName;
            public string CURL;
            public string CContactP;
            public decimal CPayInDays;
            public string CAdress;
            public string CNotes;
            public string CExt_Values;

            public DB_Comp(int CKey1, string CName1, string CURL1, string CContactP1, decimal CPayInDays1, string CAdress1, string CNotes1, string CExt_Values1)
            {
                CKey = CKey1;
                CName = CName1;
                CURL = CURL1;
                CContactP = CContactP1;
                CPayInDays = CPayInDays1;
                CAdress = CAdress1;
                CNotes = CNotes1;
                CExt_Values = CExt_Values1;
            }
            public DB_Comp() { }


            /// <summary>
            /// Reads a row ordered CKey, CName, CURL, CContactP, CPayInDays, CAdress, CNotes,
            /// CExt_Values. If the key does not convert, nothing happens; otherwise Doc must have
            /// eight elements. The days are parsed as an Int32 and widened to decimal, so "7.5"
            /// fails and becomes 0.
            /// </summary>
            public List<DB_Comp> AddUpdateMain(string[] Doc, List<DB_Comp> DB_COMP1, bool AddTorUF, bool OverWriteATorNotF)
            {
                int CK1 = -1;
                decimal CPayInDays = 0;
                bool T = true;
                try { CK1 = Convert.ToInt32(Doc[0]); }
                catch { T = false; }
                try { CPayInDays = Convert.ToInt32(Doc[4]); }
                catch { }

                if (T)
                {
                    if (AddTorUF) { DB_COMP1 = this.Add(CK1, Doc[1], Doc[2], Doc[3], CPayInDays, Doc[5], Doc[6], Doc[7], DB_COMP1); }
                    else { DB_COMP1 = this.Update(CK1, Doc[1], Doc[2], Doc[3], CPayInDays, Doc[5], Doc[6], Doc[7], DB_COMP1, OverWriteATorNotF); }

                }
                return DB_COMP1;
            }


            /// <summary>
            /// Does nothing when a record with CKey1 already exists, and that record keeps its
            /// values; changes must go through Update.
            /// </summary>
            public List<DB_Comp> Add(int CKey1, string CName1, string CURL1, string CContactP1, decimal CPayInDays1, string CAdress1, string CNotes1, string CExt_Values1, List<DB_Comp> DB_COMP1)
            {
                DB_Comp Tmp1 = this.Find(CKey1, DB_COMP1);
                if (Tmp1 == null)
                {
                    DB_COMP1.Add(new DB_Comp(CKey1, CName1, CURL1, CContactP1, CPayInDays1, CAdress1, CNotes1, CExt_Values1));
                }
                return DB_COMP1;
            }

            public List<DB_Comp> Del(int CKey1, List<DB_Comp> DBCOMP)
            {
                int index = this.FindIndex(CKey1, DBCOMP);
                if ((index >= 0) && (index < DBCOMP.Count)) { DBCOMP.RemoveAt(index); }
                return DBCOMP;
            }
            /// <summary>
            /// The predicate is true for every record, since an int's text is never empty, so the
            /// result is a new list holding all of DB's records.
            /// </summary>
            public List<DB_Comp> FindAll(List<DB_Comp> DB)
            {
                return DB.FindAll(delegate(DB_Comp P) { return P.CKey.ToString().Length > 0; });
            }

            public DB_Comp Find(int CKey1, List<DB_Comp> DB_COMP)
            {
                return DB_COMP.Find(delegate(DB_Comp P) { return P.CKey == CKey1; });
            }
            public int FindIndex(int CKey1, List<DB_Comp> DB_COMP)
            {
                return DB_COMP.FindIndex(delegate(DB_Comp P) { return P.CKey == CKey1; });

            }
            /// <summary>
            /// Returns one column of every record as strings: type 0 gives keys, 1 gives names and
            /// 2 gives payment days. Any other type returns an empty list.
            /// </summary>
            public List<string> FindALL_ListStr(int type, List<DB_Comp> DB_COMP)
            {
                List<string> back = new List<string>();
                for (int L = 0; L < DB_COMP.Count; L++)
                {
                    if (type == 0) { back.Add(DB_COMP[L].CKey.ToString()); }
                    if (type == 1) { back.Add(DB_COMP[L].CName); }
                    if (type == 2) { back.Add(DB_COMP[L].CPayInDays.ToString()); }
                }
                return back;
            }
            /// <summary>
            /// CName is never changed, even when all fields are overwritten. In partial mode, text
            /// fields change only when non-empty and CPayInDays only when above 0, so it cannot be
            /// set to 0 this way.
            /// </summary>
            public List<DB_Comp> Update(int CKey1, string Cname, string CURL1, string CContactP1, decimal CPayInDays1, string CAdress1, string CNotes1, string CExt_Values1, List<DB_Comp> DB_COMP, bool All_T_orWithValue_F)
            {
                int index = this.FindIndex(CKey1, DB_COMP);
                if ((index >= 0) && (index < DB_COMP.Count))
                {

                    if (All_T_orWithValue_F)
                    {
                        DB_COMP[index].CURL = CURL1;
                        DB_COMP[index].CContactP = CContactP1;
                        DB_COMP[index].CPayInDays = CPayInDays1;
                        DB_COMP[index].CAdress = CAdress1;
                        DB_COMP[index].CNotes = CNotes1;
                        DB_COMP[index].CExt_Values = CExt_Values1;

                    }
                    else
                    {
                        if (CURL1.Length > 0) { DB_COMP[index].CURL = CURL1; }
                        if (CContactP1.Length > 0) { DB_COMP[index].CContactP = CContactP1; }
                        if (CPayInDays1 > 0) { DB_COMP[index].CPayInDays = CPayInDays1; }
                        if (CAdress1.Length > 0) { DB_COMP[index].CAdress = CAdress1; }
                        if (CNotes1.Length > 0) { DB_COMP[index].CNotes = CNotes1; }
                        if (CExt_Values1.Length > 0) { DB_COMP[index].CExt_Values = CExt_Values1; }


                    }

                }
                return DB_COMP;
            }
            /// <summary>
            /// Writes the eight fields in the same order AddUpdateMain reads them, with empty text
            /// written as "#", and wraps the lines in Base64 like the other list types.
            /// </summary>
            public string SerializeCOMP(List<DB_Comp> DB_COMP, string sepDB)
            {

                int DBi = 0;
                BTT_struct str = new BTT_struct();
                List<string> back = new List<string>();

                string tmp = string.Empty;
                string[] tmpcsv = new string[8];

                for (DBi = 0; DBi < DB_COMP.Count; DBi++)
                {

                    tmpcsv[0] = DB_COMP[DBi].CKey.ToString();
                    tmpcsv[1] = DB_COMP[DBi].CName;
                    tmpcsv[2] = DB_COMP[DBi].CURL;
                    tmpcsv[3] = DB_COMP[DBi].CContactP;
                    tmpcsv[4] = DB_COMP[DBi].CPayInDays.ToString();
                    tmpcsv[5] = DB_COMP[DBi].CAdress;
                    tmpcsv[6] = DB_COMP[DBi].CNotes;
                    tmpcsv[7] = DB_COMP[DBi].CExt_Values;
                    if (tmpcsv[1].Length == 0) { tmpcsv[1] = "#"; }
                    if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }
                    if (tmpcsv[3].Length == 0) { tmpcsv[3] = "#"; }
                    if (tmpcsv[4].Length == 0) { tmpcsv[4] = "#"; }
                    if (tmpcsv[5].Length == 0) { tmpcsv[5] = "#"; }
                    if (tmpcsv[6].Length == 0) { tmpcsv[6] = "#"; }
                    if (tmpcsv[7].Length == 0) { tmpcsv[7] = "#"; }

                    back.Add(str.ArrToString(tmpcsv, sepDB));
                }

                tmp = str.SerObjToStr(back);
                str = null;
                back = null;
                return tmp;
            }

            /// <summary>
            /// Splits each line into eight pieces and maps "#" back to "", or to 0 for the days. A
            /// line whose key fails to convert is skipped, and Add ignores a later line with a key
            /// that is already loaded. CPayInDays is read as an Int32 and declared outside the
            /// loop, so a stored fractional value such as "2.5" fails and keeps the previous
            /// record's figure.
            /// </summary>
            public List<DB_Comp> DeSerializeCOMP(string DB_COMPstr, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<DB_Comp> back = new List<DB_Comp>();

                tmplist = Str.SerStrToListStr(DB_COMPstr);
                int i = 0, Key = 0;
                decimal CPayInDays = 0;
                bool Ins_F = true;
                string[] tmpcsv = new string[1];

                for (i = 0; i < tmplist.Count; i++)
                {
                    Ins_F = true;
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);

                    if (tmpcsv[1] == "#") { tmpcsv[1] = ""; }
                    if (tmpcsv[2] == "#") { tmpcsv[2] = ""; }
                    if (tmpcsv[3] == "#") { tmpcsv[3] = ""; }
                    if (tmpcsv[4] == "#") { tmpcsv[4] = "0"; }
                    if (tmpcsv[5] == "#") { tmpcsv[5] = ""; }
                    if (tmpcsv[6] == "#") { tmpcsv[6] = ""; }
                    if (tmpcsv[7] == "#") { tmpcsv[7] = ""; }

                    try { Key = Convert.ToInt32(tmpcsv[0]); }
                    catch { Ins_F = false; }
                    try { CPayInDays = Convert.ToInt32(tmpcsv[4]); }
                    catch { }
                    if (Ins_F)
                    {
                        back = this.Add(Key, tmpcsv[1], tmpcsv[2], tmpcsv[3], CPayInDays, tmpcsv[5], tmpcsv[6], tmpcsv[7], back);
                    }
                }
                tmplist = null;
                Str = null;
                return back;
            }


        }
        /// <summary>
        /// A document record with file locations, status, deadline, amounts and text counts,
        /// optionally attached to another key through DProjConTO, where −1 means unattached. Add
        /// ignores a DKey that already exists.
        /// </summary>
        public class DB_Doc
        {
            public int DKey;
            public string DName;
            public string DOrgFileN;
            public string DDirFileN;
            public string DDir;
            public string LP;
            public string Dstatus;
            public string DDeadline;
            public decimal DRate;
            public decimal DToInvoice;
            public int DParaCC;
            public int DwordCC;
            public int DLineCC;
            public int DCharWSpaceCC;
            public int DCharNoSpaceCC;
            public string DExt_Values;
            public int DProjConTO;
            public int Deadlineday;


            /// <summary>
            /// The counts are taken in the order paragraphs, lines, words, which differs from the
            /// field declaration order. The Doc rows and the serialized lines use the same
            /// paragraphs, lines, words order in slots 10 to 12.
            /// </summary>
            public DB_Doc(int DKey1, string DName1, string DOrgFileN1, string DDirFileN1, string DDir1, string LP1, string Dstatus1, string DDeadline1, decimal DRate1, decimal DToInvoice1, int DParaCC1, int DLineCC1, int DworCC1, int DCharWSpaceCC1, int DCharNoSpaceCC1, string DExt_Values1, int DProjConTO1, int deadlineday1)
            {
                DKey = DKey1;
                DName = DName1;
                DOrgFileN = DOrgFileN1;
                DDirFileN = DDirFileN1;
                DDir = DDir1;
                LP = LP1;
                Dstatus = Dstatus1;
                DDeadline = DDeadline1;
                DRate = DRate1;
                DToInvoice = DToInvoice1;
                DParaCC = DParaCC1;
                DLineCC = DLineCC1;
                DwordCC = DworCC1;
                DCharWSpaceCC = DCharWSpaceCC1;
                DCharNoSpaceCC = DCharNoSpaceCC1;
                DExt_Values = DExt_Values1;
                DProjConTO = DProjConTO1;
                Deadlineday = deadlineday1;
            }
            public DB_Doc() { }


            public List<DB_Doc> Del(int Key1, List<DB_Doc> DB)
            {
                int index = this.FindIndex(Key1, DB);
                if ((index >= 0) && (index < DB.Count)) { DB.RemoveAt(index); }
                return DB;
            }

            public DB_Doc Find(int Key1, List<DB_Doc> DB)
            {
                return DB.Find(delegate(DB_Doc P) { return P.DKey == Key1; });
            }
            public int FindIndex(int Key1, List<DB_Doc> DB)
            {
                return DB.FindIndex(delegate(DB_Doc P) { return P.DKey == Key1; });

            }

            /// <summary>
            /// The status is compared exactly and case-sensitively with "Closed"; any other status,
            /// including an empty one, counts as not closed.
            /// </summary>
            public List<DB_Doc> FindAllNotClosed(List<DB_Doc> DB)
            {
                return DB.FindAll(delegate(DB_Doc P) { return P.Dstatus != "Closed"; });

            }
            public List<DB_Doc> FindAllClosed(List<DB_Doc> DB)
            {
                return DB.FindAll(delegate(DB_Doc P) { return P.Dstatus == "Closed"; });

            }
            /// <summary>
            /// Deadlineday is compared with today's day of the year and the day after: on day 100,
            /// records with 100 or 101 match. No year is stored or compared.
            /// </summary>
            public List<DB_Doc> FindAllDeadExpireSoon(List<DB_Doc> DB)
            {

                int DayToday = System.DateTime.Now.DayOfYear;
                int DayTodayPlus1 = DayToday + 1;
                return DB.FindAll(delegate(DB_Doc P) { return (P.Deadlineday == DayTodayPlus1) || (P.Deadlineday == DayToday); });

            }
            /// <summary>
            /// Matches every record whose Deadlineday is below today's day of the year. This
            /// includes records holding −1, the value AddUpdateMain uses when no deadline converts.
            /// </summary>
            public List<DB_Doc> FindAllDeadExpired(List<DB_Doc> DB)
            {

                int DayToday = System.DateTime.Now.DayOfYear;
                return DB.FindAll(delegate(DB_Doc P) { return (P.Deadlineday < DayToday); });

            }
            /// <summary>
            /// As in DB_Comp, the predicate is always true, so all records are returned in a new
            /// list.
            /// </summary>
            public List<DB_Doc> FindAll(List<DB_Doc> DB)
            {
                return DB.FindAll(delegate(DB_Doc P) { return P.DKey.ToString().Length > 0; });
            }

            /// <summary>
            /// With ConTorNotConF false, lists the records whose DProjConTO is −1 and ignores
            /// conto; with true, lists those attached to conto. Each entry is the name followed by
            /// " #Key#=" and the key, such as "Intro #Key#=7", so the key can be read back from the
            /// text after the marker.
            /// </summary>
            public List<string> CON_Get(bool ConTorNotConF, int conto, List<DB_Doc> DB)
            {
                List<string> back = new List<string>();
                List<DB_Doc> PFAts = new List<DB_Doc>();
                int i = 0;
                if (ConTorNotConF == false)
                {
                    PFAts = DB.FindAll(delegate(DB_Doc P) { return P.DProjConTO == -1; });
                }
                else
                {
                    PFAts = DB.FindAll(delegate(DB_Doc P) { return P.DProjConTO == conto; });
                }


                for (i = 0; i < PFAts.Count; i++)
                {
                    back.Add(PFAts[i].DName + " #Key#=" + PFAts[i].DKey);
                }
                PFAts = null;
                return back;
            }

            /// <summary>
            /// Returns the records whose DProjConTO equals ConKey, in list order.
            /// </summary>
            public List<DB_Doc> CalcCon(int ConKey, List<DB_Doc> DB)
            {
                List<DB_Doc> DBFAto = new List<DB_Doc>();
                DBFAto = DB.FindAll(delegate(DB_Doc P) { return P.DProjConTO == ConKey; });




                return DBFAto;
            }

            /// <summary>
            /// Reads an 18-field row in the serialized order: DKey, DName, DOrgFileN, DDirFileN,
            /// DDir, LP, Dstatus, DDeadline, DRate, DToInvoice, the paragraph, line, word and two
            /// character counts, DExt_Values, DProjConTO and Deadlineday. Counts and amounts fall
            /// back to 0 when they do not convert, while the last two numbers fall back to −1. A
            /// partial update therefore leaves only those two unchanged and overwrites the others
            /// with 0.
            /// </summary>
            public List<DB_Doc> AddUpdateMain(string[] Doc, List<DB_Doc> DB1, bool AddTorUF, bool OverWriteATorNotF)
            {
                bool t = true;
                int DKey = 0;
                decimal DRate = 0, DToInvoice = 0;
                int DParaCC = 0, DLineCC = 0, DworCC = 0, DCharWSpaceCC = 0, DCharNoSpaceCC = 0;
                int PTO = -1;
                int deadline = -1;

                try { DKey = Convert.ToInt32(Doc[0]); }
                catch { t = false; }
                try { DRate = Convert.ToDecimal(Doc[8]); }
                catch { }
                try { DToInvoice = Convert.ToDecimal(Doc[9]); }
                catch { }
                try { DParaCC = Convert.ToInt32(Doc[10]); }
                catch { }
                try { DLineCC = Convert.ToInt32(Doc[11]); }
                catch { }
                try { DworCC = Convert.ToInt32(Doc[12]); }
                catch { }
                try { DCharWSpaceCC = Convert.ToInt32(Doc[13]); }
                catch { }
                try { DCharNoSpaceCC = Convert.ToInt32(Doc[14]); }
                catch { }
                try { PTO = Convert.ToInt32(Doc[16]); }
                catch { }
                try { deadline = Convert.ToInt32(Doc[17]); }
                catch { }



                if (t)
                {
                    if (AddTorUF)
                    {
                        DB1 = this.Add(DKey, Doc[1], Doc[2], Doc[3], Doc[4], Doc[5], Doc[6], Doc[7], DRate, DToInvoice, DParaCC, DLineCC, DworCC, DCharWSpaceCC, DCharNoSpaceCC, Doc[15], PTO, deadline, DB1);
                    }
                    else
                    {
                        DB1 = this.Update(DKey, Doc[1], Doc[2], Doc[3], Doc[4], Doc[5], Doc[6], Doc[7], DRate, DToInvoice, DParaCC, DLineCC, DworCC, DCharWSpaceCC, DCharNoSpaceCC, Doc[15], PTO, deadline, DB1, OverWriteATorNotF);
                    }

                }
                return DB1;
            }
            /// <summary>
            /// Does nothing when a record with DKey1 already exists.
            /// </summary>
            public List<DB_Doc> Add(int DKey1, string DName1, string DOrgFileN1, string DDirFileN1, string DDir1, string LP1, string Dstatus1, string DDeadline1, decimal DRate1, decimal DToInvoice1, int DParaCC1, int DLineCC1, int DworCC1, int DCharWSpaceCC1, int DCharNoSpaceCC1, string DExt_Values1, int DProjConTO1, int deadlineday1, List<DB_Doc> DB)
            {
                DB_Doc Tmp1 = Find(DKey1, DB);
                if (Tmp1 == null)
                {
                    DB.Add(new DB_Doc(DKey1, DName1, DOrgFileN1, DDirFileN1, DDir1, LP1, Dstatus1, DDeadline1, DRate1, DToInvoice1, DParaCC1, DLineCC1, DworCC1, DCharWSpaceCC1, DCharNoSpaceCC1, DExt_Values1, DProjConTO1, deadlineday1));
                }
                return DB;
            }
            /// <summary>
            /// DName is never changed. In partial mode, text fields are replaced only when
            /// non-empty, and numbers only when they are not −1, so −1 marks a number to keep while
            /// 0 is written.
            /// </summary>
            public List<DB_Doc> Update(int DKey1, string DName1, string DOrgFileN1, string DDirFileN1, string DDir1, string LP1, string Dstatus1, string DDeadline1, decimal DRate1, decimal DToInvoice1, int DParaCC1, int DLineCC1, int DworCC1, int DCharWSpaceCC1, int DCharNoSpaceCC1, string DExt_Values1, int DProjConTO1, int deadlineday, List<DB_Doc> DB, bool All_T_orWithValue_F)
            {
                int index = this.FindIndex(DKey1, DB);
                if ((index >= 0) && (index < DB.Count))
                {
                    if (All_T_orWithValue_F)
                    {
                        DB[index].DOrgFileN = DOrgFileN1;
                        DB[index].DDirFileN = DDirFileN1;
                        DB[index].DDir = DDir1;
                        DB[index].LP = LP1;
                        DB[index].Dstatus = Dstatus1;
                        DB[index].DDeadline = DDeadline1;
                        DB[index].DRate = DRate1;
                        DB[index].DToInvoice = DToInvoice1;
                        DB[index].DParaCC = DParaCC1;
                        DB[index].DLineCC = DLineCC1;
                        DB[index].DwordCC = DworCC1;
                        DB[index].DCharWSpaceCC = DCharWSpaceCC1;
                        DB[index].DCharNoSpaceCC = DCharNoSpaceCC1;
                        DB[index].DExt_Values = DExt_Values1;
                        DB[index].DProjConTO = DProjConTO1;
                        DB[index].Deadlineday = deadlineday;

                    }
                    else
                    {
                        if (DOrgFileN1.Length > 0) { DB[index].DOrgFileN = DOrgFileN1; }
                        if (DDirFileN1.Length > 0) { DB[index].DDirFileN = DDirFileN1; }
                        if (DDir1.Length > 0) { DB[index].DDir = DDir1; }
                        if (LP1.Length > 0) { DB[index].LP = LP1; }
                        if (Dstatus1.Length > 0) { DB[index].Dstatus = Dstatus1; }
                        if (DDeadline1.Length > 0) { DB[index].DDeadline = DDeadline1; }
                        if (DRate1 != -1) { DB[index].DRate = DRate1; }
                        if (DToInvoice1 != -1) { DB[index].DToInvoice = DToInvoice1; }
                        if (DParaCC1 != -1) { DB[index].DParaCC = DParaCC1; }
                        if (DLineCC1 != -1) { DB[index].DLineCC = DLineCC1; }
                        if (DworCC1 != -1) { DB[index].DwordCC = DworCC1; }
                        if (DCharWSpaceCC1 != -1) { DB[index].DCharWSpaceCC = DCharWSpaceCC1; }
                        if (DCharNoSpaceCC1 != -1) { DB[index].DCharNoSpaceCC = DCharNoSpaceCC1; }
                        if (DExt_Values1.Length != -1) { DB[index].DExt_Values = DExt_Values1; }
                        if (DProjConTO1 != -1) { DB[index].DProjConTO = DProjConTO1; }
                        if (deadlineday != -1) { DB[index].Deadlineday = deadlineday; }
                    }
                }

                return DB;
            }
            /// <summary>
            /// Detaching stores −1, the unattached marker that CON_Get looks for, and ignores
            /// ConKey; attaching stores ConKey. An unknown key leaves the list unchanged.
            /// </summary>
            public List<DB_Doc> ConAttorDetach(int Key1, int ConKey, bool AttTorDetachF, List<DB_Doc> DB)
            {
                int index = this.FindIndex(Key1, DB);
                if ((index >= 0) && (index < DB.Count))
                {
                    if (AttTorDetachF == false) { DB[index].DProjConTO = -1; }
                    else { DB[index].DProjConTO = ConKey; }
                }
                return DB;
            }
            /// <summary>
            /// Writes all eighteen fields in the order AddUpdateMain reads them. The numeric slots
            /// come from ToString and never need "#"; only empty text becomes "#".
            /// </summary>
            public string Serialize(List<DB_Doc> DB, string sepDB)
            {

                int DBi = 0;
                BTT_struct str = new BTT_struct();
                List<string> back = new List<string>();

                string tmp = string.Empty;
                string[] tmpcsv = new string[18];

                for (DBi = 0; DBi < DB.Count; DBi++)
                {

                    tmpcsv[0] = DB[DBi].DKey.ToString();
                    tmpcsv[1] = DB[DBi].DName;
                    tmpcsv[2] = DB[DBi].DOrgFileN;
                    tmpcsv[3] = DB[DBi].DDirFileN;
                    tmpcsv[4] = DB[DBi].DDir;
                    tmpcsv[5] = DB[DBi].LP;
                    tmpcsv[6] = DB[DBi].Dstatus;
                    tmpcsv[7] = DB[DBi].DDeadline;
                    tmpcsv[8] = DB[DBi].DRate.ToString();
                    tmpcsv[9] = DB[DBi].DToInvoice.ToString();
                    tmpcsv[10] = DB[DBi].DParaCC.ToString();
                    tmpcsv[11] = DB[DBi].DLineCC.ToString();
                    tmpcsv[12] = DB[DBi].DwordCC.ToString();
                    tmpcsv[13] = DB[DBi].DCharWSpaceCC.ToString();
                    tmpcsv[14] = DB[DBi].DCharNoSpaceCC.ToString();
                    tmpcsv[15] = DB[DBi].DExt_Values;
                    tmpcsv[16] = DB[DBi].DProjConTO.ToString();
                    tmpcsv[17] = DB[DBi].Deadlineday.ToString();

                    if (tmpcsv[1].Length == 0) { tmpcsv[1] = "#"; }
                    if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }
                    if (tmpcsv[3].Length == 0) { tmpcsv[3] = "#"; }
                    if (tmpcsv[4].Length == 0) { tmpcsv[4] = "#"; }
                    if (tmpcsv[5].Length == 0) { tmpcsv[5] = "#"; }
                    if (tmpcsv[6].Length == 0) { tmpcsv[6] = "#"; }
                    if (tmpcsv[7].Length == 0) { tmpcsv[7] = "#"; }
                    if (tmpcsv[8].Length == 0) { tmpcsv[8] = "#"; }
                    if (tmpcsv[9].Length == 0) { tmpcsv[9] = "#"; }
                    if (tmpcsv[10].Length == 0) { tmpcsv[10] = "#"; }
                    if (tmpcsv[11].Length == 0) { tmpcsv[11] = "#"; }
                    if (tmpcsv[12].Length == 0) { tmpcsv[12] = "#"; }
                    if (tmpcsv[13].Length == 0) { tmpcsv[13] = "#"; }
                    if (tmpcsv[14].Length == 0) { tmpcsv[14] = "#"; }
                    if (tmpcsv[15].Length == 0) { tmpcsv[15] = "#"; }
                    if (tmpcsv[16].Length == 0) { tmpcsv[16] = "#"; }
                    if (tmpcsv[17].Length == 0) { tmpcsv[17] = "#"; }


                    back.Add(str.ArrToString(tmpcsv, sepDB));
                }

                tmp = str.SerObjToStr(back);
                str = null;
                back = null;
                return tmp;
            }

            /// <summary>
            /// Skips a line whose key is "#" or does not convert. A "#" status comes back as "0"
            /// rather than "", and a "#" in DProjConTO or Deadlineday comes back as −1, so such a
            /// record stays unattached. The number variables are declared outside the loop, so a
            /// field that fails to convert takes the previous record's value.
            /// </summary>
            public List<DB_Doc> DeSerialize(string DB_str, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<DB_Doc> back = new List<DB_Doc>();

                tmplist = Str.SerStrToListStr(DB_str);
                int i = 0; bool Ins_F = true;
                int DKey = 0;
                decimal DRate1 = 0, DToInvoice1 = 0;
                int DParaCC = 0, DLineCC = 0, DworCC = 0, DCharWSpaceCC = 0, DCharNoSpace = 0;
                int PTO = 0;
                int DeadL = 0;
                string[] tmpcsv = new string[1];

                for (i = 0; i < tmplist.Count; i++)
                {
                    Ins_F = true;
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);


                    if (tmpcsv[0] == "#") { tmpcsv[0] = "0"; Ins_F = false; }
                    if (tmpcsv[1] == "#") { tmpcsv[1] = ""; }
                    if (tmpcsv[2] == "#") { tmpcsv[2] = ""; }
                    if (tmpcsv[3] == "#") { tmpcsv[3] = ""; }
                    if (tmpcsv[4] == "#") { tmpcsv[4] = ""; }
                    if (tmpcsv[5] == "#") { tmpcsv[5] = ""; }
                    if (tmpcsv[6] == "#") { tmpcsv[6] = "0"; }
                    if (tmpcsv[7] == "#") { tmpcsv[7] = ""; }
                    if (tmpcsv[8] == "#") { tmpcsv[8] = "0"; }
                    if (tmpcsv[9] == "#") { tmpcsv[9] = "0"; }
                    if (tmpcsv[10] == "#") { tmpcsv[10] = "0"; }
                    if (tmpcsv[11] == "#") { tmpcsv[11] = "0"; }
                    if (tmpcsv[12] == "#") { tmpcsv[12] = "0"; }
                    if (tmpcsv[13] == "#") { tmpcsv[13] = "0"; }
                    if (tmpcsv[14] == "#") { tmpcsv[14] = "0"; }
                    if (tmpcsv[15] == "#") { tmpcsv[15] = ""; }
                    if (tmpcsv[16] == "#") { tmpcsv[16] = "-1"; }
                    if (tmpcsv[17] == "#") { tmpcsv[17] = "-1"; }

                    if (Ins_F)
                    {
                        try { DKey = Convert.ToInt32(tmpcsv[0]); }
                        catch { Ins_F = false; }
                        try { DRate1 = Convert.ToDecimal(tmpcsv[8]); }
                        catch { }
                        try { DToInvoice1 = Convert.ToDecimal(tmpcsv[9]); }
                        catch { }
                        try { DParaCC = Convert.ToInt32(tmpcsv[10]); }
                        catch { }
                        try { DLineCC = Convert.ToInt32(tmpcsv[11]); }
                        catch { }
                        try { DworCC = Convert.ToInt32(tmpcsv[12]); }
                        catch { }
                        try { DCharWSpaceCC = Convert.ToInt32(tmpcsv[13]); }
                        catch { }
                        try { DCharNoSpace = Convert.ToInt32(tmpcsv[14]); }
                        catch { }
                        try { PTO = Convert.ToInt32(tmpcsv[16]); }
                        catch { }
                        try { DeadL = Convert.ToInt32(tmpcsv[17]); }
                        catch { }
                        // Checked again because the key conversion above can fail even when the
                        // key text was not "#".
                        if (Ins_F)
                        {
                            back = Add(DKey, tmpcsv[1], tmpcsv[2], tmpcsv[3], tmpcsv[4], tmpcsv[5], tmpcsv[6], tmpcsv[7], DRate1, DToInvoice1, DParaCC, DLineCC, DworCC, DCharWSpaceCC, DCharNoSpace, tmpcsv[15], PTO, DeadL, back);
                        }
                    }
                }
                Str = null;
                return back;
            }
        }
        /// <summary>
        /// A record keyed by PKey with name, number, coordinator, PPO, deadline, company name, a
        /// count, an amount to invoice, a status and two day-of-year values. Add ignores a key that
        /// is already present.
        /// </summary>
        public class DB_Proj
        {
            public int PKey;
            public string PName;
            public string PNumber;
            public string PCoordinator;
            public string PPO;
            public string PDeadline;
            public string CompName;
            public decimal PCount;
            public decimal PToInvoice;
            public string Pstatus;
            public int PInvoiceSentDay;
            public int PDeadlineDay;
            public string PExt_value;



            public DB_Proj(int PKey1, string PName1, string PNumber1, string PCoordinator1, string PPO1, string PDeadline1, string CompName1, decimal PCount1, decimal PToInvoice1, string Pstatus1, int PInvoiceSentDay1, int PDeadlineDay1, string PExt_value1)
            {
                PKey = PKey1;
                PName = PName1;
                PNumber = PNumber1;
                PCoordinator = PCoordinator1;
                PPO = PPO1;
                PDeadline = PDeadline1;
                CompName = CompName1;
                PCount = PCount1;
                PToInvoice = PToInvoice1;
                Pstatus = Pstatus1;
                PInvoiceSentDay = PInvoiceSentDay1;
                PDeadlineDay = PDeadlineDay1;
                PExt_value = PExt_value1;


            }
            public DB_Proj() { }

            public List<DB_Proj> FindAllNotClosed(List<DB_Proj> DB)
            {
                return DB.FindAll(delegate(DB_Proj P) { return P.Pstatus != "Closed"; });

            }
            public List<DB_Proj> FindAllClosed(List<DB_Proj> DB)
            {
                return DB.FindAll(delegate(DB_Proj P) { return P.Pstatus == "Closed"; });

            }
            public List<DB_Proj> FindAllDeadExpireSoon(List<DB_Proj> DB)
            {

                int DayToday = System.DateTime.Now.DayOfYear;
                int DayTodayPlus1 = DayToday + 1;
                return DB.FindAll(delegate(DB_Proj P) { return (P.PDeadlineDay == DayTodayPlus1) || (P.PDeadlineDay == DayToday); });

            }
            public List<DB_Proj> FindAllDeadExpired(List<DB_Proj> DB)
            {

                int DayToday = System.DateTime.Now.DayOfYear;
                return DB.FindAll(delegate(DB_Proj P) { return (P.PDeadlineDay < DayToday); });

            }
            /// <summary>
            /// Unlike the FindAll of DB_Doc and DB_Comp, this filter can exclude records: only
            /// those with a non-empty PName are returned.
            /// </summary>
            public List<DB_Proj> FindAll(List<DB_Proj> DB)
            {
                return DB.FindAll(delegate(DB_Proj P) { return P.PName.Length > 0; });
            }


            /// <summary>
            /// Matches records whose PInvoiceSentDay is below today's day of the year. Today's day
            /// of the year is at least 1, so a record holding 0, the fallback when no day converts,
            /// is always included.
            /// </summary>
            public List<DB_Proj> FindInvoiceOverdue(List<DB_Proj> DB)
            {

                int DayToday = System.DateTime.Now.DayOfYear;
                return DB.FindAll(delegate(DB_Proj P) { return (P.PInvoiceSentDay < DayToday); });

            }
            public List<DB_Proj> Del(int Key1, List<DB_Proj> DB)
            {
                int index = this.FindIndex(Key1, DB);
                if ((index >= 0) && (index < DB.Count)) { DB.RemoveAt(index); }
                return DB;
            }

            public DB_Proj Find(int Key1, List<DB_Proj> DB)
            {
                return DB.Find(delegate(DB_Proj P) { return P.PKey == Key1; });
            }
            public int FindIndex(int Key1, List<DB_Proj> DB)
            {
                return DB.FindIndex(delegate(DB_Proj P) { return P.PKey == Key1; });

            }

            /// <summary>
            /// Reads a 13-field row ordered PKey, PName, PNumber, PCoordinator, PPO, PDeadline,
            /// CompName, PCount, PToInvoice, Pstatus, PInvoiceSentDay, PDeadlineDay, PExt_value.
            /// The count is parsed as an Int32 and the two days with ToInt16. All three fall back
            /// to 0, which a partial Update writes, since it only skips −1.
            /// </summary>
            public List<DB_Proj> AddUpdateMain(string[] Doc, List<DB_Proj> DB1, bool AddTorUF, bool OverWriteATorNotF)
            {
                bool t = true;
                int DKey = 0;
                int PCount = 0;
                decimal PToInvoice = 0;
                int Invoice = 0;
                int DeadLinday = 0;

                try { DKey = Convert.ToInt32(Doc[0]); }
                catch { t = false; }
                try { PCount = Convert.ToInt32(Doc[7]); }
                catch { }
                try { PToInvoice = Convert.ToDecimal(Doc[8]); }
                catch { }
                try { Invoice = Convert.ToInt16(Doc[10]); }
                catch { }
                try { DeadLinday = Convert.ToInt16(Doc[11]); }
                catch { }

                if (t)
                {
                    if (AddTorUF)
                    {
                        DB1 = this.Add(DKey, Doc[1], Doc[2], Doc[3], Doc[4], Doc[5], Doc[6], PCount, PToInvoice, Doc[9], Invoice, DeadLinday, Doc[12], DB1);
                    }
                    else
                    {
                        DB1 = this.Update(DKey, Doc[1], Doc[2], Doc[3], Doc[4], Doc[5], Doc[6], PCount, PToInvoice, Doc[9], Invoice, DeadLinday, Doc[12], DB1, OverWriteATorNotF);
                    }

                }
                return DB1;
            }
            public List<DB_Proj> Add(int PKey1, string PName1, string PNumber1, string PCoordinator1, string PPO1, string PDeadline1, string CompName1, decimal PCount1, decimal PToInvoice1, string Pstatus1, int PInvoiceSentDay1, int PDeadlineDay1, string PExt_value1, List<DB_Proj> DB)
            {
                DB_Proj Tmp1 = Find(PKey1, DB);
                if (Tmp1 == null)
                {
                    DB.Add(new DB_Proj(PKey1, PName1, PNumber1, PCoordinator1, PPO1, PDeadline1, CompName1, PCount1, PToInvoice1, Pstatus1, PInvoiceSentDay1, PDeadlineDay1, PExt_value1));
                }
                return DB;
            }
            /// <summary>
            /// PName is never changed. In partial mode, text is replaced when non-empty and numbers
            /// when they are not −1.
            /// </summary>
            public List<DB_Proj> Update(int PKey1, string PName1, string PNumber1, string PCoordinator1, string PPO1, string PDeadline1, string CompName1, decimal PCount1, decimal PToInvoice1, string Pstatus1, int PInvoiceSentDay1, int PDeadlineDay1, string PExt_value1, List<DB_Proj> DB, bool All_T_orWithValue_F)
            {
                int index = this.FindIndex(PKey1, DB);
                if ((index >= 0) && (index < DB.Count))
                {
                    if (All_T_orWithValue_F)
                    {
                        DB[index].PNumber = PNumber1;
                        DB[index].PCoordinator = PCoordinator1;
                        DB[index].PPO = PPO1;
                        DB[index].PDeadline = PDeadline1;
                        DB[index].CompName = CompName1;
                        DB[index].PCount = PCount1;
                        DB[index].PToInvoice = PToInvoice1;
                        DB[index].Pstatus = Pstatus1;
                        DB[index].PInvoiceSentDay = PInvoiceSentDay1;
                        DB[index].PDeadlineDay = PDeadlineDay1;
                        DB[index].PExt_value = PExt_value1;
                    }
                    else
                    {
                        if (PNumber1.Length > 0) { DB[index].PNumber = PNumber1; }
                        if (PCoordinator1.Length > 0) { DB[index].PCoordinator = PCoordinator1; }
                        if (PPO1.Length > 0) { DB[index].PPO = PPO1; }
                        if (PDeadline1.Length > 0) { DB[index].PDeadline = PDeadline1; }
                        if (CompName1.Length > 0) { DB[index].CompName = CompName1; }
                        if (PCount1 != -1) { DB[index].PCount = PCount1; }
                        if (PToInvoice1 != -1) { DB[index].PToInvoice = PToInvoice1; }
                        if (Pstatus1.Length > 0) { DB[index].Pstatus = Pstatus1; }
                        if (PInvoiceSentDay1 != -1) { DB[index].PInvoiceSentDay = PInvoiceSentDay1; }
                        if (PDeadlineDay1 != -1) { DB[index].PDeadlineDay = PDeadlineDay1; }
                        if (PExt_value1.Length > 0) { DB[index].PExt_value = PExt_value1; }
                    }
                }

                return DB;
            }

            /// <summary>
            /// Writes the thirteen fields in the order AddUpdateMain reads them, with empty text
            /// written as "#".
            /// </summary>
            public string Serialize(List<DB_Proj> DB, string sepDB)
            {

                int DBi = 0;
                BTT_struct str = new BTT_struct();
                List<string> back = new List<string>();

                string tmp = string.Empty;
                string[] tmpcsv = new string[13];

                for (DBi = 0; DBi < DB.Count; DBi++)
                {

                    tmpcsv[0] = DB[DBi].PKey.ToString();
                    tmpcsv[1] = DB[DBi].PName;
                    tmpcsv[2] = DB[DBi].PNumber;
                    tmpcsv[3] = DB[DBi].PCoordinator;
                    tmpcsv[4] = DB[DBi].PPO;
                    tmpcsv[5] = DB[DBi].PDeadline;
                    tmpcsv[6] = DB[DBi].CompName;
                    tmpcsv[7] = DB[DBi].PCount.ToString();
                    tmpcsv[8] = DB[DBi].PToInvoice.ToString();
                    tmpcsv[9] = DB[DBi].Pstatus;
                    tmpcsv[10] = DB[DBi].PInvoiceSentDay.ToString();
                    tmpcsv[11] = DB[DBi].PDeadlineDay.ToString();
                    tmpcsv[12] = DB[DBi].PExt_value;

                    if (tmpcsv[1].Length == 0) { tmpcsv[1] = "#"; }
                    if (tmpcsv[2].Length == 0) { tmpcsv[2] = "#"; }
                    if (tmpcsv[3].Length == 0) { tmpcsv[3] = "#"; }
                    if (tmpcsv[4].Length == 0) { tmpcsv[4] = "#"; }
                    if (tmpcsv[5].Length == 0) { tmpcsv[5] = "#"; }
                    if (tmpcsv[6].Length == 0) { tmpcsv[6] = "#"; }
                    if (tmpcsv[7].Length == 0) { tmpcsv[7] = "#"; }
                    if (tmpcsv[8].Length == 0) { tmpcsv[8] = "#"; }
                    if (tmpcsv[9].Length == 0) { tmpcsv[9] = "#"; }
                    if (tmpcsv[10].Length == 0) { tmpcsv[10] = "#"; }
                    if (tmpcsv[11].Length == 0) { tmpcsv[11] = "#"; }
                    if (tmpcsv[12].Length == 0) { tmpcsv[12] = "#"; }

                    back.Add(str.ArrToString(tmpcsv, sepDB));
                }

                tmp = str.SerObjToStr(back);
                str = null;
                back = null;
                return tmp;
            }

            /// <summary>
            /// A "#" status comes back as "0", and "#" days come back as 0, not −1, unlike DB_Doc.
            /// The days are read with ToInt16, and all number variables carry over from the
            /// previous record when a conversion fails.
            /// </summary>
            public List<DB_Proj> DeSerialize(string DB_str, string sepDB)
            {
                BTT_struct Str = new BTT_struct();
                List<string> tmplist = new List<string>();
                List<DB_Proj> back = new List<DB_Proj>();

                tmplist = Str.SerStrToListStr(DB_str);
                int i = 0; bool Ins_F = true;
                int PKey = 0;
                int Count = 0; decimal PToInvoice = 0;
                int PInvoiceSentDay = 0, PDeadlineDay = 0;
                string[] tmpcsv = new string[1];

                for (i = 0; i < tmplist.Count; i++)
                {
                    Ins_F = true;
                    tmpcsv = Str.StrToArr(tmplist[i], sepDB);


                    if (tmpcsv[0] == "#") { tmpcsv[0] = "0"; Ins_F = false; }
                    if (tmpcsv[1] == "#") { tmpcsv[1] = ""; }
                    if (tmpcsv[2] == "#") { tmpcsv[2] = ""; }
                    if (tmpcsv[3] == "#") { tmpcsv[3] = ""; }
                    if (tmpcsv[4] == "#") { tmpcsv[4] = ""; }
                    if (tmpcsv[5] == "#") { tmpcsv[5] = ""; }
                    if (tmpcsv[6] == "#") { tmpcsv[6] = ""; }
                    if (tmpcsv[7] == "#") { tmpcsv[7] = "0"; }
                    if (tmpcsv[8] == "#") { tmpcsv[8] = "0"; }
                    if (tmpcsv[9] == "#") { tmpcsv[9] = "0"; }
                    if (tmpcsv[10] == "#") { tmpcsv[10] = "0"; }
                    if (tmpcsv[11] == "#") { tmpcsv[11] = "0"; }
                    if (tmpcsv[12] == "#") { tmpcsv[12] = ""; }

                    if (Ins_F)
                    {
                        try { PKey = Convert.ToInt32(tmpcsv[0]); }
                        catch { Ins_F = false; }
                        try { Count = Convert.ToInt32(tmpcsv[7]); }
                        catch { }
                        try { PToInvoice = Convert.ToDecimal(tmpcsv[8]); }
                        catch { }
                        try { PInvoiceSentDay = Convert.ToInt16(tmpcsv[10]); }
                        catch { }
                        try { PDeadlineDay = Convert.ToInt16(tmpcsv[11]); }
                        catch { }

                        // Checked again because the key text can be present but fail to convert.
                        if (Ins_F)
                        {
                            back = Add(PKey, tmpcsv[1], tmpcsv[2], tmpcsv[3], tmpcsv[4], tmpcsv[5], tmpcsv[6], Count, PToInvoice, tmpcsv[9], PInvoiceSentDay, PDeadlineDay, tmpcsv[12], back);
                        }
                    }
                }
                Str = null;
                return back;
            }
        }
        /// <summary>
        /// A flat row of one key and six texts, filled from projects, documents or companies so
        /// that all three share a single shape.
        /// </summary>
        public class DIS
        {
            public int Key;
            public string txtA;
            public string txtB;
            public string txtC;
            public string txtD;
            public string txtE;
            public string txtF;



            public DIS(int Key1, string txt1, string txt2, string txt3, string txt4, string txt5, string txt6)
            {
                Key = Key1;
                txtA = txt1;
                txtB = txt2;
                txtC = txt3;
                txtD = txt4;
                txtE = txt5;
                txtF = txt6;
            }

            public DIS() { }


            public List<DIS> Add(int Key1, string txt1, string txt2, string txt3, string txt4, string txt5, string txt6, List<DIS> DIS)
            {
                DIS.Add(new DIS(Key1, txt1, txt2, txt3, txt4, txt5, txt6));
                return DIS;
            }

            /// <summary>
            /// Clears DIS and refills it from DBP in order: txtA PName, txtB CompName, txtC
            /// PDeadline, txtD Pstatus, txtE PCount, txtF PToInvoice. Rows already in the list
            /// passed in are lost.
            /// </summary>
            public List<DIS> AddProj(List<DB_Proj> DBP, List<DIS> DIS)
            {
                int i = 0;
                DIS.Clear();
                for (i = 0; i < DBP.Count; i++)
                {
                    DIS = Add(DBP[i].PKey, DBP[i].PName, DBP[i].CompName, DBP[i].PDeadline, DBP[i].Pstatus, DBP[i].PCount.ToString(), DBP[i].PToInvoice.ToString(), DIS);
                }
                return DIS;
            }
            /// <summary>
            /// Refills the list from documents in the same way: DName, LP, DDeadline, Dstatus, the
            /// word count and DToInvoice.
            /// </summary>
            public List<DIS> AddDoc(List<DB_Doc> DBP, List<DIS> DIS)
            {
                int i = 0;
                DIS.Clear();
                for (i = 0; i < DBP.Count; i++)
                {
                    DIS = Add(DBP[i].DKey, DBP[i].DName, DBP[i].LP, DBP[i].DDeadline, DBP[i].Dstatus, DBP[i].DwordCC.ToString(), DBP[i].DToInvoice.ToString(), DIS);
                }
                return DIS;
            }
            /// <summary>
            /// Company rows use a different column order: CName, the payment days, CContactP and
            /// CURL, then two empty texts.
            /// </summary>
            public List<DIS> AddComp(List<DB_Comp> DBP, List<DIS> DIS)
            {
                int i = 0;
                DIS.Clear();
                for (i = 0; i < DBP.Count; i++)
                {
                    DIS = Add(DBP[i].CKey, DBP[i].CName, DBP[i].CPayInDays.ToString(), DBP[i].CContactP, DBP[i].CURL, "", "", DIS);
                }
                return DIS;
            }
        }

    }
}
