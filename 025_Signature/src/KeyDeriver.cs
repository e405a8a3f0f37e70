using System.Collections.Generic;

/// <summary>
/// Builds key content from a set of cipher processors.
/// </summary>
internal sealed class KeyDeriver
{
	/// <summary>
	/// Available cipher processors.
	/// </summary>
	internal static readonly List<SignatureCipher> Processors;

	/// <summary>
	/// Keys come from the third row of LookupTables.Table. Dictionary.Add throws on a repeated key,
	/// so that row must hold distinct bytes across the first source.Length columns.
	/// </summary>
	private Dictionary<byte, SignatureCipher> processorMap;

	/// <summary>
	/// Static and shared by every instance, and rewritten from Processors.Count by each constructor
	/// call.
	/// </summary>
	private static int processorCount;

	static KeyDeriver() {
		Processors = new List<SignatureCipher>();
		Processors.Add(new ForwardTextCipher(StringDecryptor.GetString(-2029193221)));
		Processors.Add(new MonoMetricsHandler(StringDecryptor.GetString(-2029193455)));
		Processors.Add(new XorTextCodec(StringDecryptor.GetString(-2029191342)));
		Processors.Add(new CharTable(StringDecryptor.GetString(-2029191299)));
		Processors.Add(new XorKeyDecoder(StringDecryptor.GetString(-2029191319)));
		Processors.Add(new StringMaskCipher(StringDecryptor.GetString(-2029193347)));
		Processors.Add(new AlternateSignatureCipher(StringDecryptor.GetString(-2029193067)));
		Processors.Add(new ReverseTextCipher(StringDecryptor.GetString(-2029193088)));
		Processors.Add(new Int8Handler(StringDecryptor.GetString(-2029193038)));
		Processors.Add(new XorMaskCodec(StringDecryptor.GetString(-2029192999)));
	}

	/// <summary>
	/// Processor indexes already given to a map entry. Each processor is used at most once until
	/// every index is taken.
	/// </summary>
	private readonly List<int> usedIndexes = new List<int>();

	/// <summary>
	/// Creates an instance for the specified source.
	/// </summary>
	private KeyDeriver(string source) {
		usedIndexes.Clear();
		processorCount = Processors.Count;

		int distance, position, first, second;
		SignatureCipher processor;

		// One map entry is made per source character, so each table row must have at least
		// source.Length columns.
		int length = source.Length;
		SetProcessorMap(new Dictionary<byte, SignatureCipher>());

		for (position = 0; position < length; position++) {
			first = LookupTables.Table[0, position];
			second = LookupTables.Table[1, position];

			// Absolute difference of the two table rows at this column.
			distance = second > first ? second - first : first - second;
			// This keeps only the lowest set bit, which equals 1 only for odd distances. For
			// example, 7 gives 7 & ~(7 & 6) = 1, while 6 gives 6 & ~(6 & 5) = 2 and takes the else
			// branch.
			if ( ( distance & ~( distance & ( distance - 1 ) ) ) == 1) {
				// Odd distances pick an index by modulo. With ten processors, 13 gives 3.
				distance %= processorCount;
				distance = ReserveIndex(distance);
				processor = Processors[distance];
				ProcessorMap().Add(LookupTables.Table[2, position], processor.CreateCipher(source));
			}
			else {
				// Even distances count down from 9. For example, 9 - 6 % 10 = 3. The result stays
				// within 0..9 only while there are ten processors.
				distance = 9 - distance % processorCount;
				distance = ReserveIndex(distance);
				processor = Processors[distance];
				ProcessorMap().Add(LookupTables.Table[2, position], processor.CreateCipher(source));
			}
		}
	}

	/// <summary>
	/// Creates an instance.
	/// </summary>
	internal KeyDeriver() : this(LookupTables.ProviderName) {}

	/// <summary>
	/// Gets the processor map.
	/// </summary>
	/// <returns> Resulting value. </returns>
	internal Dictionary<byte, SignatureCipher> ProcessorMap() {
		return processorMap;
	}

