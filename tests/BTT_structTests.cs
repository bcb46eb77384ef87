/*
 * Exercises the record helpers nested in BTT_struct.BTT_struct with xUnit facts. Each fact builds
 * a small list, passes it with a throwaway helper instance to add, find, update, delete and
 * serialize calls, and asserts on the list afterwards. The calls mutate that list in place.
 * Serialize and DeSerialize pairs share one separator string. The DBMain facts write real files
 * under a directory from Temp.NewDir. DocRow and ProjRow build the string arrays that the
 * AddUpdateMain overloads parse, and the deadline and invoice facts build their due days as
 * offsets from one day-of-year value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Xunit;
using S = BTT_struct.BTT_struct;
using DB = BTT_struct.BTT_struct.DB;
using DB_Dic = BTT_struct.BTT_struct.DB_Dic;
using DB_File = BTT_struct.BTT_struct.DB_File;
using DB_Q = BTT_struct.BTT_struct.DB_Q;
using KeyConf = BTT_struct.BTT_struct.KeyConf;
using DBConf = BTT_struct.BTT_struct.DBConf;
using DBMain = BTT_struct.BTT_struct.DBMain;
using DB_DICSENT = BTT_struct.BTT_struct.DB_DICSENT;
using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using Trans_Para = BTT_struct.BTT_struct.Trans_Para;
using DB_LP = BTT_struct.BTT_struct.DB_LP;
using DB_Comp = BTT_struct.BTT_struct.DB_Comp;
using DB_Doc = BTT_struct.BTT_struct.DB_Doc;
using DB_Proj = BTT_struct.BTT_struct.DB_Proj;
using DIS = BTT_struct.BTT_struct.DIS;

namespace BTT.Tests
{
    public class BTT_structTests
    {
        /// <summary>
        /// Passed unchanged to both halves of every serialize round trip below.
        /// </summary>
        static string sep = "#btt_db#";
        /// <summary>
        /// Day of the year (1 to 366), read once when the class initializes; document and project
        /// rows set their deadline and invoice days as Today plus or minus a few days.
        /// </summary>
        static int Today = DateTime.Now.DayOfYear;

        // a parent (type 1, key 10), two children of type 2 and a range of type 3
        static List<DB> Table()
        {
            // Add takes type, Key, Key_Sub, ConType, ConToKey, Values and the list, in that order,
            // as the assertions on L[1] in the next fact show.
            DB X = new DB();
            List<DB> L = new List<DB>();
            // ConType and ConToKey of -1 mark a record that points at no parent.
            X.Add(1, 10, 0, -1, -1, new[] { "p" }, L);
            // A child names its parent by the parent's type (1) and key (10) in ConType and
            // ConToKey.
            X.Add(2, 20, 0, 1, 10, new[] { "c1" }, L);
            X.Add(2, 21, 0, 1, 10, new[] { "c2", "x" }, L);
            // Key 40 with Key_Sub 49 forms the range 40..49 that FindDicMTU searches, and this
            // record carries no Values.
            X.Add(3, 40, 49, -1, -1, null, L);
            return L;
        }

        [Fact]
        public void DB_table_finds_updates_and_deletes()
        {
            DB X = new DB();
            List<DB> L = Table();
            // Find matches on type and Key together and returns the record itself.
            Assert.Equal("p", X.Find(1, 10, L).Values[0]);
            Assert.Equal(1, X.FindIndex(2, 20, L));
            // Find_KeySubKey also needs the sub key, so 40 with 49 picks the range record.
            Assert.Same(L[3], X.Find_KeySubKey(3, 40, 49, L));
            // FindDicMTU matches a value inside Key..Key_Sub: 45 lies in 40..49.
            Assert.Same(L[3], X.FindDicMTU(3, 45, L));
            Assert.Equal(2, X.FindAllType(2, L).Count);
            // FindAllTypeValue collects Values[index] from each record of the type. With index 1,
            // c1 has only one value and gives nothing, so only "x" from c2 is returned.
            Assert.Equal(new[] { "c1", "c2" }, X.FindAllTypeValue(2, 0, L));
            Assert.Equal(new[] { "x" }, X.FindAllTypeValue(2, 1, L));
            // FindAllCon selects records of type 2 whose link is type 1, key 10.
            Assert.Equal(2, X.FindAllCon(2, 1, 10, L).Count);
            Assert.Equal(2, X.FindAllChildren(1, 10, L).Count);
            // The result is the list position of child 21, not a count among children.
            Assert.Equal(2, X.FindIndexChild(1, 10, 2, 21, L));
            // With the last argument true, Update1 writes Key_Sub, so 49 becomes 41.
            X.Update1(3, 40, 41, -1, -1, new[] { "r" }, L, true);
            Assert.Equal(41, L[3].Key_Sub);
            // DelChild removes only the named child; child 20 stays.
            X.DelChild(1, 10, 2, 21, L);
            Assert.Equal(-1, X.FindIndex(2, 21, L));
            X.Del(3, 40, L);
            Assert.Null(X.Find(3, 40, L));
            // After the deletions L holds keys 10 and 20; the new record has type 4 and key 5.
            L.Add(new DB(4, 5, 0, -1, -1, null));
            // The type-4 record ends up first, so Sort orders by Key and not by type.
            X.Sort(L);
            Assert.Equal(new[] { 5, 10, 20 }, L.ConvertAll(P => P.Key));
        }

        [Fact]
        public void DB_update_rules_and_parent_child_deletes()
        {
            DB X = new DB();
            List<DB> L = Table();
            // With false, only Key_Sub is written. The -1 ConType and the null Values are skipped,
            // so the link and "c1" survive.
            X.Update1(2, 20, 5, -1, -1, null, L, false);
            Assert.Equal(5, L[1].Key_Sub);
            Assert.Equal(1, L[1].ConType);
            Assert.Equal("c1", L[1].Values[0]);
            // With true, every argument is written, including -1 and null, which clears the link
            // and the Values.
            X.Update1(2, 20, -1, -1, -1, null, L, true);
            Assert.Equal(-1, L[1].ConType);
            Assert.Null(L[1].Values);
            // Updating an absent type/key and then deleting that pair leaves the count at four, so
            // no record for 9/99 remains.
            X.Update1(9, 99, 1, 1, 1, null, L, true);
            X.Del(9, 99, L);
            Assert.Equal(4, L.Count);

            // No record has key 77, so child 20 is not attached. Its ConToKey was already -1 from
            // the full update above.
            X.ConChildrenToParent(2, 1, 77, new List<int> { 20 }, L);
            Assert.Equal(-1, L[1].ConToKey);
            // Parent 10 exists, so child 20's ConToKey becomes 10.
            X.ConChildrenToParent(2, 1, 10, new List<int> { 20 }, L);
            Assert.Equal(10, L[1].ConToKey);

            List<DB> A = Table();
            // With false, only the children go and the parent stays; with true, the parent is
            // removed as well.
            X.DelParentAndALLChildren(1, 10, A, false);
            Assert.Equal(new[] { 1, 3 }, A.ConvertAll(P => P.type));
            A = Table();
            X.DelParentAndALLChildren(1, 10, A, true);
            Assert.Equal(new[] { 3 }, A.ConvertAll(P => P.type));
            A = Table();
            // DelParentAndChild removes the parent and its type-2 children, leaving only the
            // unrelated type-3 range.
            X.DelParentAndChild(1, 2, 10, A);
            Assert.Equal(new[] { 3 }, A.ConvertAll(P => P.type));
            A = Table();
            // DeleteChildType removes the type-2 children of 1/10 and keeps the parent.
            X.DeleteChildType(2, 1, 10, A);
            Assert.Equal(new[] { 1, 3 }, A.ConvertAll(P => P.type));
        }

        [Fact]
        public void child_deletes_leave_a_same_keyed_record_of_another_parent()
        {
            DB X = new DB();
            // The first record shares type 2 and key 20 with the real child but points at parent
            // 11, which is not in the list.
            Func<List<DB>> Two = () => new List<DB> { new DB(2, 20, 0, 1, 11, null), new DB(1, 10, 0, -1, -1, null), new DB(2, 20, 0, 1, 10, null) };
            List<DB> A = Two();
            // Deletes match on the parent link as well as the key, so the record under parent 11
            // survives while the parent keeps its -1.
            X.DeleteChildType(2, 1, 10, A);
            Assert.Equal(new[] { 11, -1 }, A.ConvertAll(P => P.ConToKey));
            A = Two();
            X.DelParentAndALLChildren(1, 10, A, false);
            Assert.Equal(new[] { 11, -1 }, A.ConvertAll(P => P.ConToKey));
            A = Two();
            // The parent and its own child go; the record under parent 11 is all that remains.
            X.DelParentAndChild(1, 2, 10, A);
            Assert.Equal(new[] { 11 }, A.ConvertAll(P => P.ConToKey));
        }

        [Fact]
        public void FindFirstLastPos_falls_back_to_the_next_range_then_the_last_record()
        {
            DB X = new DB();
            // Two type-0 ranges: 10..19 at index 0 and 20..29 at index 1.
            List<DB> L = new List<DB> { new DB(0, 10, 19, 0, 0, null), new DB(0, 20, 29, 0, 0, null) };
            // 15 lies inside 10..19, giving index 0.
            Assert.Equal(0, X.FindFirstLastPos(15, 0, L));
            // 5 lies before every range and resolves to the first range above it, index 0.
            Assert.Equal(0, X.FindFirstLastPos(5, 0, L));
            Assert.Equal(1, X.FindFirstLastPos(25, 0, L));
            // 99 is past every range, so the last index, 1, is returned.
            Assert.Equal(1, X.FindFirstLastPos(99, 0, L));
            // No record has type 7, yet the single record's index 0 comes back as the last record.
            Assert.Equal(0, X.FindFirstLastPos(99, 7, new List<DB> { L[0] }));
            // An empty list gives -1.
            Assert.Equal(-1, X.FindFirstLastPos(1, 0, new List<DB>()));
        }

        [Fact]
        public void dictionary_and_range_lookups()
        {
            S Str = new S();
            List<DB_Dic> D = new List<DB_Dic> { new DB_Dic(9, false, "c"), new DB_Dic(2, false, "a"), new DB_Dic(5, false, "b") };
            // Sort orders DB_Dic entries by Hash: 9, 2, 5 become 2, 5, 9.
            D.Sort();
            Assert.Equal(new[] { 2, 5, 9 }, D.ConvertAll(P => P.Hash));
            // FindIndex_DBDic needs an exact Hash; 6 is absent and gives -1.
            Assert.Equal(1, Str.FindIndex_DBDic(5, D));
            Assert.Equal(-1, Str.FindIndex_DBDic(6, D));
            // FindIndexRange_DBDic returns the first position whose Hash is greater than the
            // value. For 5 in 2, 5, 9 that is 2; for 10 it is the count, 3; for an empty list it
            // is 0.
            Assert.Equal(2, Str.FindIndexRange_DBDic(5, D));
            Assert.Equal(3, Str.FindIndexRange_DBDic(10, D));
            Assert.Equal(0, Str.FindIndexRange_DBDic(1, new List<DB_Dic>()));

            List<DB_File> F = new List<DB_File>();
            // DB_File.Add stores First 10 and Last 19 with text "x" and a null object.
            new DB_File().Add(10, 19, "x", null, F);
            Assert.Equal(0, new DB_File().FindIndex(10, F));
            // FindIndex matches First exactly; 15 lies inside 10..19 but still gives -1.
            Assert.Equal(-1, new DB_File().FindIndex(15, F));
            List<DB_Q> Q = new List<DB_Q>();
            new DB_Q().Add(1, 2, "s", Q);
            Assert.Equal("s", Q[0].Str);
        }

        [Fact]
        public void helpers_find_split_join_and_serialize()
        {
            S Str = new S();
            // A trailing comma against a trailing period still matches at index 0.
            Assert.Equal(0, Str.NTW_Find(new List<string> { "word,", "x" }, "word."));
            // The period inside "a.b" is not dropped, so "ab" is not found.
            Assert.Equal(-1, Str.NTW_Find(new List<string> { "a.b" }, "ab"));
            // The two-character separator ";;" is split as a whole.
            Assert.Equal(new[] { "a", "b" }, Str.StrToArr("a;;b", ";;"));
            Assert.Equal("a|b", Str.ArrToString(new[] { "a", "b" }, "|"));
            // A List<int> serialized to a string reads back as the same numbers; an empty string
            // reads as an empty list.
            Assert.Equal(new[] { 3, 4 }, Str.SerStrToListInt32(Str.SerObjToStr(new List<int> { 3, 4 })));
            Assert.Empty(Str.SerStrToListInt32(""));
        }

        [Fact]
        public void SerStrToListInt32_refuses_other_types()
        {
            S Str = new S();
            // The reader accepts only a List<int> payload, so a serialized Hashtable raises
            // SerializationException.
            Assert.Throws<SerializationException>(() => Str.SerStrToListInt32(Str.SerObjToStr(new Hashtable { { 1, 2 } })));
        }

        [Fact]
        public void settings_KeyConf_DBConf_and_DBMain()
        {
            KeyConf K = new KeyConf();
            List<KeyConf> L = new List<KeyConf>();
            K.Add("a", new List<string> { "1", "2" }, L);
            K.Add("b", null, L);
            // The name "a" already exists, and FindALLNames below lists it once, so this Add
            // creates no second entry.
            K.Add("a", new List<string> { "dup" }, L);
            // update replaces the whole KeyS list of "a" with { "3" }.
            K.update("a", new List<string> { "3" }, L);
            Assert.Equal(new[] { "3" }, K.Find("a", L).KeyS);
            Assert.Equal(1, K.FindIndex("b", L));
            Assert.True(K.FindExist("b", L));
            Assert.Equal(new[] { "a", "b" }, K.FindALLNames(L));
            // The round trip keeps order, and a null KeyS comes back as null rather than empty.
            List<KeyConf> back = K.DeSerialize(K.Serialize(L, sep), sep);
            Assert.Equal(new[] { "3" }, back[0].KeyS);
            Assert.Null(back[1].KeyS);

            DBConf C = new DBConf();
            // Searilaize and Desserialize keep all six fields, including the empty strings and the
            // number 7.
            DBConf c = C.Desserialize(C.Searilaize(new DBConf("a", "", "c", 7, "", "f"), sep), sep);
            Assert.Equal(new object[] { "a", "", "c", 7, "", "f" }, new object[] { c.A, c.B, c.C, c.D, c.E, c.F });

            string file = Temp.NewDir() + "main.ini";
            File.WriteAllLines(file, new[] { "LP1=one", "LP2=two" });
            DBMain M = new DBMain();
            // MainSaveDB rewrites the line that starts with the prefix as prefix plus value, keeps
            // the other lines and returns true.
            Assert.True(M.MainSaveDB(file, "new", "LP1="));
            Assert.Equal(new[] { "LP1=new", "LP2=two" }, File.ReadAllLines(file));
            Assert.Equal("new", M.MainLoadDB(file, "LP1="));
            // Saving an empty value still leaves a line starting with "LP1=", so the later save
            // finds it again.
            Assert.True(M.MainSaveDB(file, "", "LP1="));
            Assert.True(M.MainSaveDB(file, "again", "LP1="));
            Assert.Equal("again", M.MainLoadDB(file, "LP1="));
            List<DBMain> ML = M.Add("x", "1", new List<DBMain>());
            // Add and update both return the list, so update's result can be indexed directly.
            Assert.Equal("2", M.update("x", "2", ML)[M.FindIndex("x", ML)].value);
        }

        [Fact]
        public void settings_rules_for_empty_names_blank_lines_and_missing_files()
        {
            KeyConf K = new KeyConf();
            // An entry with an empty name is added, but the round trip below drops it.
            List<KeyConf> L = K.Add("", new List<string> { "x" }, new List<KeyConf>());
            Assert.Empty(K.DeSerialize(K.Serialize(L, sep), sep));
            // update on a missing name changes nothing; the existing KeyS is not set to null.
            K.update("none", null, L);
            Assert.NotNull(L[0].KeyS);

            string file = Temp.NewDir() + "main.ini";
            File.WriteAllLines(file, new[] { "LP1=one", "", "LP10=ten" });
            DBMain M = new DBMain();
            // The prefix "LP1" has no "=", so "LP10=ten" also starts with it.
            Assert.True(M.MainSaveDB(file, "x", "LP1"));
            // Both matching lines become exactly prefix plus value, and the blank line is gone
            // from the rewritten file.
            Assert.Equal(new[] { "LP1x", "LP1x" }, File.ReadAllLines(file));
            // A missing file makes MainLoadDB return an empty string and MainSaveDB return false.
            Assert.Equal("", M.MainLoadDB(file + "none", "LP1"));
            Assert.False(M.MainSaveDB(file + "none", "x", "LP1"));
        }

        [Fact]
        public void DB_DICSENT_key_ranges()
        {
            DB_DICSENT D = new DB_DICSENT();
            List<DB_DICSENT> L = new List<DB_DICSENT>();
            // Add takes type, FirstKey, Last, Values, Ext_Values and the list.
            D.Add(1, 20, 29, "b", "", L);
            D.Add(1, 0, 9, "a", "e", L);
            // The range 20..29 was added first, yet the list ends ordered 0..9 then 20..29.
            Assert.Equal(new[] { 9, 29 }, L.ConvertAll(P => P.Last));
            Assert.Equal("a", D.Find(1, 5, L).Values);
            // 15 falls in the gap between ranges, and FindClose returns the following range "b".
            Assert.Equal("b", D.FindClose(1, 15, L).Values);
            Assert.Equal(2, D.FindAll(1, L).Count);
            List<DB_DICSENT> back = D.DeSerialize(D.Serialize(L, sep), sep);
            Assert.Equal(new[] { "a", "b" }, back.ConvertAll(P => P.Values));
            // An empty Ext_Values survives the round trip as "".
            Assert.Equal(new[] { "e", "" }, back.ConvertAll(P => P.Ext_Values));
            Assert.Equal(new[] { 0, 20 }, back.ConvertAll(P => P.FirstKey));
            // StringSubArr reads the number before "#" in each entry and returns the position of
            // the first one greater than the value. Among 1, 5, 9 that is 9, at index 2, for 6.
            Assert.Equal(2, D.StringSubArr(new List<string> { "1#x", "5#x", "9#x" }, 6, "#"));
            Assert.Equal(1, D.int32SubArr(new List<int> { 4 }, 2));
        }

        [Fact]
        public void DB_DICSENT_Update_finds_the_range_by_the_given_type()
        {
            DB_DICSENT D = new DB_DICSENT();
            List<DB_DICSENT> list = new List<DB_DICSENT>();
            D.Add(3, 0, 9, "a", "", list);
            D.Add(3, 10, 19, "b", "", list);

            // The record whose range holds key 10 within type 3 is rewritten; the 0..9 record
            // keeps "a".
            D.Update(3, 10, 10, 19, "x", "", list, false);

            Assert.Equal("a", D.Find(3, 5, list).Values);
            Assert.Equal("x", D.Find(3, 15, list).Values);
        }

        [Fact]
        public void DB_DICSENT_fallbacks_sub_array_positions_and_update_rules()
        {
            DB_DICSENT D = new DB_DICSENT();
            List<DB_DICSENT> L = D.Add(1, 0, 9, "a", "", new List<DB_DICSENT>());
            D.Add(1, 20, 29, "b", "", L);
            // FindCloseMatch returns the range containing the key, the next range for a gap (15),
            // or the last range past the end (40).
            Assert.Equal("a", D.FindCloseMatch(1, 5, L).Values);
            Assert.Equal("b", D.FindCloseMatch(1, 15, L).Values);
            Assert.Equal("b", D.FindCloseMatch(1, 40, L).Values);
            // A type with no records gives null.
            Assert.Null(D.FindCloseMatch(2, 40, L));

            // With false, the range of the record at key 0 moves to 30..39 while the empty Values
            // is skipped. The list is re-sorted, so "b" now comes first.
            D.Update(1, 0, 30, 39, "", "", L, false);
            Assert.Equal(new[] { "b", "a" }, L.ConvertAll(P => P.Values));
            // With true, the empty Values is written to the record now at 30..39.
            D.Update(1, 30, 30, 39, "", "", L, true);
            Assert.Equal("", L[1].Values);
            List<DB_DICSENT> one = D.Add(5, 0, 1, "x", "", new List<DB_DICSENT>());
            // Neither type 7 nor key 50 matches the single type-5 record, yet its Values becomes
            // "y".
            D.Update(7, 50, 50, 60, "y", "", one, false);
            Assert.Equal("y", one[0].Values);

            List<string> T = new List<string> { "1#x", "5#x", "9#x" };
            // 12 is greater than every number, so the count, 3, is returned. A value equal to an
            // entry, 9, gives -1.
            Assert.Equal(3, D.StringSubArr(T, 12, "#"));
            Assert.Equal(-1, D.StringSubArr(T, 9, "#"));
            // int32SubArr on 4, 8 returns 0 for 2, which is before the first entry. Past the end
            // (9) it returns -1, not the count as StringSubArr does.
            Assert.Equal(0, D.int32SubArr(new List<int> { 4, 8 }, 2));
            Assert.Equal(-1, D.int32SubArr(new List<int> { 4, 8 }, 9));
        }

        [Fact]
        public void sentences_and_paragraphs()
        {
            Trans_Doc T = new Trans_Doc();
            List<Trans_Doc> L = new List<Trans_Doc>();
            // The first argument is the key that FindPosFKey looks up, and the third is Para_pos.
            // After the two texts, the last string is Sent_NewUpd.
            T.Add(0, 1, 0, "Hello world", "Hallo Welt", "", L);
            T.Add(1, 1, 1, "Second", "Zweite", "Neu", L);
            Assert.Equal(1, T.FindPosFKeyIndex(1, L));
            Assert.Equal("Second", T.FindPosFKey(1, L).Sent_org);
            Assert.Single(T.FindALLSentOrg("world", L));
            Assert.Single(T.FindALLSent_LastUpd("Zweite", L));
            // Both records contain "e" in one of their texts.
            Assert.Equal(2, T.FindSourceTarget("e", L).Count);
            // Only Sent_NewUpd changes; with "" as the third argument, Sent_LastUpd keeps "Hallo
            // Welt".
            T.Update(0, "upd", "", L);
            Assert.Equal("upd", L[0].Sent_NewUpd);
            Assert.Equal("Hallo Welt", L[0].Sent_LastUpd);
            List<Trans_Doc> back = T.DeSerialize(T.Serialize(L, sep), sep);
            Assert.Equal(new[] { "Hello world", "Second" }, back.ConvertAll(P => P.Sent_org));
            Assert.Equal(new[] { "upd", "Neu" }, back.ConvertAll(P => P.Sent_NewUpd));
            Assert.Equal(new[] { 0, 1 }, back.ConvertAll(P => P.Para_pos));

            Trans_Para P1 = new Trans_Para();
            // Trans_Para.Add takes Para_Nr, Para_Txt and Para_org, and returns the list it filled.
            List<Trans_Para> PL = P1.Add(3, "txt", "org", new List<Trans_Para>());
            Assert.Equal("org", P1.Find(3, PL).Para_org);
            // Passing "-1" for the original text leaves Para_org unchanged.
            P1.Update(3, "new", "-1", PL);
            Assert.Equal("new", PL[0].Para_Txt);
            Assert.Equal("org", PL[0].Para_org);
            List<Trans_Para> pback = P1.DeSerialize(P1.Serialize(PL, sep), sep);
            Assert.Equal(3, pback[0].Para_Nr);
            Assert.Equal("new", pback[0].Para_Txt);
        }

        [Fact]
        public void FindSourceAndTarget_types_and_empty_text_defaults()
        {
            Trans_Doc T = new Trans_Doc();
            List<Trans_Doc> L = T.Add(0, 1, 0, "Hello", "", "Hallo", new List<Trans_Doc>());
            T.Add(1, 1, 1, "Other", "", "Andere", L);
            // The fourth argument picks the field: 0 searches the source, 1 the target, 2 both,
            // and 3 finds nothing. Results are the record keys as strings.
            Assert.Equal(new[] { "0" }, T.FindSourceAndTarget("hello", L, 0, new List<string>()));
            // The source text is compared lowercased but the query is not, so "Hello" misses while
            // "hello" matches.
            Assert.Empty(T.FindSourceAndTarget("Hello", L, 0, new List<string>()));
            Assert.Equal(new[] { "1" }, T.FindSourceAndTarget("andere", L, 1, new List<string>()));
            Assert.Equal(new[] { "0", "1" }, T.FindSourceAndTarget("e", L, 2, new List<string>()));
            Assert.Empty(T.FindSourceAndTarget("e", L, 3, new List<string>()));

            List<Trans_Doc> back = T.DeSerialize(T.Serialize(L, sep), sep);
            // An empty Sent_LastUpd comes back as "" after the round trip, and an empty Para_Txt
            // does the same below.
            Assert.Equal("", back[0].Sent_LastUpd);
            Trans_Para P = new Trans_Para();
            Assert.Equal("", P.DeSerialize(P.Serialize(P.Add(0, "", "o", new List<Trans_Para>()), sep), sep)[0].Para_Txt);
        }

        [Fact]
        public void language_pairs()
        {
            DB_LP X = new DB_LP();
            List<DB_LP> L = new List<DB_LP>();
            // The row holds key, name, extra text, rate, Contype and ConTo as strings. The rate
            // text "0.12" is parsed to a decimal.
            X.AddUpdateMain(new[] { "1", "EN-DE", "", "0.12", "2", "7" }, L, true, false);
            X.Add(2, "EN-FR", "e", 0.2m, -1, -1, L);
            Assert.Equal("EN-DE", X.FindOnlyKey(1, L).LPName);
            // FindCon needs the key, Contype and ConTo to all match.
            Assert.Same(L[0], X.FindCon(1, 2, 7, L));
            Assert.Equal(1, X.FindIndex(2, -1, -1, L));
            // For linked records the name and rate are joined with "&"; the unlinked query below
            // returns the bare name.
            Assert.Equal(new[] { "EN-DE&0.12" }, X.GetAllNames(2, 7, L));
            Assert.Equal(new[] { "EN-FR" }, X.GetAllNames(-1, -1, L));
            Assert.Single(X.FindAllLP(2, 7, 1, L));
            // Even with the full flag, LPName stays "EN-DE" while LPDec_value becomes 0.5.
            X.Update(1, "XX", "ext", 0.5m, 2, 7, L, true);
            Assert.Equal("EN-DE", L[0].LPName);
            Assert.Equal(0.5m, L[0].LPDec_value);
            List<DB_LP> back = X.DeSerializeLPDB(X.SerializeLPDB(L, sep), sep);
            Assert.Equal(new[] { "ext", "e" }, back.ConvertAll(P => P.LPExt_Values));
            Assert.Equal(new[] { 7, -1 }, back.ConvertAll(P => P.ConTo));
            X.Del(2, -1, -1, L);
            Assert.Single(L);
        }

        [Fact]
        public void language_pair_partial_update_and_bad_keys()
        {
            DB_LP X = new DB_LP();
            List<DB_LP> L = X.Add(1, "EN-DE", "e", 0.12m, 2, 7, new List<DB_LP>());
            // The key "x" does not parse, so no record is added.
            X.AddUpdateMain(new[] { "x", "N", "", "1", "2", "7" }, L, true, false);
            Assert.Single(L);
            // With false, the rate "0" and the empty extra text are skipped, so 0.12 and "e"
            // remain.
            X.AddUpdateMain(new[] { "1", "N", "", "0", "2", "7" }, L, false, false);
            Assert.Equal(0.12m, L[0].LPDec_value);
            Assert.Equal("e", L[0].LPExt_Values);
            Assert.Equal(2, L[0].Contype);
            List<DB_LP> empty = X.Add(3, "N", "", 0, -1, -1, new List<DB_LP>());
            Assert.Equal("", X.DeSerializeLPDB(X.SerializeLPDB(empty, sep), sep)[0].LPExt_Values);
        }

        [Fact]
        public void customers()
        {
            DB_Comp X = new DB_Comp();
            List<DB_Comp> L = new List<DB_Comp>();
            // The row holds key, name, URL, contact, pay days as text, then four more text fields.
            X.AddUpdateMain(new[] { "1", "Acme", "url", "Ann", "30", "addr", "", "" }, L, true, false);
            X.Add(2, "Beta", "", "", 14, "", "", "", L);
            Assert.Equal("Acme", X.Find(1, L).CName);
            Assert.Equal(1, X.FindIndex(2, L));
            Assert.Equal(2, X.FindAll(L).Count);
            // The index picks the column: 0 gives keys, 1 names and 2 pay days, all as strings.
            Assert.Equal(new[] { "1", "2" }, X.FindALL_ListStr(0, L));
            Assert.Equal(new[] { "Acme", "Beta" }, X.FindALL_ListStr(1, L));
            Assert.Equal(new[] { "30", "14" }, X.FindALL_ListStr(2, L));
            // The partial update writes the contact "Bob". It skips the name "New", the empty URL
            // and the 0 pay days.
            X.AddUpdateMain(new[] { "1", "New", "", "Bob", "0", "", "", "" }, L, false, false);
            Assert.Equal("Acme", L[0].CName);
            Assert.Equal("Bob", L[0].CContactP);
            Assert.Equal("url", L[0].CURL);
            Assert.Equal(30, L[0].CPayInDays);
            List<DB_Comp> back = X.DeSerializeCOMP(X.SerializeCOMP(L, sep), sep);
            Assert.Equal(new[] { "url", "" }, back.ConvertAll(P => P.CURL));
            Assert.Equal(new decimal[] { 30, 14 }, back.ConvertAll(P => P.CPayInDays));
            X.Del(1, L);
            Assert.Equal(new[] { 2 }, L.ConvertAll(P => P.CKey));
        }

        [Fact]
        public void customer_rules_existing_keys_bad_keys_and_full_update()
        {
            DB_Comp X = new DB_Comp();
            List<DB_Comp> L = X.Add(1, "Acme", "url", "Ann", 30, "", "", "", new List<DB_Comp>());
            // Key 1 is already taken, so this Add leaves the list with "Acme" alone, as does the
            // unparsable key "x" below.
            X.Add(1, "Other", "", "", 0, "", "", "", L);
            X.AddUpdateMain(new[] { "x", "Bad", "", "", "0", "", "", "" }, L, true, false);
            Assert.Equal(new[] { "Acme" }, L.ConvertAll(P => P.CName));
            // Column 3 yields an empty result.
            Assert.Empty(X.FindALL_ListStr(3, L));
            // With true, the empty URL and 0 pay days overwrite the stored values.
            X.Update(1, "", "", "", 0, "", "", "", L, true);
            Assert.Equal("", L[0].CURL);
            Assert.Equal(0, L[0].CPayInDays);
        }

        /// <summary>
        /// Builds an 18-field document row: DDir at 4, LP at 5, DRate at 8, DwordCC at 12, the two
        /// character counts at 13 and 14, the project link at 16 and the deadline day at 17.
        /// </summary>
        static string[] DocRow(string key, string status, int con, int day)
        {
            return new[] { key, "doc", "org", "dirfile", "dir", "EN-DE", status, "", "0.1", "5", "2", "2", "10", "50", "40", "", con.ToString(), day.ToString() };
        }

        [Fact]
        public void documents()
        {
            DB_Doc X = new DB_Doc();
            List<DB_Doc> L = new List<DB_Doc>();
            X.AddUpdateMain(DocRow("1", "Open", 7, Today + 1), L, true, false);
            X.AddUpdateMain(DocRow("2", "Closed", -1, Today - 1), L, true, false);
            X.AddUpdateMain(DocRow("3", "Open", 7, Today + 5), L, true, false);
            Assert.Equal("doc", X.Find(1, L).DName);
            Assert.Equal(2, X.FindIndex(3, L));
            Assert.Equal(3, X.FindAll(L).Count);
            Assert.Equal(new[] { 1, 3 }, X.FindAllNotClosed(L).ConvertAll(P => P.DKey));
            Assert.Equal(new[] { 2 }, X.FindAllClosed(L).ConvertAll(P => P.DKey));
            // Today+1 counts as expiring soon and Today+5 does not. Document 2, at Today-1, is the
            // only expired one.
            Assert.Equal(new[] { 1 }, X.FindAllDeadExpireSoon(L).ConvertAll(P => P.DKey));
            Assert.Equal(new[] { 2 }, X.FindAllDeadExpired(L).ConvertAll(P => P.DKey));
            // CON_Get(true, 7) returns "name #Key#=key" for documents linked to 7; with false it
            // returns the rest.
            Assert.Equal(new[] { "doc #Key#=1", "doc #Key#=3" }, X.CON_Get(true, 7, L));
            Assert.Equal(new[] { "doc #Key#=2" }, X.CON_Get(false, 7, L));
            Assert.Equal(2, X.CalcCon(7, L).Count);
            // Detaching sets DProjConTO to -1 whatever number is passed.
            X.ConAttorDetach(1, 0, false, L);
            Assert.Equal(-1, L[0].DProjConTO);
            X.ConAttorDetach(2, 9, true, L);
            Assert.Equal(9, L[1].DProjConTO);
            // In update mode, the -1 link and -1 deadline are skipped, so 7 and Today+5 remain
            // while the status changes.
            X.AddUpdateMain(DocRow("3", "Closed", -1, -1), L, false, false);
            Assert.Equal("Closed", L[2].Dstatus);
            Assert.Equal(7, L[2].DProjConTO);
            Assert.Equal(Today + 5, L[2].Deadlineday);
            List<DB_Doc> back = X.DeSerialize(X.Serialize(L, sep), sep);
            Assert.Equal(new[] { 50, 50, 50 }, back.ConvertAll(P => P.DCharWSpaceCC));
            Assert.Equal(new[] { 40, 40, 40 }, back.ConvertAll(P => P.DCharNoSpaceCC));
            Assert.Equal(0.1m, back[0].DRate);
            X.Del(2, L);
            Assert.Equal(2, L.Count);
        }

        [Fact]
        public void document_rules_bad_keys_partial_update_and_defaults()
        {
            DB_Doc X = new DB_Doc();
            List<DB_Doc> L = new List<DB_Doc>();
            X.AddUpdateMain(DocRow("x", "Open", 1, 1), L, true, false);
            Assert.Empty(L);
            // Adds key 1 with an empty status and project link 1; the next row with the same key
            // is ignored.
            X.AddUpdateMain(DocRow("1", "", 1, 1), L, true, false);
            X.AddUpdateMain(DocRow("1", "Other", 2, 2), L, true, false);
            Assert.Equal(1, L[0].DProjConTO);
            // -1 numbers and empty strings keep every stored value.
            X.Update(1, "", "", "", "", "", "", "", -1, -1, -1, -1, -1, -1, -1, "", -1, -1, L, false);
            Assert.Equal(new object[] { "dir", 0.1m, 10, 1, 1 }, new object[] { L[0].DDir, L[0].DRate, L[0].DwordCC, L[0].DProjConTO, L[0].Deadlineday });
            // With true, the empty strings are written, clearing DDir.
            X.Update(1, "", "", "", "", "", "", "", 0, 0, 0, 0, 0, 0, 0, "", 0, 0, L, true);
            Assert.Equal("", L[0].DDir);
            L[0].Dstatus = "";
            L[0].DDir = "d";
            DB_Doc back = X.DeSerialize(X.Serialize(L, sep), sep)[0];
            // An empty status is read back as "0".
            Assert.Equal("0", back.Dstatus);
            Assert.Equal("", back.LP);
        }

        /// <summary>
        /// Builds a 13-field project row: customer name at 6, amount to invoice at 8, status at 9,
        /// invoice day at 10 and deadline day at 11.
        /// </summary>
        static string[] ProjRow(string key, string status, int invoiceDay, int deadDay)
        {
            return new[] { key, "proj", "P-1", "Coord", "PO", "", "Acme", "3", "100", status, invoiceDay.ToString(), deadDay.ToString(), "" };
        }

        [Fact]
        public void projects()
        {
            DB_Proj X = new DB_Proj();
            List<DB_Proj> L = new List<DB_Proj>();
            X.AddUpdateMain(ProjRow("1", "Open", Today, Today), L, true, false);
            X.AddUpdateMain(ProjRow("2", "Closed", Today - 1, Today - 2), L, true, false);
            X.Add(3, "", "", "", "", "", "", 0, 0, "Open", Today + 1, Today + 3, "", L);
            Assert.Equal("proj", X.Find(1, L).PName);
            Assert.Equal(1, X.FindIndex(2, L));
            // FindAll yields two of the three records here.
            Assert.Equal(2, X.FindAll(L).Count);
            Assert.Equal(new[] { 1, 3 }, X.FindAllNotClosed(L).ConvertAll(P => P.PKey));
            Assert.Equal(new[] { 2 }, X.FindAllClosed(L).ConvertAll(P => P.PKey));
            // A deadline of Today is expiring soon while Today+3 is not; Today-2 is expired.
            Assert.Equal(new[] { 1 }, X.FindAllDeadExpireSoon(L).ConvertAll(P => P.PKey));
            Assert.Equal(new[] { 2 }, X.FindAllDeadExpired(L).ConvertAll(P => P.PKey));
            // An invoice day of Today-1 is overdue; Today and Today+1 are not.
            Assert.Equal(new[] { 2 }, X.FindInvoiceOverdue(L).ConvertAll(P => P.PKey));
            // In update mode, the -1 days are skipped, so the deadline stays Today while the
            // status changes.
            X.AddUpdateMain(ProjRow("1", "Closed", -1, -1), L, false, false);
            Assert.Equal("Closed", L[0].Pstatus);
            Assert.Equal(Today, L[0].PDeadlineDay);
            List<DB_Proj> back = X.DeSerialize(X.Serialize(L, sep), sep);
            Assert.Equal(new[] { "Acme", "Acme", "" }, back.ConvertAll(P => P.CompName));
            Assert.Equal(new decimal[] { 100, 100, 0 }, back.ConvertAll(P => P.PToInvoice));
            X.Del(1, L);
            Assert.Equal(2, L.Count);
        }

        [Fact]
        public void project_rules_bad_keys_full_update_and_defaults()
        {
            DB_Proj X = new DB_Proj();
            List<DB_Proj> L = new List<DB_Proj>();
            X.AddUpdateMain(ProjRow("x", "Open", 1, 1), L, true, false);
            Assert.Empty(L);
            X.AddUpdateMain(ProjRow("1", "Open", 1, 1), L, true, false);
            // Even with true, PName keeps "proj", while the empty PNumber is written.
            X.Update(1, "new", "", "", "", "", "", 0, 0, "", 0, 0, "", L, true);
            Assert.Equal("proj", L[0].PName);
            Assert.Equal("", L[0].PNumber);
            DB_Proj back = X.DeSerialize(X.Serialize(L, sep), sep)[0];
            // The status cleared by the full update is read back as "0".
            Assert.Equal("0", back.Pstatus);
            Assert.Equal("", back.PNumber);
        }

        [Fact]
        public void display_rows()
        {
            DIS X = new DIS();
            // One existing display row; each AddX call below overwrites it instead of appending.
            List<DIS> rows = new List<DIS> { new DIS(0, "old", "", "", "", "", "") };
            List<DB_Proj> P = new DB_Proj().Add(1, "proj", "", "", "", "d", "Acme", 3, 100, "Open", 0, 0, "", new List<DB_Proj>());
            X.AddProj(P, rows);
            // Project columns are name, customer, the sixth Add argument, status, then the two
            // numbers.
            Assert.Equal(new[] { "proj", "Acme", "d", "Open", "3", "100" }, new[] { rows[0].txtA, rows[0].txtB, rows[0].txtC, rows[0].txtD, rows[0].txtE, rows[0].txtF });
            Assert.Single(rows);
            List<DB_Doc> D = new DB_Doc().Add(2, "doc", "", "", "", "EN-DE", "Open", "d", 0, 5, 0, 0, 10, 0, 0, "", -1, 0, new List<DB_Doc>());
            X.AddDoc(D, rows);
            // For a document, txtE shows the thirteenth Add argument (10) and txtF the tenth (5).
            Assert.Equal(new[] { "doc", "EN-DE", "10", "5" }, new[] { rows[0].txtA, rows[0].txtB, rows[0].txtE, rows[0].txtF });
            List<DB_Comp> C = new DB_Comp().Add(3, "Acme", "url", "Ann", 30, "", "", "", new List<DB_Comp>());
            X.AddComp(C, rows);
            Assert.Equal(new[] { "Acme", "30", "Ann", "url", "", "" }, new[] { rows[0].txtA, rows[0].txtB, rows[0].txtC, rows[0].txtD, rows[0].txtE, rows[0].txtF });
            // AddComp also sets Key to the customer key, 3.
            Assert.Equal(3, rows[0].Key);
        }
    }
}
