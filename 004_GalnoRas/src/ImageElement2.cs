/*
 * Models an HTML img element. Its source is either an embedded drawing resource or an external
 * reference string, and it also holds alt text and optional pixel dimensions. FromAttributes
 * builds one from parsed attributes: a data: URI is loaded as a resource, and any other src is
 * kept as a reference. WriteAttributes goes the other way and rebuilds src, alt, width and height
 * from the fields. Cloning, parsing and equality leave those four attributes to the fields and
 * copy or compare only the rest. A width or height of 0 means unset.
 */
using System;

/// <summary>Represents an IMG element.</summary>
internal sealed partial class ImageElement2 : HtmlElementBase2, System.IEquatable<ImageElement2>, IFilter
{
	public const string TagName = "img";
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string alternativeText;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IDrawingPage image;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private UInt16 width;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private UInt16 height;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string externalReference;

	public ImageElement2(IDrawingPage image)
		: this()
	{
		this.image = image;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string __nf4deaff15f475253b420a0a0()
	{
		return TagName;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ElementCategory GetContentCategories()
	{
		// A usemap attribute adds the Interactive category on top of the three categories every
		// img has.
		if (!CollectionExtensions.IsNullOrEmpty<IPrintable>(this.attributes) && this.attributes.Contains("usemap"))
			return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Embedded | ElementCategory.Interactive;
		return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Embedded;
	}

	public void WriteAttributes(IResourceNameProvider exporter, ItemCollection3 logger)
	{
		// The resource takes priority over the external reference when choosing src.
		string source = default;
		if (this.image == null)
		{
			// With no resource, src is set to an empty string if the helper reports the external
			// reference as whitespace-only.
			if (TextDirectionHelper.IsWhiteSpaceOnly(this.externalReference))
			{
				source = string.Empty;
			}
			else
			{
				source = this.externalReference;
			}
		}
		else
		{
			if (exporter != null)
			{
				try
				{
					// The exporter turns the resource into a data URI. If it throws, the failure
					// is logged when a logger is given, and the resource's file name is used
					// instead, so writing continues.
					source = exporter.BuildDataUri(this.image);
				}
				catch (Exception ex)
				{
					if (logger != null)
					{
						logger.Add(new WrappedFailure(string.Format("Exception '{0}' was thrown while executing a provided '{1}.SaveOneResource()' method for the image resource '{2}' with MIME-type '{3}' in IMG element", new object[]
						{
							(object)(ex == null ? "NULL" : ex.GetType().Name),
							(object)exporter.GetType().Name,
							(object)this.image.FullFileName(),
							(object)this.image.__n106da75abacd19c75dd0f81d().MimeCode
						}), ex));
					}
					source = this.image.FullFileName();
				}
			}
			else
			{
				source = this.image.FullFileName();
			}
		}
		// src is always set, even to an empty string. alt is written only when not null, and width
		// and height only when nonzero.
		this.attributes.SetAttribute("src", source);
		if (this.alternativeText != null)
			this.attributes.SetAttribute("alt", this.alternativeText);
		if (this.width != (UInt16) 0)
			this.attributes.SetAttribute("width", this.width.ToString());
		if (this.height != (UInt16) 0)
			this.attributes.SetAttribute("height", this.height.ToString());
	}

	protected internal override CssNodeBase CloneNode()
	{
		// The resource reference is assigned, so the clone and the original share one resource
		// object.
		ImageElement2 imgElement = new ImageElement2();
		imgElement.alternativeText = this.alternativeText;
		imgElement.image = this.image;
		imgElement.externalReference = this.externalReference;
		imgElement.width = this.width;
		imgElement.height = this.height;
		// The four field-backed attributes are skipped because WriteAttributes regenerates them
		// from the copied fields.
		AttributeCollection2.CopyExcept(this.GetAttributes(), imgElement.GetAttributes(), new string[] { "src", "alt", "height", "width" });
		return imgElement;
	}

	public string GetAlternateText()
	{
		return this.alternativeText;
	}

	public void SetAlternateText(string value)
	{
		string text;
		if (!TextDirectionHelper.IsWhiteSpaceOnly(value) && string.IsNullOrEmpty(value))
			text = string.Empty;
		else if (value == null)
			text = null;
		else
			text = value.Trim();
		this.alternativeText = text;
	}

	public int GetWidth()
	{
		return this.width;
	}

	public void SetWidth(int value)
	{
		// Values from 1 to 65535 fit the UInt16 field. For example, 65536 throws, and 0 clears the
		// width so it is not written.
		if (value < 0)
			throw new ArgumentOutOfRangeException("value", (object) value, "Width cannot be negative");
		if (value > (int) ushort.MaxValue)
			throw new ArgumentOutOfRangeException("value", (object) value, "Width cannot exceed " + ((uint) ushort.MaxValue).ToString() + " pixels");
		if (value == 0)
		{
			this.width = (UInt16) 0;
			return;
		}
		this.width = (UInt16) value;
	}

	public int GetHeight()
	{
		return this.height;
	}

	public void SetHeight(int value)
	{
		// Same range rule as SetWidth. 0 clears the height.
		if (value < 0)
			throw new ArgumentOutOfRangeException("value", (object) value, "Height cannot be negative");
		if (value > (int) ushort.MaxValue)
			throw new ArgumentOutOfRangeException("value", (object) value, "Height cannot exceed " + ((uint) ushort.MaxValue).ToString() + " pixels");
		if (value == 0)
		{
			this.height = (UInt16) 0;
			return;
		}
		this.height = (UInt16) value;
	}

	public IDrawingPage GetResource()
	{
		return this.image;
	}

	public void SetResource(IDrawingPage value)
	{
		// A resource cannot be set to null here. ClearResource is the way to remove it.
		this.image = value == null ? throw new ArgumentNullException("value") : value;
	}

	public void ClearResource()
	{
		this.image = null;
	}

	public string GetSource()
	{
		return this.externalReference;
	}

	public void SetSource(string value)
	{
		this.externalReference = value;
	}

	internal static ImageElement2 FromAttributes(AttributeCollection2 collection)
	{
		ImageElement2 imgElement = new ImageElement2();
		// An empty or null collection gives an element with no source, alt or dimensions.
		if (CollectionExtensions.IsNullOrEmpty<IPrintable>(collection))
			return imgElement;
		string str = collection.GetValue("src");
		if (!TextDirectionHelper.IsWhiteSpaceOnly(str))
		{
			// The data: prefix is matched case-insensitively. The loaded resource gets a fresh
			// GUID string as its name.
			if (str.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
				imgElement.image = ImageLoader8.LoadFromDataUri(str, Guid.NewGuid().ToString(), false);
			else
				imgElement.externalReference = str;
		}
		string alternateText = collection.GetValue("alt");
		imgElement.alternativeText = alternateText;
		UInt16 result1;
		// When parsing fails, TryParse leaves 0, which the element treats as unset. For example,
		// "abc", "-5" or "70000" all end up with no height attribute on write.
		UInt16.TryParse(collection.GetValue("height"), out result1);
		imgElement.height = result1;
		UInt16 result2;
		UInt16.TryParse(collection.GetValue("width"), out result2);
		imgElement.width = result2;
		AttributeCollection2.CopyExcept(collection, imgElement.GetAttributes(), new string[] { "src", "alt", "height", "width" });
		return imgElement;
	}

	/// <summary>
	/// Alt text and dimensions are compared first. Then the resource, or the external reference
	/// when neither element has a resource. Last, all remaining attributes except the four
	/// field-backed ones.
	/// </summary>
	public bool Equals(ImageElement2 other)
	{
		if (other == null)
			return false;
		if ((object) other == (object) this)
			return true;
		if (!string.Equals(this.alternativeText, other.alternativeText) || this.width != other.width || this.height != other.height)
			return false;
		bool sameResource;
		// If both resources are missing, the external references are compared. If only one is
		// present, the elements differ.
		if (this.GetResource() != null || other.GetResource() != null)
		{
			// Two resources match when the values returned by __n106da75abacd19c75dd0f81d are
			// equal and their Options are equal.
			sameResource = this.GetResource() != null && other.GetResource() != null
				&& this.image.__n106da75abacd19c75dd0f81d().Equals(other.image.__n106da75abacd19c75dd0f81d())
				&& this.image.Options().Equals(other.image.Options());
		}
		else
		{
			sameResource = string.Equals(this.externalReference, other.externalReference);
		}
		if (!sameResource)
			return false;
		return AttributeCollection2.EqualExcept(this.attributes, other.attributes, new string[] { "src", "alt", "height", "width" });
	}

	public bool Accepts(StyleNode other)
	{
		// A node that is not an ImageElement2 becomes null here, and Equals then returns false.
		ImageElement2 imgElement = (object)other as ImageElement2;
		return Equals(imgElement);
	}
}
