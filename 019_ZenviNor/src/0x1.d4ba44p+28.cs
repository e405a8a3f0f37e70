/*
 * Reads a single flags value for a Whip object, in either of two encodings chosen by the reader's
 * current token kind. Binary tokens carry the raw 16-bit value. Ascii tokens carry a keyword that
 * maps to exactly one bit. Any other token kind, or an unknown keyword, raises an exception.
 */
using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class FlagsObject : DwfWhipObject
{
    /// <summary>
    /// Holds the value stored by ReadProperties; in the ascii path it always has exactly one bit
    /// set, from bit 0 (1) through bit 10 (1024).
    /// </summary>
    private ushort flags;

    internal ushort GetFlags()
    {
        return flags;
    }

    private void SetFlags(ushort value)
    {
        flags = value;
    }

    internal override void ReadProperties(WhipReader reader, IWhipDataReader stream)
    {
        base.ReadProperties(reader, stream);
        // The token kind is checked only after the base class has read its part, so the base read
        // always runs first.
        ObjectKind val = reader.GetTokenKind();
        if (val != ObjectKind.ExtendedAscii)
        {
            if (val != ObjectKind.ExtendedBinary)
            {
                throw new Exception(ResourceStrings2.GetString(-923368618));
            }

            // Two bytes are decoded with BitConverter, so they are read in the host's byte order.
            SetFlags(BitConverter.ToUInt16(stream.ReadBytes(2), 0));
            // The byte after the value must equal 125, otherwise the read fails and IsMaterialized
            // stays unset.
            if (stream.ReadBytes(1)[0] != 125)
            {
                throw new Exception(ResourceStrings2.GetString(-923368597));
            }
        }
        else
        {
            // Reads up to 40 characters and compares them exactly against eleven resource
            // keywords. Each match stores one power of two, rising from 1 to 1024 in the order the
            // checks appear.
            string text = stream.ReadString(40, false);
            if (string.Equals(text, ResourceStrings2.GetString(-923368831)))
            {
                SetFlags(1);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368807)))
            {
                SetFlags(2);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368846)))
            {
                SetFlags(4);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368886)))
            {
                SetFlags(8);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368926)))
            {
                SetFlags(16);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368902)))
            {
                SetFlags(32);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368942)))
            {
                SetFlags(64);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368469)))
            {
                SetFlags(128);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368508)))
            {
                SetFlags(256);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368483)))
            {
                SetFlags(512);
            }
            else if (string.Equals(text, ResourceStrings2.GetString(-923368522)))
            {
                SetFlags(1024);
            }
            else
            {
                throw new Exception(ResourceStrings2.GetString(-923368562));
            }

            reader.WriteTo(stream);
        }

        // Reached only when no exception was thrown, so IsMaterialized marks a fully read object.
        IsMaterialized = true;
    }
}
