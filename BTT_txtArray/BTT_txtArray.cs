using System;
using System.Collections.Generic;
using BTT_struct;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections;

namespace BTT_txtArray {
   public class BTT_txtArray {
      public List<string> SepToList(string text, string sep,
            Regex r, int type) {
         //разделить строку по разделителю sep
         //регулярное выражение r задается во внешней проге,
         //type: 0 - разбить строку без трима
         //      1 - разбить строку с трима
         //      2 - разбить строку без трима с последующим пробелом
         if (type == 1) {
            // Type 1 also lower-cases the text, so its elements come back in lower case, not just
            // trimmed.
            text = text.ToLower().Normalize();//мелкие буквы 
         }
         if (type == 2) {//добавляем в конце пробел
            // The added space means a text ending in the separator still yields a last element of
            // " ".
            text = text + " ";
         }
         //-----------------------------
         List<string> T = new List<string>();
         int startIndex = 0;
         int pos = 0;
         int length = 0;
         // The separator is found by r, but the cursor moves by sep.Length, so r should match
         // exactly sep.Length characters.
         Match m = r.Match(text);
         while (m.Success) {
            pos = m.Index;//позиция найденного разделителя в строке   
            length = pos - startIndex;
            if (type == 0) {//без trim
               // Substring throws when matches overlap and length goes negative; that piece is
               // then dropped.
               try {
                  T.Add(text.Substring(startIndex, length));
               } catch { }
            }
            if (type == 1) {//с trim
               try {
                  T.Add(text.Substring(startIndex, length).Trim());
               } catch { }
            }
            if (type == 2) {//без trim и в конце пробел
               try {
                  T.Add(text.Substring(startIndex, length));
               } catch { }
            }
            m = m.NextMatch();
            startIndex = pos + sep.Length; //сдвигаем индекс
         }
         // pos is now just past the last separator. For "a,b,c" with ",", matches at 1 and 3 give
         // "a" and "b", then pos=4, length=1 gives "c".
         pos += sep.Length;
         length = text.Length - pos;
         // A separator at the very end leaves pos equal to text.Length, so no empty last element
         // is added.
         if (T.Count > 0 && pos < text.Length) {
            if (pos + length <= text.Length) {
               if (type == 0) {//без trim
                  try {
                     T.Add(text.Substring(pos, length));
                  } catch { };
               }
               if (type == 1) {//с trim
                  T.Add(text.Substring(pos, length).Trim());
               }
               if (type == 2) {//без trim и в конце пробел
                  try {
                     T.Add(text.Substring(pos, length));
                  } catch { };
               }
            }
         }
         //--------
         //если текст не поделился
         //возможно нет разделителя
         if (T.Count == 0) {
            if (type == 0) {
               T.Add(text);//нашей строке список T
            }
            if (type == 1) {
               T.Add(text.Trim());//нашей строке список T
            }
            if (type == 2) {
               T.Add(text);//нашей строке список T
            }
         }
         return T;
      }
      public string FindSubstrPos(string txt, int pos, string sep) {
         //вытащить подстроку с заданной позии pos
         //разделенную разделителем sep
         string result = "";
         // sep is used both as a regex pattern and as a literal length, so regex metacharacters in
         // it change the matching.
         Regex rx = new Regex(sep);
         Match m = rx.Match(txt);
         int startIndex = 0;
         int pos1 = 0;
         int i = 0;
         while (m.Success) {
            pos1 = m.Index;//позиция найденного разделителя в строке                 

            if (i == pos) {
               result = txt.Substring(startIndex,
                     (pos1) - startIndex);
            } else {
               startIndex = pos1 + sep.Length; //сдвигаем индекс                 
               m = m.NextMatch();//ищем дальше
            }
            i++;
         }
         if (i == pos && pos1 < txt.Length) {
            result = txt.Substring(startIndex);
         }
         return result;
      }
      public BTT_struct.BTT_struct.DB_File SL_GetFirstLast(SortedList SL) {
         BTT_struct.BTT_struct.DB_File d = new BTT_struct.BTT_struct.DB_File();
         // Keys must be boxed ints or the cast throws; an empty list leaves First and Last at
         // their defaults.
         if (SL.Count == 1) {
            d.First = (int)SL.GetKey(0);
            d.Last = (int)SL.GetKey(0);
         }
         if (SL.Count > 1) {
            d.First = (int)SL.GetKey(0);
            d.Last = (int)SL.GetKey(SL.Count - 1);
         }
         d.OB1 = SL;
         return d;
      }
      public string Array_CombText(List<string> T, string sep, int type) {
         int i = 0;
         StringBuilder ST = new StringBuilder();
         for (i = 0; i < T.Count; i++) {
            // Type 0 keeps empty elements; any other type skips them.
            if (type == 0) ST.Append(T[i] + sep);
            else if (T[i].Length > 0) ST.Append(T[i] + sep);
         }
         // This also covers an empty list, which returns "".
         if (ST.Length >= sep.Length)
            ST.Remove(ST.Length - sep.Length, sep.Length); //удаляем последний разделитель
         T = null;
         return ST.ToString();
      }
      public string txt_Comb2to1(string txt1, string txt2, string sep, int startComp) {
         //соединяем список txt2 с txt1  с заданной позиции startComp  
         Regex rx = new Regex(sep);//регулярное выражение               
         List<string> T1 = new List<string>();
         List<string> T2 = new List<string>();
         T1 = SepToList(txt1, sep, rx, 0);
         T2 = SepToList(txt2, sep, rx, 0);
         //сравниваем строки поэлементно, если они не равны, то добавляем
         int i;
         // The first startComp elements of txt2 are never merged; duplicates already in txt1 stay.
         for (i = startComp; i < T2.Count; i++) {
            if (!T1.Contains(T2[i])) {
               T1.Add(T2[i]);
            }
         }
         // Type 1 drops empty elements from the merged result.
         string xRes = Array_CombText(T1, sep, 1);
         T1 = null;
         T2 = null;
         return xRes;
      }
   }
}
