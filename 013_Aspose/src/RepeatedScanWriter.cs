/// <summary>
/// A BlockPassWriter with caching on and a pass count of 1 that writes through an IScanWriter. When
/// singleComponent is set and the rectangle is the first row, it repeats the base write once per
/// scan, calling Increment(0) between repetitions but not after the last. Other rows are written
/// once.
/// </summary>
internal sealed class RepeatedScanWriter : BlockPassWriter
{
    private readonly IScanWriter dictionary;

    public RepeatedScanWriter(TiffReadContext source, FrameEncoder encoder, TiffFieldSet rectangle, IScanWriter info)
        : base(source, encoder, rectangle, info, true, 1)
    {
        this.dictionary = info;
    }

    protected override void WriteRepeatedScans(TiffFieldSet dataRectangle, byte[] fetchedData)
    {
        bool first = dataRectangle.IsFirstRow(((IPixelDataProvider)this).GetPixelDataSource());

        dictionary.SetFirstScan(!first);

        int scanCount = (!singleComponent || !first) ? 1 : dictionary.GetNumScans();

        for (int iScan = 0; iScan < scanCount; iScan++)
        {
            base.WriteRepeatedScans(dataRectangle, fetchedData);
            if (iScan < scanCount - 1) Increment(0);
        }
    }
}
