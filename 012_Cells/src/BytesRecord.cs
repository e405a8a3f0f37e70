/*
 * Builds a record with type code 414 whose body holds a header written from a text run, then a
 * two-byte value taken from that run, then the run's text.
 */
using System;

internal sealed class BytesRecord : RecordBase3
{
	internal BytesRecord(TextRunSpec textRun, Workbook workbook)
	{
		this.workbook = workbook;
		this.textRun = textRun;
		this.typeCode = 414;
		this.BuildData();
	}

	private void BuildData()
	{
		// The body is 20 bytes plus two per character, so a 5-character text gets 30 bytes. The
		// header writer returns the offset at which the two-byte field and then the text are
		// written.
		var num = 20 + this.textRun.Text.Length * 2;
		this.bodyBytes = new byte[num];
		var writer = new HeaderWriter4(this.textRun);
		var num2 = writer.xex(this.bodyBytes);
		System.Array.Copy(System.BitConverter.GetBytes(this.textRun.acoa), 0, this.bodyBytes, num2, 2);
		num2 += 2;
		BinaryCodec.WriteString(this.bodyBytes, num2, this.textRun.Text);
	}

	[TrackedAttribute]
	private Workbook workbook;

	[TrackedAttribute]
	private TextRunSpec textRun;
}
