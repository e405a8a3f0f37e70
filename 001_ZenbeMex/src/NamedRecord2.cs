/*
 * Record whose payload is one name string. It is built either from an offset and length, with the
 * name filled in later by ReadPayload, or from a name whose length is computed up front. It is
 * written back through StringEncoder.
 */
using System.IO;

/// <summary>
/// Record that carries a name string.
/// </summary>
internal sealed class NamedRecord2 : RecordBase
{
    private string mName;

    /// <summary>
    /// The name stays null until ReadPayload runs.
    /// </summary>
    internal NamedRecord2(int start, int length) 
        : base(start, length)
    {
    }
    
    internal NamedRecord2(int start, string name) 
        : base(start, StringLengthUtil.GetLength(name))
    {
        mName = name;
    }

    internal override void ReadPayload(BinaryReader reader)
    {
        // The record's stored length tells NameReader how much to read.
        mName = NameReader.ReadName(reader, GetLength());
    }

    internal override void WritePayload(BinaryWriter writer)
    {
        StringEncoder.Write(mName, writer);
    }

    /// <summary>
    /// Retrieves the name.
    /// </summary>
    internal string GetRecordName()
    {
        return mName;
    }
}
