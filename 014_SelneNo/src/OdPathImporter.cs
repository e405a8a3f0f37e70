/*
 * Fills an OdPath from its XML element, returning early for other node types or a null element.
 * Four attribute strings are copied, then the path data is parsed into EnhancedPath. The path is
 * scaled from the viewBox to the object's Rectangle and offset by the Rectangle's location.
 */
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdPathImporter : OdStyledObjectLoader
    {
        protected override void ApplyNodeAttributes(OdContentLoader controller, OdObject node, XmlNode source)
        {
            OdPath obj;
            if ((obj = node as OdPath) == null)
            {
                return;
            }

            if (source == null)
            {
                return;
            }

            obj.Data = SvgTransformParser.ReadAttributeText(source.Attributes, StringDecoder.DecodeString(312967734));
            obj.StyleName = SvgTransformParser.ReadAttributeText(source.Attributes, StringDecoder.DecodeString(312968550));
            obj.Layer = SvgTransformParser.ReadAttributeText(source.Attributes, StringDecoder.DecodeString(312968650));
            obj.TextStyleName = SvgTransformParser.ReadAttributeText(source.Attributes, StringDecoder.DecodeString(312968667));

            var box = SvgTransformParser.ReadViewBox(source.Attributes);
            var f = 1f;
            var num = 1f;

            // Each scale factor stays 1 when its viewBox side is zero or negative. A Rectangle
            // width of 10 against a viewBox width of 1000 gives f = 0.01.
            if (box.Width > 0)
            {
                f = obj.Rectangle.Width / box.Width;
            }

            if (box.Height > 0)
            {
                num = obj.Rectangle.Height / box.Height;
            }

            obj.EnhancedPath = PathDataParser.ParsePath(obj.Data, obj, f, num, obj.Rectangle.Location, true);
        }
    }
