/*
 * Reads from a stream, either given directly or wrapped around a byte array. The stream
 * constructor keeps the stream, builds a header from it with StreamFactory.kci, then calls yok, so
 * yok runs only after both fields are set.
 */
using System.Drawing;
using System.IO;

internal sealed partial class PsdStreamReader
{
    /// <summary>
    /// Wraps the array in a MemoryStream and forwards it, so a null array throws before any header
    /// work.
    /// </summary>
    public PsdStreamReader(byte[] data) : this(new MemoryStream(data))
    {
    }
	
	private RectangleF bounds = RectangleF.Empty;
	
    public PsdStreamReader(Stream stream)
    {
        this.stream = stream;
        header = StreamFactory.kci(stream);
        yok();
    }
	
	private static SizeF defaultSize = new SizeF((float)1280, (float)1024);
    /// <summary>
    /// 1280 by 1024 at the origin, the same size as defaultSize.
    /// </summary>
    public static readonly RectangleF DefaultBounds = new RectangleF(0f, 0f, (float)1280, (float)1024);
    private readonly Stream stream;
    private readonly ImageHeader3 header;
    private LayerParser layerParser;
    private PsdHeaderRecord headerRecord;
    private CropState cropState;
    private int position;
}
