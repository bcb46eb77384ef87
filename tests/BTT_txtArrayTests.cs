/*
 * Checks the BTT_txtArray.BTT_txtArray text helpers: splitting a separated string into a list,
 * picking a field by position, joining and merging separated text, and reading a SortedList's
 * first and last keys into a DB_File.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace BTT.Tests
{
    public class BTT_txtArrayTests
    {
        BTT_txtArray.BTT_txtArray A = new BTT_txtArray.BTT_txtArray();

        [Fact]
        public void lists_split_pick_and_combine()
        {
            Regex r = new Regex(";");
            Assert.Equal(new[] { "a", "b" }, A.SepToList("a;b", ";", r, 0));
            Assert.Equal("b", A.FindSubstrPos("a,b,c", 1, ","));
            SortedList SL = new SortedList { { 3, "c" }, { 1, "a" }, { 2, "b" } };
            BTT_struct.BTT_struct.DB_File d = A.SL_GetFirstLast(SL);
            Assert.Equal(1, d.First);
            Assert.Equal(3, d.Last);
            Assert.Same(SL, d.OB1);
            Assert.Equal("a;;b", A.Array_CombText(new List<string> { "a", "", "b" }, ";", 0));
            // The "b" present in both inputs appears once.
            Assert.Equal("a;b;c", A.txt_Comb2to1("a;b", "b;c", ";", 0));
        }

        [Fact]
        public void split_rules_field_positions_and_merge_rules()
        {
            Regex r = new Regex(";");
            Assert.Equal(new[] { "abc" }, A.SepToList("abc", ";", r, 0));
            // Mode 0 drops the trailing empty field; mode 2 keeps it as " ", and mode 1 trims and
            // lowercases.
            Assert.Equal(new[] { "a" }, A.SepToList("a;", ";", r, 0));
            Assert.Equal(new[] { "a", " " }, A.SepToList("a;", ";", r, 2));
            Assert.Equal(new[] { "a", "b" }, A.SepToList(" A ; B ", ";", r, 1));
            Assert.Equal("a", A.FindSubstrPos("a,b,c", 0, ","));
            Assert.Equal("c", A.FindSubstrPos("a,b,c", 2, ","));
            // A position past the end gives "", and text without the separator is returned whole.
            Assert.Equal("", A.FindSubstrPos("a,b,c", 5, ","));
            Assert.Equal("abc", A.FindSubstrPos("abc", 0, ","));
            // Mode 1 skips empty entries that mode 0 keeps.
            Assert.Equal("a;b", A.Array_CombText(new List<string> { "a", "", "b" }, ";", 1));
            // In mode 1 the second string's "x", repeated "b" and empty field are all absent from
            // the result.
            Assert.Equal("a;b;c;d", A.txt_Comb2to1("a;b", "x;b;c;;d", ";", 1));
            // With a single key, First and Last are both 4.
            BTT_struct.BTT_struct.DB_File one = A.SL_GetFirstLast(new SortedList { { 4, "d" } });
            Assert.Equal(4, one.First);
            Assert.Equal(4, one.Last);
        }
    }
}
