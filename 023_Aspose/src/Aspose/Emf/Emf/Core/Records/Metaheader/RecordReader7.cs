/*
 * Reads one record's fixed-layout fields into a TextStyle built on the caller's read context. A
 * BitmapEntry, anchored to an offset before those fields, then reads the trailing payload, and the
 * populated object replaces the caller's context.
 */
using Aspose.Emf.Emf.Core;
using Aspose.Emf.Emf.Core.Records;
using Aspose.Emf.Emf.Objects;
using System.IO;

#nullable disable
namespace Aspose.Emf.Emf.Core.Records.Metaheader
{
  internal sealed class RecordReader7 : StreamLoaderBase
  {
    public RecordReader7()
    {
    }

    internal override bool Deserialize(ref ReadContext d, Stream v)
    {
      // Points 8 bytes before the current position; BitmapEntry receives this offset below.
      long position = v.Position - 8L;
      BinaryReader binaryReader = new BinaryReader(v);
      TextStyle recordRead = new TextStyle(d);
      // Each read advances the shared reader, so reordering any step shifts every later value.
      recordRead.d((BoundingRect) new RecordReader2().Read(binaryReader));
      recordRead.d(binaryReader.ReadInt32());
      recordRead.v(binaryReader.ReadInt32());
      recordRead.c(binaryReader.ReadInt32());
      recordRead.t(binaryReader.ReadInt32());
      recordRead.d((BoundsRecord) new ByteQuadReader().ReadEntry(binaryReader));
      recordRead.n(binaryReader.ReadInt32());
      recordRead.B(binaryReader.ReadInt32());
      recordRead.d((AffineRecord) new TransformReader().Read(binaryReader));
      recordRead.v((BoundsRecord) new ByteQuadReader().ReadEntry(binaryReader));
      recordRead.d((HeaderFlags) binaryReader.ReadUInt32());
      recordRead.d(binaryReader.ReadUInt32());
      recordRead.v(binaryReader.ReadUInt32());
      recordRead.c(binaryReader.ReadUInt32());
      recordRead.t(binaryReader.ReadUInt32());
      recordRead.b(binaryReader.ReadInt32());
      recordRead.m(binaryReader.ReadInt32());
      // The value is cast to ushort first, so only its low 16 bits reach ImageFormat4.
      BitmapEntry bitmapEntry = new BitmapEntry(position, recordRead.GetSize(), recordRead.lqs(), recordRead.lqv(), recordRead.lqw(), recordRead.lqx(), (ImageFormat4) (ushort) recordRead.lqr());
      recordRead.d(bitmapEntry.ReadPayload(binaryReader));
      // The populated object returns through the ref argument; this method never returns false.
      d = (ReadContext) recordRead;
      return true;
    }
  }
}
