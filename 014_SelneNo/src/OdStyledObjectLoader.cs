/*
 * Base importer for styled OpenDocument drawing elements. It gathers the style attributes the node
 * references, parses them into the object's style, applies markers, transform and rectangle, then
 * lets the subclass read its own attributes. While the element's children import,
 * context.DefaultStyle points at the new style, and OnImported puts back the copy saved in
 * _oldStyle, so ImportElement must come before OnImported for the same element.
 */
using System.Xml;

using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal abstract class OdStyledObjectLoader : OdObjectImporter
{
    private OdGraphicStyle _oldStyle;

    protected abstract void ApplyNodeAttributes(OdContentLoader context, OdObject parentStyleObject, XmlNode node);

    protected override void ImportElement(OdContentLoader context, OdObject parentStyleObject, XmlNode node)
    {
        OdStyledObject styledObject = parentStyleObject as OdStyledObject;
        if (styledObject == null || node == null)
            return;
        string markerId = SvgTransformParser.ReadAttributeText(node.Attributes, "draw:marker-start-id");
        string markerEndId = SvgTransformParser.ReadAttributeText(node.Attributes, "draw:marker-end-id");
        // An empty end id falls back to the draw:marker-stop-id attribute.
        if (string.IsNullOrEmpty(markerEndId))
        {
            markerEndId = SvgTransformParser.ReadAttributeText(node.Attributes, "draw:marker-stop-id");
        }
        var attrs = new System.Collections.Generic.List<XmlAttribute>();
        if (!string.IsNullOrEmpty(markerId))
        {
            // List objects look up the start id in the list style family and other objects use the
            // graphic family, with all matches accumulating in attrs.
            if (styledObject is OdList)
            {
                context.CollectStyleAttributes(markerId, attrs, StyleFamily.OdListStyleLoad);
            }
            else
            {
                context.CollectStyleAttributes(markerId, attrs, StyleFamily.OdGraphicStyleLoad);
            }
        }

        if (!string.IsNullOrEmpty(markerEndId))
        {
            context.CollectStyleAttributes(markerEndId, attrs, StyleFamily.OdMarkerStyleLoad);
        }
        _oldStyle = context.DefaultStyle.Copy();
        // if it's open office union objects
        bool isUnion = !(styledObject.Parent is OdPage) && node.HasChildNodes && node.FirstChild.Name.Contains("union");
        var defStyle = context.DefaultStyle.GetStyle(isUnion);
        context.DefaultStyle = styledObject.Style = StyleParser.ParseGraphicStyle(attrs, defStyle, context);

        // Markers are looked up from the collected style attributes, not from the node's own
        // attributes.
        string arrowEndId = SvgTransformParser.ReadAttributeText(attrs, "draw:marker-end");
        if (!string.IsNullOrEmpty(arrowEndId))
        {
            styledObject.Style.EndMarker = context.GetMarker(arrowEndId);
        }
        string arrowStartId = SvgTransformParser.ReadAttributeText(attrs, "draw:marker-start");
        if (!string.IsNullOrEmpty(arrowStartId))
        {
            styledObject.Style.StartMarker = context.GetMarker(arrowStartId);
        }
        string transform = SvgTransformParser.ReadAttributeText(node.Attributes, "draw:transform");
        if (!string.IsNullOrEmpty(transform))
        {
            SvgTransformParser.ApplyTransform(transform, styledObject.Style.TransformInfo);
        }
        styledObject.Rectangle = SvgTransformParser.ReadRectangleF(node.Attributes);
        // The subclass hook runs last, after Style and Rectangle are already set.
        ApplyNodeAttributes(context, parentStyleObject, node);
    }

    protected virtual void XmlParsingEnd(OdContentLoader context, OdObject parentStyleObject, XmlNode node)
    {
    }

    protected override void OnImported(OdContentLoader context, OdObject parentStyleObject, XmlNode node)
    {
        XmlParsingEnd(context, parentStyleObject, node);
        context.DefaultStyle = _oldStyle;
    }
}
