/// <summary>
/// Reads three consecutive Int32 values as the major, minor and patch version into a new
/// PsdRecordInfo.
/// </summary>
internal sealed class NxdParser
{
    public static PsdRecordInfo ReadNxd(System.IO.BinaryReader x)
    {
        PsdRecordInfo a = new PsdRecordInfo();
        a.SetMajorVersion(x.ReadInt32());
        a.SetMinorVersion(x.ReadInt32());
        a.SetPatchVersion(x.ReadInt32());
        return a;
    }
}
