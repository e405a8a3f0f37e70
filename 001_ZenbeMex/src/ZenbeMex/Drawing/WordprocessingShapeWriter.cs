/*
 * Writes a shape, wordprocessing shape or connector as markup through the renderer's element
 * writer. Element and tag names depend on the node type and on whether the renderer is SVG. After
 * the start element it adds main, stroke, fill, opacity, clip path and special effect attributes,
 * then writes either group markers or a text marker. AppendClosingTags ends what this opened: the
 * group pair when the shape has children, then the outer element.
 */
using System;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Core.Export;
using ZenbeMex.Rendering;

using SkiaSharp;

using ZenbeMex.Drawing.Core;
using ZenbeMex.Drawing.Core.Renderer;
using ZenbeMex.Drawing.Core.Svg;
using ZenbeMex.Drawing.Core.Svg.Resources;

namespace ZenbeMex.Drawing
{
    ///<summary>
    /// This type exposes internals for VML and SVG rendering.
    ///</summary>
    ///<remarks>This type is not a part of public API and may change or be removed at any time.</remarks>
    internal static class WordprocessingShapeWriter
    {
        internal static void AppendAttributes(ZenbeMex.Drawing.ShapeBase c, IShapeRenderer ar)
        {
            // Any other node type is rejected before the ShapeDataNode cast below.
            if (c.DataNode.DocNodeType != DocNodeType.Shape &&
                c.DataNode.DocNodeType != DocNodeType.WordprocessingShape &&
                c.DataNode.DocNodeType != DocNodeType.ConnectorShape)
                throw new ArgumentException(ExceptionShapeMsg.InvalidShapeType);

            ShapeDataNode dataNode = (ShapeDataNode)c.DataNode;
            bool Svg = ar.RendererType == RendererType.Svg;
            string tagName;
            string elementName;
            switch (dataNode.DocNodeType)
            {
                case DocNodeType.Shape:
                    tagName = ZenbeMex.Drawing.Ole.OleSvgConverter.SvgForeignElement;
                    elementName = StringResources.Get(-746332024);
                    break;

                case DocNodeType.WordprocessingShape:
                    // Only SVG output puts the xmlns declaration into the group tag, which is then
                    // formatted into the element name.
                    tagName = (Svg)
                        ? ZenbeMex.Drawing.Ole.OleSvgConverter.SvgForeignGroupElement + " xmlns=\"http://www.w3.org/2000/svg\""
                        : ZenbeMex.Drawing.Ole.OleSvgConverter.SvgForeignGroupElement;
                    elementName = string.Format(StringResources.Get(-746332045), tagName);
                    break;

                case DocNodeType.ConnectorShape:
                    tagName = ZenbeMex.Drawing.Ole.OleSvgConverter.SvgForeignElement;
                    elementName = StringResources.Get(-746332063);
                    break;

                default:
                    throw new ArgumentException(ExceptionShapeMsg.InvalidShapeType);
            }
            ShapeElementWriter tagAttrs = ar.Writer;
            tagAttrs.StartElement(elementName);

            // Only non-SVG wordprocessing groups receive a requiredFeatures attribute.
            if (dataNode.DocNodeType == DocNodeType.WordprocessingShape && !Svg)
                tagAttrs.AddAttribute(@"requiredFeatures", AttributeHelper.GetSvgRequiredFeatures(DocNodeType.WordprocessingShape, false));

            MainRendering.AppendMainShapeAttributes(tagName, dataNode, ar);

            AttributesForShapeRendering.AppendStrokeFillOpacityAttributes(dataNode, ar);

			// Plain shapes get their clip path reference here, while wordprocessing shapes get
			// theirs in AppendClosingTags.
			if (c.DataNode.DocNodeType == DocNodeType.Shape)
				RenderingShapeHelper.AddClipPathReferenceIfNeeded((ShapeDataNode)c.DataNode, ar);

			RenderingSpecialEffects.AppendSpecialEffectAttributes(dataNode, ar);

			bool hasChildOrTextBox = c.HasChildNodes;

            // A shape with child nodes returns after the group markers, so its text instances are
            // never written; AppendClosingTags ends these group elements.
            if (hasChildOrTextBox)
            {
                tagName = (Svg) ? "g xmlns=\"http://www.w3.org/2000/svg\"" : "g";
                tagAttrs.StartElement(tagName);
                tagAttrs.WriteAttribute("OriginalWordDocumentPart", c.OriginalWordDocumentPart);
                tagName = (Svg) ? "/g" : "/g";
                tagAttrs.StartElement(tagName);
                return;
            }
            else
            {
                // A childless shape writes a text element with its count and character index only
                // when it has at least one text instance; zero writes nothing.
                if (c.TotalInstancesOfText > 0)
                {
                    tagName = (Svg) ? "text xmlns=\"http://www.w3.org/2000/svg\"" : "text";
                    tagAttrs.StartElement(tagName);
                    tagAttrs.WriteAttribute("TotalInstancesOfText", c.TotalInstancesOfText);
                    tagAttrs.WriteAttribute("CharacterIndex", c.CharacterIndex);
                    tagAttrs.EndElement(tagName);
                }
            }
        }

        internal static void AppendClosingTags(ZenbeMex.Drawing.ShapeBase c, IShapeRenderer ar)
        {
            bool Svg = ar.RendererType == RendererType.Svg;

            // The two group elements from AppendAttributes are ended in reverse order of opening.
            if (c.HasChildNodes)
            {
                ar.Writer.EndElement((Svg) ? "/g" : "/g");
                ar.Writer.EndElement((Svg) ? "g xmlns=\"http://www.w3.org/2000/svg\"" : "g");
            }
            if (c.DataNode.DocNodeType == DocNodeType.WordprocessingShape)
                RenderingShapeHelper.AddClipPathReferenceIfNeeded((ShapeDataNode)c.DataNode, ar);
            // The parameterless EndElement closes the outer element started with elementName.
            ar.Writer.EndElement();
        }
    }
}
