/*
 * Reads an ftyp box from a bit stream: two 32-bit values, then a list of 32-bit brand codes whose
 * count comes from the box size. DescribeBrands renders all of them through Box.FourCcToString,
 * and HasBrand looks up a code among them.
 */
using System.Collections.Generic;
using ns138.jx.ns172.ns174;
using ns139.jx.ns173.ns175.ns176;
using ns16.jx.ns182;
using ns16.jx.ns185;
using ns16.jx.ns234;
using ns205.jx.dsf;

namespace ns186.jx.ns45.ns13.ns166.ns167.ns168.ns169.ns170.ns171.ns172.ns173.ns174.ns175.ns176.ns177.ns178.ns179.ns180.ns181.ns182.ns183.ns184.ns185.ns186.ns187.ns188.ns189.ns190.ns191.ns192.ns193.ns194.ns195.ns196.ns197.ns198.ns199.ns200.ns201.ns202.ns203.ns204.ns37.ns38.ns39.ns40.ns41.ns42.ns43.ns44.ns45.ns46.ns47.ns48.ns49.ns50.ns51.ns52.ns53.ns54.ns55.ns56.ns57.ns58.ns59.ns60.ns61.ns62.ns63.ns64.ns65.ns66.ns67.ns68.ns69.ns70.ns71.ns72.ns73.ns74.ns75.ns76.ns77.ns78.ns79.ns80.ns81.ns82.ns83.ns24.ns25.ns26.ns27.ns28.ns29.ns30.ns31.ns32.ns33.ns34.ns35.ns36.ns0;

internal sealed class FileTypeBox : Box
{
	public uint MajorBrand;

	public uint MinorVersion;

	public uint[] CompatibleBrands;

	public FileTypeBox(BitStreamReader reader, ulong size)
		: base(BoxType.ftyp, size)
	{
		MajorBrand = (uint)reader.ReadBits(32);
		MinorVersion = (uint)reader.ReadBits(32);
		List<uint> brands = new List<uint>();
		// Counts the 32-bit words of the whole box starting at word 4, so the first four words are
		// treated as already used. A size of 32 gives 32 / 4 - 4 = 4 brands, a size of 20 gives
		// one, and any size under 20 gives none.
		ulong index = 4uL;
		while (index < size / 4)
		{
			brands.Add((uint)reader.ReadBits(32));
			index++;
		}
		CompatibleBrands = brands.ToArray();
	}

	public string DescribeBrands()
	{
		string text = string.Empty;
		uint[] array = CompatibleBrands;
		foreach (uint brand in array)
		{
			// Every brand, the last one included, is followed by a colon.
			text = text + Box.FourCcToString(brand) + ":";
		}
		return $"{BoxType}{StringDecoder.DecodeString(312671544)}{Box.FourCcToString(MajorBrand)}{StringDecoder.DecodeString(312671435)}{Box.FourCcToString(MinorVersion)}{StringDecoder.DecodeString(312671451)}{text}";
	}

	public bool HasBrand(uint brand)
	{
		// The major brand and the minor version are matched too, before the compatible list is
		// searched.
		if (MajorBrand == brand)
		{
			return true;
		}
		if (MinorVersion == brand)
		{
			return true;
		}
		for (int i = 0; i < CompatibleBrands.Length; i++)
		{
			if (CompatibleBrands[i] == brand)
			{
				return true;
			}
		}
		return false;
	}
}
