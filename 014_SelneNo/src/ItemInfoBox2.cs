/*
 * Parses an infe record after the base FlaggedRecord constructor has read its header byte and flag
 * bits from the same reader. The header byte picks the layout. Below 2, the fields are a 16-bit
 * id, a 16-bit protection index and three null-terminated strings. From 2 upward, they are an id,
 * a protection index, a 32-bit item type, a name and at most one more string chosen by the type.
 * ToDisplayString joins the id, type, name and content type into one line.
 */
using System;
using ns138.jx.ns172.ns174;
using ns139.jx.ns173.ns175.ns176;
using ns16.jx.ns182;
using ns16.jx.ns185;
using ns16.jx.ns234;
using ns160.jx.ns256;
using ns205.jx.dsf;

namespace ns186.jx.ns45.ns13.ns166.ns167.ns168.ns169.ns170.ns171.ns172.ns173.ns174.ns175.ns176.ns177.ns178.ns179.ns180.ns181.ns182.ns183.ns184.ns185.ns186.ns187.ns188.ns189.ns190.ns191.ns192.ns193.ns194.ns195.ns196.ns197.ns198.ns199.ns200.ns201.ns202.ns203.ns204.ns37.ns38.ns39.ns40.ns41.ns42.ns43.ns44.ns45.ns46.ns47.ns48.ns49.ns50.ns51.ns52.ns53.ns54.ns55.ns56.ns57.ns58.ns59.ns60.ns61.ns62.ns63.ns64.ns65.ns66.ns67.ns68.ns69.ns70.ns71.ns72.ns73.ns74.ns75.ns76.ns77.ns78.ns79.ns80.ns81.ns82.ns83.ns24.ns25.ns26.ns27.ns28.ns29.ns30.ns31.ns32.ns33.ns34.ns35.ns36.ns0;

internal sealed class ItemInfoBox2 : FlaggedRecord
{
	public uint ItemId;

	public ushort ProtectionIndex;

	public uint ItemType;

	public string ItemName;

	public string ContentType;

	public string ItemUriType;

	public string ContentEncoding;

	public bool IsHidden;

	internal ItemInfoBox2(BitStreamReader reader)
		: base(reader, BoxType.infe)
	{
		IsHidden = flagBits[23];
		if (headerByte < 2)
		{
			ItemId = (uint)reader.ReadBits(16);
			ProtectionIndex = (ushort)reader.ReadBits(16);
			ItemName = reader.ReadNullTerminatedString();
			ContentType = reader.ReadNullTerminatedString();
			ContentEncoding = reader.ReadNullTerminatedString();
			// Header byte 1 reads one more 32-bit value and then throws NotSupportedException, so
			// on this path only header byte 0 produces an object.
			if (headerByte == 1)
			{
				reader.ReadBits(32);
				throw new NotSupportedException();
			}
			return;
		}
		// The id is 16 bits wide only for header byte 2; values of 3 and above read 32 bits.
		ItemId = (uint)reader.ReadBits((headerByte == 2) ? 16 : 32);
		ProtectionIndex = (ushort)reader.ReadBits(16);
		ItemType = (uint)reader.ReadBits(32);
		ItemName = reader.ReadNullTerminatedString();
		// Two specific type codes each read one more string, into ContentType or ItemUriType; any
		// other type leaves both null.
		if (ItemType == 1835625829)
		{
			ContentType = reader.ReadNullTerminatedString();
		}
		else if (ItemType == 1970432288)
		{
			ItemUriType = reader.ReadNullTerminatedString();
		}
	}

	public string ToDisplayString()
	{
		return $"{BoxType}{StringDecoder.DecodeString(312672193)}{ItemId}{StringDecoder.DecodeString(312671583)}{Box.FourCcToString(ItemType)}{StringDecoder.DecodeString(312672213)}{ItemName}{ContentType}";
	}
}
