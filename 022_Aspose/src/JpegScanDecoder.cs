/*
 * At construction, builds ten 64-entry int arrays filled with -1 and hands them to the source's
 * xum method. The class also keeps four entropy tables and per-scan state fields.
 */
using Aspose.PSD.FileFormats.Jpeg;

internal sealed partial class JpegScanDecoder : JpegEntropyBase
{
	readonly EntropyTable[] tables = new EntropyTable[4];

    public JpegScanDecoder(FrameHeaderSource source)
            : base(source)
	{
		var imageBuffer = new int[10][];
        for (int i = 0; i < imageBuffer.Length; i++)
        {
            int[] buf = new int[64];
            for (int j = 0; j < buf.Length; j++)
            {
                // Every slot starts at -1 instead of the array default of 0.
                buf[j] = -1;
            }
            imageBuffer[i] = buf;
        }
        
		source.xum(imageBuffer);
	}
	
	
    private int tableIndex;
    private EntropyTable currentTable;
    private ell decoderState;
    private int count;
    JpegEntropyBase.EntropyState entropyState;        
}
