/*
 * Reads a WHIP object's flag value after the base deserialization, in ASCII or binary form. ASCII
 * input is one of four named strings, each mapped to a single bit. Binary input carries the value
 * directly, followed by a fixed closing byte. Any other token kind or unmatched input throws.
 */
using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class ColorObject : DwfWhipObject
{
	private ushort flags;

	internal ushort GetFlags()
	{
		return this.flags;
	}

	private void SetFlags(ushort value)
	{
		this.flags = value;
	}

	/// <summary>
	/// Reads the object from given reader
	/// </summary>
	internal override void Deserialize(WhipReader reader, IWhipDataReader primitiveFactory)
	{
		base.Deserialize(reader, primitiveFactory);

		switch (reader.GetTokenKind())
		{
			case ObjectKind.Ascii:
				{
					string lineStyleString = primitiveFactory.ReadString(40, false);
					// The four accepted strings map to 1, 2, 4 and 8; any other string throws
					// before the flags are changed.
					if (string.Equals(lineStyleString, ResourceStrings2.GetString(-923368662)))
					{
						this.SetFlags(1);
					}
					else if (string.Equals(lineStyleString, ResourceStrings2.GetString(-923368198)))
					{
						this.SetFlags(2);
					}
					else if (string.Equals(lineStyleString, ResourceStrings2.GetString(-923368246)))
					{
						this.SetFlags(4);
					}
					else if (string.Equals(lineStyleString, ResourceStrings2.GetString(-923368440)))
					{
						this.SetFlags(8);
					}
					else
					{
						throw new Exception(ResourceStrings2.GetString(-923368562));
					}
					reader.WriteTo(primitiveFactory);
					break;
				}
			case ObjectKind.Binary:
				{
					// BitConverter reads the two bytes in the machine's byte order.
					this.SetFlags(BitConverter.ToUInt16(primitiveFactory.ReadBytes(2), 0));
					byte reserved = primitiveFactory.ReadBytes(1)[0];
					if (reserved != 125)
					{
						throw new Exception(ResourceStrings2.GetString(-923368597));
					}
					break;
				}
			default:
				{
					throw new Exception(ResourceStrings2.GetString(-923368618));
				}
		}

		// Reached only on success, because every failure path throws first.
		this.IsMaterialized = true;
	}
}
