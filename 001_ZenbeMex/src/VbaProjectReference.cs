/*
 * A project reference record. ReadFrom reads a reference header, then the lib id, the project
 * name, a 32-bit major version and a 16-bit minor version. WriteTo writes any GUIDs, the type as
 * 16 bits and a size, then the same four fields in the same order. The fields are set only through
 * ReadFrom.
 */
using ZenbeMex.Vba;
using System.Diagnostics;

internal sealed class VbaProjectReference : VbaReference
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string libId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string projectName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private uint majorVersion;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort minorVersion;

    internal VbaProjectReference(string name) : base(name)
    {
    }

    internal override void WriteTo(ByteWriter dsw)
    {
        WriteGuidsIfAny(dsw);
        // Casting through int lets the enum be written as a 16-bit value.
        dsw.Write((ushort)(int)Type);
        byte[] buffer1 = dsw.GetEncoding().GetBytes(GetLibId());
        byte[] buffer2 = dsw.GetEncoding().GetBytes(GetProjectName());
        // The size is both strings' bytes in the writer's encoding plus 14 fixed bytes. For
        // example, a 20-byte lib id and a 6-byte name give 40.
        int size = buffer1.Length + buffer2.Length + 14;
        dsw.Write(size);
        dsw.Write(GetLibId());
        dsw.Write(GetProjectName());
        dsw.Write(GetMajorVersion());
        dsw.Write(GetMinorVersion());
    }

    internal override void ReadFrom(ByteReader dsr)
    {
        // Consumes the reference header so that the reader is positioned at the lib id.
        dsr.ReadReference();
        SetLibId(dsr.ReadString());
        SetProjectName(dsr.ReadString());
        SetMajorVersion(dsr.ReadUInt32());
        SetMinorVersion(dsr.ReadUInt16());
    }

    /// <summary>
    /// Always Project; WriteTo writes this value as the type.
    /// </summary>
    public override VbaReferenceType Type => VbaReferenceType.Project;
    public override string LibId => GetLibId();

    internal string GetLibId() => libId;

    private void SetLibId(string value) => libId = value;

    internal string GetProjectName() => projectName;

    private void SetProjectName(string value) => projectName = value;

    internal uint GetMajorVersion() => majorVersion;
    private void SetMajorVersion(uint value) => majorVersion = value;

    internal ushort GetMinorVersion() => minorVersion;
    private void SetMinorVersion(ushort value) => minorVersion = value;
}
