/*
 * Walks nested markup from the reader into map, with one method per level: Read, ReadContainer,
 * ReadList, ReadItem and ReadEntry. Each level loops while reader.t with that level's element name
 * returns true. Inside the loop it checks reader.s() against the expected child name, descends on
 * a match and calls TUbiFb otherwise. ReadItem reads a key from the item, fills a fresh CU3
 * through ReadEntry, and adds it to the shared map only when both its n and B pass MN.t.
 */
using System.Collections.Generic;
namespace ZenbeMex.Export.Pdf
{
    internal static class EntryMapReader
    {
        /// <summary>
        /// The outer name is taken from reader.s() before the loop, so this method reads the
        /// children of whatever element the reader is on, whatever that element is called.
        /// </summary>
        internal static void Read(KUb reader, IDictionary<string, CU3> map)
        {
            string localName = reader.s();
            while (reader.t(localName))
            {
                if (reader.s() == YFP.O(-746527190))
                {
                    EntryMapReader.ReadContainer(reader, map);
                }
                else
                {
                    reader.TUbiFb();
                }
            }
        }

        private static void ReadContainer(KUb reader, IDictionary<string, CU3> map)
        {
            while (reader.t(YFP.O(-746527190)))
            {
                string localName = reader.s();
                if (localName == YFP.O(-746487180))
                {
                    EntryMapReader.ReadList(reader, map);
                    continue;
                }
                if (localName == YFP.O(-746527228))
                {
                    continue;
                }
                reader.TUbiFb();
            }
        }

        private static void ReadList(KUb reader, IDictionary<string, CU3> map)
        {
            while (reader.t(YFP.O(-746487180)))
            {
                if (reader.s() == YFP.O(-745837306))
                {
                    EntryMapReader.ReadItem(reader, map);
                }
                else
                {
                    reader.TUbiFb();
                }
            }
        }

        /// <summary>
        /// The key is looked up first, over I() and r(); if several names match, the last value
        /// read becomes the key.
        /// </summary>
        private static void ReadItem(KUb reader, IDictionary<string, CU3> map)
        {
            string value = string.Empty;
            CU3 entry = new CU3();
            while (((TUb)reader).I())
            {
                if (reader.s() == YFP.O(-746434235))
                {
                    value = ((TUb)reader).r();
                }
            }
            while (reader.t(YFP.O(-745837306)))
            {
                if (reader.s() == YFP.O(-746527224))
                {
                    EntryMapReader.ReadEntry(reader, entry);
                }
                else
                {
                    reader.TUbiFb();
                }
            }
            // Both n and B must pass MN.t. A key already in the map keeps its first entry, so a
            // later item with the same key is read in full and then dropped.
            if (MN.t(entry.n) && MN.t(entry.B) && !map.ContainsKey(value))
            {
                map.Add(value, entry);
            }
        }

        /// <summary>
        /// flag starts false and is switched by two marker names. Values read after the first
        /// marker go to n and c; values read after the second marker, or before any marker, go to B
        /// and t. For example, the sequence first marker, value, second marker, value fills n and
        /// then B.
        /// </summary>
        private static void ReadEntry(KUb reader, CU3 entry)
        {
            bool flag = false;
            while (((TUb)reader).I())
            {
                string localName = reader.s();
                if (localName == YFP.O(-745722113))
                {
                    flag = true;
                }
                else if (localName == YFP.O(-745916701))
                {
                    flag = false;
                }
                else if (localName == YFP.O(-746434235))
                {
                    if (flag)
                    {
                        entry.n = ((TUb)reader).r();
                    }
                    else
                    {
                        entry.B = ((TUb)reader).r();
                    }
                }
                else if (localName == YFP.O(-746526724))
                {
                    if (flag)
                    {
                        entry.c = reader.a();
                    }
                    else
                    {
                        entry.t = reader.a();
                    }
                }
                else
                {
                    EntryMapReader.WarnUnexpected(reader);
                }
            }
        }

        private static void WarnUnexpected(KUb reader)
        {
            reader.M(WarningType.MinorFormattingLoss, WarningSource.DrawingML, string.Format(YFP.O(-746060085), reader.s()));
        }
    }
}
