using System.IO;

internal sealed class HeaderWriter6
{
    private BinaryWriter writer;

    public HeaderWriter6(Stream stream)
    {
        stream.Position = 0;
        this.writer = new BinaryWriter(stream);
    }

    internal static readonly int RecordTypeOffset = 0;
    internal static readonly int RecordSizeOffset = RecordTypeOffset + sizeof(uint);
    internal static readonly int FlagsOffset = RecordSizeOffset + sizeof(uint);
    internal static readonly int CountOffset = FlagsOffset + sizeof(uint);
    internal static readonly int StartOffset = CountOffset + sizeof(uint);
    internal static readonly int LengthOffset = StartOffset + sizeof(uint);
    internal static readonly int NameOffset = LengthOffset + sizeof(uint);
    internal static readonly int ChecksumOffset = NameOffset + 3 * sizeof(uint);
    internal static readonly int TimestampOffset = ChecksumOffset + sizeof(uint);
    internal static readonly int SourceOffset = TimestampOffset + sizeof(uint);
    internal static readonly int TargetOffset = SourceOffset + sizeof(uint);
    internal static readonly int WidthOffset = TargetOffset + sizeof(uint);
    internal static readonly int HeightOffset = WidthOffset + sizeof(uint);
    internal static readonly int DepthOffset = HeightOffset + sizeof(uint);
    internal static readonly int StrideOffset = DepthOffset + sizeof(uint);
    internal static readonly int ExtentOffset = StrideOffset + sizeof(uint);
    internal static readonly int PaddingOffset = ExtentOffset + 3 * sizeof(uint);
    internal static readonly int EndOffset = PaddingOffset + sizeof(uint);
}
