/*
 * Holds a tag's payload bytes, tag type and tag value behind plain accessors.
 */
using System;

internal sealed class ByteTagNode : StyledElement
	{
		private byte[] payload;
		private PixelPoint tagType;
		private byte tagValue;
		internal byte[] GetPayload()
		{
			return payload;
		}
		internal void SetPayload(byte[] value)
		{
			payload = value;
		}
		internal PixelPoint GetTagType()
		{
			return tagType;
		}
		internal void SetTagType(PixelPoint value)
		{
			tagType = value;
		}
		internal byte GetTagValue()
		{
			return tagValue;
		}
		internal void SetTagValue(byte value)
		{
			tagValue = value;
		}
		/// <summary>
		/// Kind byte 20 (0x14), which BinaryWriterBase2.WriteNode writes as the node's single byte.
		/// </summary>
		internal override byte GetKind()
		{
			return Convert.ToByte('\u0014');
		}
	}
