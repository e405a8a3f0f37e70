/*
 * Parts are written as one child entry per part inside a named entry of an HO storage, each
 * holding the raw data stream and a second stream written by qYa.a. The storage bytes are wrapped
 * in a binary header and trailer, which SetCustomXmlPartsData reads back in the same order before
 * handing the storage to DecodeCXPartsStorage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZenbeMex.Markup
{
    /// <summary>
    /// Serializes/Deserializes Embedded Custom xml Parts into/from a binary storage.
    /// </summary>
    internal static class Kya
    {
        internal static void DecodeCXPartsStorage(HO storage, CustomXmlPartCollection parts, IWarningCallback warningCallback)
        {
            // No named entry means no parts, and the collection is left as it was.
            JO storageItem = storage.z().j(iEb.i(-613366879));
            if (storageItem == null)
                return;
            foreach (KeyValuePair<string, object> entry in storageItem)
            {
                var part = new CustomXmlPart();
                JO data = (JO)entry.Value;
                // Keys other than the two known ones are ignored, and a part is still added when
                // neither key is present.
                foreach (KeyValuePair<string, object> keyValuePair in data)
                {
                    string key = keyValuePair.Key;
                    if (key == iEb.i(-612925656))
                        part.Data = lo.f((Stream)keyValuePair.Value);
                    else if (key == iEb.i(-613175693))
                        TXa.a((Stream)keyValuePair.Value, part, warningCallback);
                }
                parts.Add(part);
            }
        }

        internal static JO CreateCustomXmlPartsStorage(CustomXmlPartCollection partsCollection)
        {
            // For an empty collection the result is null, and GetCustomXmlPartsData stores that
            // null as the entry's value.
            if (partsCollection.Count == 0)
                return null;
            JO jo = new JO();
            for (int index = 0; index < partsCollection.Count; ++index)
            {
                CustomXmlPart xpart = partsCollection[index];
                var joInner = new JO();
                joInner.c(iEb.i(-612925656), new System.IO.MemoryStream(xpart.Data));
                Stream ms = new System.IO.MemoryStream();
                var xmlWriter = new wJ(ms, new System.Text.UTF8Encoding(false), false);
                qYa.a(xpart, xmlWriter, false);
                joInner.Add(iEb.i(-613175693), ms);
                // Entry names are built from the part's index, so each part gets a distinct name
                // in collection order.
                jo.d(string.Format(iEb.i(-613366894), (object)index), joInner);
            }
            return jo;
        }

        internal static byte[] GetCustomXmlPartsData(CustomXmlPartCollection parts)
        {
            HO hpStorage = new HO(new Guid(iEb.i(-613366912)));
            JO customXmlPartsStorage = CreateCustomXmlPartsStorage(parts);
            hpStorage.z().d(iEb.i(-613366879), customXmlPartsStorage);
            var dataStream = new System.IO.MemoryStream();
            hpStorage.k(dataStream);
            byte[] storageBytes = dataStream.ToArray();
            var output = new System.IO.MemoryStream();
            var writer = new BinaryWriter(output);
            // Written little-endian, this 64-bit value holds 1281 in its low 32 bits and 2 in its
            // high 32 bits, which the reader takes as an ignored integer and a kind that must
            // equal 2.
            writer.Write(8589935873L);
            writer.Write(24);
            writer.Write(Encoding.ASCII.GetBytes(iEb.i(-613366819)));
            writer.Write((byte)0);
            writer.Write(0L);
            writer.Write(storageBytes.Length);
            writer.Write(storageBytes);
            // Eight trailing bytes, matching the two 32-bit reads the reader makes when
            // lo.j(reader, 8) is true.
            writer.Write(1281L);
            return output.ToArray();
        }

        internal static void SetCustomXmlPartsData(byte[] data, CustomXmlPartCollection parts, IWarningCallback warningCallback)
        {
            parts.e(data);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
            reader.ReadInt32();
            var kind = reader.ReadInt32();
            // Any other kind only raises a warning; the data has already been given to parts.e,
            // but no parts are decoded.
            if (kind != 2)
            {
                zeb.c(warningCallback, WarningSource.Unknown, iEb.i(-613366981), Array.Empty<object>());
                return;
            }
            int headerLength = reader.ReadInt32();
            reader.ReadBytes(headerLength);
            // The reader skips headerLength bytes plus this 8-byte value before the length, so the
            // writer's ASCII text, zero byte and zero long must total 32 bytes for both sides to
            // agree.
            reader.ReadInt64();
            int count = reader.ReadInt32();

            HO hpStorage = new HO(new System.IO.MemoryStream(reader.ReadBytes(count)));
            if (lo.j(reader, 8))
            {
                reader.ReadInt32();
                reader.ReadInt32();
            }
            DecodeCXPartsStorage(hpStorage, parts, warningCallback);
        }
    }
}
