/// <summary>
/// Parses resource record 1041 by storing its first data byte as the profile; empty input throws
/// PsdContextException.
/// </summary>
[TagAttribute]
internal sealed class ProfileInfoParser : ChannelInfoBase
{
    public int GetRecordType() => 1041;

    public PsdResource Parse(byte[] arg)
    {
        var record = new ColorProfileRecord();
        if (arg.Length < 1) throw new PsdContextException(StringDecoder.DecodeString(312872354), record);
        record.Profile = arg[0];
        return record;
    }

}
