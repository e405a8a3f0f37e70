/*
 * Static helpers that read, create, copy and stamp two kinds of image metadata on an image source.
 * These are a MarkupDocument, reached through IRenderSettingsHolder, and a ClipRegion, reached
 * through INodeAccessor. Each accessor first casts the source to the needed interface and returns
 * null or false when the cast fails, rather than throwing. The region also carries an orientation
 * value, which the orientation helpers read, reset or turn into a rotate/flip value. Date parsing
 * tries a fixed list of exact formats before falling back to general invariant-culture parsing.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

[MarkerAttribute2]
internal static class ObjectHelper
{
	/// <summary>
	/// Exact formats tried first by TryParseDate. Two entries repeat earlier ones; since any match
	/// succeeds, the repeats do not change the result.
	/// </summary>
	private static readonly string[] dateFormats = new string[]
	{
		StringTable.Get(2013410563),
		StringTable.Get(2013410806),
		StringTable.Get(2013410808),
		StringTable.Get(2013410771),
		StringTable.Get(2013451485),
		StringTable.Get(2013322713),
		StringTable.Get(2013322722),
		StringTable.Get(2013410761),
		StringTable.Get(2013410728),
		StringTable.Get(2013294913),
		StringTable.Get(2013410713),
		StringTable.Get(2013410431),
		StringTable.Get(2013410384),
		StringTable.Get(2013322713),
		StringTable.Get(2013322722)
	};

	/// <summary>
	/// Refreshes the owner only when the image is marked modified. IsModified is read again
	/// afterwards, so the result reflects the state left behind by RefreshOwner.
	/// </summary>
	[MarkerAttribute2]
	public static bool PrepareState(RasterImageBase image)
	{
		if (image.IsModified)
		{
			image.RefreshOwner();
		}
		return image.IsModified;
	}

	/// <summary>
	/// With null input, creates a document with a fresh GUID identifier, a true flag and an empty
	/// tag. It then makes sure the named date part exists and stamps it with the current UTC time.
	/// A non-null document is changed in place and returned.
	/// </summary>
	[MarkerAttribute2]
	public static MarkupDocument EnsureDocument(MarkupDocument document)
	{
		System.Guid id;
		FlagValue flag;
		ElementTag tag;
		if (document == null)
		{
			id = System.Guid.NewGuid();
			DocumentIdentifier identifier = new DocumentIdentifier(id.ToString());
			flag = new FlagValue(true);
			tag = new ElementTag();
			document = new MarkupDocument(identifier, flag, tag);
		}
		NameValueTag part = document.FindPart(StringTable.Get(2013408996));
		if (part == null)
		{
			part = new DateTag();
			document.AddPart(part);
		}
		part.SetValue(StringTable.Get(2013410355), new DateParameter(System.DateTime.UtcNow));
		return document;
	}

	/// <summary>
	/// Returns the given region, or a new one when it is null, after setting its timestamp to the
	/// current UTC time.
	/// </summary>
	[MarkerAttribute2]
	public static ClipRegion EnsureTimestamp(ClipRegion region)
	{
		ClipRegion result = region ?? new ClipRegion();
		result.SetTimestamp(new System.Nullable<System.DateTime>(System.DateTime.UtcNow));
		return result;
	}

	/// <summary>
	/// Tries up to three parses, and because of the short-circuiting, each later one runs only if
	/// the earlier ones fail. The exact formats come first, then general parsing with RoundtripKind
	/// so zone markers keep their kind, then plain general parsing. On failure the out value is
	/// DateTime.MinValue. With toUniversal, a value of Unspecified kind is treated as local time by
	/// ToUniversalTime.
	/// </summary>
	[MarkerAttribute2]
	public static bool TryParseDate(string text, out System.DateTime value, bool toUniversal)
	{
		value = System.DateTime.MinValue;
		bool parsed = System.DateTime.TryParseExact(text, dateFormats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out value) || System.DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.RoundtripKind, out value) || System.DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out value);
		if (parsed & toUniversal)
		{
			value = value.ToUniversalTime();
		}
		return parsed;
	}

	/// <summary>
	/// Attaches the value to a new encode context for the format. A document is attached only if
	/// the format supports documents, and a region only if it supports nodes. Returns true if
	/// either was attached, and false for a null source or value.
	/// </summary>
	[MarkerAttribute2]
	public static bool TryAttachValue(IImageSource source, IPackage value, ImageFormat2 format)
	{
		if (source == null || value == null)
		{
			return false;
		}
		bool attached = false;
		EncodeContext context = new EncodeContext(new System.Nullable<ImageFormat2>(format), source);
		MarkupDocument document = value as MarkupDocument;
		if (document != null && EncodeContext.SupportsDocument(format))
		{
			context.SetTransparency(document);
			attached = true;
		}
		ClipRegion region = value as ClipRegion;
		if (region != null && EncodeContext.SupportsNode(format))
		{
			context.Node = region;
			attached = true;
		}
		return attached;
	}

	/// <summary>
	/// True only when the value's runtime type has a supported-format list that contains this
	/// format. A null source or value gives false.
	/// </summary>
	[MarkerAttribute2]
	public static bool HasMapping(IImageSource source, IPackage value, ImageFormat2 format)
	{
		ImageFormat2[] formats;
		return source != null && value != null && EncodeContext.SupportedFormats.TryGetValue(value.GetType(), out formats) && System.Array.IndexOf<ImageFormat2>(formats, format) >= 0;
	}

	[MarkerAttribute2]
	public static ClipRegion ReadTimestamp(IImageSource source)
	{
		return (source as INodeAccessor)?.Node;
	}

	/// <summary>
	/// A null value clears the node, and a ClipRegion replaces it; any other value type is
	/// rejected. Returns false whenever the source has no node accessor.
	/// </summary>
	[MarkerAttribute2]
	public static bool TrySetTimestamp(IImageSource source, IPackage value)
	{
		INodeAccessor accessor = source as INodeAccessor;
		if (accessor != null)
		{
			ClipRegion region = value as ClipRegion;
			if (region != null || value == null)
			{
				accessor.Node = region;
				return true;
			}
		}
		return false;
	}

	[MarkerAttribute2]
	public static MarkupDocument ReadDocument(IImageSource source)
	{
		return (source as IRenderSettingsHolder)?.GetTransparency();
	}

	/// <summary>
	/// Same rules as TrySetTimestamp, applied to the document: null clears it, a MarkupDocument
	/// sets it, and anything else returns false.
	/// </summary>
	[MarkerAttribute2]
	public static bool TrySetDocument(IImageSource source, IPackage value)
	{
		IRenderSettingsHolder holder = source as IRenderSettingsHolder;
		if (holder != null)
		{
			MarkupDocument document = value as MarkupDocument;
			if (document != null || value == null)
			{
				holder.SetTransparency(document);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Copies each kind of metadata only when both source and target expose the matching interface,
	/// assigning whatever the source returns. If either argument is null, that kind is skipped.
	/// </summary>
	public static void CopyValues(IImageSource source, IImageSource target)
	{
		IRenderSettingsHolder sourceHolder = source as IRenderSettingsHolder;
		IRenderSettingsHolder targetHolder;
		if (sourceHolder != null)
		{
			targetHolder = target as IRenderSettingsHolder;
			if (targetHolder != null)
			{
				targetHolder.SetTransparency(sourceHolder.GetTransparency());
			}
		}
		INodeAccessor sourceAccessor = source as INodeAccessor;
		if (sourceAccessor != null)
		{
			INodeAccessor targetAccessor = target as INodeAccessor;
			if (targetAccessor != null)
			{
				targetAccessor.Node = sourceAccessor.Node;
			}
		}
	}

	/// <summary>
	/// The out value falls back to TopLeft, and the method returns false whenever no orientation is
	/// found, including when the accessor or its Node is null.
	/// </summary>
	[MarkerAttribute2]
	public static bool TryGetOrientation(INodeAccessor accessor, out NodeValue orientation)
	{
		System.Nullable<NodeValue> found;
		if (accessor == null)
		{
			found = default(System.Nullable<NodeValue>);
		}
		else
		{
			found = accessor.Node?.Orientation;
		}
		orientation = found.GetValueOrDefault(NodeValue.TopLeft);
		return found.HasValue;
	}

	[MarkerAttribute2]
	public static NodeValue GetOrientation(RasterImage2 image)
	{
		NodeValue orientation;
		// The explicit cast throws if the image type does not implement INodeAccessor. A null
		// image casts to null and yields TopLeft.
		ObjectHelper.TryGetOrientation((INodeAccessor)image, out orientation);
		return orientation;
	}

	[MarkerAttribute2]
	public static void ClearOrientationOf(RasterImage2 image)
	{
		ObjectHelper.ClearOrientation((INodeAccessor)image);
	}

	[MarkerAttribute2]
	public static void ClearOrientation(INodeAccessor accessor)
	{
		// Resets to TopLeft; when there is no node, nothing happens and no node is created.
		ObjectHelper.SetOrientation(accessor, NodeValue.TopLeft);
	}

	[MarkerAttribute2]
	public static void SetOrientation(INodeAccessor accessor, NodeValue orientation)
	{
		// When the accessor or its Node is null, the call is silently ignored.
		ClipRegion region = accessor != null ? accessor.Node : null;
		if (region != null)
		{
			region.Orientation = orientation;
		}
	}

	/// <summary>
	/// Maps each of the eight orientations to a rotate/flip value, for example RightTop to
	/// Rotate90FlipNone. Any other enum value throws ArgumentOutOfRangeException.
	/// </summary>
	[MarkerAttribute2]
	public static MaskImage ToRotateFlip(NodeValue orientation)
	{
		switch (orientation)
		{
		case NodeValue.TopLeft:
			return MaskImage.RotateNoneFlipNone;
		case NodeValue.TopRight:
			return MaskImage.RotateNoneFlipX;
		case NodeValue.BottomRight:
			return MaskImage.RotateNoneFlipXY;
		case NodeValue.BottomLeft:
			return MaskImage.RotateNoneFlipY;
		case NodeValue.LeftTop:
			return MaskImage.Rotate90FlipX;
		case NodeValue.RightTop:
			return MaskImage.Rotate90FlipNone;
		case NodeValue.RightBottom:
			return MaskImage.Rotate90FlipY;
		case NodeValue.LeftBottom:
			return MaskImage.Rotate90FlipXY;
		default:
			throw new System.ArgumentOutOfRangeException(StringTable.Get(2013410348), StringTable.Get(2013410323));
		}
	}
}
