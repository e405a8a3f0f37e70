/// <summary>
/// Image data writer that takes row arrays, row-addressed buffer slices with a stride, or no
/// arguments.
/// </summary>
internal interface IImageDataWriter
{
    void Write(RowData[] rows);

    void Write(int row, byte[] buffer, int offset, int count, int stride);

    void WriteBlock(int row, byte[] buffer, int offset, int count, int stride);

    void Write();
}
