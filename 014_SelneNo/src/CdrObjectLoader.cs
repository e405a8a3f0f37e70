/*
 * Pulls embedded bitmap data out of a CDR object body when the object is a CdrBitmap. It skips a
 * fixed-size lead-in and reads a length-prefixed buffer into the bitmap, which it adds to the
 * document's bitmap list. It then searches for the marker bytes 66, 77 before the body's end, and
 * repeats with a fresh CdrBitmap each time a marker is found.
 */
using System.IO;

using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrObjectLoader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int size)
    {
        CdrBitmap bitmap;
        if ((bitmap = cdrObject as CdrBitmap) == null)
        {
            return;
        }
        long end = reader.GetStream().Position + size;
        // If the declared body runs past the stream, the end is clamped to the last byte of the
        // stream.
        end = (reader.GetStream().Length < end) ? (reader.GetStream().Length - 1L) : (end);
        reader.GetStream().Seek(19460L, SeekOrigin.Current);
        while (reader.GetStream().Position < end)
        {
            // Steps back four bytes so the Int32 just before the current position is read as the
            // buffer length.
            reader.GetStream().Seek(-4L, SeekOrigin.Current);
            int length = reader.ReadInt32();
            // A negative length, or one larger than the bytes left in the stream, ends the scan
            // without adding anything more.
            if (length < 0 || length > reader.GetStream().Length - reader.GetStream().Position)
            {
                return;
            }
            bitmap.Data = reader.ReadBuffer(length);
            loader.CdrDocument.GetBitmaps().Add(bitmap);
            if (reader.FindSequence(new byte[] { 66, 77 }, end) < 0)
            {
                return;
            }
            // The previous bitmap is already in the document's list, so each further buffer needs
            // its own object.
            bitmap = new CdrBitmap();
        }
    }
}
