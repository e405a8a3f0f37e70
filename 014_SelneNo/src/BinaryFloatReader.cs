using System;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Lazily read array of floating point values
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BinaryFloatReader : LazyValue2<double[]>
{
    private int sizeOfFloat;

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryFloatReader" /> class.
    /// </summary>
    /// <param name="colorMatrixData">Source data</param>
    /// <param name="chunkStartPosition">Start position</param>
    /// <param name="sizeOfFloat">Size of floating point values in the array</param>
    public BinaryFloatReader(Stream colorMatrixData, int chunkStartPosition, int sizeOfFloat)
        : base(colorMatrixData, chunkStartPosition)
    {
        // Only 4-byte singles and 8-byte doubles are supported. Any other size throws before the
        // instance can be used.
        if (sizeOfFloat != 4 && sizeOfFloat != 8)
        {
            throw new ArgumentOutOfRangeException(nameof(sizeOfFloat));
        }

        this.SizeOfFloat = sizeOfFloat;
    }

    /// <summary>
    /// Gets the  size of floating point values in the array
    /// </summary>
    [JsonProperty]
    public int SizeOfFloat
    {
        get => this.sizeOfFloat;

        private set => this.sizeOfFloat = value;
    }


    protected override double[] CreateValue()
    {
        var sizeOfFloat = this.SizeOfFloat;
        var useDouble = sizeOfFloat == 8;
        // This is integer division, so trailing bytes that do not fill a whole value are ignored.
        // For example, 10 bytes of size 4 give 2 values.
        var arrayCount = this.GetLength() / sizeOfFloat;

        var lut = new double[arrayCount];
        var reader = this.GetReader();
        // The position is set explicitly, so reading does not depend on where earlier use left the
        // stream.
        reader.BaseStream.Position = this.GetOffset();

        for (var i = 0; i < lut.Length; i++)
        {
            // Singles are widened to double so both sizes fill the same array type.
            lut[i] = useDouble ? reader.ReadDouble() : reader.ReadSingle();
        }

        return lut;
    }
}
