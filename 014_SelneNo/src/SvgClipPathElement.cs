/*
 * Describes an SVG clip path element: it keeps a fill rule and a GDI+ GraphicsPath with the clip
 * geometry, and fills the base element's attribute and content category lists with decoded names.
 * JSON serialization is opt-in, so only clipRule and the private SerializablePath property are
 * written. The path travels as SerializablePathData and is rebuilt into a new GraphicsPath on
 * read. Each instance starts with an empty path, which deserialization replaces and disposes.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SvgClipPathElement : SvgElement2
{
	[JsonProperty]
	private FillRule clipRule;

	/// <summary>
	/// Created empty per instance and owned by it; the SerializablePath setter is the only code
	/// here that replaces or disposes it.
	/// </summary>
	private GraphicsPath geometryPath = new GraphicsPath();

	/// <summary>
	/// Json.NET calls this parameterless constructor before assigning clipRule and
	/// SerializablePath, so the lists and the empty path exist on every instance, deserialized or
	/// not.
	/// </summary>
	[JsonConstructor]
	public SvgClipPathElement()
	{
		// Every instance builds its own lists, so changes to one element's lists do not reach
		// another.
		Animation = new List<string>
		{
			StringDecoder.DecodeString(313134819),
			StringDecoder.DecodeString(313134837),
			StringDecoder.DecodeString(313134720),
			StringDecoder.DecodeString(313134764),
			StringDecoder.DecodeString(313134775)
		};
		Descriptive = new List<string>
		{
			StringDecoder.DecodeString(313134669),
			StringDecoder.DecodeString(312507926),
			StringDecoder.DecodeString(313134656)
		};
		Shape = new List<string>
		{
			StringDecoder.DecodeString(312698024),
			StringDecoder.DecodeString(312997708),
			StringDecoder.DecodeString(312817032),
			StringDecoder.DecodeString(312812243),
			StringDecoder.DecodeString(312812262),
			StringDecoder.DecodeString(312812553),
			StringDecoder.DecodeString(312675148)
		};
		Structural = new List<string>
		{
			StringDecoder.DecodeString(312507647),
			StringDecoder.DecodeString(312641257),
			StringDecoder.DecodeString(312507625),
			StringDecoder.DecodeString(312987787),
			StringDecoder.DecodeString(312812847)
		};
		Gradient = new List<string>
		{
			StringDecoder.DecodeString(312812928),
			StringDecoder.DecodeString(312812888)
		};
		ConditionalProcessingAttributes = new List<string>
		{
			StringDecoder.DecodeString(313134676),
			StringDecoder.DecodeString(312817227),
			StringDecoder.DecodeString(313134719)
		};
		CoreAttributes = new List<string>
		{
			StringDecoder.DecodeString(312677335),
			StringDecoder.DecodeString(313134600),
			StringDecoder.DecodeString(313134619),
			StringDecoder.DecodeString(313134634)
		};
		GraphicalAttributes = new List<string>
		{
			StringDecoder.DecodeString(313134650),
			StringDecoder.DecodeString(313135562),
			StringDecoder.DecodeString(313135579),
			StringDecoder.DecodeString(313135592),
			StringDecoder.DecodeString(313135610),
			StringDecoder.DecodeString(313135496),
			StringDecoder.DecodeString(313135512),
			StringDecoder.DecodeString(313135526),
			StringDecoder.DecodeString(313135540),
			StringDecoder.DecodeString(313135429)
		};
		// The presentation list holds fifty-nine names; their order follows the code, and nothing
		// here sorts or deduplicates it.
		PresentationAttributes = new List<string>
		{
			StringDecoder.DecodeString(312674653),
			StringDecoder.DecodeString(312674622),
			StringDecoder.DecodeString(312701559),
			StringDecoder.DecodeString(312812689),
			StringDecoder.DecodeString(313135446),
			StringDecoder.DecodeString(312701450),
			StringDecoder.DecodeString(313132571),
			StringDecoder.DecodeString(313135462),
			StringDecoder.DecodeString(313135364),
			StringDecoder.DecodeString(313132577),
			StringDecoder.DecodeString(312702441),
			StringDecoder.DecodeString(312702458),
			StringDecoder.DecodeString(312702346),
			StringDecoder.DecodeString(312674884),
			StringDecoder.DecodeString(313135376),
			StringDecoder.DecodeString(312696391),
			StringDecoder.DecodeString(312812175),
			StringDecoder.DecodeString(312812201),
			StringDecoder.DecodeString(312948155),
			StringDecoder.DecodeString(312815045),
			StringDecoder.DecodeString(312815059),
			StringDecoder.DecodeString(312702286),
			StringDecoder.DecodeString(312699953),
			StringDecoder.DecodeString(312702300),
			StringDecoder.DecodeString(312702311),
			StringDecoder.DecodeString(312702322),
			StringDecoder.DecodeString(312702211),
			StringDecoder.DecodeString(312702254),
			StringDecoder.DecodeString(312814036),
			StringDecoder.DecodeString(313133520),
			StringDecoder.DecodeString(313135416),
			StringDecoder.DecodeString(313133553),
			StringDecoder.DecodeString(312702257),
			StringDecoder.DecodeString(312814731),
			StringDecoder.DecodeString(312813690),
			StringDecoder.DecodeString(312814507),
			StringDecoder.DecodeString(312814520),
			StringDecoder.DecodeString(312812280),
			StringDecoder.DecodeString(312676179),
			StringDecoder.DecodeString(312702896),
			StringDecoder.DecodeString(313135298),
			StringDecoder.DecodeString(313135343),
			StringDecoder.DecodeString(312812915),
			StringDecoder.DecodeString(312812800),
			StringDecoder.DecodeString(312947434),
			StringDecoder.DecodeString(312812217),
			StringDecoder.DecodeString(312812096),
			StringDecoder.DecodeString(312812136),
			StringDecoder.DecodeString(312812062),
			StringDecoder.DecodeString(313133443),
			StringDecoder.DecodeString(312812149),
			StringDecoder.DecodeString(312812186),
			StringDecoder.DecodeString(312813065),
			StringDecoder.DecodeString(312703387),
			StringDecoder.DecodeString(313135353),
			StringDecoder.DecodeString(312703338),
			StringDecoder.DecodeString(312703234),
			StringDecoder.DecodeString(312703206),
			StringDecoder.DecodeString(312676531)
		};
		AttributesXlink = new List<string>
		{
			StringDecoder.DecodeString(312968527),
			StringDecoder.DecodeString(313135234),
			StringDecoder.DecodeString(313135251),
			StringDecoder.DecodeString(313135295),
			StringDecoder.DecodeString(313135180),
			StringDecoder.DecodeString(313135197),
			StringDecoder.DecodeString(313135209)
		};
	}

	/// <summary>
	/// Returns the stored rule; the default enum value applies until JSON assigns clipRule, since
	/// nothing else in this class sets it.
	/// </summary>
	[SpecialName]
	public override FillRule GetClipRule()
	{
		return clipRule;
	}

	/// <summary>
	/// Returns the live path, not a copy, so editing it changes this element; a reference taken
	/// before SerializablePath is assigned points to a disposed path afterwards.
	/// </summary>
	[SpecialName]
	public override GraphicsPath GetGeometryPath()
	{
		return geometryPath;
	}

	[JsonProperty]
	private SerializablePathData SerializablePath
	{
		get
		{
			// Each read wraps the current path in a new SerializablePathData.
			return new SerializablePathData(geometryPath);
		}
		set
		{
			// The new path is assigned before the old one is disposed, so geometryPath never
			// refers to a disposed object; the null-conditional covers a previous path that is
			// null.
			GraphicsPath oldPath = geometryPath;
			geometryPath = value.ToGraphicsPath();
			oldPath?.Dispose();
		}
	}
}
