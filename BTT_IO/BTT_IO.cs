/*
 * Provides file-system helpers plus BinaryFormatter persistence for the program's collections and
 * BTT_struct records, either to files or to Base64 text. Objects go out through Ser_To_File or
 * SerObjToStr; the matching DeSer_* and SerStrTo* methods read them back, and every reader returns
 * a fresh empty collection when the file is missing or the text is empty. The copy, move and
 * delete helpers report outcomes as bools or numeric codes instead of throwing. The text readers
 * parse delimited lines into lists or DB_Dic entries joined with the "#btt#" separator. A static
 * cancel flag is shared by all instances and lets another caller stop a word-count read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using BTT_struct;
using BTT_txtArray;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

namespace BTT_IO
{

	public class BTT_IO
	{
		/// <summary>
		/// Separator placed between fields in the text that ReadFromFile builds; ImportCSV takes
		/// its own parameter of the same name, which hides this field inside that method.
		/// </summary>
		static string MainSep = "#btt#";


		/// <summary>
		/// Static, so one flag is shared by every instance; ReadFromFile checks it only in mode 10
		/// and clears it whenever a read finishes.
		/// </summary>
		public static bool cancel = false;
		/// <summary>
		/// An empty name does nothing. Any existing file is deleted first, so the result never
		/// mixes with old bytes. If serialization throws, the partly written file is removed and
		/// the exception is rethrown to the caller.
		/// </summary>
		public void Ser_To_File(object SL, string FILE_NAME)
		{
			if (FILE_NAME.Length > 0)
			{
				if (System.IO.File.Exists(FILE_NAME))
				{
					System.IO.File.Delete(FILE_NAME);
				}
				System.IO.Stream fs = new System.IO.FileStream(FILE_NAME, System.IO.FileMode.Create);
				BinaryFormatter bf = new BinaryFormatter();
				try
				{
					bf.Serialize(fs, SL);
				}
				catch
				{
					fs.Close();
					System.IO.File.Delete(FILE_NAME);
					throw;
				}
				finally
				{
					fs.Close();
				}
			}
		}

		/// <summary>
		/// Returns an empty SortedList when the file does not exist. Deserialization or cast errors
		/// still propagate, after the finally block has closed the stream.
		/// </summary>
		public System.Collections.SortedList DeSer_SL_FromFile(string FILE_NAME)
		{
			System.Collections.SortedList SL = new System.Collections.SortedList();
			System.IO.FileStream fs = GetFileStream(FILE_NAME);
			if (fs != null)
			{
				BinaryFormatter bf = new BinaryFormatter();
				try { SL = (System.Collections.SortedList)bf.Deserialize(fs); }
				finally { fs.Close(); }
			}
			return SL;
		}

		/// <summary>
		/// Same pattern as the other file readers, but a missing file yields string.Empty rather
		/// than a collection.
		/// </summary>
		public string DeSer_Str_FromFile(string FILE_NAME)
		{
			string SL = string.Empty;
			System.IO.FileStream fs = GetFileStream(FILE_NAME);
			if (fs != null)
			{
				BinaryFormatter bf = new BinaryFormatter();
				try { SL = (string)bf.Deserialize(fs); }
				finally { fs.Close(); }
			}
			return SL;
		}

		public Hashtable DeSer_HTB_FromFile(string FILE_NAME)
		{
			Hashtable SL = new Hashtable();
			System.IO.FileStream fs = GetFileStream(FILE_NAME);
			if (fs != null)
			{
				BinaryFormatter bf = new BinaryFormatter();
				try { SL = (Hashtable)bf.Deserialize(fs); }
				finally { fs.Close(); }
			}
			return SL;
		}

		public List<BTT_struct.BTT_struct.DB> DeSer_DBDic_FromFile(string FILE_NAME)
		{
			List<BTT_struct.BTT_struct.DB> SL = new List<BTT_struct.BTT_struct.DB>();
			System.IO.FileStream fs = GetFileStream(FILE_NAME);
			if (fs != null)
			{
				BinaryFormatter bf = new BinaryFormatter();
				try { SL = (List<BTT_struct.BTT_struct.DB>)bf.Deserialize(fs); }
				finally { fs.Close(); }
			}
			return SL;
		}

		public List<string> DeSer_ListString_FromFile(string FILE_NAME)
		{
			List<string> SL = new List<string>();
			System.IO.FileStream fs = GetFileStream(FILE_NAME);
			if (fs != null)
			{
				BinaryFormatter bf = new BinaryFormatter();
				try { SL = (List<string>)bf.Deserialize(fs); }
				finally { fs.Close(); }
			}
			return SL;
		}

		/// <summary>
		/// GetBuffer returns the whole internal array, which can be longer than the data, so only
		/// ms.Length bytes are encoded. The result can be decoded with ConStrToMemStr and the
		/// SerStrTo* methods.
		/// </summary>
		public String SerObjToStr(object SL)
		{
			BinaryFormatter bf = new BinaryFormatter();
			System.IO.MemoryStream ms = new System.IO.MemoryStream();

			bf.Serialize(ms, SL);
			String S = Convert.ToBase64String(ms.GetBuffer(), 0, Convert.ToInt32(ms.Length));
			ms.Close();
			return S;
		}

		/// <summary>
		/// Empty input gives a new empty dictionary; a null input throws on .Length. A payload of a
		/// different type fails the cast with InvalidCastException.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, List<String>> SerStrToDic(String input)
		{
			System.Collections.Generic.Dictionary<int, List<String>> SL = new Dictionary<int, List<string>>();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (System.Collections.Generic.Dictionary<int, List<String>>)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		public List<BTT_struct.BTT_struct.DB_Dic> SerStrTo_MTUDIC(String input)
		{
			List<BTT_struct.BTT_struct.DB_Dic> SL = new List<BTT_struct.BTT_struct.DB_Dic>();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (List<BTT_struct.BTT_struct.DB_Dic>)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		public List<BTT_struct.BTT_struct.DB> SerStrTo_DB(String input)
		{
			List<BTT_struct.BTT_struct.DB> SL = new List<BTT_struct.BTT_struct.DB>();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (List<BTT_struct.BTT_struct.DB>)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		public System.Collections.Queue SerStrToQue(String input)
		{
			System.Collections.Queue SL = new Queue();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (System.Collections.Queue)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		public List<BTT_struct.BTT_struct.DB_File> SerStrToDbFile(String input)
		{
			List<BTT_struct.BTT_struct.DB_File> SL = new List<BTT_struct.BTT_struct.DB_File>();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (List<BTT_struct.BTT_struct.DB_File>)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		public Hashtable SerStrToHtb(String input)
		{
			Hashtable SL = new Hashtable();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (Hashtable)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		public System.Collections.SortedList SerStrToSL(String input)
		{
			System.Collections.SortedList SL = new SortedList();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (System.Collections.SortedList)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		public List<String> SerStrToListStr(String input)
		{
			List<String> SL = new List<string>();
			if (input.Length > 0)
			{
				System.IO.MemoryStream ms = ConStrToMemStr(input);
				BinaryFormatter bf = new BinaryFormatter();
				SL = (System.Collections.Generic.List<String>)bf.Deserialize(ms);
				ms.Close();
			}
			return SL;
		}

		/// <summary>
		/// Returns null instead of throwing when the file is missing. The caller owns the returned
		/// stream and must close it, as the DeSer_* methods do in their finally blocks.
		/// </summary>
		public System.IO.FileStream GetFileStream(string FILE_NAME)
		{
			if (System.IO.File.Exists(FILE_NAME))
			{
				System.IO.FileStream fs = new System.IO.FileStream(FILE_NAME, System.IO.FileMode.Open);
				return fs;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Throws FormatException if the input is not valid Base64; the stream wraps the decoded
		/// bytes and starts at position 0.
		/// </summary>
		public System.IO.MemoryStream ConStrToMemStr(string input)
		{
			Byte[] bytes;
			bytes = Convert.FromBase64String(input);
			System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
			return ms;
		}
		//------------------------------------
		//------------------------------------
		public bool Dir_Exists(string txt)
		{
			bool why = false;
			if (Directory.Exists(txt))
			{
				why = true;
			}
			return why;
		}

		public bool File_Exists(string FILE_NAME)
		{
			bool why = false;
			if (File.Exists(FILE_NAME))
			{
				why = true;
			}
			return why;
		}

		/// <summary>
		/// Returns true only if the file existed and was deleted; a missing file gives false.
		/// </summary>
		public bool File_Del(string FILE_NAME)
		{
			bool why = File_Exists(FILE_NAME);
			if (why)
			{
				try
				{
					File.Delete(FILE_NAME);
				}
				catch
				{

					why = false;
				}
			}
			return why;
		}

		/// <summary>
		/// Deletes recursively, including all contents; false when the directory is absent or
		/// deletion throws.
		/// </summary>
		public bool Dir_Del(string dirname)
		{
			bool why = Dir_Exists(dirname);
			if (why)
				try
				{
					Directory.Delete(dirname, true);
				}
				catch
				{
					why = false;
				}
			return why;
		}

		/// <summary>
		/// With overwrite, an existing directory is first removed with everything in it, so the
		/// directory is recreated empty. Without overwrite, CreateDirectory on an existing
		/// directory leaves it untouched and still reports success.
		/// </summary>
		public bool CreateDir(string Dir, bool overwrite)
		{
			bool success = true;
			bool ok = Dir_Exists(Dir);
			if (ok)
			{
				if (overwrite)
					success = Dir_Del(Dir);
			}
			if (success)
			{
				ok = true;
				try
				{
					Directory.CreateDirectory(Dir);
				}
				catch
				{
					ok = false;
				}

			}
			return ok;
		}
		//----------
		public string File_GetName(string FILENAME, Boolean withext)
		{
			string why = FILENAME;
			try
			{
				why = Path.GetFileName(FILENAME);
			}
			catch
			{
				why = "";
			}
			if (!withext)
			{
				why = Path.GetFileNameWithoutExtension(FILENAME);
			}
			return why;
		}

		/// <summary>
		/// With Dot false every dot is stripped, so ".txt" becomes "txt".
		/// </summary>
		public string File_GetExt(string FILE_NAME, Boolean Dot)
		{
			string why = Path.GetExtension(FILE_NAME);
			if (!Dot)
			{
				why = why.Replace(".", "");
			}
			return why;
		}

		/// <summary>
		/// For "c:\\a\\b.txt" with isfile true this gives "c:\\a\\", ready to prepend to a file
		/// name; an empty input returns "".
		/// </summary>
		public string FILEDIR_Path(string FILEDIR, Boolean isfile)
		{
			string why = "";
			if (FILEDIR.Length > 0)
			{
				why = Path.GetDirectoryName(FILEDIR);

				if (isfile)
				{
					why = why + "\\";
				}
			}
			return why;
		}
		//----------
		public int FILE_CopyMove(string FILE_from, string FILE_to, bool overwrite, bool Move)
		{
			int why = 0;
			bool existsF = File_Exists(FILE_from);
			bool doit = true;
			if (existsF)
			{
				if (overwrite)
				{
					if (File_Exists(FILE_to))
					{
						doit = File_Del(FILE_to);
					}
					if (!doit)
					{
						why = 3;
					}
				}
				if (doit)
				{
					try
					{
						System.IO.File.Copy(FILE_from, FILE_to);
					}
					catch
					{
						existsF = false;
					}
				}
				if (!existsF)
				{
					why = 4;
				}
			}
			else
			{
				why = 1;
			}
			// Reached only after a successful copy; a failed copy already set existsF to false.
			if (existsF && doit)
			{
				if (Move)
				{
					existsF = File_Del(FILE_from);
				}
				if (!existsF)
				{
					why = 5;
				}
			}
			return why;
		}
		//----------
		public int Dir_Move(string Dir_from, string Dir_to, bool overwrite)
		{
			int why = 0;
			bool dirMfrom = Dir_Exists(Dir_from);
			bool doit = true;
			if (dirMfrom)
			{
				if (overwrite)
				{
					if (Dir_Exists(Dir_to))
					{
						doit = Dir_Del(Dir_to);
					}
				}
				if (!doit)
				{
					why = 2;
				}
				else
				{
					try
					{
						Directory.Move(Dir_from, Dir_to);
					}
					catch (Exception x)
					{
						Console.WriteLine("ee=" + x.ToString());
						doit = false;
						why = 3;
					}
				}
			}
			else
			{
				why = 1;
			}
			return why;
		}

		public bool Dir_Copy(string fromDir, string toDir)
		{
			bool succes = true;
			System.IO.DirectoryInfo source = new DirectoryInfo(fromDir);
			System.IO.DirectoryInfo destination = new DirectoryInfo(toDir);
			succes = CopyDirectory(source, destination, succes);
			return succes;
		}

		/// <summary>
		/// Recursively copies files and subdirectories, replacing files that already exist in the
		/// destination. The ch flag is threaded through the recursion, so once any file copy fails
		/// the final result stays false while the remaining files are still attempted.
		/// </summary>
		public bool CopyDirectory(DirectoryInfo source, DirectoryInfo destination, bool ch)
		{
			if (!destination.Exists)
			{
				destination.Create();
			}
			string s2 = "";
			FileInfo[] array = source.GetFiles();
			foreach (FileInfo file in array)
			{
				s2 = destination.FullName + "\\" + file.Name;
				if (File_Exists(destination.FullName + "\\" + file.Name))
				{
					File_Del(s2);
				}
				try
				{
					file.CopyTo(Path.Combine(destination.FullName, file.Name));
				}
				catch
				{
					ch = false;
				}

			}
			DirectoryInfo[] array2 = source.GetDirectories();

			foreach (DirectoryInfo diSourceSubDir in array2)
			{
				string destinationDir = Path.Combine(destination.FullName, diSourceSubDir.Name);
				ch = CopyDirectory(diSourceSubDir, new DirectoryInfo(destinationDir), ch);
			}
			return ch;
		}





		/// <summary>
		/// Returns bare file names, not full paths; Searchfor is a wildcard pattern such as
		/// "*.txt". A missing directory gives an empty list.
		/// </summary>
		public List<string> File_GetAllFilesInDir(string Dir, string Searchfor)
		{
			List<string> arr = new List<string>();
			if (Dir_Exists(Dir))
			{

				DirectoryInfo P = new DirectoryInfo(Dir);
				FileInfo[] files = P.GetFiles(Searchfor);
				foreach (FileInfo file2 in files)
				{
					arr.Add(file2.Name);
				}
			}
			return arr;
		}

		/// <summary>
		/// Dir must end with a separator because names are built as Dir + number + ext. Example:
		/// with 1.txt and 2.txt present and ext ".txt", the loop checks 1 and 2 and returns "3"; a
		/// missing directory returns "-1".
		/// </summary>
		public string File_NextFree(string Dir, string Searchfor, string ext)
		{
			int nr = 1;
			if (Dir_Exists(Dir))
			{
				while (File_Exists(Dir + nr.ToString() + ext))
				{
					nr = nr + 1;
				}
			}
			else
			{
				nr = -1;
			}
			return nr.ToString();
		}

		/// <summary>
		/// Counts up from 0, incrementing nr while the matched subdirectory names equal Dir + nr,
		/// then keeps incrementing while Dir + nr exists. Example: with subdirectories Dir0 and
		/// Dir1, the result is "2\\". A missing Dir makes GetDirectories throw
		/// DirectoryNotFoundException.
		/// </summary>
		public string Dir_NextFree(string Dir, string Searchfor)
		{

			int k = 0;
			int nr = 0;

			string[] dirs = System.IO.Directory.GetDirectories(Dir, Searchfor);
			for (k = 0; k < dirs.Length; k++)
			{
				if (dirs[k] != Dir + nr.ToString())
				{
					if (!Dir_Exists(Dir + nr.ToString()))
					{
						k = dirs.Length;
					}
				}
				else
				{
					nr = nr + 1;
				}
			}
			if (Dir_Exists(Dir + nr.ToString()))
			{
				while (Dir_Exists(Dir + nr.ToString()))
				{
					nr = nr + 1;
				}
			}
			return nr.ToString() + "\\";
		}

		/// <summary>
		/// Returns false when the target already exists, so it never reuses an existing directory.
		/// </summary>
		public bool Dir_Create(string Dir, string name)  //name=name+"\\"
		{
			bool why = true;

			if (Dir_Exists(Dir + name))
			{
				why = false;
			}
			if (why)
			{
				try
				{
					System.IO.Directory.CreateDirectory(Dir + name);
				}
				catch
				{
					why = false;
				}
			}
			return why;
		}

		public string Dir_Current()
		{
			return System.Environment.CurrentDirectory;
		}

		/// <summary>
		/// Without append, the old file is deleted first. The result records whether that deletion
		/// worked or no file existed, but the lines are still written; AppendText creates the file
		/// when it is absent.
		/// </summary>
		public bool WriteToFile(string FILE_NAME, bool append, List<string> T)
		{
			bool why=true;
			if (!append)
			{
					why=File_Del(FILE_NAME) || !File_Exists(FILE_NAME);
			}
			try
			{
				using (StreamWriter file = File.AppendText(FILE_NAME))
				{
					for (int rm = 0; rm < T.Count; rm++)
					{
						file.WriteLine(T[rm]);
					}
				}
			}
			catch 
			{
				why = false; 
			}
			return why;
		}

		/// <summary>
		/// Reads rows RowFrom to RowTo (inclusive, 0-based) and splits each on the separators. Rows
		/// with at least two fields are grouped by the hash code of their first field: a new hash
		/// adds a DB_Dic, and a repeated hash merges the row's text into the existing entry's
		/// T_target. Single-field rows are skipped. Any read error is swallowed and the entries
		/// gathered so far are sorted and returned.
		/// </summary>
		public List<BTT_struct.BTT_struct.DB_Dic> ImportCSV(string FILENAME, int RowFrom, int RowTo, string Fsep, string MainSep, bool exp)
		{
			//-----classes-------
			BTT_txtArray.BTT_txtArray ar = new BTT_txtArray.BTT_txtArray();
			BTT_struct.BTT_struct BTT_struct = new BTT_struct.BTT_struct();
			List<String> Tr = new List<string>();
			Regex regex = new Regex(MainSep);
			Boolean file_exists = File_Exists(FILENAME);
			int nr = 0;
			List<BTT_struct.BTT_struct.DB_Dic> T1 = new List<BTT_struct.BTT_struct.DB_Dic>();
			BTT_struct.BTT_struct.DB_Dic X = new BTT_struct.BTT_struct.DB_Dic();

			int T_ind = 0;
			if (file_exists)
			{
				try
				{
					using (System.IO.StreamReader file = new System.IO.StreamReader(FILENAME, System.Text.Encoding.UTF8))
					{

						String line;
						while ((line = file.ReadLine()) != null)
						{
							if (nr >= RowFrom && nr <= RowTo)
							{
                                // Fsep is a regex pattern. Lines are converted to the main
                                // separator, and lowercased, only when the two separators differ.
                                if (Fsep != MainSep)
								{
									line = Regex.Replace(line, Fsep, MainSep).ToLower();
								}
								Tr = ar.SepToList(line, MainSep, regex, 1);
								if (Tr.Count > 1)
								{
									T_ind = BTT_struct.FindIndex_DBDic(Tr[0].GetHashCode(), T1);
									if (T_ind != -1)
									{
										T1[T_ind].T_target = ar.txt_Comb2to1(T1[T_ind].T_target, ar.Array_CombText(Tr, MainSep, 0), MainSep, 0);
										// One Replace pass turns each doubled separator, left by
										// empty fields, into a single one.
										T1[T_ind].T_target = Regex.Replace(T1[T_ind].T_target, MainSep + MainSep, MainSep);
									}
									else
									{
										X = new BTT_struct.BTT_struct.DB_Dic();
										X.Hash = Tr[0].GetHashCode();
										X.Export = exp;
										X.T_target = ar.Array_CombText(Tr, MainSep, 0);
										X.T_target = Regex.Replace(X.T_target, MainSep + MainSep, MainSep);
										T1.Add(X);
									}
								}
							}
							// Closing the reader makes the next ReadLine throw
							// ObjectDisposedException. The outer catch absorbs it, which ends the
							// loop once the range is past.
							if (nr > RowTo)
							{
								file.Close();
							}
							nr++;
						}
						try
						{
							file.Close();
						}
						catch
						{
						}
					}
				}
				catch { }
			}
			T1.Sort();
			return T1;
		}

		/// <summary>
		/// type selects the mode: 0 all lines, 1 only line RowFrom, 2 lines RowFrom to RowTo, 3
		/// that range reformatted, 4 only the line count, 10 all lines plus a word count. Modes 1,
		/// 2, 3 and 10 stop early by closing the reader, so the next ReadLine throws and the outer
		/// catch ends the read with the lines kept so far.
		/// </summary>
		public List<String> ReadFromFile(string FILENAME, int RowFrom, int RowTo, int type, string Fsep)
		{
			List<String> T_ret = new List<string>();
			int nr = 0;
			List<String> TLines = new List<string>();
			String text = "";
			String txt1 = "";
			Boolean file_exists = File_Exists(FILENAME);
			int ccod = 0;
			System.Text.RegularExpressions.Regex r = new Regex(Fsep);
			if (file_exists)
			{
				try
				{
					using (System.IO.StreamReader file = new System.IO.StreamReader(FILENAME, System.Text.Encoding.UTF8))
					{

						String line;
						while ((line = file.ReadLine()) != null)
						{
							if (type == 0)
							{
								TLines.Add(line);
							}
							if (type == 1)
							{
								if (nr == RowFrom)
								{
									TLines.Add(line);
									file.Close();
								}
							}
							if (type == 2)
							{
								if (nr >= RowFrom && nr <= RowTo)
								{
									TLines.Add(line);
								}
								if (nr > RowTo)
								{
									file.Close();
								}
							}
							if (type == 3)
							{
								if (nr >= RowFrom && nr <= RowTo)
								{
									text = line;
									// ccod is reused here as the hash code of the line's first
									// field, which becomes the prefix of the stored line.
									T_ret = SepToList(text, Fsep, r);
									ccod = T_ret[0].GetHashCode();

									txt1 = "";

									try
									{
										// Collapses runs of separators, then strips all separators
										// to test whether any content remains. Lines made only of
										// separators and whitespace are dropped.
										while (Regex.IsMatch(text, Fsep + Fsep))
										{
											text = Regex.Replace(text, Fsep + Fsep, Fsep);

										}
										txt1 = Regex.Replace(text, Fsep, "").Trim();
									}
									catch
									{
										txt1 = "";
									}

									if (txt1.Length > 0)
									{
										// Example with Fsep ",": "A,,B" collapses to "A,B" and is
										// stored as hash("a") + "#btt#a#btt#b".
										text = Regex.Replace(text, Fsep, MainSep);
										TLines.Add(ccod + MainSep + text.Trim().ToLower());
									}

								}
								if (nr > RowTo)
								{

									file.Close();
								}
							}
							if (type == 10)//counting words
							{
								TLines.Add(line);
								ccod += Sent_to_word(line);
								// Checked after each line, so a cancel set from elsewhere stops
								// the read at the next line and clears the flag.
								if (cancel)
								{
									cancel = false;
									try
									{
										file.Close();
									}
									catch { }
								}
							}
							nr++;
						}
						try
						{
							file.Close();

						}
						catch
						{
						}

					}
				}
				catch
				{
				}
			}
			cancel = false;
			// nr counts every line read, so a missing file gives "0".
			if (type == 4)
			{
				TLines.Add(nr.ToString());
			}
			if (type == 10)
			{
				// The first element becomes "lines#btt#words", for example "3#btt#12", ahead of
				// the file's lines.
				TLines.Insert(0, nr.ToString() + MainSep + ccod);
			}
			return TLines;
		}
		/// <summary>
		/// Counts tokens separated by spaces or tabs, ignoring empty runs: "a  b\tc" gives 3.
		/// </summary>
		public int Sent_to_word(string txt)
		{
			char[] Delimi = { ' ', '\t' };
			int locx = 0;
			string[] fields = txt.Split(Delimi, StringSplitOptions.RemoveEmptyEntries);
			foreach (string w in fields)
			{
				locx++;
			}
			Delimi = null;
			return locx;
		}

		/// <summary>
		/// Uses mode 4, which always returns exactly one element, so T[0] is always present.
		/// </summary>
		public int GetFilNrLines(string FILENAME)
		{
			List<String> T = new List<String>();

			T = ReadFromFile(FILENAME, 0, 0, 4, "");
			return Convert.ToInt32(T[0]);

		}

		/// <summary>
		/// Lowercases and applies Unicode normalization (form C) first. Each piece between regex
		/// matches is trimmed and added. The tail after the last match is added only if at least
		/// one match occurred and the tail is non-empty. Example with ",": "A, b ,c" gives [a, b,
		/// c]; "a,b," gives [a, b]; ",a" gives ["", a]; text with no match gives the whole trimmed
		/// text.
		/// </summary>
		public List<String> SepToList(string text, string sep, Regex r)
		{
			text = text.ToLower().Normalize();
			List<String> text1 = new List<string>();
			int lastmatch = 0;
			int match = 0;

			int lenis = 0;
			System.Text.RegularExpressions.Match m = r.Match(text);
			while (m.Success)
			{
				match = m.Index;
				lenis = match - lastmatch;
				try
				{
					text1.Add(text.Substring(lastmatch, lenis).Trim());
				}
				catch { }
				lastmatch = match + m.Length;
				m = m.NextMatch();
			}
			match = lastmatch;
			lenis = text.Length - match;

			if (text1.Count > 0)
			{
				if (match < text.Length)
				{
					if (match + lenis <= text.Length)
					{
						try
						{
							text1.Add(text.Substring(match, lenis).Trim());
						}
						catch { }
					}
				}
			}

			if (text1.Count == 0)
			{
				text1.Add(text.Trim());
			}
			m = null;
			return text1;
		}

		/// <summary>
		/// One record per line of the file written by the WriteToFile overload below.
		/// </summary>
		public class MainFileDB
		{
			public int First;
			public int Last;

			public int DS;
			public string FILENAME;

			public MainFileDB(int F, int L, int typeDS, string FILEN)
			{
				this.First = F;
				this.Last = L;

				this.DS = typeDS;
				this.FILENAME = FILEN;
			}
		}


		/// <summary>
		/// Writes each record as "First;Last;DS;FILENAME", for example "0;99;2;a.txt". The deletion
		/// and append rules match the string-list overload.
		/// </summary>
		public bool WriteToFile(string FILE_NAME, bool append, List<MainFileDB> T)
		{
			bool why = true;
			if (!append)
			{
				why = File_Del(FILE_NAME) || !File_Exists(FILE_NAME);
			}
			try
			{
				using (StreamWriter file = File.AppendText(FILE_NAME))
				{
					for (int rm = 0; rm < T.Count; rm++)
					{
						file.WriteLine(T[rm].First + ";" + T[rm].Last + ";" + T[rm].DS + ";" + T[rm].FILENAME);
					}
				}
			}
			catch { why = false; }
			return why;
		}
	}
}
