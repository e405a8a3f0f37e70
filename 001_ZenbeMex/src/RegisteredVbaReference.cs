/*
 * Writes and reads the body of a registered VBA reference: after the header and type, a length,
 * the LibId string, a zero int and a zero short. ReadBody skips the numeric fields and keeps only
 * the string.
 */
using System.Diagnostics;

internal sealed class RegisteredVbaReference : ZenbeMex.Vba.VbaReference
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string libId;

    internal RegisteredVbaReference(string id) : base(id)
    {
    }

    internal override void WriteBody(ByteWriter writer)
    {
        WriteHeader(writer);
        writer.Write((ushort)Type);
        // The length adds 10 to LibId's byte count in the writer's own encoding.
        int length = writer.GetEncoding().GetBytes(LibId).Length + 10;
        writer.Write(length);
        writer.Write(LibId);
        writer.Write(0);
        writer.Write((short)0);
    }

    /// <summary>
    /// Starts after the type field and reads the same sequence WriteBody emits after it.
    /// </summary>
    internal override void ReadBody(ByteReader reader)
    {
        reader.ReadInt32();
        libId = reader.ReadString();
        reader.ReadInt32();
        reader.ReadInt16();
    }

    public override ZenbeMex.Vba.VbaReferenceType Type
    {
        get
        {
            return ZenbeMex.Vba.VbaReferenceType.Registered;
        }
    }

    /// <summary>
    /// Backed by a field set only in ReadBody, so a reference made by the constructor alone has a
    /// null LibId.
    /// </summary>
    public override string LibId
    {
        get
        {
            return libId;
        }
    }
}
