using System;

namespace Aspose.Cells.GridDesktop;

/// <summary>
/// Builds record type 219 with an 8-byte payload: the SelectedIndex bytes at offset 0 and the
/// Revision bytes at offset 4, in BitConverter byte order.
/// </summary>
internal sealed class SelectionRecord : RecordBase3
{
	internal SelectionRecord(ReportSettings settings)
	{
		RecordType = 219;
		Data = new byte[8];
		Array.Copy(BitConverter.GetBytes(settings.SelectedIndex), 0, Data, 0, 4);
		Array.Copy(BitConverter.GetBytes(settings.Revision), 0, Data, 4, 4);
	}
}
