/*
 * Reads a group from a WHIP data stream: after the base step it skips whitespace, reads a header
 * string, then a matrix body, then passes the stream to the WHIP reader's WriteTo and marks the
 * object materialized.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class DwfWhipGroup : DwfWhipObject
{
	private DwfString header;

	private MatrixReader2 body;

	public DwfWhipGroup()
	{
		SetHeader(new DwfString());
		SetBody(new MatrixReader2());
	}

	public DwfString GetHeader()
	{
		return header;
	}

	private void SetHeader(DwfString value)
	{
		header = value;
	}

	public MatrixReader2 GetBody()
	{
		return body;
	}

	private void SetBody(MatrixReader2 value)
	{
		body = value;
	}

	internal override void Write(WhipReader whipReader, IWhipDataReader dataReader)
	{
		base.Write(whipReader, dataReader);
		dataReader.SkipWhitespace();
		GetHeader().Read(dataReader);
		GetBody().ReadMatrix(dataReader);
		whipReader.WriteTo(dataReader);
		IsMaterialized = true;
	}
}
