using System;
using System.IO;
using System.Text;

internal sealed class ReportBuilder
{
	private readonly StringBuilder content = new StringBuilder();

	public ReportBuilder()
	{
	}

	public void AppendSection(string boxName, string boxData)
	{
		content.AppendLine();
		content.AppendLine(StringTable.GetString(1523533862));
		content.AppendLine(string.Format(StringTable.GetString(1523533843), boxName));
		content.AppendLine(string.Format(StringTable.GetString(1523534069), boxData));
		content.AppendLine(StringTable.GetString(1522944722));
	}

	/// <summary>
	/// A match at position 0 is not counted. Every section starts after a line break, so real
	/// sections are never at 0.
	/// </summary>
	public bool ContainsSection(string boxName)
	{
		string val = string.Format(StringTable.GetString(1523533843), boxName);
		int n = content.ToString().IndexOf(val, StringComparison.Ordinal);
		return n > 0;
	}

	/// <summary>
	/// Reads the stream from its current position to the end, asking again while a Read returns
	/// fewer bytes than are left. Streams over 2 GB overflow the int cast.
	/// </summary>
	public string ReadBase64(Stream dataStream)
	{
		byte[] arrData = new byte[(int)(dataStream.Length - dataStream.Position)];
		int total = StreamHelpers2.ReadFully(dataStream, arrData, 0, arrData.Length);
		if (total < arrData.Length)
		{
			Array.Resize(ref arrData, total);
		}
		return Convert.ToBase64String(arrData);
	}

	public string GetContent()
	{
		return content.ToString();
	}
}
