using SelneNo;

[Tag]
internal sealed class SignatureReader : PsdFormatHandler3
{
    public override bool IsValidStream(StreamContainer streamContainer)
    {
        // Accepts the stream only when its signature matches the same value LoadImage reads the
        // section with.
        return IsSignatureValid(streamContainer, 1651470188);
    }

    public override KeyedStreamBlock LoadImage(StreamContainer data)
    {
        var ifdElement = new BoolRecord(ReadSection(data, typeof(BoolRecord), 1651470188));

        byte[] stream = PsdIoHelpers.ReadBytes(data, 1);

        // Only a byte equal to 1 sets the flag; 0, 2 and any other value leave it false.
        ifdElement.SetFlag(stream[0] == 1);
        return ifdElement;
    }
}
