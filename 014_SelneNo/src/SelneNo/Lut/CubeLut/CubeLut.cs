/*
 * Wraps a colour lookup table read from a stream and exposes its name, size and entry count as
 * read-only properties. Both Load overloads go through the private constructor, which parses the
 * stream with PointFileReader.ReadPointFile and stores the result.
 */
using SelneNo;
using SelneNo.Lut.CubeLut;
using System.IO;
namespace SelneNo.Lut.CubeLut;

public sealed class CubeLut
{
    private ColorLookupTable lookupTable;

    private CubeLut(Stream stream)
    {
        SetData(PointFileReader.ReadPointFile(stream));
    }

    public string Title
    {
        get
        {
            return GetData().GetName();
        }
    }

    public int Size
    {
        get
        {
            return GetData().GetSize();
        }
    }

    public int PointCount
    {
        get
        {
            return GetData().GetTableLength();
        }
    }

    internal ColorLookupTable GetData()
    {
        return lookupTable;
    }

    internal void SetData(ColorLookupTable table)
    {
        lookupTable = table;
    }

    public static CubeLut Load(Stream stream)
    {
        return new CubeLut(stream);
    }

    public static CubeLut Load(string fileName)
    {
        CubeLut cubeLut;
        // The using block closes the file stream, but the constructor has already finished parsing
        // the stream before it closes.
        using (FileStream stream = File.OpenRead(fileName))
        {
            cubeLut = new CubeLut(stream);
        }

        return cubeLut;
    }

    public override string ToString()
    {
        return $"{"Title: "}{Title}{", Size: "}{Size}{", PointCount: "}{PointCount}{"."}";
    }
}
