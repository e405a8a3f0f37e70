/*
 * Reads a file header from a binary stream in a fixed order: one UInt32, three UInt16 fields and a
 * UInt16 kind. The kind must be a defined HeaderKind2 value; any other value throws
 * ParseException2 instead of being stored.
 */
using System;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class HeaderReader : BinaryElementReader
    {
        public HeaderReader()
        {
        }

        internal override Record ReadElement(System.IO.BinaryReader reader)
        {
            aUZ header = new aUZ();
            ((FileHeaderBase) header).d(reader.ReadUInt32());
            header.d(reader.ReadUInt16());
            header.v(reader.ReadUInt16());
            ((FileHeaderBase) header).d(reader.ReadUInt16());
            ushort kind = reader.ReadUInt16();
            if (Enum.IsDefined(typeof (HeaderKind2), kind))
            {
                ((FileHeaderBase) header).d((HeaderKind2) kind);
            }
            else
            {
                throw new ParseException2(ResourceCache.Lookup(596888722));
            }

            return header;
        }
    }
}
