using System;
using System.Collections.Generic;


namespace BTT_struct
{
    // this script tries to manage all the data of the scene
    // the difficulty is the script needs to be strong to handle the variety

    // Instead of limiting how to build the building it needs to be flexible
    // All data in one table / but with sub types sharing the same key
    // This struct is just like SQL
    // it support any definition you input
    // it support search/delete/update by type/column
    // adjacent related to type/key and can be arbitrary define


 
    public partial class BTT_struct
    {


        // This dictionary which has all defined keys
        // These define how the importer deal with the data
        // or specific actions to be taken

        public int FindIndexRange_DBDic(int Find, List<DB_Dic> DB1)
        {

            int A = -1;

            // Returns the index of the first entry whose Hash is greater than Find, which is an
            // insertion point only if DB1 is sorted by Hash. E.g. hashes {2,5,9} and Find 5 give
            // 2.
            A = DB1.FindIndex(P => Find < P.Hash);

            // No larger Hash exists, so the slot after the end is returned; an empty list gives 0.
            if (A == -1) { A = DB1.Count; }


            return A;
        }

        public int FindIndex_DBDic(int Find, List<DB_Dic> DB1)
        {


            // Returns -1 when no entry has this Hash; only the first match is found if Hash
            // repeats.
            return DB1.FindIndex(P => P.Hash == Find);
        }



        [Serializable]
        public class DB_Dic : IComparable
        {
            public DB_Dic(int hash, bool export, string t_target)
            {

                this.Hash = hash;
                this.Export = export;
                this.T_target = t_target;
            }
            public DB_Dic()
            {

            }

            public Int32 Hash;
            public bool Export;
            public string T_target;



            // support auto sorting
            public int CompareTo(object obj)
            {
                // Throws if obj is not a DB_Dic; List.Sort orders the dictionary by Hash only.
                DB_Dic otherPart = (DB_Dic)obj;

                return Hash.CompareTo(otherPart.Hash);
            }
        }



        // Range based access reference to table achor position

        [Serializable]
        public class DB_File
        {

            public int First; // first one
            public int Last; // last one
            public Object OB1;
            public Object OB2;

            public DB_File(int start, int end, Object obj1, Object obj2)
            {
                this.First = start;
                this.Last = end;
                this.OB1 = obj1;
                this.OB2 = obj2;


            }

            public DB_File()
            {

            }

            public void Add(int start, int end, Object obj1, Object obj2, List<DB_File> DB_Q1)
            {

                DB_Q1.Add(new DB_File(start, end, obj1, obj2));

            }

            public int FindIndex(int Find, List<DB_File> DB1)
            {


                // Matches on First only; a Find that falls inside a range but is not its start
                // returns -1.
                return DB1.FindIndex(P => P.First == Find);
            }

        }

        // For range based access reference to table achor position

        public class DB_Q
        {

            public int Pos;
            public int Pos_sub;
            public Object Str;

            public DB_Q(int Pos1, int Pos_sub1, Object Str1)
            {
                this.Pos = Pos1;
                this.Str = Str1;
                this.Pos_sub = Pos_sub1;

            }
            public DB_Q()
            {


            }

            public void Add(int Pos1, int Pos_sub1, Object Str1, List<DB_Q> DB_Q1)
            {

                DB_Q1.Add(new DB_Q(Pos1, Pos_sub1, Str1));

            }




        }



        // Main Structure
        // everything is store here about the map

        [Serializable]
        public class DB : IComparable
        {
            public DB(int type1, int Key1, int Key_Sub1, int ConType1, int ConToKey1, string[] Values1)
            {
                this.Key = Key1;
                this.Key_Sub = Key_Sub1;
                this.ConToKey = ConToKey1;
                this.type = type1;
                this.Values = Values1;
                this.ConType = ConType1;


            }
            public DB()
            {


            }


            public Int32 type;
            public Int32 Key;
            public Int32 Key_Sub;
            public Int32 ConType;  // parent type
            public Int32 ConToKey; // parent key

            public String[] Values;


            // support auto sorting
            public int CompareTo(object obj)
            {
                // Sorting orders by Key only, so records of different types with the same Key keep
                // no defined order between them.
                DB otherPart = (DB)obj;

                return Key.CompareTo(otherPart.Key);
            }

