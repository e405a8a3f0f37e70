/*
 * Turns entries of a chunked property table into label and value pairs. OSiFd asks the base for
 * entries 1, 4 and 2, and each static helper reads one fixed index of an entry's ushort array and
 * turns it into text or a number. An entry that is not found adds nothing, so the result can be
 * empty.
 */
using System;
using System.Collections.Generic;

internal sealed class FontPropertyReader : OS
{
	public FontPropertyReader(Chunk[] chunks)
		: base(chunks)
	{
	}

	public static string GetFlashMode(ShortEntry entry)
	{
		string result = string.Empty;
		ushort value = entry.d[4];
		ushort mode = value;
		// A value of 256 or more is divided by 256, which keeps its high byte: 0x0300 becomes 3.
		// Values below 256 are used as they are.
		if (mode >= 256)
		{
			mode /= 256;
		}
		result = mode switch
		{
			0 => ResourceCache.Lookup(596717082), 
			1 => ResourceCache.Lookup(596717056), 
			2 => ResourceCache.Lookup(596717175), 
			3 => ResourceCache.Lookup(596717180), 
			4 => ResourceCache.Lookup(596717140), 
			5 => ResourceCache.Lookup(596717124), 
			6 => ResourceCache.Lookup(596824505), 
			16 => ResourceCache.Lookup(596824476), 
			_ => string.Empty, 
		};
		return result;
	}

	public static string GetIsoSpeed(ShortEntry entry)
	{
		string result = string.Empty;
		// Only codes 16 to 20 have their own label; every other value gets the fallback label.
		switch (entry.d[16])
		{
		case 16:
			result = ResourceCache.Lookup(596824457);
			break;
		case 17:
			result = ResourceCache.Lookup(596733711);
			break;
		case 18:
			result = ResourceCache.Lookup(596824574);
			break;
		case 19:
			result = ResourceCache.Lookup(596824548);
			break;
		case 20:
			result = ResourceCache.Lookup(596824554);
			break;
		default:
			result = ResourceCache.Lookup(596695222);
			break;
		}
		return result;
	}

	public static string GetMeteringMode(ShortEntry entry)
	{
		string result = string.Empty;
		ushort value = entry.d[17];
		ushort mode = value;
		if (mode >= 256)
		{
			mode /= 256;
		}
		result = mode switch
		{
			0 => ResourceCache.Lookup(596731659), 
			1 => ResourceCache.Lookup(596824528), 
			2 => ResourceCache.Lookup(596824519), 
			3 => ResourceCache.Lookup(596824521), 
			4 => ResourceCache.Lookup(596824358), 
			5 => ResourceCache.Lookup(596824360), 
			_ => string.Empty, 
		};
		return result;
	}

	public static double GetAperture(ShortEntry entry)
	{
		// Computes exp(v/32 · ln2 · 0.5), which is 2^(v/64), rounded to one decimal; for example,
		// 128 gives 4.0.
		return Math.Round(Math.Exp((double)(int)entry.d[26] / 32.0 * Math.Log(2.0) * 0.5), 1);
	}

	public static double GetScaledValue(ShortEntry entry)
	{
		ushort value = entry.d[35];
		ushort scaled = value;
		if (scaled >= 256)
		{
			scaled /= 256;
		}
		// After the high-byte step the value is divided by ten: 0x2800 becomes 40, then 4.0.
		return (double)scaled / 10.0;
	}

	public static double GetFirstRatio(ShortEntry entry)
	{
		return (double)(int)entry.d[19] / 100.0;
	}

	public static double GetSecondRatio(ShortEntry entry)
	{
		return (double)(int)entry.d[20] / 100.0;
	}

	public static string GetExposureTime(ShortEntry entry)
	{
		// Computes 2^(-v/32); for example, 96 gives 0.125.
		double time = Math.Exp((0.0 - (double)(int)entry.d[22]) / 32.0 * Math.Log(2.0));
		if (!(time > 1.0))
		{
			// A time of at most one is formatted from its rounded reciprocal, so 0.125 passes 8 to
			// the format. Larger times use their default text.
			return string.Format(ResourceCache.Lookup(596824330), Math.Round(1.0 / time));
		}
		return time.ToString();
	}

	public static double GetFocalLength(ShortEntry entry)
	{
		// Counts in units of 1/32, so 640 gives 20.
		return (double)(int)entry.d[1] / 32.0;
	}

	public override mS[] OSiFd()
	{
		List<mS> list = new List<mS>();
		ShortEntry entry;
		// The pairs appear in the order these checks run: entry 1, then entry 4, then entry 2.
		if (this.d(1, out entry))
		{
			list.Add(new mS(ResourceCache.Lookup(596824446), GetIsoSpeed(entry)));
			list.Add(new mS(ResourceCache.Lookup(596824431), GetMeteringMode(entry)));
			list.Add(new mS(ResourceCache.Lookup(596824411), GetAperture(entry).ToString()));
			list.Add(new mS(ResourceCache.Lookup(596824246), GetScaledValue(entry).ToString()));
			list.Add(new mS(ResourceCache.Lookup(596824225), GetFlashMode(entry)));
		}
		if (this.d(4, out entry))
		{
			list.Add(new mS(ResourceCache.Lookup(596824222), GetFirstRatio(entry).ToString()));
			list.Add(new mS(ResourceCache.Lookup(596824309), GetSecondRatio(entry).ToString()));
			list.Add(new mS(ResourceCache.Lookup(596824296), GetExposureTime(entry)));
		}
		if (this.d(2, out entry))
		{
			list.Add(new mS(ResourceCache.Lookup(596824260), GetFocalLength(entry).ToString()));
		}
		return list.ToArray();
	}
}
