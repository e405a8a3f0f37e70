/*
 * Collects images as PackedRecord entries in insertion order and packs them into an ElementSet on
 * Build.
 */
using System;
using System.Collections;

internal sealed class ImageList
{
    private IList images = EnvironmentHelpers.NewList();

    public void AddImage(PackedRecord.RecordType format, byte[] imageData)
    {
        if (imageData == null)
        {
            // Null data is rejected, so every stored record has a byte array.
            throw new ArgumentException("attempt to set null image", "imageData");
        }
        images.Add(new PackedRecord(format, imageData));
    }

    public ElementSet Build()
    {
        TaggedPacket[] array2 = new TaggedPacket[images.Count];
        for (int result = 0; result < images.Count; result++)
        {
            // Each stored PackedRecord is cast to TaggedPacket, and the array keeps the order of
            // the AddImage calls.
            array2[result] = (TaggedPacket)images[result];
        }
        return new ElementSet(array2);
    }
}
