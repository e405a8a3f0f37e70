/*
 * Recognises an image stream by two big-endian signature words and pulls a label out of its image
 * resource block. IsMatch reads eight bytes from the current position and does not rewind. Load
 * seeks to byte 8, reads a block length and a required marker, and lets ReadLabel walk the block.
 * It then seeks past the block however much ReadLabel consumed.
 */
using SelneNo.CoreExceptions.ImageFormats;

#nullable enable

[Label]
internal sealed class PsdLoader : ImageLoaderBase
{
    public PsdLoader()
    {
    }

    
    public bool IsMatch(SelneNo.StreamContainer streamContainer, int validationFlags)
    {
        bool isValid = false;
        byte[] buffer = new byte[8];
        if (streamContainer.Read(buffer) == 8)
        {
            int signature = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
            int resourceInformationSignature = BigEndianConverter.ReadBigEndianInt32(buffer, 4);
            // A stream shorter than eight bytes fails the check without throwing.
            isValid = signature == 943868237 && 1349797484 == resourceInformationSignature;
        }

        return isValid;
    }

    
    public ImageHeaderBase Load(SelneNo.StreamContainer streamContainer, int loadFlags)
    {
        int offset = 8;
        streamContainer.Seek(offset, SelneNo.SeekOrigin.Begin);

        // Image Resource Block
        int blockLength = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);

        if (BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0) != 0x10)
        {
            throw new PsdImageException("Invalid Image Resource Block");
        }

        // The seek after this lands at 8 + 4 + blockLength, so a block length of 100 leaves the
        // stream at byte 112.
        LabelRecord result = ReadLabel(streamContainer);

        // Move to the end of resource block
        streamContainer.Seek(offset + blockLength + 4,
            SelneNo.SeekOrigin.Begin);

        return result;
    }

    private static LabelRecord ReadLabel(SelneNo.StreamContainer data)
    {
        // Photoshop Resource Name
        PsdStrings.ReadUtf16String(data);

        // Built only so the length-prefixed bytes are consumed; the object is then discarded.
        new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(data));

        int countRecords = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(data, 4), 0);
        var fill = new PatternFill();
        for (int iRec = 0; iRec < countRecords; iRec++)
        {
            // With a record count of zero, the label comes from a default PatternFill.
            WmfObjectBase record = LayerReader.ReadRecord(data.Stream);
            PsdDescriptorWriter.ReadShapeRecord(fill, record);
        }

        var label = new LabelRecord(fill.GetLabel(), fill.GetCaption());
        label.SetScalePercent(fill.GetScale());
        label.SetFlagA(fill.GetEnabled());
        label.SetFlagB(fill.GetVisible());
        label.SetOffsetPoint(new SelneNo.Point(fill.GetMinWidth(), fill.GetMaxWidth()));
        return label;
    }
}
