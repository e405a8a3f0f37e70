/*
 * Exposes directory entries as typed getters and setters, each bound to a fixed tag number and
 * routed through the inherited ClipRegion accessors. It can also serialize the directory with
 * defaults filled in. ToBytes calls ySiFe, which copies the primary and exif tags into new lists,
 * appends a default for each of seven tags the directory lacks, and passes those lists with the
 * gps tags to the base d method. AsDirectory turns any ClipRegion into this type.
 */
using System.Collections.Generic;

[Codec(MarkerKind.Ma)]
internal sealed class TiffDirectory : ClipRegion
{
	[Constructor]
	public TiffDirectory()
	{
	}

	public TiffDirectory(Glyph[] primaryTags)
		: base(primaryTags)
	{
	}

	public TiffDirectory(Glyph[] primaryTags, Glyph[] exifTags, Glyph[] gpsTags)
		: base(primaryTags, exifTags, gpsTags)
	{
	}

	public TiffDirectory(ClipRegion source)
		: base(source)
	{
	}

	public string GetArtist()
	{
		return mcr(315);
	}

	public void SetArtist(string value)
	{
		((ClipRegion)this).d(315, value, -1);
	}

	public ushort[] GetBitsPerSample()
	{
		return mcs(258);
	}

	public void SetBitsPerSample(ushort[] value)
	{
		((ClipRegion)this).d(258, value, -1);
	}

	/// <summary>
	/// The ushort getters pass 0 as the second argument to d, except resolution unit, which passes
	/// 2, and YCbCr positioning, which passes 1.
	/// </summary>
	public ushort GetCompression()
	{
		return ((ClipRegion)this).d(259, (ushort)0);
	}

	public void SetCompression(ushort value)
	{
		((jS)(object)this).d(259, value, -1);
	}

	public string GetCopyright()
	{
		return mcr(33432);
	}

	public void SetCopyright(string value)
	{
		((ClipRegion)this).d(33432, value, -1);
	}

	public string GetImageDescription()
	{
		return mcr(270);
	}

	public void SetImageDescription(string value)
	{
		((ClipRegion)this).d(270, value, -1);
	}

	public uint GetImageLength()
	{
		return oee(257);
	}

	public void SetImageLength(uint value)
	{
		((ClipRegion)this).d(257, value, -1);
	}

	public uint GetImageWidth()
	{
		return oee(256);
	}

	public void SetImageWidth(uint value)
	{
		((ClipRegion)this).d(256, value, -1);
	}

	public string GetModel()
	{
		return mcr(272);
	}

	public void SetModel(string value)
	{
		((ClipRegion)this).d(272, value, -1);
	}

	public ushort GetPhotometricInterpretation()
	{
		return ((ClipRegion)this).d(262, (ushort)0);
	}

	public void SetPhotometricInterpretation(ushort value)
	{
		((jS)(object)this).d(262, value, -1);
	}

	public ushort GetPlanarConfiguration()
	{
		return ((ClipRegion)this).d(284, (ushort)0);
	}

	public void SetPlanarConfiguration(ushort value)
	{
		((jS)(object)this).d(284, value, -1);
	}

	public Rational[] GetPrimaryChromaticities()
	{
		return mcp(319);
	}

	public void SetPrimaryChromaticities(Rational[] value)
	{
		((ClipRegion)this).d(319, value, -1);
	}

	public Rational[] GetReferenceBlackWhite()
	{
		return mcp(532);
	}

	public void SetReferenceBlackWhite(Rational[] value)
	{
		((ClipRegion)this).d(532, value, -1);
	}

	/// <summary>
	/// 2 is also the unit value that AddDefaultTags writes when tag 296 is absent.
	/// </summary>
	public ExifResolutionUnit GetResolutionUnit()
	{
		return (ExifResolutionUnit)((ClipRegion)this).d(296, (ushort)2);
	}

	public void SetResolutionUnit(ExifResolutionUnit value)
	{
		((jS)(object)this).d(296, (ushort)(value), -1);
	}

	public ushort GetSamplesPerPixel()
	{
		return ((ClipRegion)this).d(277, (ushort)0);
	}

	public void SetSamplesPerPixel(ushort value)
	{
		((jS)(object)this).d(277, value, -1);
	}

	public string GetSoftware()
	{
		return mcr(305);
	}

	public void SetSoftware(string value)
	{
		((ClipRegion)this).d(305, value, -1);
	}

	public ushort[] GetTransferFunction()
	{
		return mcs(301);
	}

	public void SetTransferFunction(ushort[] value)
	{
		((ClipRegion)this).d(301, value, -1);
	}

