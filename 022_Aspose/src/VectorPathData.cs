/*
 * Mutable holder pairing a short kind and a name with a list of vector path records. The
 * properties read and write the fields directly, so the caller's list object itself is stored.
 * Each field stays at its default until set.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Core.VectorPaths;

/// <summary>
/// Holds a named list of vector path records
/// </summary>
internal sealed class VectorPathData
{
    private short kind;
    private string name;
    private List<VectorPathRecord> records;

    public VectorPathData()
    {
    }

    public short Kind
    {
        get { return kind; }
        set { kind = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public List<VectorPathRecord> Records
    {
        get { return records; }
        set { records = value; }
    }
}
