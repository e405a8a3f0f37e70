/*
 * Turns drawing shapes into simpler forms a target format can hold: rendered PNG image shapes,
 * editable group or wordprocessing shapes, or the shape stored beneath a chart or ink part.
 * ShouldConvertShapeToGraphical decides whether a top-level shape needs this, and
 * CreateGraphicalShape dispatches on the shape's DML markup language. Groups and canvases go
 * through CreateGraphicalGroupShape, which converts each child and rescales it into the new
 * group's coordinate space. Raster copies clone the source attributes, grow for borders, strip a
 * fixed set of attributes and take image bytes from the source's renderer. Callers that replace a
 * shape go through CopyUnderlyingShape, which removes the original from its tree.
 */
using System;
using System.Drawing;
using System.IO;
using ZenbeMex.Drawing;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

namespace ZenbeMex.Drawing
{
    internal static class GraphicalShapeConverter
    {
        /// <summary>
        /// Determines whether the specified shape needs to be converted into a graphical shape
        /// for export to a specific format.
        /// </summary>
        internal static bool ShouldConvertShapeToGraphical(ShapeBase shape, ShapeExportFormat format)
        {
            // Nested shapes are never converted on their own; they are handled when their
            // top-level parent is converted.
            if (shape.IsTopLevel == false)
                return false;

            MarkupLanguage markupLanguage = shape.GetDmlNode().GetMarkupLanguage();

            // ChartEx is checked before the format test, so it is converted for every export
            // format, fixed-page included.
            if (markupLanguage == MarkupLanguage.ChartEx)
            {
                return true;
            }

            // For fixed-page output, every markup kind other than ChartEx is kept as it is.
            if (format == ShapeExportFormat.FixedPage)
                return false;

            // These shape types must always be converted into graphical shapes.

            switch (markupLanguage)
            {
                case MarkupLanguage.WordprocessingShape:
                case MarkupLanguage.WordprocessingGroupShape:
                case MarkupLanguage.WordprocessingCanvas:
                case MarkupLanguage.ContentPart:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Returns true if the shape is a top level Ink shape only.
        /// </summary>
        internal static bool IsTopLevelInkShape(ShapeBase shape)
        {
            // Tests for ContentPart markup, the markup language used by ink content parts.
            return shape.IsTopLevel && shape.GetDmlNode().GetMarkupLanguage() == MarkupLanguage.ContentPart;
        }

        /// <summary>
        /// Hands the place of targetShape over to a converted shape: anchor attributes are
        /// synchronized between the two, then targetShape is detached from its tree. A null
        /// replacement returns before anything changes, so the original stays in place.
        /// </summary>
        internal static void CopyUnderlyingShape(ShapeBase targetShape, ShapeBase underlyingShape, bool copyRelationships)
        {
            if (underlyingShape == null)
                return;

            ShapeAttrSynchronizer.CopyAnchorAttrs(underlyingShape, targetShape);
            targetShape.Remove();

            // Relationships are copied only when the replacement belongs to a Document; a shape
            // whose Document is another node type skips this step.
            if (copyRelationships)
            {
                var doc = underlyingShape.Document as Document;
                if (doc != null)
                    doc.CopyShapeRelationships();
            }
        }

        /// <summary>
        /// Converts the shape and removes the original in one step. If conversion returns null,
        /// CopyUnderlyingShape returns early, so the original is kept and null is returned.
        /// </summary>
        internal static ShapeBase CreateGraphicalShapeAndMakeItCurrent(ShapeBase shape,
            DocumentAdapter documentAdapter, bool ignoreInk)
        {
            var newShape = CreateGraphicalShape(shape, documentAdapter, ignoreInk);
            CopyUnderlyingShape(shape, newShape, copyRelationships: true);

            return newShape;
        }

        /// <summary>
        /// Create a shape containing a copy of the original shape's contents as an image.
        /// </summary>
        internal static ShapeBase CreateGraphicalShape(ShapeBase shape,
            DocumentAdapter documentAdapter, bool ignoreInk)
        {
            // Markup lengths are invalidated before any attribute changes below, so lengths
            // computed earlier are not reused for the changed shape.
            ShapeMarkupLengthMapper.InvalidateMarkupLengths(shape);

            // Attribute 508 is set only when one of the attributes 4106 to 4109 is present.
            // ClearGraphicalShapeAttrs removes all five ids again from raster copies.
            if (HasAdvancedDrawingExtensions(shape.Attrs))
                shape.Attrs.SetAttr(508, true);

            switch (shape.GetDmlNode().GetMarkupLanguage())
            {
                case MarkupLanguage.Picture:
                    OoxmlSaveOptions saveOptions = documentAdapter.SaveOptions as OoxmlSaveOptions;

                    // Pictures become an editable group when OOXML options ask for editable scaled
                    // shapes or when ignoreInk is set. Even then they are rasterized if the
                    // picture names an alternate-content choice or fallback. Save options of any
                    // other type count as not asking.
                    if (((saveOptions != null && saveOptions.ExportShapesAsEditableScaled) || ignoreInk) &&
                        !HasExternalAltContent(shape))
                        return new EditableGroupShapeExporter().CreateEditableGroupShape((Shape)shape, documentAdapter);
                    else
                        return CreateRasterImage(shape, documentAdapter);

                case MarkupLanguage.Shape:
                case MarkupLanguage.ConnectorShape:
                case MarkupLanguage.WordprocessingShape:
                    {
                        // Shape, connector and wordprocessing shapes are re-exported as editable
                        // shapes rather than rendered.
                        return new EditableWordprocessingShapeExporter().ExportShape((Shape)shape, false);
                    }

                case MarkupLanguage.GroupShape:
                case MarkupLanguage.WordprocessingGroupShape:
                case MarkupLanguage.WordprocessingCanvas:
                    // All three container kinds recurse through their children; a container with
                    // no children yields null.
                    return CreateGraphicalGroupShape(shape, documentAdapter, ignoreInk);

                case MarkupLanguage.LockedCanvas:
                case MarkupLanguage.Chart:
                case MarkupLanguage.Diagram:
                case MarkupLanguage.GraphicFrame:
                    return CreateRasterImage(shape, documentAdapter);

                case MarkupLanguage.ChartEx:
                    // The rendering-mode flag is true only when ImlRenderingMode is InkML. The
                    // underlying shape is rasterized only when conversion is allowed and the shape
                    // beneath is DML. Every other ChartEx case renders the ChartEx shape itself.
                    if (ChartExShapeConverter.CanConvertToUnderlyingShape(shape, documentAdapter.SaveOptions.ImlRenderingMode == ImlRenderingMode.InkML))
                    {
                        if (shape.UnderlyingShape != null && 
                            shape.UnderlyingShape.MarkupLanguage == ShapeMarkupLanguage.Dml)
                        {
                            return CreateRasterImage(shape.UnderlyingShape, documentAdapter);
                        }
                    }
                    return CreateRasterImage(shape, documentAdapter);

                case MarkupLanguage.ContentPart:
                    // Ink content parts are replaced by their stored underlying shape, which may
                    // be null.
                    return shape.UnderlyingShape;

                default:
                    // Null tells callers to skip the shape, as the group loop does.
                    return null; // Other shape types are not supported.
            }
        }

        /// <summary>
        /// Create a shape that has an image as its content by converting the specified shape.
        /// </summary>
        internal static ShapeBase CreateRasterImage(ShapeBase shape, DocumentAdapter documentAdapter)
        {
            // The new shape starts as a clone of the source's shape and run attributes, so
            // position and wrapping carry over. It is then switched to an image and stripped of
            // drawing-only attributes.
            Shape newShape = new Shape(shape.Document);
            newShape.SetAttrs(ObjectCloner.Clone<ShapeAttrCollection>(shape.Attrs));
            // ShiftForBorders must run while the cloned border attributes are still present,
            // before ClearGraphicalShapeAttrs.
            ShiftForBorders(newShape);
            newShape.SetRunAttrs(ObjectCloner.Clone<RunAttrCollection>(shape.GetRunAttrs()));
            newShape.SetShapeType(ShapeType.Image);

            if (shape.GetDmlNode().GetMarkupLanguage() == MarkupLanguage.GraphicFrame)
            {
                // Only graphic frames pass their name, alt text and aspect lock to the image. An
                // empty source name keeps the new shape's default name.
                newShape.Name = !string.IsNullOrEmpty(shape.Name) ? shape.Name : newShape.Name;
                newShape.AlternativeText = shape.AlternativeText;
                newShape.AspectRatioLocked = shape.AspectRatioLocked;
            }

            ClearGraphicalShapeAttrs(newShape);

            ShapeRenderer shapeRenderer = shape.GetShapeRenderer();
            // Pixels come from the source shape's renderer, not the new shape, so the image
            // matches what the original draws.
            newShape.ImageData.ImageBytes = GetShapeImageData(shapeRenderer, documentAdapter);

            // For rotated or flipped shapes, the bounds are replaced with the renderer's bounds in
            // points.
            if (HasTransform(shape.GetDmlNode()))
                newShape.Bounds = shapeRenderer.BoundsInPoints;

            return newShape;
        }

        /// <summary>
        /// Turns off the stroke and clears a fixed list of attribute ids, among them the five that
        /// CreateGraphicalShape may set or test. Three more ids are cleared only on DML shapes.
        /// Clearing an id that is not present is part of normal use here.
        /// </summary>
        internal static void ClearGraphicalShapeAttrs(Shape shape)
        {
            if (shape.Stroked)
                shape.Stroked = false;

            shape.Attrs.ClearAttr(508);
            shape.Attrs.ClearAttr(459);
            shape.Attrs.ClearAttr(462);
            shape.Attrs.ClearAttr(461);
            shape.Attrs.ClearAttr(505);
            shape.Attrs.ClearAttr(471);
            shape.Attrs.ClearAttr(470);
            shape.Attrs.ClearAttr(464);
            shape.Attrs.ClearAttr(467);
            shape.Attrs.ClearAttr(466);
            shape.Attrs.ClearAttr(465);
            shape.Attrs.ClearAttr(469);
            shape.Attrs.ClearAttr(468);
            shape.Attrs.ClearAttr(460);
            shape.Attrs.ClearAttr(452);
            shape.Attrs.ClearAttr(448);
            shape.Attrs.ClearAttr(449);
            shape.Attrs.ClearAttr(4107);
            shape.Attrs.ClearAttr(4109);
            shape.Attrs.ClearAttr(4106);
            shape.Attrs.ClearAttr(4108);
            shape.Attrs.ClearAttr(257);
            shape.Attrs.ClearAttr(258);
            shape.Attrs.ClearAttr(259);
            shape.Attrs.ClearAttr(256);
            shape.Attrs.ClearAttr(4);
            shape.Attrs.ClearAttr(265);
            shape.Attrs.ClearAttr(264);

            if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
            {
                shape.Attrs.ClearAttr(4160);
                shape.Attrs.ClearAttr(4161);
                shape.Attrs.ClearAttr(4156);
            }
        }

        /// <summary>
        /// Renders to an in-memory PNG. Anti-aliasing follows the caller's save options. Resolution
        /// is taken from the options only when saving HTML; other formats keep the ImageSaveOptions
        /// default.
        /// </summary>
        internal static byte[] GetShapeImageData(ShapeRenderer renderer, DocumentAdapter documentAdapter)
        {
            var options = new Saving.ImageSaveOptions(SaveFormat.Png);
            options.AllowOverwriteMetafileResolution = false;
            options.UseAntiAliasing = documentAdapter.SaveOptions.UseAntiAliasing;

            if (documentAdapter.SaveOptions is Saving.HtmlSaveOptions)
            {
                options.Resolution = ((Saving.HtmlSaveOptions)documentAdapter.SaveOptions).ImageResolution;
            }

            using (MemoryStream dstStream = new MemoryStream())
            {
                renderer.Save(dstStream, options);
                // The renderer leaves the stream at its end, so it is rewound before reading the
                // bytes back.
                dstStream.Position = 0;
                return StreamHelper.ReadAll(dstStream);
            }
        }

        /// <summary>
        /// The DML node is cast to IPicture, so this may only be called for Picture markup; any
        /// other node type throws InvalidCastException. A non-null choice name or fallback name is
        /// enough to return true.
        /// </summary>
        static bool HasExternalAltContent(ShapeBase shape)
        {
            IPicture picture = (IPicture)shape.GetDmlNode();
            return picture.AlternateContentChoiceName != null || picture.AlternateContentFallbackName != null;
        }

        /// <summary>
        /// Builds a new group from the source group's attributes and converts every child into it.
        /// The new group's coordinate size is scaled per axis. A child's left, top, width and
        /// height are multiplied by the same factor, so children keep their place relative to the
        /// group.
        /// </summary>
        static ShapeBase CreateGraphicalGroupShape(ShapeBase shape,
            DocumentAdapter documentAdapter, bool ignoreInk)
        {
            if (!shape.HasChildNodes)
                return null;

            GroupShape groupShape = new GroupShape(shape.Document);
            shape.Attrs.Clone(groupShape.Attrs, false);

            bool isCanvas = shape.GetDmlNode().GetMarkupLanguage() == MarkupLanguage.WordprocessingCanvas;

            if (isCanvas)
            {
                PrepareCanvasGroupShape(groupShape);
            }

            groupShape.FlipOrientation = shape.FlipOrientation;
            // Both coordinate extents default to 21600 and are replaced below only when the source
            // extent is small enough to keep.
            groupShape.SetAttr(4127, 21600);
            groupShape.SetAttr(4128, 21600);
            groupShape.CoordSizeX = shape.CoordSizeX;
            groupShape.CoordSizeY = shape.CoordSizeY;

            // The group is grown for borders before the scale is worked out, but the scale uses
            // the source shape's sizes, not the grown ones.
            ShiftForBorders(groupShape);

            double scaleX;
            double scaleY;
            scaleX = 1d;
            scaleY = 1d;

            // maxExtent is the source coordinate size times this factor, rounded. For example, a
            // coordinate size of 1000000 gives 10.058, rounded to 10.
            double sizeFactor = 1.0058283810530921e-05;
            int maxExtentX = (int)Math.Round(sizeFactor * Math.Abs(groupShape.CoordSizeX));
            int maxExtentY = (int)Math.Round(sizeFactor * Math.Abs(groupShape.CoordSizeY));

            // An extent above the limit is scaled to 21600: an extent of 43200 gives scaleX 0.5.
            // An extent at or under the limit is copied as the group extent with scale 1. With no
            // positive extent, the scale comes from the shape's width, and zero width leaves it at
            // 1.
            if (shape.CoordExtentX > 0)
            {
                if (shape.CoordExtentX > maxExtentX)
                    scaleX = 21600d / shape.CoordExtentX;
                else
                    groupShape.SetAttr(4127, shape.CoordExtentX);
            }
            else if (!MathUtil.IsZero(shape.Width))
                scaleX = 21600d / ConvertUtil.PointToEmu(shape.SizeInPoints.Width);
            else
                scaleX = 1d;

            // Same rule as the X axis, applied to the vertical extent and height.
            if (shape.CoordExtentY > 0)
            {
                if (shape.CoordExtentY > maxExtentY)
                    scaleY = 21600d / shape.CoordExtentY;
                else
                    groupShape.SetAttr(4128, shape.CoordExtentY);
            }
            else if (!MathUtil.AreEqual(shape.Height, 0d))
                scaleY = 21600d / ConvertUtil.PointToEmu(shape.SizeInPoints.Height);
            else
                scaleY = 1d;

            // The scaled coordinate sizes are truncated toward zero by the int cast, so 1000 times
            // 0.0005 gives 0.
            groupShape.CoordSizeX = (int)(groupShape.CoordSizeX * scaleX);
            groupShape.CoordSizeY = (int)(groupShape.CoordSizeY * scaleY);

            // Only direct children are visited; deeper levels are reached when
            // CreateGraphicalShape recurses into nested groups.
            foreach (ShapeBase childShape in shape.GetChildNodes(NodeType.Any, false))
            {
                // In a canvas, each Word presentation shape child first adds an empty image shape
                // to the group, then is converted like any other child.
                if (childShape.WordPresentationShape && isCanvas)
                {
                    CreateEmptyImageShape(groupShape);
                }

                var newChildShape = CreateGraphicalShape(childShape, documentAdapter, ignoreInk);

                if (newChildShape != null)
                {
                    newChildShape.Left *= scaleX;
                    newChildShape.Top *= scaleY;
                    newChildShape.SetWidthCore(newChildShape.Width * scaleX);
                    newChildShape.SetHeightCore(newChildShape.Height * scaleY);

                    // Must run after the scaling above, because it divides the applied factors
                    // back out for shapes turned sideways.
                    InvertElementSizes(newChildShape, scaleX, scaleY);
                    groupShape.AppendChild(newChildShape);
                }
            }

            return groupShape;
        }

        /// <summary>
        /// Appends an image shape that sets attributes 4131 and 4132 to 21600 and 447 to true, with
        /// no image bytes assigned here.
        /// </summary>
        static void CreateEmptyImageShape(GroupShape groupShape)
        {
            Shape shape = new Shape(groupShape.Document, ShapeType.Image);
            shape.SetAttr(4131, 21600.0);
            shape.SetAttr(4132, 21600.0);
            shape.SetAttr(447, true);

            groupShape.AppendChild(shape);
        }

        /// <summary>
        /// Marks the new group as a canvas and drops attribute 896 that was copied from the source.
        /// </summary>
        static void PrepareCanvasGroupShape(GroupShape groupShape)
        {
            groupShape.SetGroupKind(GroupShapeKind.Canvas);
            groupShape.RemoveAttr(896);
        }

        /// <summary>
        /// For a shape turned about 90 or 270 degrees, its visible width lies along the group's Y
        /// axis, so the axis factors are swapped. Example: with scaleX 0.5 and scaleY 1, a width
        /// scaled to 100 becomes 100 / 0.5 * 1 = 200, and a scaled height of 80 becomes 80 / 1 *
        /// 0.5 = 40. Left and Top then shift by the change of the center, so the shape turns about
        /// the same point. Rotations outside both ranges, including negative ones, are left
        /// unchanged.
        /// </summary>
        static void InvertElementSizes(ShapeBase newChildShape, double scaleX, double scaleY)
        {
            double rotation = newChildShape.Rotation;

            if ((rotation >= 45 && rotation < 135) || (rotation >= 225 && rotation < 315))
            {
                PointF shapeLocation = GeomUtil.ToCenter(new System.Drawing.RectangleF((float)newChildShape.Left,
                    (float)newChildShape.Top, (float)newChildShape.Width, (float)newChildShape.Height));

                newChildShape.SetWidthCore(newChildShape.Width / scaleX * scaleY);
                newChildShape.SetHeightCore(newChildShape.Height / scaleY * scaleX);

                PointF shapeLocationFixed = GeomUtil.ToCenter(new System.Drawing.RectangleF((float)newChildShape.Left,
                    (float)newChildShape.Top, (float)newChildShape.Width, (float)newChildShape.Height));

                double dLeft = shapeLocation.X - shapeLocationFixed.X;
                double dTop = shapeLocation.Y - shapeLocationFixed.Y;

                newChildShape.Left += dLeft;
                newChildShape.Top += dTop;
            }
        }

        /// <summary>
        /// Adds the values of attributes 4143 and 4145 to the width and those of 4146 and 4144 to
        /// the height, after converting each from EMU to points. A width or height of zero or less
        /// is written back unchanged.
        /// </summary>
        static void ShiftForBorders(ShapeBase shape)
        {
            double ttlWidth = ConvertUtil.EmuToPoint((int)shape.GetAttr(4143));
            double ttlHeight = ConvertUtil.EmuToPoint((int)shape.GetAttr(4146));
            
            double lr = ConvertUtil.EmuToPoint((int)shape.GetAttr(4145));
            double tb = ConvertUtil.EmuToPoint((int)shape.GetAttr(4144));

            if (shape.Width > 0)
                shape.SetWidthCore(shape.Width + ttlWidth + lr);
            else
                shape.SetWidthCore(shape.Width);

            if (shape.Height > 0)
                shape.SetHeightCore(shape.Height + ttlHeight + tb);
            else
                shape.SetHeightCore(shape.Height);
        }

        static bool HasAdvancedDrawingExtensions(ShapeAttrCollection shapeAttrs)
        {
            return  shapeAttrs.HasAttr(4106) ||
                    shapeAttrs.HasAttr(4108) ||
                    shapeAttrs.HasAttr(4109) ||
                    shapeAttrs.HasAttr(4107);
        }

        /// <summary>
        /// Replaces an ink content part with the shape stored beneath it and returns false when
        /// there is none. Run attributes, z-order and anchor attributes move to the underlying
        /// shape. The hyperlink moves only if the underlying shape has none of its own.
        /// </summary>
        internal static bool TryConvertInkContentPartToUnderlyingShape(ShapeBase shape, DocumentVisitor visitor)
        {
            ShapeBase underlyingShape = shape.UnderlyingShape;
            if (underlyingShape == null)
                return false;

            underlyingShape.SetRunAttrs(shape.GetRunAttrs());
            underlyingShape.ZOrder = shape.ZOrder;

            if (shape.HasHyperlink && !underlyingShape.HasHyperlink)
                underlyingShape.HRef = shape.HRef;

            ShapeAttrSynchronizer.CopyAnchorAttrs(underlyingShape, shape);

            // The visitor handles the underlying shape before the content part is removed, so the
            // part is still in the tree during the visit.
            underlyingShape.Accept(visitor);

            shape.Remove();
            return true;
        }

        /// <summary>
        /// Scales the angle value by 65536 / 60000 and truncates toward zero. Example: 5400000
        /// gives 90 * 65536 = 5898240.
        /// </summary>
        internal static int ConvertRotationToUnderlyingInt(DmlAngle angle)
        {
            return (int)(angle.Value / 60000d * 65536d);
        }

        /// <summary>
        /// Converts TextPathAlignment enum type to ParagraphAlignment enum type.
        /// </summary>
        internal static ParagraphAlignment TextPathAlignmentToParagraphAlignment(TextPathAlignment textPathAlignment)
        {
            // Stretch, LetterJustify and WordJustify all become Justify, and any unlisted value
            // falls back to Left.
            switch (textPathAlignment)
            {
                case TextPathAlignment.Left:
                    return ParagraphAlignment.Left;
                case TextPathAlignment.Right:
                    return ParagraphAlignment.Right;
                case TextPathAlignment.Center:
                    return ParagraphAlignment.Center;
                case TextPathAlignment.Stretch:
                case TextPathAlignment.LetterJustify:
                case TextPathAlignment.WordJustify:
                    return ParagraphAlignment.Justify;
                default:
                    return ParagraphAlignment.Left;
            }
        }

        /// <summary>
        /// Converts PointF to RelPosition
        /// </summary>
        internal static RelPosition ConvertPointFToPosition(PointF position)
        {
            // Points are on a grid centered at the origin, where each axis runs from -0.5 to 0.5.
            // Matching uses exact float equality, so only the nine grid points map to named
            // positions. A point such as (0.25, 0) returns Custom.
            PointF topLeft = new PointF(-0.5f, -0.5f);
            PointF topCenter = new PointF(0, -0.5f);
            PointF topRight = new PointF(0.5f, -0.5f);

            PointF centerLeft = new PointF(-0.5f, 0);
            PointF center = new PointF(0, 0);
            PointF centerRight = new PointF(0.5f, 0);

            PointF bottomLeft = new PointF(-0.5f, 0.5f);
            PointF bottomCenter = new PointF(0, 0.5f);
            PointF bottomRight = new PointF(0.5f, 0.5f);

            if (position == topLeft)
                return RelPosition.TopLeft;
            else if (position == topCenter)
                return RelPosition.TopCenter;
            else if (position == topRight)
                return RelPosition.TopRight;
            else if (position == centerLeft)
                return RelPosition.CenterLeft;
            else if (position == center)
                return RelPosition.Center;
            else if (position == centerRight)
                return RelPosition.CenterRight;
            else if (position == bottomLeft)
                return RelPosition.BottomLeft;
            else if (position == bottomCenter)
                return RelPosition.BottomCenter;
            else if (position == bottomRight)
                return RelPosition.BottomRight;
            else
                return RelPosition.Custom;
        }

        /// <summary>
        /// A null node has no transform. Otherwise any nonzero rotation or either flip counts.
        /// </summary>
        static bool HasTransform(IDmlNode node)
        {
            if (node == null)
                return false;

            return node.GetRotation() != 0d || node.GetFlipH() || node.GetFlipV();
        }
    }
}