	public Rational GetXResolution()
	{
		return mcq(282);
	}

	public void SetXResolution(Rational value)
	{
		((ClipRegion)this).d(282, value, -1);
	}

	public Rational[] GetYCbCrCoefficients()
	{
		return mcp(529);
	}

	public void SetYCbCrCoefficients(Rational[] value)
	{
		((ClipRegion)this).d(529, value, -1);
	}

	/// <summary>
	/// 1 is also the value that AddDefaultTags writes when tag 531 is absent.
	/// </summary>
	public US GetYCbCrPositioning()
	{
		return (US)((ClipRegion)this).d(531, (ushort)1);
	}

	public void SetYCbCrPositioning(US value)
	{
		((jS)(object)this).d(531, (ushort)(value), -1);
	}

	public ushort[] GetYCbCrSubSampling()
	{
		return mcs(530);
	}

	public void SetYCbCrSubSampling(ushort[] value)
	{
		((ClipRegion)this).d(530, value, -1);
	}

	public Rational GetYResolution()
	{
		return mcq(283);
	}

	public void SetYResolution(Rational value)
	{
		((ClipRegion)this).d(283, value, -1);
	}

	public byte[] ToBytes()
	{
		return this.ySiFe();
	}

	/// <summary>
	/// Null gives null, and a source that already is a TiffDirectory is returned as the same
	/// instance, so changes through the result reach the source. Any other ClipRegion is rebuilt
	/// from its primary, exif and gps arrays and then given source.ocm().
	/// </summary>
	internal static TiffDirectory AsDirectory(ClipRegion source)
	{
		if (source == null)
		{
			return null;
		}
		TiffDirectory result;
		if (!((object)source is TiffDirectory directory))
		{
			result = new TiffDirectory(source.odf(), source.odl(), source.odq());
			((ClipRegion)result).d(source.ocm());
		}
		else
		{
			result = directory;
		}
		return result;
	}

	/// <summary>
	/// Defaults are appended to the new lists, not to the arrays they were built from; the gps tags
	/// pass through unchanged.
	/// </summary>
	internal override byte[] ySiFe()
	{
		List<Glyph> primaryTags = new List<Glyph>(this.odf());
		List<Glyph> exifTags = new List<Glyph>(this.odl());
		Glyph[] gpsTags = odq();
		AddDefaultTags(primaryTags, exifTags);
		return this.d((IList<Glyph>)primaryTags, (IList<Glyph>)exifTags, (IList<Glyph>)gpsTags);
	}

	/// <summary>
	/// Each default is added only when the d check for its tag returns false, so a tag the
	/// directory reports as present is left alone. Resolution and unit go to the primary list along
	/// with positioning; version, components configuration and colour space go to the exif list.
	/// </summary>
	private void AddDefaultTags(List<Glyph> primaryTags, List<Glyph> exifTags)
	{
		if (!((jS)(object)this).d(282))
		{
			bv xResolution = new bv(282);
			xResolution.ay_ = new Rational[1]
			{
				new Rational(96u)
			};
			primaryTags.Add(xResolution);
		}
		if (!((jS)(object)this).d(283))
		{
			bv yResolution = new bv(283);
			yResolution.ay_ = new Rational[1]
			{
				new Rational(96u)
			};
			primaryTags.Add(yResolution);
		}
		if (!((jS)(object)this).d(296))
		{
			ShortSamples resolutionUnit = new ShortSamples(296);
			resolutionUnit.Samples = new ushort[1] { 2 };
			primaryTags.Add(resolutionUnit);
		}
		if (!((jS)(object)this).d(531))
		{
			ShortSamples positioning = new ShortSamples(531);
			positioning.Samples = new ushort[1] { 1 };
			primaryTags.Add(positioning);
		}
		if (!((jS)(object)this).d(36864))
		{
			Yv exifVersion = new Yv(36864);
			// The version is stored as four ASCII digit bytes, not as a number.
			exifVersion.d = new byte[4] { (byte)'0', (byte)'2', (byte)'3', (byte)'0' };
			exifTags.Add(exifVersion);
		}
		if (!((jS)(object)this).d(37121))
		{
			Yv componentsConfiguration = new Yv(37121);
			componentsConfiguration.d = new byte[4] { 1, 2, 3, 0 };
			exifTags.Add(componentsConfiguration);
		}
		if (!((jS)(object)this).d(40961))
		{
			ShortSamples colorSpace = new ShortSamples(40961);
			colorSpace.Samples = new ushort[1] { 1 };
			exifTags.Add(colorSpace);
		}
	}
}
