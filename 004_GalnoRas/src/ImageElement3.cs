using System;
using GalnoRas.Editor.HtmlCss.Resources.Images;

internal sealed partial class ImageElement3 : HtmlElementBase, System.IEquatable<ImageElement3>, IFilterMatcher
{
	public const string TagName = "img";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string altText;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource imageResource;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ushort width;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ushort height;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string sourceUrl;

	public ImageElement3(IImageResource value)
		: this()
	{
		imageResource = value;
	}

	public override string ElementName => TagName;

	public override ContentCategories ContentCategories
	{
		get
		{
			// A usemap attribute makes the image interactive as well; with no attributes at all it
			// is never treated as interactive.
			return !SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(htmlAttributes) && htmlAttributes.Contains("usemap")
				? ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Embedded | ContentCategories.Interactive
				: ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Embedded;
		}
	}

	protected internal override void WriteAttributes(IStringAttributes options)
	{
		string src;
		ImageType imageType;

		// An embedded resource takes priority over sourceUrl, so a stored URL is ignored until
		// ClearImageResource is called.
		if (imageResource != null)
		{
			// internal image that is not referred by URL but embedded
			if (options.GetIsUnderlined())
			{
				// include image content into src attribute and set mime-type
				string mime = (imageType = imageResource.Type).MimeCode;
				// The whole resource content goes inline, so the attribute grows with the image
				// size.
				src = string.Format("data:{0};base64,{1}", mime, imageResource.TextContent);
			}
			else
			{
				// generating URL for the image resource
				src = PathHelper2.Combine(options.GetBackground(), imageResource.FilenameWithExtension);
			}
		}
		else if (TextDirectionAlt.IsNullEmptyOrWhiteSpace(sourceUrl))
		{
			// empty url
			src = string.Empty;
		}
		else
		{
			// return URL to exteral url resource
			src = sourceUrl;
		}

		htmlAttributes.Add("src", src);
		// An empty alt is still written; only a null alt leaves the attribute out.
		if (altText != null)
		{
			htmlAttributes.Add("alt", altText);
		}
		// Zero means the size is unset and is not written, so an explicit width="0" cannot be
		// produced.
		if (width != ushort.MinValue)
		{
			htmlAttributes.Add("width", width.ToString());
		}
		if (height != ushort.MinValue)
		{
			htmlAttributes.Add("height", height.ToString());
		}
	}

	public override DocumentNode Clone()
	{
		// create clone
		ImageElement3 clone = new ImageElement3();
		// copy properties
		clone.altText = this.altText;
		// The clone refers to the same resource object as this element.
		clone.imageResource = this.imageResource;
		clone.sourceUrl = this.sourceUrl;
		clone.width = this.width;
		clone.height = this.height;
		// copy attributes
		NamedItemCollection2.CopyExcept(this.GetContext(), clone.GetContext(), new string[] { "src", "alt", "height", "width" });
		// return cloned object
		return clone;
	}

	public string GetAltText()
	{
		return this.altText;
	}

	public void SetAltText(string value)
	{
		this.altText = !TextDirectionAlt.IsNullEmptyOrWhiteSpace(value) && string.IsNullOrEmpty(value) ? string.Empty : value?.Trim();
	}

	public int GetWidth()
	{
		return width;
	}

	/// <summary>
	/// Accepts 0 to 65535; for example 70000 or -1 throws. Zero clears the width so it is no longer
	/// written.
	/// </summary>
	public void SetWidth(int value)
	{
		if (value < ushort.MinValue)
		{
			throw new System.ArgumentOutOfRangeException("value", value, "Width cannot be negative");
		}

		if (value > System.UInt16.MaxValue)
		{
			throw new System.ArgumentOutOfRangeException("value", value, "Width cannot exceed " + ushort.MaxValue + " pixels");
		}

		if (value == 0)
		{
			this.width = 0;
		}
		else
		{
			this.width = (ushort)value;
		}
	}

	public int GetHeight()
	{
		return height;
	}