            public int FindFirstLastPos(int Find, int type, List<DB> DB1)
            {

                int A = -1;

                // An empty list returns -1.
                if (DB1.Count > 0)
                {
                    // With one record, index 0 is returned without checking Find or type.
                    if (DB1.Count == 1) { A = 0; }
                    else
                    {

                        // Finds the first record of this type whose Key..Key_Sub range holds Find,
                        // or else the first of this type whose Key is above Find. E.g. ranges
                        // [10,19],[20,29] and Find 15 give 0, Find 5 gives 0, Find 25 gives 1.
                        A = DB1.FindIndex(P =>
                 Find >= P.Key && Find <= P.Key_Sub && P.type == type ||
                          Find < P.Key && P.type == type

                          );
                        // When nothing matches, the last index is returned, even if that record
                        // has another type.
                        if (A == -1) { A = DB1.Count - 1; }

                    }
                }
                return A;
            }



            public void Add(int type1, int Key1, int Key_Sub1, int ConType1, int ConToKey1, string[] Values1, List<DB> DB1)
            {

                DB1.Add(new DB(type1, Key1, Key_Sub1, ConType1, ConToKey1, Values1));

            }


            public void Update1(int type1, int Key1, int Key_Sub1, int ConType1, int ConToKey1, string[] Values1, List<DB>
                DB1, bool UpdateAll)
            {

                // Only the first record with this type and Key is updated; if none is found, A is
                // -1 and the indexer throws, which the empty catch swallows, so a missing record
                // is a silent no-op.
                int A = FindIndex(type1, Key1, DB1);

                try
                {
                    if (UpdateAll)
                    {
                        DB1[A].type = type1;
                        DB1[A].Key = Key1;
                        DB1[A].Key_Sub = Key_Sub1;
                        DB1[A].ConType = ConType1;
                        DB1[A].ConToKey = ConToKey1;
                        DB1[A].Values = Values1;
                    }

                    else
                    {
                        // In partial mode -1 means keep the current value, so -1 itself can never
                        // be written to a field this way; use UpdateAll for that.
                        if (type1 != -1) { DB1[A].type = type1; }
                        if (Key1 != -1) { DB1[A].Key = Key1; }
                        if (Key_Sub1 != -1) { DB1[A].Key_Sub = Key_Sub1; }
                        if (ConType1 != -1) { DB1[A].ConType = ConType1; }
                        if (ConToKey1 != -1) { DB1[A].ConToKey = ConToKey1; }
                        // A null Values array likewise leaves the stored values unchanged.
                        if (Values1 != null) { DB1[A].Values = Values1; }
                    }

                }
                catch { };



            }


            public void Sort(List<DB> DB1)
            {

                DB1.Sort();

            }

            public void Del(int type1, int Key1, List<DB> DB1)
            {

                // A -1 index makes RemoveAt throw, which is swallowed, so deleting a missing
                // record does nothing.
                int A = FindIndex(type1, Key1, DB1);

                try
                {
                    DB1.RemoveAt(A);

                }
                catch { };



            }

            public int FindIndexChild(int typeParent, int KeyParent, int typeChild, int KeyChild, List<DB> DB1)
            {


                // A child is identified by its own type and Key plus its parent link; only the
                // first such record is returned.
                return DB1.FindIndex(P => P.Key == KeyChild && P.type == typeChild && P.ConType == typeParent && P.ConToKey == KeyParent);


            }

            public void DelChild(int typeParent, int KeyParent, int typeChild, int keyChild, List<DB> DB1)
            {

                int A = FindIndexChild(typeParent, KeyParent, typeChild, keyChild, DB1);

                // Only one matching record is removed, even if duplicates exist.
                if (A > -1) { DB1.RemoveAt(A); }


            }


            public int FindIndex(int type, int Find, List<DB> DB1)
            {

                return DB1.FindIndex(P => P.Key == Find && P.type == type);
            }







            public DB Find(int type, int Find, List<DB> DB1)
            {

                return DB1.Find(P => P.Key == Find && P.type == type);

            }


            public DB Find_KeySubKey(int type1, int Key1, int SubKey, List<DB> DB1)
            {




                return DB1.Find(P => P.Key == Key1 && P.Key_Sub == SubKey && P.type == type1);


            }

