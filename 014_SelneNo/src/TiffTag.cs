/*
 * Records one TIFF tag for JSON serialization: its code as a number and as ASCII text, where its
 * data sits, and optionally the raw bytes.
 */
using System;
using System.Text;
using Newtonsoft.Json;


[JsonObject(MemberSerialization.OptOut)]
internal class TiffTag
{
	[JsonProperty]
	private uint tag;

	private string tagString;
	private uint dataOffset;
	private uint dataLength;
	private byte[] rawData;

	internal TiffTag(byte[] buffer, uint offset, uint length)
	{
		// Uses the first four bytes in machine byte order; a buffer shorter than four bytes makes
		// BitConverter throw.
		tag = BitConverter.ToUInt32(buffer, 0);
		// Decodes the whole buffer, not only the four bytes read above.
		TagString = Encoding.ASCII.GetString(buffer);
		DataOffset = offset;
		DataLength = length;
	}

	[JsonProperty]
	internal string TagString
	{
		get
		{
			return tagString;
		}
		private set
		{
			this.tagString = value;
		}
	}

	[JsonProperty]
	internal uint DataOffset
	{
		get
		{
			return dataOffset;
		}
		private set
		{
			this.dataOffset = value;
		}
	}

	[JsonProperty]
	internal uint DataLength
	{
		get
		{
			return dataLength;
		}
		private set
		{
			this.dataLength = value;
		}
	}

	[JsonProperty]
	internal byte[] RawData
	{
		get
		{
			return rawData;
		}
		set
		{
			rawData = value;
		}
	}
}
