/*
 * Builds a nine-byte header from a HeaderSource2 and sets Revision to 1100. Bytes 4–7 hold the
 * identifier, byte 8 gathers flag bits, and bytes 0–3 stay zero.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Web;
using System.Data.SqlClient;
using System.Security;
using System.Windows.Forms;
using ST = System.Threading;

internal sealed class HeaderBuilder : RecordBase3
{
	internal HeaderBuilder(HeaderSource2 source)
	{
		Revision = 1100;
		HeaderBytes = new byte[9];
		Array.Copy(BitConverter.GetBytes(source.Identifier), 0, HeaderBytes, 4, 4);
		if (source.EntryKind == Kind.Primary)
		{
			HeaderBytes[8] |= 1;
		}
		else if (source.EntryKind == Kind.Secondary)
		{
			HeaderBytes[8] |= 2;
		}
		// For example, a Primary entry with a Full checksum that is shared gives byte 8 = 1 | 8 |
		// 32 = 41.
		if (source.GetChecksumKind() == ChecksumKind.Full)
		{
			HeaderBytes[8] |= 8;
		}
		else if (source.GetChecksumKind() == ChecksumKind.Partial)
		{
			HeaderBytes[8] |= 4;
		}
		if (source.IsHidden)
		{
			HeaderBytes[8] |= 16;
		}
		if (source.IsShared)
		{
			HeaderBytes[8] |= 32;
		}
	}
}
