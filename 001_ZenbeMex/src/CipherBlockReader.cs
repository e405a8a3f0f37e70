/*
 * Pulls one armored block out of a byte stream. Lines are skipped until a begin marker, the body
 * lines are joined, and the joined text is passed through xCb.e and then rib.a. The result must be
 * a yib.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;

internal sealed class CipherBlockReader
{
	internal CipherBlockReader(string label)
	{
		// Markers are plain concatenations, so the label "A" gives "-----BEGIN CIPHER TEXTA-----"
		// with no space inserted.
		this.beginText = "-----BEGIN CIPHER TEXT" + label + "-----";
		this.beginCertificate = "-----BEGIN CIPHER CERTIFICATE" + label + "-----";
		this.endText = "-----END CIPHER TEXT" + label + "-----";
		this.endCertificate = "-----END CIPHER CERTIFICATE" + label + "-----";
	}

	/// <summary>
	/// Reads bytes up to a CR or LF, skips empty lines, and returns null once the stream ends.
	/// </summary>
	private string ReadLine(Stream stream)
	{
		StringBuilder sb = new StringBuilder();
		int num;
		do
		{
			num = stream.ReadByte();
			while (num >= 0 && num != 10 && num != 13)
			{
				if (num != 13)
				{
					sb.Append((char)num);
				}
				num = stream.ReadByte();
			}
		}
		while (num >= 0 && sb.Length == 0);
		if (num < 0)
		{
			return null;
		}
		return sb.ToString();
	}

	internal yib ReadObject(Stream stream)
	{
		StringBuilder sb = new StringBuilder();
		string text;
		// Lines before a begin marker are discarded, and StartsWith lets a marker line carry
		// trailing text.
		while ((text = this.ReadLine(stream)) != null && !text.StartsWith(this.beginText) && !text.StartsWith(this.beginCertificate))
		{
		}
		text = this.ReadLine(stream);
		while (text != null && !text.StartsWith(this.endText) && !text.StartsWith(this.endCertificate))
		{
			// Body lines are joined with no separator, so line breaks never reach the decoder.
			sb.Append(text);
			text = this.ReadLine(stream);
		}
		// An empty body, or a stream that ends before any body line, yields null rather than an
		// exception.
		if (sb.Length == 0)
		{
			return null;
		}
		rib rb = rib.a(xCb.e(sb.ToString()));
		if (!(rb is yib))
		{
			throw new IOException("Exchanged data is not a cipher file.");
		}
		return (yib)rb;
	}

	private readonly string beginText;

	private readonly string beginCertificate;

	private readonly string endText;

	private readonly string endCertificate;
}
