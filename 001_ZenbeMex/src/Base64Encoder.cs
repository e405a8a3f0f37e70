/// <summary>
/// Converts a byte range to Base64 once, then returns it in pieces of at most 76 characters.
/// WrapLines puts lineBreak between pieces and one more at the end, so 100 bytes (136 characters)
/// give 76, break, 60, break, and empty input gives just lineBreak.
/// </summary>
internal sealed class Base64Encoder {
	readonly string encoded;
	int position;

	public Base64Encoder(byte[] data, int offset, int length) {
		encoded = System.Convert.ToBase64String(data, offset, length);
	}

	public string NextLine() {
		int length = System.Math.Min(76, encoded.Length - position);
		string line = encoded.Substring(position, length);
		position += length;
		return line;
	}

	public bool IsComplete() {
		return position >= encoded.Length;
	}

	public static string WrapLines(byte[] data, string lineBreak) {
		Base64Encoder encoder = new Base64Encoder(data, 0, data.Length);
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		while (true) {
			builder.Append(encoder.NextLine());
			if (encoder.IsComplete()) {
				break;
			}
			builder.Append(lineBreak);
		}
		builder.Append(lineBreak);
		return builder.ToString();
	}
}
