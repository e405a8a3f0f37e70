/*
 * Produces one HTML or SVG page per page index. A subclass draws the page into memory through
 * RenderPage, then LoadXmlFromStream parses that output and strips its declaration, comments,
 * doctype and empty style nodes. When the output is responsive or for printing, the root's
 * attributes are replaced with a single attribute built from the page width and height. For
 * printing that SVG is the whole page; otherwise the SVG and, when responsive, a style sheet are
 * saved as resources, and their URLs and a title are filled into a string-table HTML template.
 * WritePageStream writes the result as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.Svg;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Renders document pages as SVG images embedded into HTML.
/// </summary>
internal abstract class SvgHtmlRenderer : HtmlResourceViewBase
{
	/// <summary>
	/// Creates a <see cref="SvgHtmlRenderer"/> object.
	/// </summary>
	/// <param name="document">The document.</param>
	/// <param name="options">The view options.</param>
	protected SvgHtmlRenderer(IViewerDocument document, HtmlViewOptions options)
		: base(document, options)
	{
	}

	/// <summary>
	/// Subclasses write the page's SVG output into the given stream, which BuildSvg then parses.
	/// </summary>
	protected abstract void RenderPage(int pageIndex, Stream destination);

	protected internal override void WritePageStream(int pageIndex, Stream destination)
	{
		StreamTextWriter.WriteUtf8(this.BuildPageHtml(pageIndex), destination);
	}

	string BuildPageHtml(int pageIndex)
	{
		string html;
		if (this.htmlOptions.ForPrinting)
		{
			html = this.BuildSvg(pageIndex);
		}
		else
		{
			// The title comes from a string-table format string filled in with the page index.
			string title = String.Format(StringTable.Lookup(678689610), pageIndex);
			string styleLink = string.Empty;

			if (this.htmlOptions.RenderResponsive)
			{
				// A style sheet is saved and linked only for responsive output; otherwise the
				// style placeholder is replaced with an empty string.
				Resource styleResource = this.SaveStyleResource(pageIndex);
				string styleUrl = this.GetResourceUrl(pageIndex, styleResource);
				styleLink = GetStyleLink(styleUrl);
			}

			string svg = this.BuildSvg(pageIndex);
			Resource svgResource = this.SaveSvgResource(pageIndex, svg);
			string svgUrl = this.GetResourceUrl(pageIndex, svgResource);

			// The placeholders in the template are replaced one after another with the SVG URL,
			// the style link and the title.
			html = StringTable.Lookup(678676903)
				.Replace(StringTable.Lookup(678676617), svgUrl)
				.Replace(StringTable.Lookup(678689265), styleLink)
				.Replace(StringTable.Lookup(678689255), title);
		}

		return html;
	}

	static string GetStyleLink(string url)
	{
		return StringTable.Lookup(678676632) + url + StringTable.Lookup(678676679);
	}

	Resource SaveStyleResource(int pageIndex)
	{
		Resource styleResource = this.CreateResource(StringTable.Lookup(678503570), false);
		string style = this.GetResponsivePageStyle();
		this.SaveResource(pageIndex, styleResource, style);
		return styleResource;
	}

	Resource SaveSvgResource(int pageIndex, string svg)
	{
		Resource svgResource = this.CreateResource(GalnoRas.Viewer.FileType.SVG, false);
		this.SaveResource(pageIndex, svgResource, svg);
		return svgResource;
	}

	string BuildSvg(int pageIndex)
	{
		using (var memory = new MemoryStream())
		{
			this.RenderPage(pageIndex, memory);

			var document = this.LoadXmlFromStream(memory);

			if (this.htmlOptions.RenderResponsive || this.htmlOptions.ForPrinting)
			{
				// The SVG view size is set from the image width and height.
				StreamExtensions.RewindIfSeekable(memory);
				// The stream is read a second time, after LoadXmlFromStream has consumed it, so it
				// has to be rewound first.
				var size = this.GetSvgPageSize(memory);
				return this.ApplyImageSizeToSvgDocument(document, size.Width, size.Height);
			}

			return document.OuterXml;
		}
	}

	private Size GetSvgPageSize(Stream image)
	{
		var size = new Size(0, 0);

		try
		{
			// Any failure falls through to the catch and leaves a 0 by 0 size, including the
			// NullReferenceException thrown when the loaded image is not an SvgImage.
			using (var svgImage = ImageDocumentHandler.LoadImage(image) as SvgImage)
			{
				size = new Size(svgImage.Width, svgImage.Height);
			}
		}
		catch
		{
			// ignored
		}

		return size;
	}

	private string ApplyImageSizeToSvgDocument(XmlDocument document, int width, int height)
	{
		XmlElement rootNode;
		try
		{
			rootNode = document.GetElementsByTagName(StringTable.Lookup(678471281))[0] as XmlElement;
		}
		catch
		{
			// Any failure to find the element by the string-table tag name is rethrown as a
			// GalnoRasViewerException.
			throw new GalnoRasViewerException(StringTable.Lookup(678687217));
		}

		// Attributes are removed from the last index to the first so that the remaining indexes
		// stay valid during removal.
		for (var i = rootNode.Attributes.Count - 1; i >= 0; i--)
		{
			rootNode.RemoveAttributeAt(i);
		}

		// The single new attribute holds a string-table prefix, the width, a string-table
		// separator and the height; for 800 by 600 the digits "800" and "600" appear in that
		// order.
		rootNode.SetAttribute(
			StringTable.Lookup(678656504),
			StringTable.Lookup(678687020)
					+ width.ToString()
					+ StringTable.Lookup(678437205)
					+ height.ToString());

		return document.OuterXml;
	}

	XmlDocument LoadXmlFromStream(Stream stream)
	{
		var result = new XmlDocument();
		// With no resolver, Load does not fetch external DTDs or entities.
		result.XmlResolver = null;

		try
		{
			// reset the stream to the beginning
			StreamExtensions.RewindIfSeekable(stream);
			result.Load(stream);
		}
		catch
		{
			throw new GalnoRasViewerException(StringTable.Lookup(678687033));
		}

		// Nodes are gathered first and removed afterwards, because removing them while enumerating
		// ChildNodes would disturb the enumeration.
		var nodesToRemove = new List<XmlNode>();

		// Remove all comments and declarations       
		foreach (XmlNode childNode in result.ChildNodes)
		{
			if (childNode.NodeType == XmlNodeType.XmlDeclaration ||
				childNode.NodeType == XmlNodeType.Comment ||
			   childNode.NodeType == XmlNodeType.DocumentType)
			{
				nodesToRemove.Add(childNode);
			}
		}

		foreach (var nodeToRemove in nodesToRemove)
		{
			result.RemoveChild(nodeToRemove);
		}

		var stylesToRemove = new List<XmlNode>();
		// The selected nodes are copied into a list before any are removed, and only those with
		// empty inner text are taken out of their parents.
		foreach (XmlNode selected in result.SelectNodes(StringTable.Lookup(678687006)))
		{
			stylesToRemove.Add(selected);
		}
		foreach (XmlNode style in stylesToRemove)
		{
			if (String.IsNullOrEmpty(style.InnerText))
			{
				style.ParentNode.RemoveChild(style);
			}
		}

		return result;
	}

	string GetResponsivePageStyle()
	{
		// The style sheet text is picked from the string table by the orientation that
		// GetOrientation returns.
		var orientation = this.GetOrientation();

		switch (orientation)
		{
			case PageOrientation.Portrait:
				return StringTable.Lookup(678688768);
			case PageOrientation.Landscape:
				return StringTable.Lookup(678689236);
			default:
				return StringTable.Lookup(678690634);
		}
	}

	PageOrientation GetOrientation()
	{
		return PageOrientation.Landscape;
	}

	protected bool IsResourceEligible(string name)
	{
		// False for two names from the string table, one of which is the type used for the style
		// resource; true for every other name.
		return name != StringTable.Lookup(678664008) && name != StringTable.Lookup(678503570);
	}
}
