/*
 * Reads a four-byte header from a binary stream as two consecutive unsigned 16-bit values,
 * little-endian as BinaryReader reads them, and returns them stored in a new Header.
 */
using System.IO;
#pragma warning disable 1591

sealed class HeaderReader8 : ReaderBase2 {
    // Constructors
    public HeaderReader8() { }
    // Methods

    internal override Record4 ReadHeader(BinaryReader reader) {
        Header header = new Header();
        // The first two bytes go to d and the next two to v, so this order must match the stream
        // layout; fewer than four bytes left throws EndOfStreamException.
        header.d(reader.ReadUInt16());
        header.v(reader.ReadUInt16());
        return header;
    }
 }
