/*
 * Reads a PSD class-definition record in this order: a section read with the object signature, a
 * byte-swapped Unicode string, a length-prefixed identifier and a big-endian item count. That many
 * items follow. Each item is first offered to FormatHandlerRegistry2, and when the registry
 * returns null the item is read as a length-prefixed key and a big-endian int. The parts are
 * assembled into a ClassDefinition.
 */
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class LayerRecordReader : PsdFormatHandler3
{
    private const int ObjectSignature = 1331849827;

    public override bool IsValidStream(StreamContainer streamContainer)
    {
        return IsSignatureValid(streamContainer, ObjectSignature);
    }

    public override KeyedStreamBlock LoadImage(StreamContainer streamContainer)
    {
        int i;
        KeyedStreamBlock singleItem;
        int filterItemCount;
        KeyedStreamBlock[] filterItems;

        ClassIdentifier filterName = ReadSection(streamContainer, typeof(ClassDefinition), ObjectSignature);
        string description = PsdIoHelpers.ReadSwappedUnicodeString(streamContainer);
        bool outDataBlockType;
        ClassIdentifier filterDescription = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(streamContainer, out outDataBlockType), outDataBlockType);
        // A count of zero or less yields no items.
        filterItemCount = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4L), 0);
        List<KeyedStreamBlock> filterItemList = new List<KeyedStreamBlock>();
        for (i = 0; i < filterItemCount; i++)
        {
            // The registry reads from the same underlying stream that the fallback read below
            // uses.
            singleItem = FormatHandlerRegistry2.LoadImage(streamContainer.Stream);
            if (singleItem == null)
            {
                ClassIdentifier itemKey = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(streamContainer));
                int itemValue = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4L), 0);
                singleItem = new KeyedDataBlock(itemKey, itemValue);
            }

            filterItemList.Add(singleItem);
        }

        filterItems = filterItemList.ToArray();

        return new ClassDefinition(filterName, filterDescription, description, filterItems);
    }
}
