/*
 * Pulls a run of embedded data chunks out of a record that belongs to a blend object. Each chunk's
 * bytes are stored on their own blend object, and every object that gets filled is added to the
 * reader's document.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class BitmapChunkParser : RecordProcessorBase
{
    public BitmapChunkParser()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, int size)
    {
        // Records attached to any other object type are ignored.
        var blend = cdrObject as CdrBlendObject;
        if (blend == null)
        {
            return;
        }

        System.IO.Stream stream = reader.GetStream();
        long end = stream.Position + size;
        // If the record would run past the stream, the end is clamped to one byte before the
        // stream's length.
        end = stream.Length < end ? stream.Length - 1L : end;
        stream.Seek(19460L, System.IO.SeekOrigin.Current);

        while (stream.Position < end)
        {
            // Each chunk's size field is read from the four bytes just before the current
            // position, so every pass steps back four bytes before reading it.
            stream.Seek(-4L, System.IO.SeekOrigin.Current);
            int chunkSize = reader.ReadInt32();
            if (chunkSize < 0)
            {
                return;
            }

            long remaining = reader.GetRemainingLength();
            // A size larger than what is left in the stream is cut down to the remaining length.
            blend.RawData = reader.ReadChunk(chunkSize > remaining ? (int) remaining : chunkSize);

            cdrReader.Document.GetObjects().Add(blend);
            // Parsing stops once the two-byte marker no longer occurs before the end. Otherwise a
            // fresh blend object receives the next chunk.
            if (reader.FindSequence(new byte[] { 66, 77 }, end) < 0L)
            {
                return;
            }

            blend = new CdrBlendObject();
        }
    }
}
