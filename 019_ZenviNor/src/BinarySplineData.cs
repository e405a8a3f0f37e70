/*
 * Reads one element: a header, then a run of doubles whose count comes from the header's Length,
 * then trailing records read against the same header.
 */
using System.IO;

/// <summary>
/// Element with a header, a list of coefficients and trailing records.
/// </summary>
internal struct BinarySplineData : RecordBase6
{
    private FlaggedRecord header;

    public double[] coefficients;
    private int coefficientCount;
    public ColorTable2[] segments;

    /// <summary>
    /// Element header.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return this.header;
    }

    private void SetHeader(FlaggedRecord value)
    {
        this.header = value;
    }

    public BinarySplineData Read(BinaryReader reader)
    {
        this.SetHeader(default(FlaggedRecord).ReadFrom(reader));
      
        // For Length 48 the count is (96 - 32) / 8 = 8 doubles. Integer division truncates, so
        // only a Length of 12 or less gives a negative count.
        long count = (2 * (long)this.GetPage().Length - 32) / 8;
        Stream stream = reader.BaseStream;
        // The count must fit an int-sized double array and, on a seekable stream, fit the
        // remaining bytes at eight per double, so a bad length fails before allocating.
        if (count < 0 || count > int.MaxValue / 8 || (stream.CanSeek && count > (stream.Length - stream.Position) / 8))
        {
            throw new InvalidDataException("Invalid element length.");
        }

        this.coefficientCount = (int)count;
       
        this.coefficients = new double [this.coefficientCount];
        
        for (int i = 0; i < this.coefficientCount; i++)
        {
            this.coefficients[i] = reader.ReadDouble();
        }
       
        this.segments = RecordReader7.ReadRecords(reader, this.GetPage(), false);

        return this;
    }
}