            public DB FindDicMTU(int type1, int Find, List<DB> DB1)
            {

                // Returns the first record of this type whose inclusive Key..Key_Sub range holds
                // Find, or null.
                return DB1.Find(P => P.Key <= Find && P.Key_Sub >= Find && P.type == type1);


            }


            public List<DB> FindAllType(int type1, List<DB> DB1)
            {



                return DB1.FindAll(P => P.type == type1);



            }

            public List<DB> FindAllCon(int type1, int ConType1, int ConKey, List<DB> DB1)
            {



                return DB1.FindAll(P => P.ConType == ConType1 && P.ConToKey == ConKey && P.type == type1);



            }

            public List<DB> FindAllChildren(int ConType1, int ConKey, List<DB> DB1)
            {



                return DB1.FindAll(P => P.ConType == ConType1 && P.ConToKey == ConKey);



            }

            public void DeleteChildType(int type1, int ConType1, int ConKey, List<DB> DB1)
            {

                List<DB> A = new List<DB>();

                // for now this is expensive as it just find all and delete them
                // it does not including find all of the children first

                A = DB1.FindAll(P => P.ConType == ConType1 && P.type == type1 && P.ConToKey == ConKey);
                // Each found record itself is removed, not the first one of its type and Key,
                // which may belong to another parent.
                for (int i = 0; i < A.Count; i++)
                {

                    DB1.Remove(A[i]);

                }



            }

            public List<string> FindAllTypeValue(int type1, int valPos, List<DB> DB1)
            {

                List<DB> A = new List<DB>();
                List<string> S = new List<string>();


                A = DB1.FindAll(P => P.type == type1);

                for (int i = 0; i < A.Count; i++)
                {
                    try
                    {
                        // Records whose Values is null or shorter than valPos+1 are skipped, so
                        // the result may hold fewer strings than there are records.
                        S.Add(A[i].Values[valPos]);
                    }
                    catch { };

                }


                return S;

            }






            public void ConChildrenToParent(int typeChild, int typeParent, int ParentK, List<int> T_Child, List< DB> DB1)
            {



                // Children are linked only when the parent record exists; missing children are
                // skipped silently by Update1.
                if (this.Find(typeParent, ParentK, DB1) != null)
                {
                    for (int i = 0; i < T_Child.Count; i++)
                    {

                        // Passing -1 and null keeps Key_Sub and Values and rewrites only the
                        // parent link.
                        this.Update1(typeChild, T_Child[i], -1, typeParent, ParentK, null, DB1, false);


                    }

                }



            }

            public void DelParentAndALLChildren(int type, int key, List<DB> DB1, bool delParent)
            {


                List<DB> A = new List<DB>();
                // Only direct children are removed; grandchildren keep their link to a child that
                // no longer exists.
                A = this.FindAllChildren(type, key, DB1);

                int pos = 0;
                int index = -1;


                for (; pos < A.Count; pos++)
                {

                    // The index is looked up again on each pass because every RemoveAt shifts
                    // later records. It is the child record itself, so a record of the same type
                    // and Key under another parent stays.
                    index = DB1.IndexOf(A[pos]);

                    if (index != -1)
                    {
                        DB1.RemoveAt(index);

                    }
                }

                if (delParent)
                {

                    index = this.FindIndex(type, key, DB1);

                    if (index != -1)
                    {

                        DB1.RemoveAt(index);
                    }
                }
            }

            public void DelParentAndChild(int type, int typechild, int Key, List<DB> DB1)
            {





                List<DB> AA = new List<DB>();
                int Pos = -1;

                Pos = this.FindIndex(type, Key, DB1);

                // The parent goes first; its children are still found afterwards because they are
                // matched by their stored parent link, not through the parent record.
                if (Pos >= 0) { DB1.RemoveAt(Pos); }


                AA = this.FindAllCon(typechild, type, Key, DB1);

                for (int i = 0; i < AA.Count; i++)
                {
                    // The child record itself is removed, so a same-keyed record of that type under
                    // another parent stays.
                    Pos = DB1.IndexOf(AA[i]);

                    if (Pos >= 0) { DB1.RemoveAt(Pos); }

                }

            }







        }
    }


}
