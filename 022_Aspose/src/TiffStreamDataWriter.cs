using System.Collections.Generic;

/// <summary>
/// Tiff stream writer that stores values in big-endian byte order.
/// </summary>
internal sealed class TiffStreamDataWriter : Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamWriter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TiffStreamDataWriter"/> class.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    public TiffStreamDataWriter(Aspose.PSD.StreamContainer streamContainer)
        : base(streamContainer)
    {
    }

    /// <summary>
    /// Processes the write data long.
    /// </summary>
    /// <param name="ints">The ints.</param>
    /// <param name="destination">The destination.</param>
    protected override void ProcessWriteDataLong(int[] ints, byte[] destination)
    {
        for (int i = 0; i < ints.Length; i++)
        {
            BigEndianConverter.WriteBytes(ints[i], (IList<byte>)destination, i * sizeof(uint));
        }
    }

    /// <summary>
    /// Processes the write data ulong.
    /// </summary>
    /// <param name="uints">The uints.</param>
    /// <param name="destination">The destination.</param>
    protected override void ProcessWriteDataULong(uint[] uints, byte[] destination)
    {
        for (var i = 0; i < uints.Length; i++)
        {
            BigEndianConverter.WriteBytes(uints[i], destination, (long)(i * sizeof(uint)));
        }
    }

    /// <summary>
    /// Processes the write data short.
    /// </summary>
    /// <param name="shorts">The shorts.</param>
    /// <param name="destination">The destination.</param>
    protected override void ProcessWriteDataShort(short[] shorts, byte[] destination)
    {
        for (var i = 0; i < shorts.Length; i++)
        {
            BigEndianConverter.WriteBytes(shorts[i], destination, (long)(i * sizeof(ushort)));
        }
    }

    /// <summary>
    /// Processes the write data ushort.
    /// </summary>
    /// <param name="ushorts">The ushorts.</param>
    /// <param name="destination">The destination.</param>
    protected override void ProcessWriteDataUShort(ushort[] ushorts, byte[] destination)
    {
        for (var i = 0; i < ushorts.Length; i++)
        {
            BigEndianConverter.WriteBytes(ushorts[i], destination, i * sizeof(ushort));
        }
    }

    /// <summary>
    /// Processes the write data float.
    /// </summary>
    /// <param name="floats">The floats.</param>
    /// <param name="destination">The destination.</param>
    protected override void ProcessWriteDataFloat(float[] floats, byte[] destination)
    {
        for (var i = 0; i < floats.Length; i++)
        {
            BigEndianConverter.WriteBytes(floats[i], destination, i * sizeof(float));
        }
    }

    /// <summary>
    /// Processes the write data double.
    /// </summary>
    /// <param name="doubles">The doubles.</param>
    /// <param name="destination">The destination.</param>
    protected override void ProcessWriteDataDouble(double[] doubles, byte[] destination)
    {
        for (var i = 0; i < doubles.Length; i++)
        {
            BigEndianConverter.WriteBytes(doubles[i], destination, i * sizeof(double));
        }
    }
}
