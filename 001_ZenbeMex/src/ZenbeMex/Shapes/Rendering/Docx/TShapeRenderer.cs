/*
 * Writes the opening and closing markup of a group shape, and its content section, to the
 * context's XML writer. WriteStart picks an element name and variant from the shape's kind and the
 * kind of its topmost ancestor shape. It then opens the element, writes the group properties and
 * calls WriteContent. WriteEnd closes the element afterward, so each WriteStart call needs a
 * matching WriteEnd. WriteContent opens a child element whose name is built from the chosen
 * element name, writes the optional rendering mode, then writes the non-visual, fill, effects, 3D
 * scene and extension-list parts in that order, and closes it.
 */
using System;
using ZenbeMex.Drawing;

namespace ZenbeMex.Shapes.Rendering.Docx
{
    /// <summary>
    /// Outputs the markup of a group shape.
    /// </summary>
    internal static class TShapeRenderer
    {
        /// <summary>
        /// Only the two group kinds are accepted; any other kind throws ArgumentException before
        /// anything is written.
        /// </summary>
        internal static void WriteStart(ShapeBase shape, DocxShapeContext context)
        {
            IDrawingObject drawingObject = shape.GetDrawingObject();
            ShapeKind kind = drawingObject.GetKind();
            switch (kind)
            {
                case ShapeKind.GroupShape:
                case ShapeKind.WordprocessingGroupShape:
                    string elementName = Strings.Get(-745837186);
                    string elementVariant = Strings.Get(-746060276);
                    // The shape counts as inline when the context's inline alignment is Baseline;
                    // this chooses between two element names for wordprocessing groups and sets
                    // the namespace written below.
                    bool isInline = context.GetInlineAlignment() == InlineAlignment.Baseline;
                    ShapeBase topShape = GetTopShape(shape);
                    // When GetTopShape returns null, the shape's own kind stands in for the top
                    // kind.
                    ShapeKind topKind = topShape != null ? topShape.GetDrawingObject().GetKind() : kind;
                    if (kind != ShapeKind.GroupShape)
                    {
                        elementVariant = Strings.Get(-746060244);
                        elementName = isInline ? Strings.Get(-746338457) : Strings.Get(-746332164);
                    }

                    // A canvas or wordprocessing group at the top overrides the element name even
                    // for a plain group shape, but leaves the variant unchanged.
                    if (topKind == ShapeKind.WordprocessingCanvas || topKind == ShapeKind.WordprocessingGroupShape)
                    {
                        elementName = isInline ? Strings.Get(-746338457) : Strings.Get(-746332164);
                    }

                    string startTag = string.Format(Strings.Get(-745935001), elementName, elementVariant);
                    IDrawingGroupShape groupShape = (IDrawingGroupShape)drawingObject;
                    DocxXmlWriter writer = context.GetWriter();
                    writer.WriteStartElement(startTag);
                    if (kind == ShapeKind.WordprocessingGroupShape)
                    {
                        writer.WriteAttribute(Strings.Get(-746332253), ShapeXmlUtil.GetNamespace(ShapeKind.WordprocessingGroupShape, isInline));
                    }

                    GroupShapePropertiesWriter.Write(elementName, groupShape, context);
                    WriteContent(elementName, groupShape, context);
                    break;
                default:
                    throw new ArgumentException(Strings.Get(-745999003));
            }
        }


        /// <summary>
        /// Closes the element opened by WriteStart; it does not check that one is open.
        /// </summary>
        internal static void WriteEnd(DocxShapeContext context) => context.GetWriter().WriteEndElement();
        private static ZenbeMex.Drawing.ShapeBase GetTopShape(ZenbeMex.Drawing.ShapeBase shape)
        {
            // Recurses up the parents until it reaches a top-level shape, and returns null as soon
            // as a parent is neither a shape nor a group shape.
            return shape.IsTopLevel ? shape :
                shape.ParentNode.NodeType != NodeType.Shape && shape.ParentNode.NodeType != NodeType.GroupShape ? null :
                GetTopShape((ZenbeMex.Drawing.ShapeBase)shape.ParentNode);
        }


        internal static void WriteContent(string elementName, IDrawingShape shape, DocxShapeContext context)
        {
            DocxXmlWriter writer = context.GetWriter();
            string contentTag = string.Format(Strings.Get(-746332269), (object)elementName);
            writer.WriteStartElement(contentTag);

            if (shape.GetKind() == ShapeKind.WordprocessingGroupShape || shape.GetKind() == ShapeKind.GroupShape)
            {
                // The attribute is left out when the mode equals Automatic.
                writer.WriteAttributeIfNotDefault(Strings.Get(-746345292), EnumXmlConverter.ToXml(((IDrawingGroupShape)shape).GetRenderingMode()), EnumXmlConverter.ToXml(RenderingMode.Automatic));
            }

            NonVisualPropertiesWriter.Write(shape.GetNonVisualProperties(), context);
            FillWriter.Write(shape.GetFill(), context, false);
            EffectsWriter.Write(shape.GetEffects(), context, false);
            Scene3DWriter.Write(shape.GetScene3D(), context, false);
            ExtensionListWriter.Write(shape.GetExtensionList(), context);
            writer.WriteEndElement(contentTag);
        }
    }
}
