/*
 * Queues JPEG-LS segments and writes them in queue order when ExecuteAll runs. Each AddRowCommand
 * or AddPlaneCommand call queues preset coding parameters when the context has them, then a scan
 * header, then a data encoder. Row calls use a strip writer and plane calls use a scan encoder.
 * Both methods share one scan counter.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Jpeg;

sealed class DrawCommandBuilder
{
    readonly BigEndianWriter3 _writer;
    readonly List<JpegLsCodecBase> _blocks;

    private int _scanIndex;

    public DrawCommandBuilder(BigEndianWriter3 writer)
    {
        _writer = writer;
        _blocks = new List<JpegLsCodecBase>();
    }

    public void ExecuteAll()
    {
        for (int i = 0; i < _blocks.Count; i++)
        {
            _blocks[i].Encode(_writer);
        }
    }

    public void Add(JpegLsCodecBase block)
    {
        _blocks.Add(block);
    }

    public void AddRowCommand(int cursorOffset, System.Collections.Generic.IList<byte> imageBytes, int bytesInRow, ImageContext context)
    {
        if (context.GetPresetCodingParameters() != null)
        {
            Add(JpegSegment.CreatePresetParameters(context.GetPresetCodingParameters()));
        }

        // The counter rises before use, so the first scan is numbered 1, and numbering continues
        // across row and plane calls.
        _scanIndex++;
        // Non-interleaved scans carry one component; otherwise all components go in one scan, for
        // example 3 for three interleaved components.
        int height = context.GetInterleaveMode() == JpegLsInterleaveMode.None ? 1 : context.GetComponentCount();
        Add(JpegSegment.CreateScanHeader(_scanIndex, height, context.GetAllowedLossyError(), context.GetInterleaveMode()));
        Add(new StripDataWriter(cursorOffset, imageBytes, bytesInRow, context));
    }

    public void AddPlaneCommand(System.Collections.Generic.IList<byte>[] maskBytes, int[] maskLineSizes, ImageContext context)
    {
        if (context.GetPresetCodingParameters() != null)
        {
            Add(JpegSegment.CreatePresetParameters(context.GetPresetCodingParameters()));
        }

        _scanIndex++;
        int height = context.GetInterleaveMode() == JpegLsInterleaveMode.None ? 1 : context.GetComponentCount();
        Add(JpegSegment.CreateScanHeader(_scanIndex, height, context.GetAllowedLossyError(), context.GetInterleaveMode()));
        Add(new JpegLsScanEncoder2(maskBytes, maskLineSizes, context));
    }
}
