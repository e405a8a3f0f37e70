/*
 * Reads an image layout frame: owner grid box, graphics mode, scale, rotation and a flags word,
 * then that many TextRecord2 children.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ImageRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        // The position 8 bytes before the current one is passed to every child reader as its base
        // offset.
        long stream_offset = stream.Position - 8;
        var br = new System.IO.BinaryReader(stream);
        var layout = new LayoutState2(record);

        layout.SetOwner((GridBox)new QuadIntReader().ReadEntity(br));
        layout.SetLayout((GraphicsMode)br.ReadUInt32());
        layout.SetScale(br.ReadSingle());
        layout.SetRotation(br.ReadSingle());
        layout.SetFlags(br.ReadUInt32());
        // The flags value doubles as the child count; flags 3 reads three children.
        long itemCount = (long)layout.GetFlags();
        var keyDscript = new List<TextRecord2>();

        for (long tutorialIndex = 0; (tutorialIndex < itemCount); tutorialIndex++)
        {
            keyDscript.Add((TextRecord2)new ChildRecordReader(stream_offset, false).ReadEntity(br));
        }

        layout.SetItems(keyDscript.ToArray());
        record = layout;
        return true;
    }
}
