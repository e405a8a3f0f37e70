/*
 * Reads the style, markers, transform and rectangle of an OpenDocument styled element and then
 * passes the element to ReadStyledChildren. ReadNode saves the loader's current graphic style and
 * installs the element's resolved style as the loader's style; ReadExtras runs FinishElement and
 * then restores the saved style, so anything read between the two calls sees the element's style
 * on the loader.
 */
using System.Collections.Generic;
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal abstract class OdStyledObjectReader : OdNodeReader
{
	private OdGraphicStyle previousStyle;

	protected OdStyledObjectReader()
	{
	}

	protected abstract void ReadStyledChildren(OdDocumentLoader loader, OdObject target, XmlNode node);

	protected override void ReadNode(OdDocumentLoader loader, OdObject target, XmlNode node)
	{
		// Only OdStyledObject targets with a node are handled; anything else is left unchanged.
		if (target is not OdStyledObject || node == null)
		{
			return;
		}
		OdStyledObject odStyledObject = target as OdStyledObject;
		string styleName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718440));
		string textStyleName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718335));
		// If the first text-style attribute is missing or empty, a second attribute name is tried.
		if (string.IsNullOrEmpty(textStyleName))
		{
			textStyleName = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718365));
		}
		List<XmlAttribute> list = new List<XmlAttribute>();
		// Attributes of the named style are gathered first, under list scope for OdList and
		// graphic scope otherwise, and text-style attributes are then appended to the same list.
		if (!string.IsNullOrEmpty(styleName))
		{
			if (odStyledObject is OdList)
			{
				loader.CollectAttributes(styleName, list, AttributeScope.List);
			}
			else
			{
				loader.CollectAttributes(styleName, list, AttributeScope.Graphic);
			}
		}
		if (!string.IsNullOrEmpty(textStyleName))
		{
			loader.CollectAttributes(textStyleName, list, AttributeScope.Text);
		}
		previousStyle = loader.GraphicStyle.Copy();
		// The flag is true only when the object is not directly on an OdPage and its first child's
		// name contains a StringTable string; it is passed to dndy.
		bool unnamedGraphicStyle = !(odStyledObject.Parent is OdPage) && node.HasChildNodes && node.FirstChild.Name.Contains(StringTable.GetString(1522925589));
		OdGraphicStyle odGraphicStyle = loader.GraphicStyle.dndy(unnamedGraphicStyle);
		// The same parsed style becomes both the object's Style and the loader's current style.
		loader.GraphicStyle = odStyledObject.Style = OdStyleParser.ReadGraphicStyle(list, odGraphicStyle, loader);
		string endMarker = OdXmlParser.ReadStringAttribute(list, StringTable.GetString(1522718347));
		if (!string.IsNullOrEmpty(endMarker))
		{
			odStyledObject.Style.EndMarker = loader.GetMarker(endMarker);
		}
		string startMarker = OdXmlParser.ReadStringAttribute(list, StringTable.GetString(1522717025));
		if (!string.IsNullOrEmpty(startMarker))
		{
			odStyledObject.Style.StartMarker = loader.GetMarker(startMarker);
		}
		string transform = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522717017));
		if (!string.IsNullOrEmpty(transform))
		{
			OdXmlParser.ApplyTransform(transform, odStyledObject.Style.TransformInfo);
		}
		odStyledObject.Rectangle = OdXmlParser.ReadRectangle(node.Attributes);
		ReadStyledChildren(loader, target, node);
	}

	protected override void ReadExtras(OdDocumentLoader loader, OdObject target, XmlNode node)
	{
		FinishElement(loader, target, node);
		// Puts back the style saved in ReadNode after the subclass hook has run.
		loader.GraphicStyle = previousStyle;
	}

	protected virtual void FinishElement(OdDocumentLoader loader, OdObject target, XmlNode node)
	{
	}
}
