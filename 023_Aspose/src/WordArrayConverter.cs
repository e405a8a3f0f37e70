/// <summary>
/// Represents a converter that accumulates four 16-bit words per pixel into 64-bit values.
/// </summary>
internal sealed class WordArrayConverter : PixelDecoderBase
{
	/// <summary>
	/// The number of bytes to advance per pixel.
	/// </summary>
	private readonly int step;

	/// <summary>
	/// Specifies whether to handle high or low bytes first.
	/// </summary>
	private readonly bool littleEndian;

	/// <summary>
	/// The running sum of the first word.
	/// </summary>
	private int firstSum;

	/// <summary>
	/// The running sum of the second word.
	/// </summary>
	private int secondSum;

	/// <summary>
	/// The running sum of the third word.
	/// </summary>
	private int thirdSum;

	/// <summary>
	/// The running sum of the fourth word.
	/// </summary>
	private int fourthSum;

	/// <summary>
	/// Initializes a new instance of the <see cref="WordArrayConverter"/> class.
	/// </summary>
	/// <param name="bitsPerPixel">The number of bits per pixel.</param>
	/// <param name="second">The second base argument.</param>
	/// <param name="third">The third base argument.</param>
	/// <param name="bounds">The bounds.</param>
	/// <param name="byteOrder">The byte order.</param>
	public WordArrayConverter(int bitsPerPixel, int second, int third, IntRect bounds, ByteOrder byteOrder)
		: base(bitsPerPixel, second, third, bounds)
	{
		// Bytes to skip per pixel; 64 bits per pixel gives 8. Each pixel always reads 8 bytes
		// starting at offset.
		this.step = bitsPerPixel / 8;
		this.littleEndian = byteOrder == ByteOrder.LittleEndian;
	}

	/// <summary>
	/// Executes algorithm loop with passed parameters.
	/// </summary>
	/// <param name="convertedData">converted data</param>
	/// <param name="index">current index</param>
	/// <param name="sourceData">source data</param>
	/// <param name="offset">data offset</param>
	/// <param name="paddedRowSize">row size in pixels</param>
	/// <param name="count">pixels count</param>
	protected override void WriteWords(object convertedData, ref int index, byte[] sourceData, int offset, int paddedRowSize, int count)
	{
		// The sums are copied to locals and stored back at the end, so a later call continues from
		// the last pixel of this one.
		var first = this.firstSum;
		var second = this.secondSum;
		var third = this.thirdSum;
		var fourth = this.fourthSum;

		var output = (long[])convertedData;
		var isLittleEndian = this.littleEndian;
		for (var i = 0; i < count; i++)
		{
			int word0, word1, word2, word3;
			if (isLittleEndian)
			{
				// Low byte first: bytes 0x34, 0x12 give 0x1234. The big-endian branch reads the
				// same pair as 0x3412.
				word0 = (sourceData[offset + 1] << 8) | sourceData[offset];
				word1 = (sourceData[offset + 3] << 8) | sourceData[offset + 2];
				word2 = (sourceData[offset + 5] << 8) | sourceData[offset + 4];
				word3 = (sourceData[offset + 7] << 8) | sourceData[offset + 6];
			}
			else
			{
				word0 = (sourceData[offset] << 8) | sourceData[offset + 1];
				word1 = (sourceData[offset + 2] << 8) | sourceData[offset + 3];
				word2 = (sourceData[offset + 4] << 8) | sourceData[offset + 5];
				word3 = (sourceData[offset + 6] << 8) | sourceData[offset + 7];
			}

			// Each word is added to the previous pixel's value modulo 65536, so 0xFFFF plus 2
			// gives 1.
			first = (first + word0) & 0xFFFF;
			second = (second + word1) & 0xFFFF;
			third = (third + word2) & 0xFFFF;
			fourth = (fourth + word3) & 0xFFFF;

			// Layout from the top: fourth, first, second, third, 16 bits each. All are at most
			// 0xFFFF, so + gives the same result as |. A fourth of 0x8000 or more makes the long
			// negative.
			var packed = ((long)fourth << 48) + ((long)first << 32) + ((long)second << 16) + (long)third;
			output[index++] = packed;
			offset += this.step;
		}

		// Storing the sums back lets the next row or chunk carry on the running sum.
		this.firstSum = first;
		this.secondSum = second;
		this.thirdSum = third;
		this.fourthSum = fourth;
	}

	/// <summary>
	/// Resets the running sums so that the algorithm starts from the beginning.
	/// </summary>
	protected override void ResetAccumulators()
	{
		// Zero sums make the next pixel decode as its raw words.
		this.firstSum = 0;
		this.secondSum = 0;
		this.thirdSum = 0;
		this.fourthSum = 0;
	}

	/// <summary>
	/// Sums and decodes exactly like WriteWords but writes no output, so the running sums can be
	/// advanced past pixels that are not kept.
	/// </summary>
	protected override void Accumulate(byte[] sourceData, int offset, int paddedRowSize, int count)
	{
		var first = this.firstSum;
		var second = this.secondSum;
		var third = this.thirdSum;
		var fourth = this.fourthSum;

		var isLittleEndian = this.littleEndian;
		for (var i = 0; i < count; i++)
		{
			int word0, word1, word2, word3;
			if (isLittleEndian)
			{
				word0 = (sourceData[offset + 1] << 8) | sourceData[offset];
				word1 = (sourceData[offset + 3] << 8) | sourceData[offset + 2];
				word2 = (sourceData[offset + 5] << 8) | sourceData[offset + 4];
				word3 = (sourceData[offset + 7] << 8) | sourceData[offset + 6];
			}
			else
			{
				word0 = (sourceData[offset] << 8) | sourceData[offset + 1];
				word1 = (sourceData[offset + 2] << 8) | sourceData[offset + 3];
				word2 = (sourceData[offset + 4] << 8) | sourceData[offset + 5];
				word3 = (sourceData[offset + 6] << 8) | sourceData[offset + 7];
			}

			first = (first + word0) & 0xFFFF;
			second = (second + word1) & 0xFFFF;
			third = (third + word2) & 0xFFFF;
			fourth = (fourth + word3) & 0xFFFF;

			offset += this.step;
		}

		this.firstSum = first;
		this.secondSum = second;
		this.thirdSum = third;
		this.fourthSum = fourth;
	}
}