	/// <summary>
	/// Sets the processor map.
	/// </summary>
	/// <param name="value"> The map. </param>
	internal void SetProcessorMap(Dictionary<byte, SignatureCipher> value) {
		processorMap = value;
	}

	/// <summary>
	/// Reserves a free processor index.
	/// </summary>
	/// <param name="index"> The preferred index. </param>
	/// <returns> Resulting value. </returns>
	private int ReserveIndex(int index)
	{
		// Probes upward from the preferred index and wraps to 0 once. If a second wrap finds no
		// free index, the preferred index is returned and recorded again.
		int current = index;
		int wraps = 0;
		while (usedIndexes.Contains(current))
		{
			current++;
			if (current >= processorCount)
			{
				current = 0;
				if (wraps != 0)
				{
					current = index;
					break;
				}
				wraps++;
			}
		}
		usedIndexes.Add(current);
		return current;
	}

	/// <summary>
	/// Collects distinct encoded segments.
	/// </summary>
	/// <param name="source"> The source text. </param>
	/// <param name="maxLength"> The maximal length. </param>
	/// <returns> Resulting value. </returns>
	private string CollectSegments(string source, int maxLength)
	{
		// Splits each encoding into Offset()-sized pieces and keeps only pieces not already in the
		// result. Offset() must be positive and divide the encoded length, or Substring throws or
		// the loop never ends.
		string result = string.Empty;
		foreach (byte key in ProcessorMap().Keys)
		{
			SignatureCipher processor = ProcessorMap()[key];
			string encoded = processor.Encode(source);
			while (!string.IsNullOrEmpty(encoded))
			{
				string segment = encoded.Substring(0, processor.Offset());
				if (!result.Contains(segment))
				{
					result += segment;
				}
				encoded = encoded.Remove(0, processor.Offset());
			}
		}

		// Trimming alternates ends by parity. An even length drops the first character and an odd
		// length drops the last. For example, 12 chars to max 9: 12→11 (front), 11→10 (back), 10→9
		// (front).
		while (result.Length > maxLength)
		{
			result = result.Length % 2 == 0 ? result.Remove(0, 1) : result.Remove(result.Length - 1, 1);
		}

		return result;
	}

	/// <summary>
	/// Builds mixed key bytes.
	/// </summary>
	/// <param name="source"> The source text. </param>
	/// <param name="size"> The result size. </param>
	/// <returns> Resulting value. </returns>
	private byte[] MixKeyBytes(string source, int size)
	{
		// Bytes are written in pairs and the loop stops once offset >= size - 1. For an odd size
		// the last byte stays zero; size 5 fills bytes 0..3 and leaves byte 4 as 0.
		byte[] result = new byte[size];
		int offset = 0;
		int charIndex = 0;

		do {
			foreach (byte key in ProcessorMap().Keys) {
				SignatureCipher processor = ProcessorMap()[key];
				result[offset] = processor.MixBytes(source, charIndex);
				result[offset + 1] = processor.MaskBytes(source, charIndex);
				charIndex++;
				// charIndex cycles through 0..Length-2, so the last source character is never
				// passed. A one-character source always uses index 0.
				charIndex = charIndex < source.Length - 1 ? charIndex : 0;
				offset += 2;
				if (offset >= size - 1) {
					break;
				}
			}
		} while (offset < size - 1);

		return result;
	}

	/// <summary>
	/// Builds the key content.
	/// </summary>
	/// <returns> Resulting value. </returns>
	internal ContentHolder BuildKeyResult()
	{
		ContentHolder result = new ContentHolder();
		// Segments are written before the mixed bytes, and the content layout follows this order.
		result.WriteByteArray(CollectSegments(LookupTables.ProviderTag, LookupTables.BufferSize));
		result.WriteByteArray(MixKeyBytes(LookupTables.ProviderTag, LookupTables.ChunkSize));
		return result;
	}

	/// <summary>
	/// Derives the key content.
	/// </summary>
	/// <returns> Resulting value. </returns>
	internal static ContentHolder Derive()
	{
		// Every call builds a fresh map and index list.
		KeyDeriver deriver = new KeyDeriver();
		return deriver.BuildKeyResult();
	}
}
