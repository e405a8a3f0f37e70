/*
 * Parses a binary blob of six-field records into string tables looked up by table index and glyph,
 * kept in an array sized by uf.d. Only records whose third field is zero are kept, and c reads
 * them back.
 */
using System.IO;
using System.Text;

namespace ZenbeMex.Fonts.On_Page_Layout.Fonts
{
    internal sealed class eUb
    {
        internal eUb(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            // The leading count is of fields, so dividing by six gives the number of records: 60
            // yields 10.
            int num = br.ReadInt32() / 6;
            int num2 = int.MaxValue;
            int num3 = 0;
            for (int i = 0; i < num; i++)
            {
                eUb.ReadTaggedInt(br);
                int num4 = eUb.ReadTaggedInt(br);
                int num5 = eUb.ReadTaggedInt(br);
                eUb.ReadTaggedInt(br);
                string text = eUb.ReadString(br);
                eUb.ReadString(br);
                if (num5 == 0)
                {
                    // A new table starts whenever a glyph number is not lower than the previous
                    // kept one: keys 5, 3, 1, 4 put 5, 3, 1 in table 0 and 4 in table 1.
                    if (num4 >= num2)
                    {
                        num3++;
                    }
                    Qg<string> qg = (Qg<string>)this.tables[num3];
                    if (qg == null)
                    {
                        qg = new Qg<string>();
                        this.tables[num3] = qg;
                    }
                    qg.T(num4, text);
                    num2 = num4;
                }
            }
        }

        internal string c(VUb tableIndex, int glyph)
        {
            Qg<string> qg = (Qg<string>)this.tables[(int)tableIndex];
            if (qg != null)
            {
                return qg[glyph];
            }
            // A table that received no records gives null.
            return null;
        }

        private static int ReadTaggedInt(BinaryReader br)
        {
            br.ReadInt16();
            br.ReadInt16();
            return br.ReadInt32();
        }

        private static string ReadString(BinaryReader br)
        {
            br.ReadInt16();
            br.ReadInt16();
            int num = br.ReadInt32();
            byte[] bytes = br.ReadBytes(num * 2);
            // An odd character count is followed by two padding bytes that keep records four-byte
            // aligned, and the last character is dropped from the result.
            if (num % 2 != 0)
            {
                br.BaseStream.Position += 2L;
            }
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length - 2);
        }

        private readonly object[] tables = new object[eUb.TableCount];

        private static readonly int TableCount = uf.d(typeof(VUb), 7);
    }
}
