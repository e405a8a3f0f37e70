/*
 * Turns a page's SVG into markup written as UTF-8. For printing the SVG is used as is; otherwise
 * it is placed into a looked-up template along with an optional orientation style. A page-number
 * placeholder is then filled, and subclasses may ask for a regex rewrite that appends the page
 * number. Loading strips declarations, comments, doctype and empty matched nodes, and responsive
 * or print output replaces the root element's attributes with a single one built from the measured
 * size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.Svg;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;

internal abstract class SvgPageRenderer3 : HtmlViewerBase
{
	protected abstract bool ShouldCleanPattern();

	protected abstract Stream OpenPageStream(int pageNumber);

	protected SvgPageRenderer3(IViewerDocument document, HtmlViewOptions options)
		: base(document, options)
	{
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		StreamTextWriter.WriteUtf8(BuildPageMarkup(pageNumber), output);
	}

	private string BuildPageMarkup(int pageNumber)
	{
		string markup;
		if (HtmlOptions.ForPrinting)
		{
			markup = LoadSvgMarkup(pageNumber);
		}
		else
		{
			string svg = LoadSvgMarkup(pageNumber);
			// Without responsive rendering the style placeholder is replaced by an empty string.
			string text = (HtmlOptions.RenderResponsive ? GetOrientationStyle(true) : string.Empty);
			markup = StringTable.Lookup(678687521).Replace(StringTable.Lookup(678687281), svg).Replace(StringTable.Lookup(678689265), text);
		}
		string replacement = string.Format(StringTable.Lookup(678689610), pageNumber);
		markup = markup.Replace(StringTable.Lookup(678689255), replacement);
		if (ShouldCleanPattern())
		{
			try
			{
				// A ten-second timeout bounds the regex, and a timeout is rethrown as a viewer
				// exception.
				markup = Regex.Replace(markup, StringTable.Lookup(678687245), StringTable.Lookup(678687308) + pageNumber, RegexOptions.None, TimeSpan.FromSeconds(10.0));
			}
			catch (RegexMatchTimeoutException ex)
			{
				throw new GalnoRasViewerException(string.Format(StringTable.Lookup(678687325), 10f, ex.Message));
			}
		}
		return markup;
	}

	private string LoadSvgMarkup(int pageNumber)
	{
		using (Stream stream = OpenPageStream(pageNumber))
		{
			XmlDocument xmlDocument = LoadSvgDocument(stream);
			if (HtmlOptions.RenderResponsive || HtmlOptions.ForPrinting)
			{
				// The XML load has already read the stream, so it is rewound before the image
				// loader reads it again.
				StreamExtensions.RewindIfSeekable(stream);
				Size size = GetSvgSize(stream);
				return SetViewBox(xmlDocument, size.Width, size.Height);
			}
			return xmlDocument.OuterXml;
		}
	}

	private Size GetSvgSize(Stream stream)
	{
		// Any failure while loading or measuring, including a stream that does not load as an SVG
		// image, leaves the size at 0 by 0.
		Size result = new Size(0, 0);
		try
		{
			using (SvgImage svgImage = ImageDocumentHandler.LoadImage(stream) as SvgImage)
			{
				result = new Size(svgImage.Width, svgImage.Height);
			}
		}
		catch
		{
		}
		return result;
	}

	private string SetViewBox(XmlDocument document, int width, int height)
	{
		XmlElement xmlElement;
		try
		{
			xmlElement = document.GetElementsByTagName(StringTable.Lookup(678471281))[0] as XmlElement;
		}
		catch
		{
			throw new GalnoRasViewerException(StringTable.Lookup(678687217));
		}
		// Attributes are removed from the last index down, since each removal shifts the later
		// indices.
		for (int num = xmlElement.Attributes.Count - 1; num >= 0; num--)
		{
			xmlElement.RemoveAttributeAt(num);
		}
		// For width 800 and height 600 the value is the prefix, 800, the separator and 600.
		xmlElement.SetAttribute(StringTable.Lookup(678656504), StringTable.Lookup(678687020) + width + StringTable.Lookup(678437205) + height);
		return document.OuterXml;
	}

	private XmlDocument LoadSvgDocument(Stream stream)
	{
		StreamExtensions.RewindIfSeekable(stream);
		XmlDocument xmlDocument = new XmlDocument();
		// A null resolver stops the XML loader from fetching external resources such as DTDs.
		xmlDocument.XmlResolver = null;
		try
		{
			stream.Position = 0L;
			xmlDocument.Load(stream);
		}
		catch
		{
			throw new GalnoRasViewerException(StringTable.Lookup(678687033));
		}
		// Nodes are collected first and removed afterwards because a node list cannot be changed
		// while it is being enumerated.
		List<XmlNode> list = new List<XmlNode>();
		foreach (XmlNode childNode in xmlDocument.ChildNodes)
		{
			if (childNode.NodeType == XmlNodeType.XmlDeclaration || childNode.NodeType == XmlNodeType.Comment || childNode.NodeType == XmlNodeType.DocumentType)
			{
				list.Add(childNode);
			}
		}
		foreach (XmlNode item in list)
		{
			xmlDocument.RemoveChild(item);
		}
		List<XmlNode> matched = new List<XmlNode>();
		foreach (XmlNode item2 in xmlDocument.SelectNodes(StringTable.Lookup(678687006)))
		{
			matched.Add(item2);
		}
		foreach (XmlNode item2 in matched)
		{
			// Only matched nodes with empty inner text are removed; the others stay.
			if (string.IsNullOrEmpty(item2.InnerText))
			{
				item2.ParentNode.RemoveChild(item2);
			}
		}
		return xmlDocument;
	}

	private string GetOrientationStyle(bool wrap)
	{
		PageOrientation orientation = GetOrientation();
		string text = ((orientation == PageOrientation.Landscape) ? StringTable.Lookup(678689236) : ((orientation != PageOrientation.Portrait) ? StringTable.Lookup(678690634) : StringTable.Lookup(678688768)));
		if (wrap)
		{
			return StringTable.Lookup(678687102) + text + StringTable.Lookup(678686891);
		}
		return text;
	}

	private PageOrientation GetOrientation()
	{
		// Always landscape, so GetOrientationStyle always picks the landscape text.
		return PageOrientation.Landscape;
	}
}
