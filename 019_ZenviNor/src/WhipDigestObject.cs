/*
 * Reads a digest record after the base payload. The token kind must be Binary, and a single byte
 * equal to 125 must follow the digest; otherwise it throws. Only then is the object marked
 * materialized.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class WhipDigestObject : DwfWhipObject
{
	private string digest;

	internal string Digest()
	{
		return digest;
	}

	private void SetDigest(string value)
	{
		digest = value;
	}

	internal override void ReadPayload(WhipReader version, IWhipDataReader reader)
	{
		base.ReadPayload(version, reader);

		if (version.GetTokenKind() != ObjectKind.Binary)
		{
			throw new Exception(ResourceStrings2.GetString(-923368315));
		}

		// BitConverter turns the 32 bytes into hyphen-separated hex pairs such as "0A-FF-…", 95
		// characters long.
		SetDigest(BitConverter.ToString(reader.ReadBytes(32)));

		if (reader.ReadBytes(1)[0] != 125)
		{
			throw new Exception(ResourceStrings2.GetString(-923368597));
		}

		IsMaterialized = true;
	}
}
