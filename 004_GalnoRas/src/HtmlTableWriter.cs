using System.Net;
using System.Text;

internal sealed class HtmlTableWriter : ProcessorBase
{
	/// <summary>
	/// The closing tag is returned only when IsEmpty does not hold, and state is reset first; otherwise the
	/// result is an empty string.
	/// </summary>
	public override string GetName()
	{
		if (IsEmpty())
		{
			return string.Empty;
		}
		Reset();
		return "</table>";
	}

	protected override string Serialize(TableRow row, TextLayoutOptions options)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (IsEmpty())
		{
			stringBuilder.Append("<table border=\"1\">");
		}
		stringBuilder.Append("<tr>");
		for (int i = 0; i < row.GetCellCount(); i++)
		{
			TableCell cell = row[i];
			// A cell spanning several rows is written only by the row it starts in, so its span is
			// not repeated.
			if (cell.GetRow() == row.GetRowIndex())
			{
				stringBuilder.Append("<td");
				if (cell.GetRowSpan() > 1)
				{
					stringBuilder.AppendFormat(" rowspan=\"{0}\"", cell.GetRowSpan());
				}
				if (cell.GetColumnSpan() > 1)
				{
					stringBuilder.AppendFormat(" colspan=\"{0}\"", cell.GetColumnSpan());
				}
				// A cell with null or empty text is written self-closed.
				if (string.IsNullOrEmpty(cell.GetText()))
				{
					stringBuilder.Append("/>");
				}
				else
				{
					stringBuilder.AppendFormat(">{0}</td>", WebUtility.HtmlEncode(cell.GetText()));
				}
			}
		}
		stringBuilder.Append("</tr>");
		return stringBuilder.ToString();
	}
}
