/*
 * Exercises BTT_IO against real files in fresh temporary folders: binary serialization to files
 * and to Base64 strings, folder and file helpers with their numeric result codes, text-file
 * reading by row range and type, and CSV import. Each test makes its own folder with Temp.NewDir,
 * whose path ends in '/' so that file names can be appended directly. The asserts pin down the
 * return conventions callers rely on, such as empty results for missing files and next-free names
 * that end in a backslash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Xunit;
using DB = BTT_struct.BTT_struct.DB;
using DB_Dic = BTT_struct.BTT_struct.DB_Dic;
using DB_File = BTT_struct.BTT_struct.DB_File;

namespace BTT.Tests
{
    /// <summary>
    /// Shares an xUnit collection with the other test classes in it, so they run one after another
    /// instead of in parallel.
    /// </summary>
    [Collection("Static state")]
    public class BTT_IOTests
    {
        BTT_IO.BTT_IO IO = new BTT_IO.BTT_IO();

        [Fact]
        public void objects_to_a_file_and_back()
        {
            string dir = Temp.NewDir();
            IO.Ser_To_File(new SortedList { { "k", "v" } }, dir + "sl");
            IO.Ser_To_File("text", dir + "str");
            IO.Ser_To_File(new Hashtable { { 1, "one" } }, dir + "htb");
            // The list of DB is read back with DeSer_DBDic_FromFile, and its fifth constructor
            // argument returns as ConToKey.
            IO.Ser_To_File(new List<DB> { new DB(1, 2, 3, 4, 5, new[] { "v" }) }, dir + "db");
            IO.Ser_To_File(new List<string> { "a", "b" }, dir + "ls");

            Assert.Equal("v", IO.DeSer_SL_FromFile(dir + "sl")["k"]);
            Assert.Equal("text", IO.DeSer_Str_FromFile(dir + "str"));
            Assert.Equal("one", IO.DeSer_HTB_FromFile(dir + "htb")[1]);
            Assert.Equal(5, IO.DeSer_DBDic_FromFile(dir + "db")[0].ConToKey);
            Assert.Equal(new[] { "a", "b" }, IO.DeSer_ListString_FromFile(dir + "ls"));
        }

        [Fact]
        public void failed_serializing_is_reported_and_a_bad_file_is_closed()
        {
            string dir = Temp.NewDir();
            // BTT_IO cannot be serialized; the exception reaches the caller and no file is left
            // under that name.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => IO.Ser_To_File(IO, dir + "io"));
            Assert.False(File.Exists(dir + "io"));

            File.WriteAllText(dir + "bad", "not serialized");
            Assert.ThrowsAny<Exception>(() => IO.DeSer_Str_FromFile(dir + "bad"));
            // Opening with FileShare.None succeeds only if the failed read released its handle, so
            // this line throws if the stream was left open.
            File.Open(dir + "bad", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }

        [Fact]
        public void missing_file_and_empty_string_give_empty_collections()
        {
            // A file that does not exist gives an empty string or empty collection instead of an
            // exception, and the string parsers treat "" the same way.
            string none = Temp.NewDir() + "none";
            Assert.Empty(IO.DeSer_SL_FromFile(none));
            Assert.Equal("", IO.DeSer_Str_FromFile(none));
            Assert.Empty(IO.DeSer_HTB_FromFile(none));
            Assert.Empty(IO.DeSer_DBDic_FromFile(none));
            Assert.Empty(IO.DeSer_ListString_FromFile(none));
            Assert.Empty(IO.SerStrToDic(""));
            Assert.Empty(IO.SerStrToQue(""));
            Assert.Empty(IO.SerStrToListStr(""));
        }

        [Fact]
        public void objects_to_a_Base64_string_and_back()
        {
            // Each SerObjToStr result goes back through its matching SerStrTo reader, and one
            // field is read to show that the object survived.
            Dictionary<int, List<string>> dic = new Dictionary<int, List<string>> { { 1, new List<string> { "a" } } };
            Assert.Equal("a", IO.SerStrToDic(IO.SerObjToStr(dic))[1][0]);
            Assert.Equal("t", IO.SerStrTo_MTUDIC(IO.SerObjToStr(new List<DB_Dic> { new DB_Dic(7, true, "t") }))[0].T_target);
            Assert.Equal(2, IO.SerStrTo_DB(IO.SerObjToStr(new List<DB> { new DB(1, 2, 3, 4, 5, null) }))[0].Key);
            Queue q = new Queue();
            q.Enqueue("first");
            Assert.Equal("first", IO.SerStrToQue(IO.SerObjToStr(q)).Dequeue());
            Assert.Equal(9, IO.SerStrToDbFile(IO.SerObjToStr(new List<DB_File> { new DB_File(8, 9, "x", null) }))[0].Last);
            Assert.Equal("one", IO.SerStrToHtb(IO.SerObjToStr(new Hashtable { { 1, "one" } }))[1]);
            Assert.Equal("v", IO.SerStrToSL(IO.SerObjToStr(new SortedList { { "k", "v" } }))["k"]);
            Assert.Equal(new[] { "a" }, IO.SerStrToListStr(IO.SerObjToStr(new List<string> { "a" })));
        }

        [Fact]
        public void files_and_folders()
        {
            string dir = Temp.NewDir();
            File.WriteAllText(dir + "a.txt", "x");
            Assert.True(IO.Dir_Exists(dir));
            Assert.True(IO.File_Exists(dir + "a.txt"));
            Assert.Equal("a", IO.File_GetName(dir + "a.txt", false));
            Assert.Equal("a.txt", IO.File_GetName(dir + "a.txt", true));
            Assert.Equal("txt", IO.File_GetExt(dir + "a.txt", false));
            Assert.Equal(".txt", IO.File_GetExt(dir + "a.txt", true));
            // FILEDIR_Path with true returns the folder ending in a backslash, not the '/' the
            // folder path was built with.
            Assert.Equal(dir.TrimEnd('/') + "\\", IO.FILEDIR_Path(dir + "a.txt", true));
            Assert.Equal(new[] { "a.txt" }, IO.File_GetAllFilesInDir(dir, "*.txt"));
            Assert.Equal(Environment.CurrentDirectory, IO.Dir_Current());

            // Dir_Create returns true only when it made the folder, so a second call with the same
            // name gives false.
            Assert.True(IO.Dir_Create(dir, "sub/"));
            Assert.False(IO.Dir_Create(dir, "sub/"));
            File.WriteAllText(dir + "sub/b.txt", "y");
            Assert.True(IO.Dir_Copy(dir + "sub", dir + "copy"));
            Assert.Equal("y", File.ReadAllText(dir + "copy/b.txt"));
            // Dir_Move reports 0 on success; a missing source gives 1, as asserted further down.
            Assert.Equal(0, IO.Dir_Move(dir + "copy", dir + "moved", false));
            Assert.True(File.Exists(dir + "moved/b.txt"));
            // CreateDir with true on an existing folder empties it, so the moved b.txt is gone
            // afterwards.
            Assert.True(IO.CreateDir(dir + "moved", true));
            Assert.False(File.Exists(dir + "moved/b.txt"));
            Assert.True(IO.File_Del(dir + "sub/b.txt"));
            Assert.True(IO.Dir_Del(dir + "sub"));
            Assert.False(IO.Dir_Exists(dir + "sub"));
        }

        [Fact]
        public void copy_codes_and_next_free_names()
        {
            string dir = Temp.NewDir();
            File.WriteAllText(dir + "a.txt", "x");
            // FILE_CopyMove result codes: 0 is success, 1 a missing source, and 4 an existing
            // destination when the third argument is false. A fourth argument of true makes it a
            // move that deletes the source.
            Assert.Equal(0, IO.FILE_CopyMove(dir + "a.txt", dir + "b.txt", true, false));
            Assert.Equal(1, IO.FILE_CopyMove(dir + "none.txt", dir + "c.txt", true, false));
            Assert.Equal(4, IO.FILE_CopyMove(dir + "a.txt", dir + "b.txt", false, false));
            Assert.Equal(0, IO.FILE_CopyMove(dir + "a.txt", dir + "c.txt", false, true));
            Assert.False(File.Exists(dir + "a.txt"));
            Assert.True(File.Exists(dir + "c.txt"));
            // a destination that cannot be deleted: the move neither copies nor deletes the source
            Assert.Equal(3, IO.FILE_CopyMove(dir + "c.txt", "/proc/version", true, true));
            // After code 3 the source is still in place.
            Assert.True(File.Exists(dir + "c.txt"));
            Assert.Equal(1, IO.Dir_Move(dir + "none", dir + "x", false));
            Assert.False(IO.File_Del(dir + "none.txt"));
            Assert.False(IO.Dir_Del(dir + "none"));

            File.WriteAllText(dir + "1.txt", "");
            // With 1.txt present File_NextFree answers "2"; a folder that does not exist gives
            // "-1" rather than throwing.
            Assert.Equal("2", IO.File_NextFree(dir, "", ".txt"));
            Assert.Equal("-1", IO.File_NextFree(dir + "none/", "", ".txt"));
            // Dir_NextFree returns a name with a trailing backslash: 0\ when no numbered subfolder
            // exists, and 2\ once 0 and 1 do.
            Assert.Equal("0\\", IO.Dir_NextFree(dir, "*.*"));
            Directory.CreateDirectory(dir + "0");
            Directory.CreateDirectory(dir + "1");
            Assert.Equal("2\\", IO.Dir_NextFree(dir, "*.*"));
        }

        [Fact]
        public void read_and_write_text_files()
        {
            string file = Temp.NewDir() + "t.txt";
            // WriteToFile with false replaces the file and with true appends to it. Type 0 of
            // ReadFromFile returns every line, so all three come back after the append.
            Assert.True(IO.WriteToFile(file, false, new List<string> { "a b", "c\td" }));
            IO.WriteToFile(file, true, new List<string> { "e f g" });
            Assert.Equal(new[] { "a b", "c\td", "e f g" }, IO.ReadFromFile(file, 0, 0, 0, ""));
            Assert.Equal(3, IO.GetFilNrLines(file));
            Assert.Equal(3, IO.Sent_to_word("e f g"));
            IO.WriteToFile(file, false, new List<string> { "z" });
            Assert.Equal(new[] { "z" }, File.ReadAllLines(file));

            string rows = Temp.NewDir() + "rows.txt";
            // A MainFileDB row is written as its four fields joined by ';'.
            Assert.True(IO.WriteToFile(rows, false, new List<BTT_IO.BTT_IO.MainFileDB> { new BTT_IO.BTT_IO.MainFileDB(1, 2, 3, "n") }));
            Assert.Equal(new[] { "1;2;3;n" }, File.ReadAllLines(rows));
        }

        [Fact]
        public void ReadFromFile_types_pick_rows_split_fields_and_count()
        {
            string file = Temp.NewDir() + "t.txt";
            File.WriteAllLines(file, new[] { "a b", "c\td", "e f g" });
            // In ReadFromFile(file, from, to, type, sep) the rows from..to are 0-based and
            // inclusive, so 1,1 picks only the second line.
            Assert.Equal(new[] { "c\td" }, IO.ReadFromFile(file, 1, 1, 1, ""));
            Assert.Equal(new[] { "a b", "c\td" }, IO.ReadFromFile(file, 0, 1, 2, ""));
            // Type 4 returns only the line count. Type 10 puts "lines#btt#words" first, here 3
            // lines and 2+2+3=7 words with the tab counted as a separator, and then the lines.
            Assert.Equal(new[] { "3" }, IO.ReadFromFile(file, 0, 0, 4, ""));
            Assert.Equal(new[] { "3#btt#7", "a b", "c\td", "e f g" }, IO.ReadFromFile(file, 0, 0, 10, ""));
            Assert.Empty(IO.ReadFromFile(file + "none", 0, 0, 0, ""));

            File.WriteAllLines(file, new[] { "Word;Trans;;x", ";;", "Skip;me" });
            // Type 3 with ';' keys each row by the hash of its lowercased first field and joins
            // the lowercased non-empty fields with #btt#. The ";;" row adds nothing, and "Skip;me"
            // lies outside rows 0..1.
            Assert.Equal(new[] { "word".GetHashCode() + "#btt#word#btt#trans#btt#x" }, IO.ReadFromFile(file, 0, 1, 3, ";"));
        }

        [Fact]
        public void ImportCSV_merges_rows_of_one_key()
        {
            string file = Temp.NewDir() + "w.csv";
            File.WriteAllLines(file, new[] { "Hund;dog", "hund;hound", "Katze;;cat", "Maus;mouse" });

            // Only rows 0..2 are read, so "Maus;mouse" on row 3 is left out. Rows whose lowercased
            // first field matches are merged under one hash, and empty fields such as Katze's
            // middle one are dropped.
            List<DB_Dic> D = IO.ImportCSV(file, 0, 2, ";", "#btt#", true);

            Assert.Equal(2, D.Count);
            // The result is ordered by ascending Hash; the last ImportCSV argument sets Export,
            // which is checked on the merged entry.
            Assert.True(D[0].Hash < D[1].Hash);
            DB_Dic hund = D.Find(P => P.Hash == "hund".GetHashCode());
            Assert.Equal("hund#btt#dog#btt#hound", hund.T_target);
            Assert.True(hund.Export);
            Assert.Equal("katze#btt#cat", D.Find(P => P.Hash == "katze".GetHashCode()).T_target);
            Assert.Empty(IO.ImportCSV(file + "none", 0, 2, ";", "#btt#", true));
        }
    }
}
