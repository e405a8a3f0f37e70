/*
 * Extension methods that store and read a resolution as a decimal string under one fixed key of an
 * XMP package. The wrapper overloads find that package by another fixed key. On write, they create
 * and add a CustomXmpPackage when it is missing.
 */
using SelneNo.Xmp;
using SelneNo.Xmp.Types;

[SingleUse]
internal static class ResolutionHelper
{
	[SingleUse]
	public static void SetResolution(this XmpPackage xmp, int resolution)
	{
		xmp[StringTable.GetString(1522532564)] = (XmpValue)resolution.ToString();
	}

	[SingleUse]
	public static void SetResolution(this XmpPacketWrapper xmp, int resolution)
	{
		XmpPackage xmpPackage = xmp.GetPackage(StringTable.GetString(1522532355));
		if (xmpPackage == null)
		{
			CustomXmpPackage newPackage = new CustomXmpPackage();
			xmpPackage = newPackage;
			xmp.AddPackage(newPackage);
		}
		xmpPackage[StringTable.GetString(1522532564)] = (XmpValue)resolution.ToString();
	}

	[SingleUse]
	public static int? GetResolution(this XmpPackage package)
	{
		XmpValue? value;
		if (package == null)
		{
			value = null;
		}
		else
		{
			value = package[StringTable.GetString(1522532564)];
		}
		int result;
		// A missing package, a missing value, or text that int.TryParse rejects all give null. A
		// stored "300" returns 300.
		if (int.TryParse(value.HasValue ? (string)value.Value : null, out result))
		{
			return result;
		}
		return null;
	}

	[SingleUse]
	public static int? GetResolution(this XmpPacketWrapper xmp)
	{
		XmpPackage package = xmp == null ? null : xmp.GetPackage(StringTable.GetString(1522532355));
		return GetResolution(package);
	}
}
