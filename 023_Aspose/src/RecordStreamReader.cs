/*
 * Reads a run of records of a given total byte size from the owner's stream. Each record is added
 * to both the owner's collection and the returned array.
 */
using System.Collections.Generic;
using System.IO;

    internal sealed class RecordStreamReader
    {
      private readonly BUE document;
      private readonly System.IO.Stream stream;
      internal RecordStreamReader(BUE owner, System.IO.Stream source) {
        document = owner;
        stream = source;
      }
      internal EmfPlusRecord[] ReadRecords(uint size) {
        // 12 bytes is the smallest size this loop will parse, so a smaller total returns an empty
        // array.
        if (size < 12) {
          return new EmfPlusRecord[0];
        }
        List<EmfPlusRecord> list = new List<EmfPlusRecord>();
        uint remaining = size;
        do
        {
          EmfPlusRecord record = new EmfPlusRecord(document);
          long position = stream.Position;
          record.d(stream.Position);
          RecordReaderBase3.d(record, stream);
          if (ReaderRegistry.GetReader(record.kjc()).TryReadRecord(ref record, stream)) {
            document.ibr().Add(record);
            list.Add(record);
          }
          // Any part of the declared record size that the reader did not consume is skipped.
          // Reading past the declared size throws. The remaining count is clamped at zero, so a
          // size of 40 with a 28-byte record leaves 12 and reads one more record.
          int consumed = (int)(stream.Position - position);
          int padding = record.WUfiFd() - consumed;
          if (padding > 0) {
            stream.Seek(padding, System.IO.SeekOrigin.Current);
          }
          else if (padding < 0) {
            throw new InvalidInputException(ResourceCache.Lookup(596786131));
          }
          remaining = ((uint)record.WUfiFd() > remaining) ? 0u : remaining - (uint)record.WUfiFd();
        }
        while (remaining >= 12);
        return list.ToArray();
      }
    }
