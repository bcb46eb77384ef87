/*
 * xUnit tests that pin down the exact results of the RenraRex text helpers on small literal
 * inputs. The helpers covered split and join on separators, normalize and hash keys, read leading
 * numbers, sort record lists, filter record and paragraph lists, pick fields and remove
 * index-entry fields. Each test builds its own input, so the tests share only the instance R and
 * the separator M with its regex rm, and they need no call order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using Trans_Doc = BTT_struct.BTT_struct.Trans_Doc;
using Trans_Para = BTT_struct.BTT_struct.Trans_Para;

namespace BTT.Tests
{
    public class RenraRexTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each Fact, so each test gets a fresh R.
        /// </summary>
        RenraRex.RenraRex R = new RenraRex.RenraRex();
        static string M = "#galdavik#";
        /// <summary>
        /// SepToList takes both the separator string and its compiled pattern, so rm is kept next
        /// to M.
        /// </summary>
        static Regex rm = new Regex(M);

        [Fact]
        public void SepToList_splits_and_the_joins_rebuild_the_text()
        {
            Assert.Equal(new[] { "a", "b" }, R.SepToList("a#galdavik#b", M, rm, 0));
            Assert.Equal(new[] { "a", "b" }, R.StrToArr("a;b", ";"));
            Assert.Equal("a;b", R.ArrToString(new[] { "a", "b" }, ";"));
            Assert.Equal("a;b", R.Array_CombineText(new List<string> { "a", "b" }, ";"));
        }

        [Fact]
        public void split_rules_for_missing_trailing_and_adjacent_separators()
        {
            Regex r = new Regex(";");
            // With no separator present, the whole text comes back as one element.
            Assert.Equal(new[] { "abc" }, R.SepToList("abc", ";", r, 0));
            // In mode 0 a trailing separator adds no empty element.
            Assert.Equal(new[] { "a" }, R.SepToList("a;", ";", r, 0));
            // Mode 2 keeps the trailing empty field, but as a single space.
            Assert.Equal(new[] { "a", " " }, R.SepToList("a;", ";", r, 2));
            // Mode 1 trims and lowercases each part.
            Assert.Equal(new[] { "a", "b" }, R.SepToList(" A ; B ", ";", r, 1));
            // Adjacent separators still give an empty element in mode 0.
            Assert.Equal(new[] { "a", "", "b" }, R.SepToList("a;;b", ";", r, 0));
            Assert.Equal("", R.Array_CombineText(new List<string>(), ";"));
        }

        [Fact]
        public void text_keys_normalize_before_hashing_and_read_leading_numbers()
        {
            Regex r = new Regex(";");
            Assert.Equal("word", R.txt_Normalize("  Word\n", true));
            // Hashing works on the normalized form, so "  Word\n" hashes like "word".
            Assert.Equal("word".GetHashCode(), R.txt_ToHash("  Word\n", true));
            Assert.Equal(12, R.txt_FSepInt32(" 12 ;rest", r));
            // txt_FSepInt32 returns -1 for a non-numeric first field, and also when the separator
            // is missing (next line).
            Assert.Equal(-1, R.txt_FSepInt32("x;rest", r));
            Assert.Equal(-1, R.txt_FSepInt32("12", r));
            Assert.Equal("key".GetHashCode(), R.txt_FSepToHash(" Key ;v", r, true, true));
            // With the third flag false, the spaces stay but the key is still lowercased.
            Assert.Equal(" key ".GetHashCode(), R.txt_FSepToHash(" Key ;v", r, false, true));
            Assert.Equal(-1, R.txt_FSepToHash("no separator", r, true, true));
            // With both flags false, the leading number itself is returned rather than a hash.
            Assert.Equal(12, R.text_GetFirstHash_dbdic("12#galdavik#x", false, false));
            Assert.Equal("ab".GetHashCode(), R.text_GetFirstHash_dbdic(" Ab #galdavik#x", true, true));
            Assert.Equal(7, R.Text_ConvToInt32("7"));
            Assert.Equal(-1, R.Text_ConvToInt32("x"));
            Assert.Equal(new[] { "a".GetHashCode() }, R.ListstrConvToHash(new List<string> { " A " }));
            // ListstrConvToHash2 also strips the trailing comma, which ListstrConvToHash is not
            // shown to do.
            Assert.Equal(new[] { "word".GetHashCode() }, R.ListstrConvToHash2(new List<string> { "Word," }));
        }

        [Fact]
        public void SortArray_orders_by_leading_number()
        {
            List<string> T = new List<string> { "3;c", "1;a", "2;b" };
            // SortArray sorts the given list in place and returns that same list.
            Assert.Same(T, R.SortArray(T, ";", 0));
            Assert.Equal(new[] { "1;a", "2;b", "3;c" }, T);
        }

        [Fact]
        public void SortArray_keys_for_bad_numbers_hashes_and_lengths()
        {
            // The non-numeric key "x" sorts before 1 and 2.
            Assert.Equal(new[] { "x;z", "1;a", "2;b" }, R.SortArray(new List<string> { "2;b", "x;z", "1;a" }, ";", 0));
            // Mode 5 orders by the length of the first field (1, 2, 3 characters) and ignores the
            // trailing numbers.
            Assert.Equal(new[] { "a#galdavik#2", "bb#galdavik#3", "ccc#galdavik#1" },
                R.SortArray(new List<string> { "ccc#galdavik#1", "a#galdavik#2", "bb#galdavik#3" }, M, 5));
            // Mode 2 orders by key hash, and string hashes can differ between runs, so only
            // non-decreasing order is checked.
            List<string> H = R.SortArray(new List<string> { " B ;1", "a;2", "C;3", "d;4" }, ";", 2);
            for (int i = 1; i < H.Count; i++)
            {
                Assert.True(R.txt_FSepToHash(H[i - 1], new Regex(";"), true, true) <= R.txt_FSepToHash(H[i], new Regex(";"), true, true));
            }
        }

        [Fact]
        public void record_lists_keep_only_entries_with_letters()
        {
            List<string> T = new List<string> { "1#galdavik# abc #galdavik#x", "2#galdavik#123#galdavik#y", "3" };
            // Field 1 " abc " has letters, so the record is kept, with the trimmed value written
            // to field 2; "123" and the lone "3" are dropped.
            Assert.Equal(new[] { "1#galdavik#abc#galdavik#abc" }, R.Array_Normalize(T, 1, 2, true, true));

            List<Trans_Doc> D = new List<Trans_Doc> { new Trans_Doc(0, 1, 0, " Hi ", "", ""), new Trans_Doc(1, 1, 1, "12.", "", "") };
            // The entry "12." has no letters and is dropped; the kept sentence is trimmed into
            // both text fields.
            List<Trans_Doc> N = R.Array_NormalizeDB(D, true);
            Assert.Single(N);
            Assert.Equal("Hi", N[0].Sent_org);
            Assert.Equal("Hi", N[0].Sent_LastUpd);

            List<Trans_Para> P = new List<Trans_Para> { new Trans_Para(0, "Hyperlink", "x"), new Trans_Para(1, "", "abc\r") };
            // Array_NormalizeParagrapgh edits the list in place: "Hyperlink" stays and a trailing
            // \r is removed.
            R.Array_NormalizeParagrapgh(P);
            Assert.Equal("Hyperlink", P[0].Para_Txt);
            Assert.Equal("abc", P[1].Para_Txt);

            // Paragraph numbers start at 0, and each text fills both Para_Txt and Para_org.
            List<Trans_Para> L = R.Array_NormalizeParagrapghtxt(new List<string> { "a", "b" });
            Assert.Equal(new[] { 0, 1 }, L.ConvertAll(p => p.Para_Nr));
            Assert.Equal("b", L[1].Para_Txt);
            Assert.Equal("b", L[1].Para_org);
        }

        [Fact]
        public void pick_and_merge_fields()
        {
            // Index 1 is the second match, found at position 3; there is no third match, so the
            // next line gets -1.
            Assert.Equal(3, R.text_MatchtxtRetPos("a.b.c", "\\.", 1));
            Assert.Equal(-1, R.text_MatchtxtRetPos("a.b.c", "\\.", 2));
            Assert.Equal("b", R.txt_Get2ndMatch("a;b;c", ";"));
            // With no second separator, the text after the first one is returned; with none at
            // all, the whole text is.
            Assert.Equal("b", R.txt_Get2ndMatch("a;b", ";"));
            Assert.Equal("abc", R.txt_Get2ndMatch("abc", ";"));
            Assert.Equal("a", R.text_GetFirstMatch("a;b", ";"));
            Assert.Equal("ab", R.text_GetFirstMatch("ab", ";"));
            // Traced: "k" from the first string, then the fields after the second field of the
            // second string, "x" and "y", joined with ";".
            Assert.Equal("k;x;y", R.text_Combine2to1("k#galdavik#x", "k2#galdavik#h#galdavik#x#galdavik#y", ";"));
            Assert.Equal(new[] { "b", "c" }, R.txt_RemovHashDefReListstr("a#galdavik#b#galdavik#c", 1));
            // A count past the number of fields removes nothing.
            Assert.Equal(new[] { "a", "b" }, R.txt_RemovHashDefReListstr("a#galdavik#b", 5));
            // Drops each record's first field and flattens the rest.
            Assert.Equal(new[] { "a", "b", "c" }, R.Array_SearchRes(new List<string> { "k#galdavik#a#galdavik#b", "m#galdavik#c" }));
            Assert.True(R.IsWildCardSe(" wor* \n"));
            // Only a star at the end of the trimmed text counts.
            Assert.False(R.IsWildCardSe("w*rd"));
            Assert.False(R.IsWildCardSe("word"));
            // Entries are named F1, F2 in order; "#" becomes an empty value.
            Assert.Equal(new[] { "F1=a", "F2=" }, R.FixedSpecCharStr(new[] { "a", "#" }, "="));
        }

        [Fact]
        public void ExcludeControlText_removes_an_index_entry_field()
        {
            // Chars 19 and 21 open and close an "xe" field.
            string field = (char)19 + "xe \"entry\"" + (char)21;
            Assert.Equal("Word rest", R.ExcludeControlText("Word" + field + " rest", 0, false));
        }

        [Fact]
        public void ExcludeControlText_leaves_broken_marks_and_other_types()
        {
            string broken = "Word" + (char)19 + "xe \"entry\" rest";
            // Without the closing char 21, the text is returned unchanged.
            Assert.Equal(broken, R.ExcludeControlText(broken, 0, false));
            Assert.Equal("Texel", R.ExcludeControlText("Texel", 0, false));
            string field = "Word" + (char)19 + "xe \"entry\"" + (char)21 + " rest";
            // Mode 1 leaves the field in place.
            Assert.Equal(field, R.ExcludeControlText(field, 1, false));
            // With the last flag true, only the code between the marks is returned.
            Assert.Equal("xe \"entry\"", R.ExcludeControlText(field, 0, true));
        }

        [Fact]
        public void ExcludeControlText_finds_the_field_after_other_xe_and_quotes_and_at_the_end()
        {
            string field = (char)19 + "xe \"entry\"" + (char)21;
            Assert.Equal("Word", R.ExcludeControlText("Word" + field, 0, false));
            // An earlier "xe" inside "boxes" and earlier quotes (next line) do not mislead the
            // search.
            Assert.Equal("The boxes rest", R.ExcludeControlText("The boxes" + field + " rest", 0, false));
            Assert.Equal("Say \"hi\" rest", R.ExcludeControlText("Say \"hi\"" + field + " rest", 0, false));
        }
    }
}
