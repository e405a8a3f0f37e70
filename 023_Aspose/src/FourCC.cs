/*
 * Packs four-character codes into 32-bit integers and unpacks them, with the first character in
 * the highest byte. The class also holds 47 known code strings, resolved from ResourceCache when
 * the type initializes, and a private membership check over them. Characters are converted with
 * ASCII encoding, so only plain ASCII characters round-trip.
 */
using System;
using System.Text;

internal sealed class FourCC
{
	/// <summary>
	/// Each code string is resolved from ResourceCache at type initialization rather than written
	/// inline.
	/// </summary>
	public static readonly string Code01 = ResourceCache.Lookup(596676690);

	public static readonly string Code02 = ResourceCache.Lookup(596696616);

	public static readonly string Code03 = ResourceCache.Lookup(596696700);

	public static readonly string Code04 = ResourceCache.Lookup(596696675);

	public static readonly string Code05 = ResourceCache.Lookup(596696662);

	public static readonly string Code06 = ResourceCache.Lookup(596696607);

	public static readonly string Code07 = ResourceCache.Lookup(596696669);

	public static readonly string Code08 = ResourceCache.Lookup(596697447);

	public static readonly string Code09 = ResourceCache.Lookup(596696640);

	public static readonly string Code10 = ResourceCache.Lookup(596676924);

	public static readonly string Code11 = ResourceCache.Lookup(596689338);

	public static readonly string Code12 = ResourceCache.Lookup(596689169);

	public static readonly string Code13 = ResourceCache.Lookup(596689156);

	public static readonly string Code14 = ResourceCache.Lookup(596696585);

	public static readonly string Code15 = ResourceCache.Lookup(596676934);

	public static readonly string Code16 = ResourceCache.Lookup(596725255);

	public static readonly string Code17 = ResourceCache.Lookup(596725258);

	public static readonly string Code18 = ResourceCache.Lookup(596725361);

	public static readonly string Code19 = ResourceCache.Lookup(596725348);

	public static readonly string Code20 = ResourceCache.Lookup(596725355);

	public static readonly string Code21 = ResourceCache.Lookup(596725342);

	public static readonly string Code22 = ResourceCache.Lookup(596698588);

	public static readonly string Code23 = ResourceCache.Lookup(596725317);

	public static readonly string Code24 = ResourceCache.Lookup(596725320);

	public static readonly string Code25 = ResourceCache.Lookup(596734399);

	public static readonly string Code26 = ResourceCache.Lookup(596696578);

	public static readonly string Code27 = ResourceCache.Lookup(596734370);

	public static readonly string Code28 = ResourceCache.Lookup(596689294);

	public static readonly string Code29 = ResourceCache.Lookup(596734377);

	public static readonly string Code30 = ResourceCache.Lookup(596734364);

	public static readonly string Code31 = ResourceCache.Lookup(596734339);

	public static readonly string Code32 = ResourceCache.Lookup(596734454);

	public static readonly string Code33 = ResourceCache.Lookup(596734461);

	public static readonly string Code34 = ResourceCache.Lookup(596734432);

	public static readonly string Code35 = ResourceCache.Lookup(596734423);

	public static readonly string Code36 = ResourceCache.Lookup(596734426);

	public static readonly string Code37 = ResourceCache.Lookup(596734401);

	public static readonly string Code38 = ResourceCache.Lookup(596734260);

	public static readonly string Code39 = ResourceCache.Lookup(596734267);

	public static readonly string Code40 = ResourceCache.Lookup(596734254);

	public static readonly string Code41 = ResourceCache.Lookup(596734229);

	public static readonly string Code42 = ResourceCache.Lookup(596734232);

	public static readonly string Code43 = ResourceCache.Lookup(596734223);

	public static readonly string Code44 = ResourceCache.Lookup(596734322);

	public static readonly string Code45 = ResourceCache.Lookup(596734329);

	public static readonly string Code46 = ResourceCache.Lookup(596734316);

	public static readonly string Code47 = ResourceCache.Lookup(596734291);

	/// <summary>
	/// Static initializers run in textual order, so this array must stay below the Code fields.
	/// Placed above them, it would be filled with nulls.
	/// </summary>
	private static readonly string[] KnownCodes = new string[]
	{
		FourCC.Code01,
		FourCC.Code02,
		FourCC.Code03,
		FourCC.Code04,
		FourCC.Code05,
		FourCC.Code06,
		FourCC.Code07,
		FourCC.Code08,
		FourCC.Code09,
		FourCC.Code10,
		FourCC.Code11,
		FourCC.Code12,
		FourCC.Code13,
		FourCC.Code14,
		FourCC.Code15,
		FourCC.Code16,
		FourCC.Code17,
		FourCC.Code18,
		FourCC.Code19,
		FourCC.Code20,
		FourCC.Code21,
		FourCC.Code22,
		FourCC.Code23,
		FourCC.Code24,
		FourCC.Code25,
		FourCC.Code26,
		FourCC.Code27,
		FourCC.Code28,
		FourCC.Code29,
		FourCC.Code30,
		FourCC.Code31,
		FourCC.Code32,
		FourCC.Code33,
		FourCC.Code34,
		FourCC.Code35,
		FourCC.Code36,
		FourCC.Code37,
		FourCC.Code38,
		FourCC.Code39,
		FourCC.Code40,
		FourCC.Code41,
		FourCC.Code42,
		FourCC.Code43,
		FourCC.Code44,
		FourCC.Code45,
		FourCC.Code46,
		FourCC.Code47
	};

	/// <summary>
	/// The first character lands in the top byte, so "ABCD" encodes as 0x41424344. Any length other
	/// than 4 throws ArgumentException. Characters outside ASCII become '?' (0x3F) through
	/// Encoding.ASCII.
	/// </summary>
	public static uint EncodeFourCC(string code)
	{
		if (code.Length != 4)
		{
			throw new ArgumentException(ResourceCache.Lookup(596734278), ResourceCache.Lookup(596734136));
		}
		byte[] bytes = Encoding.ASCII.GetBytes(code);
		return (uint)((uint)bytes[0] << 24 | (uint)((uint)bytes[1] << 16) | (uint)((uint)bytes[2] << 8) | (uint)bytes[3]);
	}

	/// <summary>
	/// Reverses EncodeFourCC: 0x41424344 decodes as "ABCD". Bytes above 0x7F are not ASCII and
	/// decode as '?', so such values do not round-trip.
	/// </summary>
	public static string DecodeFourCC(uint code)
	{
		byte[] array = new byte[4];
		array[0] = (byte)(255u & code >> 24);
		array[1] = (byte)(255u & code >> 16);
		array[2] = (byte)(255u & code >> 8);
		array[3] = (byte)(255u & code);
		string text = Encoding.ASCII.GetString(array);
		FourCC.IsKnownCode(text);
		return text;
	}

	/// <summary>
	/// Scans linearly using ordinal, case-sensitive string equality and stops at the first match.
	/// </summary>
	private static bool IsKnownCode(string code)
	{
		bool found = false;
		string[] array = FourCC.KnownCodes;
		checked
		{
			for (int i = 0; i < array.Length; i++)
			{
				string known = array[i];
				if (code == known)
				{
					found = true;
					break;
				}
			}
			return found;
		}
	}
}
