/*
 * Base for writers that turn font data and shaped glyphs into named parts. ResolveBytes runs the
 * data through glyphShaper.edlj twice: once without options, cached per array in byteCache and
 * byteSources, and once with the options, cached in resultCache. The result is named from
 * namePrefix and a counter. FormatGlyphs turns shaped clusters into text holding glyph codes,
 * advances and offsets as percentages of font.clba(), and RegisterGlyphs records one-to-one
 * codepoint mappings in the CharacterMapper from csjf. Warnings go through the required
 * IWarningHandler.
 */
using System;
using System.Collections.Generic;
internal abstract partial class ShapeWriterBase
{
	private icx sharedBuffer;
	private int lastIndex;
	private int nameCounter;
	private readonly string namePrefix;
	private readonly rwm fontOptions;
	private readonly NameGenerator textOptions;
	private readonly IWarningHandler warningHandler;
	private readonly okt glyphShaper;
	internal abstract bool IsComplex();
	private readonly ijp<StreamPart> resultCache = new ijp<StreamPart>();
	private readonly IndexedList<byte[]> byteCache = new IndexedList<byte[]>();
	private readonly IndexedList<byte[]> byteSources = new IndexedList<byte[]>();
	private readonly AttributeList<CharacterMapper> runCache = new AttributeList<CharacterMapper>();
	private readonly Dictionary<string, string> primaryMap = new Dictionary<string, string>();
	private readonly Dictionary<string, string> secondaryMap = new Dictionary<string, string>();
	private kxh layoutSettings = new kxh();
	protected ShapeWriterBase(string namePrefix, int options, IWarningHandler warningHandler, bool useShortNames)
	{
		// A handler is required because Warn and the glyph shaper both report through it.
		if (warningHandler == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1247205879));
		}
		this.namePrefix = namePrefix;
		this.warningHandler = warningHandler;
		glyphShaper = new okt(options, warningHandler, gpu.Font);
		fontOptions = rwm.duzz(useShortNames);
		textOptions = NameGenerator.dlsp(useShortNames);
	}
	internal virtual string ResolveText(Font2 font)
	{
		return bdsz(font);
	}
	/// <summary>
	/// The same array and options return the cached StreamPart, so edlj and naming run once per
	/// pair and the name counter does not advance again.
	/// </summary>
	internal virtual StreamPart ResolveBytes(byte[] data, CryptoOptions options)
	{
		byte[] array = GetCachedBytes(data);
		StreamPart val = resultCache.bzwj(array, options);
		if (val == null)
		{
			byte[] bytes = glyphShaper.edlj(array, options);
			val = new StreamPart(BuildName(bytes), BytesHelper.abon(bytes), bytes);
			resultCache.bzwl(array, options, val);
		}
		return val;
	}
	internal virtual void WriteParts()
	{
	}
	/// <summary>
	/// Every glyph is looked up through the mapper, but only clusters of exactly one codepoint and
	/// one glyph are cached as a codepoint-to-glyph entry.
	/// </summary>
	internal void RegisterGlyphs(Font2 font, ZenbeMex.Shaping.Cluster[] clusters)
	{
		CharacterMapper mapper = csjf(font);
		foreach (ZenbeMex.Shaping.Cluster cluster in clusters)
		{
			foreach (ZenbeMex.Shaping.Glyph glyph in cluster.Glyphs)
			{
				int glyphId = mapper.GetGlyph(glyph.GlyphIndex);
				if (cluster.Codepoints.Length == 1 && cluster.Glyphs.Length == 1)
				{
					mapper.CacheGlyph(cluster.Codepoints[0], glyphId);
				}
			}
		}
	}
	internal string FormatGlyphs(Font2 font, ZenbeMex.Shaping.Cluster[] clusters, float size, bool rightToLeft)
	{
		CharacterMapper mapper = csjf(font);
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		foreach (ZenbeMex.Shaping.Cluster cluster in clusters)
		{
			stringBuilder.Append(FormatCluster(cluster));
			foreach (ZenbeMex.Shaping.Glyph glyph in cluster.Glyphs)
			{
				int code = mapper.GetWidthCache()[glyph.GlyphIndex];
				// A negative combined advance is clamped to 0, so an advance of 500 with an
				// additional advance of -600 gives 0.
				short advance = Math.Max((short)(glyph.Advance + glyph.AdditionalAdvance), (short)0);
				stringBuilder.AppendFormat(StringTable.cgza(1247205841), code, ToPercent(advance, font), FormatOffset(glyph, font, rightToLeft));
			}
		}
		if (stringBuilder.Length > 0)
		{
			// When anything was written, the last character of the output is removed.
			stringBuilder.Length -= 1;
		}
		return stringBuilder.ToString();
	}
	/// <summary>
	/// Counts the codepoints, adding one more for each one that TextEscaper.bncn accepts. A count
	/// of 1 with one glyph needs no cluster prefix and returns an empty string.
	/// </summary>
	private static string FormatCluster(ZenbeMex.Shaping.Cluster cluster)
	{
		int num = 0;
		foreach (int codepoint in cluster.Codepoints)
		{
			num++;
			if (TextEscaper.bncn(codepoint))
			{
				num++;
			}
		}
		if (num == 1 && cluster.Glyphs.Length == 1)
		{
			return string.Empty;
		}
		return string.Format(StringTable.cgza(1247205831), num, cluster.Glyphs.Length);
	}
	/// <summary>
	/// Returns an empty string when both offsets are zero. In right-to-left text the horizontal
	/// offset is negated.
	/// </summary>
	private static string FormatOffset(ZenbeMex.Shaping.Glyph glyph, Font2 font, bool rightToLeft)
	{
		if (glyph.AdvanceOffset == 0 && glyph.AscenderOffset == 0)
		{
			return string.Empty;
		}
		return string.Format(StringTable.cgza(1247205815), ToPercent(rightToLeft ? (-glyph.AdvanceOffset) : glyph.AdvanceOffset, font), ToPercent(glyph.AscenderOffset, font));
	}
	/// <summary>
	/// Scales a font-unit value to a percentage: 500 with clba() 1000 gives 50, which
	/// DateFormatter2.dwnz then formats.
	/// </summary>
	private static string ToPercent(int value, Font2 font)
	{
		return DateFormatter2.dwnz((float)value * 100f / font.clba());
	}
	internal void Warn(LogLevel2 level, string message)
	{
		warningHandler.bkak(level, gpu.Font, message);
	}
	/// <summary>
	/// The key is the array's GetHashCode. byteSources keeps the source array so that a different
	/// array landing on the same slot is detected by ReferenceEquals and replaces the entry.
	/// </summary>
	private byte[] GetCachedBytes(byte[] data)
	{
		int hashCode = data.GetHashCode();
		byte[] array = byteCache[hashCode];
		if (array == null || !object.ReferenceEquals(byteSources[hashCode], data))
		{
			array = glyphShaper.edlj(data);
			byteCache[hashCode] = array;
			byteSources[hashCode] = data;
		}
		return array;
	}
	protected virtual string BuildName(byte[] data)
	{
		CompressionMethod method = BytesHelper.abom(data);
		string text = string.Format(StringTable.cgza(1247205792), NextId(), dyn.awab(method));
		return NormalizeName(text);
	}
	protected string NormalizeName(string name)
	{
		return TextNormalizer.dnii(namePrefix, name);
	}
	/// <summary>
	/// Increments before returning, so the first name uses 1.
	/// </summary>
	private int NextId()
	{
		ShapeWriterBase writer = this;
		int result = nameCounter + 1;
		writer.nameCounter = result;
		return result;
	}
	internal kxh GetLayoutSettings()
	{
		return layoutSettings;
	}
	internal void SetLayoutSettings(kxh value)
	{
		layoutSettings = value;
	}
	internal AttributeList<CharacterMapper> GetRunCache()
	{
		return runCache;
	}
	internal okt GetGlyphShaper()
	{
		return glyphShaper;
	}
	internal rwm GetFontOptions()
	{
		return fontOptions;
	}
	internal NameGenerator GetTextOptions()
	{
		return textOptions;
	}
	protected ijp<StreamPart> GetResultCache()
	{
		return resultCache;
	}
	/// <summary>
	/// Created on the first call and reused afterwards.
	/// </summary>
	internal icx GetSharedBuffer()
	{
		if (sharedBuffer == null)
		{
			sharedBuffer = new icx();
		}
		return sharedBuffer;
	}
}
