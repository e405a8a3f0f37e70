/*
 * Decodes bytes as ASCII text while the base scanner runs, with one start and one stop byte
 * pattern taken from resource strings. Each AppendChar call adds one byte to a builder, and Finish
 * turns the builder into the decoded string.
 */
using System.Text;

internal sealed class AsciiTextDecoder : ByteScanner {
	private string decodedText;
	private StringBuilder textBuilder;

	public AsciiTextDecoder(ByteScanner source, byte[] bytes): base(source, bytes) {
		stopPatterns = new byte[][] { Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405648651)) };
		startPatterns = new byte[][] { Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405633765)) };
		textBuilder = new StringBuilder();
	}

	public string GetDecodedText() {
		return decodedText;
	}

	public void SetDecodedText(string text) {
		decodedText = text;
	}

	public override void Reset() {
		decodedText = null;
		// A fresh builder keeps text from an earlier scan out of the next one.
		textBuilder = new StringBuilder();
		base.Reset();
	}

	protected override void AppendChar(int index) {
		textBuilder.Append(Encoding.ASCII.GetString(new byte[] { buffer[index] }));
		base.AppendChar(index);
	}

	protected override void Finish() {
		decodedText = textBuilder.ToString();
		base.Finish();
	}
}
