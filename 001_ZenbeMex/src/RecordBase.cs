using System;
using System.IO;

/// <summary>
/// Abstract base class for Unified COM structured storage property set.
/// </summary>
internal abstract class RecordBase
{
    protected RecordBase()
    {
    }

    internal abstract void Read(BinaryReader reader);
    internal abstract void Write(BinaryWriter writer);

    internal abstract Guid GetTypeId();

    /// <summary>
    /// Fixed format ids that Create maps to record types.
    /// </summary>
    protected static readonly Guid FirstTypeId = new Guid("28747F8B-4FE2-409f-B912-11D05EB4B418");
    protected static readonly Guid SecondTypeId = new Guid("D5CDD505-2E9C-101B-9397-08002B2CF9AE");
    protected static readonly Guid ThirdTypeId = new Guid("2418B662-408D-46fe-A2D9-F6EEFDD3E5FC");

    /// <summary>
    /// Creates and returns a new UCOM ProperySet depending on FMTID
    /// </summary>
    internal static RecordBase Create(Guid formatId)
    {
        // Returns null for any format id other than the three listed, so callers must handle null.
        RecordBase record = null;
        if (formatId.Equals(SecondTypeId))
        {
            record = new NamePairRecord();
        }
        else if (formatId.Equals(FirstTypeId))
        {
            record = new StringPairRecord();
        }
        else if (formatId.Equals(ThirdTypeId))
        {
            record = new TextRecord4();
        }

        return record;
    }
}
