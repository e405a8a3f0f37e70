/*
 * Pulls one delimited record from a byte stream. Lines are skipped until a begin marker appears,
 * and the lines after it are joined until an end marker. The joined text goes through bhh.zlj and
 * Asn1Object.ageq, and the result must be an ElementSet. Each marker has an alternate form, and
 * the constructor builds all four by placing the label between pooled strings.
 */
using System.IO;
using System.Text;

internal sealed class RecordReader2
{
	private readonly
		string
		beginMarker
	;

	private readonly
		string
		altBeginMarker
	;

	private readonly
		string
		endMarker
	;

	private readonly
		string
		altEndMarker
	;

	internal
		RecordReader2(string
			label)
	{
		this.beginMarker = StringPool.Lookup(-188455893) + label + StringPool.Lookup(-188312943);
		this.altBeginMarker = StringPool.Lookup(-188455024) + label + StringPool.Lookup(-188312943);
		this.endMarker = StringPool.Lookup(-188455931) + label + StringPool.Lookup(-188312943);
		this.altEndMarker = StringPool.Lookup(-188455319) + label + StringPool.Lookup(-188312943);
	}

	private
		string
		ReadLine(Stream
			stream)
	{
		int num;
		StringBuilder stringBuilder = new StringBuilder();
		do
		{
			// Each byte becomes one char and CR (13) or LF (10) ends the line. The outer loop
			// repeats while nothing has been gathered, so blank lines and the LF of a CR LF pair
			// are skipped.
			while ((num = stream.ReadByte()) != 13 && num != 10 && num >= 0)
			{
				stringBuilder.Append((char)num);
			}
		}
		while (num >= 0 && stringBuilder.Length == 0);
		if (num < 0)
		{
			return null;
		}

		return stringBuilder.ToString();
	}

	internal
		ElementSet
		ReadRecord(Stream
			stream)
	{
		StringBuilder stringBuilder = new StringBuilder();
		string text;
		while ((text = this.ReadLine(stream)) != null && !StreamUtil.CreateList(text, this.beginMarker) && !StreamUtil.CreateList(text, this.altBeginMarker))
		{
		}

		while ((text = this.ReadLine(stream)) != null && !StreamUtil.CreateList(text, this.endMarker) && !StreamUtil.CreateList(text, this.altEndMarker))
		{
			stringBuilder.Append(text);
		}

		// If no body text was gathered, the method returns null instead of throwing.
		if (stringBuilder.Length != 0)
		{
			Asn1Object asn1Object = Asn1Object.ageq(bhh.zlj(stringBuilder.ToString()));
			if (!(asn1Object is ElementSet))
			{
				throw new IOException(StringPool.Lookup(-188455356));
			}

			return (ElementSet)asn1Object;
		}

		return null;
	}
}
