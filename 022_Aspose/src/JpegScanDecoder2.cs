internal sealed partial class JpegScanDecoder2 : HuffmanDecoder2
{
	private int restartInterval;

	/// <summary>
	/// Four table slots, all null until filled. currentTable and bitBuffer start at their defaults.
	/// </summary>
	private readonly Aspose.PSD.FileFormats.Jpeg.EntropyTable[] tables = new Aspose.PSD.FileFormats.Jpeg.EntropyTable[4];

	private Aspose.PSD.FileFormats.Jpeg.EntropyTable currentTable;

	private ScanState scanState;

	private int eobRun;

	private HuffmanDecoder2.BitBuffer bitBuffer;

	public JpegScanDecoder2(FrameHeader2 frame)
		: base(frame)
	{
		// The base constructor has already run with frame. The body then gives the frame ten
		// 64-entry arrays with every entry set to -1.
		int[][] array = new int[10][];
		for (int i = 0; i < array.Length; i++)
		{
			int[] array2 = new int[64];
			for (int j = 0; j < array2.Length; j++)
			{
				array2[j] = -1;
			}
			array[i] = array2;
		}
		frame.SetBlockMap(array);
	}
}
