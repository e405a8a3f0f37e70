using System.IO;
using System.Numerics;

/// <summary>
/// This class defines a writer for bounds records.
/// </summary>
sealed internal class BoundsWriter : SerializerBase
{

    /// <summary>
    /// Constructor.
    /// </summary>
    public BoundsWriter()
    {
    }

    /// <summary>
    /// This function writes out the bounds record.
    /// </summary>
    /// <param name="re">Output Stream to write to.</param>
    /// <param name="r">Record to write to the file.</param>
    internal override void WriteValue(BinaryWriter re, Record4 r)
    {
        // The record must be a BoundsRecord, or the cast throws. The four values are written in
        // this order, and the reader must use the same order.
        BoundsRecord _r = (BoundsRecord)r;

        re.Write(_r.d());
        re.Write(_r.v());
        re.Write(_r.c());
        re.Write(_r.t());
    }
}