	/// <summary>
	/// Same range and meaning of zero as SetWidth.
	/// </summary>
	public void SetHeight(int value)
	{
		if (value < ushort.MinValue)
		{
			throw new System.ArgumentOutOfRangeException("value", value, "Height cannot be negative");
		}

		if (value > System.UInt16.MaxValue)
		{
			throw new System.ArgumentOutOfRangeException("value", value, "Height cannot exceed " + ushort.MaxValue + " pixels");
		}

		if (value == 0)
		{
			this.height = 0;
		}
		else
		{
			this.height = (ushort)value;
		}
	}

	public IImageResource GetImageResource()
	{
		return this.imageResource;
	}

	/// <summary>
	/// Null is rejected; ClearImageResource is the way to drop the resource.
	/// </summary>
	public void SetImageResource(IImageResource value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException("value");
		}

		this.imageResource = value;
	}

	public void ClearImageResource()
	{
		this.imageResource = null;
	}

	public string GetSourceUrl()
	{
		return this.sourceUrl;
	}

	public void SetSourceUrl(string value)
	{
		this.sourceUrl = value;
	}

	internal static ImageElement3 ParseElement(NamedItemCollection2 element)
	{
		// create object instance
		ImageElement3 result = new ImageElement3();

		// Null or empty input yields an element with no source, no alt text and zero sizes.
		if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(element))
		{
			// nothing to parse
			return result;
		}

		// get image url
		string src = element.GetAttribute("src");

		// is this an inline image?
		if (!TextDirectionAlt.IsNullEmptyOrWhiteSpace(src))
		{
			// Data URIs become an embedded resource named by a new GUID, so each parse gives a
			// distinct name; any other source is kept as a URL.
			if (src.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
			{
				result.imageResource = ImageResourceLoader.LoadFromDataUri(src, Guid.NewGuid().ToString(), false);
			}
			else
			{
				result.sourceUrl = src;
			}
		}

		// the image can have alternative text
		string text = element.GetAttribute("alt");
		result.altText = text;

		// try to parse height attribute
		ushort.TryParse(element.GetAttribute("height"), out System.UInt16 height);
		// A missing, negative, fractional or percentage value such as "50%" fails to parse and
		// leaves 0, meaning unset.
		result.height = height;

		// try to parse width attribute
		ushort.TryParse(element.GetAttribute("width"), out System.UInt16 width);
		result.width = width;

		// clone all attributes but not these we parsed separately
		NamedItemCollection2.CopyExcept(element, result.GetContext(), new string[] { "src", "alt", "height", "width" });

		// return object
		return result;
	}

	/// <summary>
	/// Determines whether two objects are equal in value.
	/// </summary>
	/// <param name="other">
	/// Object to compare to current object.
	/// </param>
	/// <returns>
	/// Boolean result of comparison.
	/// </returns>
	public bool Equals(ImageElement3 other)
	{
		// check if it is null
		if (other == null)
		{
			return false;
		}

		// check if it is the same object
		if (object.ReferenceEquals(other, this))
		{
			return true;
		}

		// then compare major properties
		return string.Equals(this.altText, other.altText) && this.width == other.width && this.height == other.height
			   && ((this.GetImageResource() == null && other.GetImageResource() == null && string.Equals(this.sourceUrl, other.sourceUrl)) || (this.GetImageResource() != null && other.GetImageResource() != null && this.imageResource.Type.Equals(other.imageResource.Type) && this.imageResource.LinearDimensions.Equals(other.imageResource.LinearDimensions)))
			   && NamedItemCollection2.AreEqualExcept(this.htmlAttributes, other.htmlAttributes, new string[] { "src", "alt", "height", "width" });
	}

	/// <summary>
	/// Compares this object with another node.
	/// </summary>
	public bool Equals(DocumentNode2 other)
	{
		// Any node that is not an ImageElement3 becomes null here and compares unequal.
		return Equals((object)other as ImageElement3);
	}
}
