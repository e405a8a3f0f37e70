/*
 * Decides whether a top-level shape must become an image, builds that image and puts it into the
 * document tree in place of the original shape. ConvertToImageInPlace chains ConvertToImage and
 * ReplaceWithImage. ConvertToImage picks a route from the marker returned by the shape's format:
 * render to PNG, hand off to another converter, recurse through a group's children, or return the
 * shape's existing fallback. RenderToImageShape copies the source's attributes into a new image
 * shape, strips those that no longer apply and stores PNG bytes from the source's renderer.
 * Smaller helpers accept fallbacks, map alignments and convert angles.
 */
namespace ZenbeMex
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;

    using ZenbeMex.Drawing;
    using ZenbeMex.Rendering;
    using ZenbeMex.Saving;

    /// <summary>
    /// Provides functionality for converting shapes to images.
    /// </summary>
    internal static class ShapeImageConverter
    {
        /// <summary>
        /// Determines whether the top level shape has to be converted to an image.
        /// </summary>
        internal static bool RequiresImageConversion(ZenbeMex.Drawing.ShapeBase shape, pbb visitType)
        {
            // Child shapes return false at once, so a group is judged only as a whole through its
            // top-level shape.
            if (!shape.IsTopLevel) // Do not analyze child shapes.
                return false;

            k3 format = shape.yd();
            g7 marker = format.k31RIm();
            // The g7.n marker needs conversion for every visitor type; for the InkML visitor it is
            // the only one that does, and for other visitors markers i, j, k and l also qualify.
            if (marker == g7.n)
                return true;
            if (visitType == pbb.InkmlVisitor)
                return false;
            return marker == g7.i || marker == g7.j || marker == g7.k || marker == g7.l;
        }

        /// <summary>
        /// Determines whether the shape is a top level ink shape.
        /// </summary>
        internal static bool IsTopLevelInk(ZenbeMex.Drawing.ShapeBase shape)
        {
            // Same test as the first branch of RequiresImageConversion, without the visitor-type
            // check.
            if (!shape.IsTopLevel)
                return false;

            k3 format = shape.yd();
            g7 marker = format.k31RIm();
            return marker == g7.n;
        }

        /// <summary>
        /// Puts the image shape in place of the origin shape and removes the origin.
        /// </summary>
        /// <param name="origin">The shape to replace.</param>
        /// <param name="image">The image shape to insert.</param>
        /// <returns>The image shape.</returns>
        internal static ZenbeMex.Drawing.ShapeBase ReplaceWithImage(ZenbeMex.Drawing.ShapeBase origin, ZenbeMex.Drawing.ShapeBase image)
        {
            // A null image leaves the origin in place and is returned as null, which is how
            // markers that ConvertToImage does not handle end up untouched.
            if (image != null)
            {
                // The image is placed relative to the origin while the origin is still in the
                // tree; the origin is removed only afterwards. AcceptFallback keeps the same
                // order.
                wva.G(image, origin);

                origin.Remove();

                (image.Document as Document)?.ga();
            }

            return image;
        }

        /// <summary>
        /// Converts the shape to an image and puts the image in place of the shape.
        /// </summary>
        internal static ZenbeMex.Drawing.ShapeBase ConvertToImageInPlace(ZenbeMex.Drawing.ShapeBase shape, mbb visitor, bool forceShapeToImage)
        {
            // May return null (unhandled marker or empty group), in which case ReplaceWithImage
            // changes nothing.
            ZenbeMex.Drawing.ShapeBase imageShape = ShapeImageConverter.ConvertToImage(shape, visitor, forceShapeToImage);

            return ShapeImageConverter.ReplaceWithImage(shape, imageShape);
        }

        /// <summary>
        /// Converts the specified shape to an image shape without adding it to the document tree.
        /// </summary>
        internal static ZenbeMex.Drawing.ShapeBase ConvertToImage(ZenbeMex.Drawing.ShapeBase shape, mbb visitor, bool forceShapeToImage)
        {
            zdb.e(shape);

            // When any of the four offset attributes is set, attribute 508 is set on the source.
            // Copies made by RenderToImageShape then lose 508 and all four offsets again in
            // CleanupImageShape.
            if (ShapeImageConverter.HasAnyOffsetAttribute(shape.kd()))
            {
                shape.kd().h(508, true);
            }

            g7 marker = shape.yd().k31RIm();

            switch (marker)
            {
                case g7.c:
                    {
                        // The ydb conversion is used only when OOXML options report q() as true,
                        // or the caller forces it, and the shape has no executable markup. Every
                        // other g7.c shape is rendered to PNG.
                        bool isPresentationSaveOptions = visitor.d is OoxmlSaveOptions
                                        && ((OoxmlSaveOptions)visitor.d).q();

                        if ((isPresentationSaveOptions || forceShapeToImage) && !ShapeImageConverter.HasExecutableMarkup(shape))
                        {
                            return new ydb().c((Shape)shape, visitor);
                        }

                        return ShapeImageConverter.RenderToImageShape(shape, visitor);
                    }

                // These markers go to Adb with false and skip PNG rendering.
                case g7.a:
                case g7.b:
                case g7.i:
                    {
                        return new Adb().c((Shape)shape, false);
                    }

                // Group-like markers are converted child by child; a group with no children yields
                // null.
                case g7.d:
                case g7.j:
                case g7.k:
                    {
                        return ShapeImageConverter.ConvertGroupToImage(shape, visitor, forceShapeToImage);
                    }

                case g7.f:
                case g7.g:
                case g7.h:
                case g7.m: // Canvas.
                    {
                        return ShapeImageConverter.RenderToImageShape(shape, visitor);
                    }

                // When ceb.b accepts the shape for the InkML mode setting and a fallback exists
                // with markup language value 0, the fallback is rendered instead of the ink shape.
                // All other ink shapes render themselves.
                case g7.n:
                    {
                        if (ceb.b(shape, visitor.d.ImlRenderingMode == ImlRenderingMode.InkML) && shape.Cc() != null)
                        {
                            if ((byte)shape.Cc().MarkupLanguage == 0)
                                return ShapeImageConverter.RenderToImageShape(shape.Cc(), visitor);
                        }

                        return ShapeImageConverter.RenderToImageShape(shape, visitor);
                    }

                // Returns the existing fallback shape as is, possibly null, without rendering
                // anything.
                case g7.l:
                    {
                        return shape.Cc();
                    }

                // Unlisted markers give null, so the original shape stays where it is.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates an image shape that holds the rendered shape.
        /// </summary>
        /// <param name="shape">The shape to create the image from.</param>
        /// <returns>The created image shape.</returns>
        internal static ZenbeMex.Drawing.ShapeBase RenderToImageShape(ZenbeMex.Drawing.ShapeBase shape, mbb visitor)
        {
            // The new shape lives in the same document. It takes copies of the source's attribute
            // set and of B(), its size is grown by the text offsets, and its type is set to Image.
            Shape resultImage = new Shape(shape.Document);

            resultImage.ld(sY.a<rca>(shape.kd()));

            // Must follow the attribute copy, because the offsets are read from attributes 4143 to
            // 4146 of the copied set.
            ShapeImageConverter.AddTextOffsetsToSize(resultImage);

            resultImage.D(sY.a<jbb>(shape.B()));

            resultImage.yc(ShapeType.Image);

            // Only canvas shapes carry over alternative text and aspect-ratio locking. The name is
            // taken from the source only when VO.d accepts it; otherwise the new shape keeps its
            // own.
            if (shape.yd().k31RIm() == g7.m)
            {
                resultImage.Name = VO.d(shape.Name) ? shape.Name : resultImage.Name;
                resultImage.AlternativeText = shape.AlternativeText;
                resultImage.AspectRatioLocked = shape.AspectRatioLocked;
            }

            // The pixels come from the source shape's renderer, so this cleanup changes only the
            // attributes of the result, not the rendered image.
            ShapeImageConverter.CleanupImageShape(resultImage);

            ShapeRenderer renderer = shape.GetShapeRenderer();
            resultImage.ImageData.ImageBytes = ShapeImageConverter.RenderToPng(renderer, visitor);

            // With visual effects, the result takes the renderer's bounds in points, which can
            // differ from the copied shape size.
            if (ShapeImageConverter.HasVisualEffects(shape.yd()))
            {
                resultImage.Bounds = renderer.BoundsInPoints;
            }

            return resultImage;
        }

        /// <summary>
        /// Removes the attributes that do not apply to the created image shape.
        /// </summary>
        internal static void CleanupImageShape(Shape shape)
        {
            // Stroking is switched off for the image shape.
            if (shape.Stroked)
                shape.Stroked = false;

            // Removes the flag that ConvertToImage may have set on the source and that the
            // attribute copy carried over.
            shape.kd().Df1RIo(508);

            shape.kd().Df1RIo(459);
            shape.kd().Df1RIo(462);
            shape.kd().Df1RIo(461);
            shape.kd().Df1RIo(505);
            shape.kd().Df1RIo(471);
            shape.kd().Df1RIo(470);
            shape.kd().Df1RIo(464);
            shape.kd().Df1RIo(467);
            shape.kd().Df1RIo(466);
            shape.kd().Df1RIo(465);
            shape.kd().Df1RIo(469);
            shape.kd().Df1RIo(468);
            shape.kd().Df1RIo(460);
            shape.kd().Df1RIo(452);
            shape.kd().Df1RIo(448);
            shape.kd().Df1RIo(449);
            shape.kd().Df1RIo(4107);
            shape.kd().Df1RIo(4109);
            shape.kd().Df1RIo(4106);
            shape.kd().Df1RIo(4108);
            shape.kd().Df1RIo(257);
            shape.kd().Df1RIo(258);
            shape.kd().Df1RIo(259);
            shape.kd().Df1RIo(256);
            shape.kd().Df1RIo(4);
            shape.kd().Df1RIo(265);
            shape.kd().Df1RIo(264);

            // Shapes with markup language value 0 also lose attributes 4160, 4161 and 4156.
            if ((byte)shape.MarkupLanguage == 0)
            {
                shape.kd().Df1RIo(4160);
                shape.kd().Df1RIo(4161);
                shape.kd().Df1RIo(4156);
            }
        }

        /// <summary>
        /// Renders the shape to a PNG and returns a byte array.
        /// </summary>
        internal static byte[] RenderToPng(ShapeRenderer renderer, mbb visitor)
        {
            // Anti-aliasing follows the visitor's save options. Resolution is copied only from
            // HtmlSaveOptions; any other options type leaves the ImageSaveOptions default.
            var saveOptions = new ImageSaveOptions(SaveFormat.Png);

            saveOptions.w(false);
            saveOptions.UseAntiAliasing = visitor.d.UseAntiAliasing;

            if (visitor.d is HtmlSaveOptions htmlSaveOptions)
                saveOptions.Resolution = htmlSaveOptions.ImageResolution;

            using (MemoryStream resultStream = new MemoryStream())
            {
                renderer.Save(resultStream, saveOptions);
                // Rewinds the stream so lo.f reads the PNG from its first byte.
                resultStream.Position = 0;

                return lo.f(resultStream);
            }
        }

        /// <summary>
        /// Returns true if shape markup is executable.
        /// </summary>
        private static bool HasExecutableMarkup(ZenbeMex.Drawing.ShapeBase shape)
        {
            // The cast requires the format to be a y1. The markup counts as executable when either
            // of the two values is non-null.
            var shapeWithMarkup = (y1)shape.yd();

            return shapeWithMarkup.y11RIo() != null || shapeWithMarkup.y11RIq() != null;
        }

        /// <summary>
        /// Creates a group shape that holds the child shapes converted to images.
        /// </summary>
        /// <param name="shape">The group shape to convert.</param>
        /// <returns>The created group shape.</returns>
        private static ZenbeMex.Drawing.ShapeBase ConvertGroupToImage(ZenbeMex.Drawing.ShapeBase shape, mbb visitor, bool forceShapeToImage)
        {
            // A group without children yields null, so ConvertToImageInPlace leaves the original
            // group in place.
            if (!((Node)shape).HasChildNodes)
                return null;

            var resultImage = new ZenbeMex.Drawing.GroupShape(shape.Document);

            // Copies the source's attributes into the new group before its own settings are
            // applied.
            shape.kd().B(resultImage.kd(), false);

            g7 marker = shape.yd().k31RIm();
            // For the g7.k marker, the group's top-level style is cleared and wrap shapes may be
            // inserted before its children.
            bool isWrapped = marker == g7.k;
            if (isWrapped)
                ShapeImageConverter.ClearTopLevelStyle(resultImage);

            resultImage.FlipOrientation = shape.FlipOrientation;
            // Both coordinate extents start at 21600. The source's own I() or J() replaces them
            // only when that value does not exceed the size computed below.
            resultImage.SetShapeAttr(4127, 21600);
            resultImage.SetShapeAttr(4128, 21600);

            resultImage.W(shape.F());
            resultImage.X(shape.G());

            ShapeImageConverter.AddTextOffsetsToSize(resultImage);

            double factorX = 1;
            double factorY = 1;
            // Scales the magnitudes of F() and G() to compare them with I() and J(). For example,
            // F() = 1,000,000 gives shapeCoordsize round(10.058) = 10.
            double coordinateScale = 1.0058283810530921e-05;
            int shapeCoordsize = (int)System.Math.Round(coordinateScale * System.Math.Abs(resultImage.F()));
            int groupCoordsize = (int)System.Math.Round(coordinateScale * System.Math.Abs(resultImage.G()));
            // X factor: if I() is positive and larger than shapeCoordsize, factor = 21600 / I(),
            // so I() = 43200 gives 0.5. If I() is positive but not larger, the factor stays 1 and
            // 4127 takes I(). If I() is not positive and the width passes the Fs.j check, the
            // point width is used instead. Otherwise the factor is 1.
            if (shape.I() > 0)
            {
                if (shape.I() > shapeCoordsize)
                    factorX = 21600d / shape.I();
                else
                    resultImage.SetShapeAttr(4127, shape.I());
            }
            else if (!Fs.j(shape.Width))
            {
                factorX = 21600d / Ag.R(shape.SizeInPoints.Width);
            }
            else
            {
                factorX = 1;
            }

            // Same choice for Y, except that the fallback to the point height depends on Fs.C
            // comparing the height with 0.
            if (shape.J() > 0)
            {
                if (shape.J() > groupCoordsize)
                    factorY = 21600d / shape.J();
                else
                    resultImage.SetShapeAttr(4128, shape.J());
            }
            else if (!Fs.C(shape.Height, 0))
            {
                factorY = 21600d / Ag.R(shape.SizeInPoints.Height);
            }
            else
            {
                factorY = 1;
            }

            // The group's F and G are scaled by the factors, and the int cast truncates.
            resultImage.W((int)(resultImage.F() * factorX));
            resultImage.X((int)(resultImage.G() * factorY));

            // Children are converted recursively with the same visitor and force flag; children
            // that yield null are skipped.
            foreach (ZenbeMex.Drawing.ShapeBase childShape in shape.GetChildNodes(NodeType.Any, false))
            {
                // The non-short-circuit & evaluates u() for every child. A wrap shape is appended
                // just before the image of each child for which it is true in a wrapped group.
                if (((Node)childShape).u() & isWrapped)
                    ShapeImageConverter.AppendWrapShape(resultImage);

                ZenbeMex.Drawing.ShapeBase groupChildShapeImage = ShapeImageConverter.ConvertToImage(childShape, visitor, forceShapeToImage);
                if (groupChildShapeImage != null)
                {
                    // Position and size are scaled by the same factors. With factorX 0.5, a Left
                    // of 100 becomes 50 and a Width of 80 becomes 40.
                    groupChildShapeImage.Left = groupChildShapeImage.Left * factorX;
                    groupChildShapeImage.Top = groupChildShapeImage.Top * factorY;
                    groupChildShapeImage.dc(groupChildShapeImage.Width * factorX);
                    groupChildShapeImage.ec(groupChildShapeImage.Height * factorY);

                    ShapeImageConverter.AdjustRotatedShapeSize(groupChildShapeImage, factorX, factorY);

                    resultImage.AppendChild<ZenbeMex.Drawing.ShapeBase>(groupChildShapeImage);
                }
            }

            return resultImage;
        }

        /// <summary>
        /// Appends a wrap image shape to the group shape.
        /// </summary>
        /// <param name="shape">The group shape to append the wrap shape to.</param>
        private static void AppendWrapShape(ZenbeMex.Drawing.GroupShape shape)
        {
            // Each wrap shape is an Image shape with attributes 4131 and 4132 set to 21600 and 447
            // set to true.
            var wrapShape = new Shape(shape.Document, ShapeType.Image);

            wrapShape.SetShapeAttr(4131, 21600d);
            wrapShape.SetShapeAttr(4132, 21600d);
            wrapShape.SetShapeAttr(447, true);

            shape.AppendChild<Shape>(wrapShape);
        }

        /// <summary>
        /// Updates the group shape attributes and removes its css style.
        /// </summary>
        /// <param name="shape">The group shape to update.</param>
        private static void ClearTopLevelStyle(ZenbeMex.Drawing.GroupShape shape)
        {
            shape.c(Dba.b);
            // Attribute 896 is the stored CSS style that GroupShapeHtmlWriter.FormatPosition would
            // otherwise prefer.
            shape.RemoveShapeAttr(896);
        }

        private static void AdjustRotatedShapeSize(ZenbeMex.Drawing.ShapeBase shape, double groupShapeScaleX, double groupShapeScaleY)
        {
            double rotation = shape.Rotation;
            // Only rotations in [45, 135) or [225, 315) count as sideways. For such shapes the
            // axis scales are exchanged. With factors 0.5 and 2, a 100×40 shape first scaled to
            // 50×80 becomes 200×20, as if width had been scaled by Y and height by X.
            if (rotation >= 45 && rotation < 135 || rotation >= 225 && rotation < 315)
            {
                var initialBounds = new RectangleF((float)shape.Left, (float)shape.Top, (float)shape.Width, (float)shape.Height);
                PointF initialCenter = Vi.a(initialBounds);

                shape.dc(shape.Width / groupShapeScaleX * groupShapeScaleY);
                shape.ec(shape.Height / groupShapeScaleY * groupShapeScaleX);

                var bounds = new RectangleF((float)shape.Left, (float)shape.Top, (float)shape.Width, (float)shape.Height);
                PointF center = Vi.a(bounds);

                // Moves the shape back so its center matches the center it had before resizing, so
                // the resized shape does not drift.
                double moveX = initialCenter.X - center.X;
                double moveY = initialCenter.Y - center.Y;

                shape.Left = shape.Left + moveX;
                shape.Top = shape.Top + moveY;
            }
        }

        /// <summary>
        /// Positive dimensions grow by the offsets on their two sides. Zero or negative dimensions
        /// are written back unchanged.
        /// </summary>
        private static void AddTextOffsetsToSize(ZenbeMex.Drawing.ShapeBase shape)
        {
            // Each offset attribute is cast to int and passed through Ag.La before being added to
            // the size.
            double topTextOffset = Ag.La((int)shape.FetchShapeAttr(4146));
            double bottomTextOffset = Ag.La((int)shape.FetchShapeAttr(4144));
            double leftTextOffset = Ag.La((int)shape.FetchShapeAttr(4143));
            double rightTextOffset = Ag.La((int)shape.FetchShapeAttr(4145));

            if (shape.Width > 0.0)
            {
                shape.dc(shape.Width + leftTextOffset + rightTextOffset);
            }
            else
            {
                shape.dc(shape.Width);
            }

            if (shape.Height > 0.0)
            {
                shape.ec(shape.Height + topTextOffset + bottomTextOffset);
            }
            else
            {
                shape.ec(shape.Height);
            }
        }

        /// <summary>
        /// Checks that at least one of the offset attributes is specified.
        /// </summary>
        private static bool HasAnyOffsetAttribute(rca props)
        {
            // True when at least one of the four offset attributes is present.
            return props.Df1RIA(4106) || props.Df1RIA(4108) || props.Df1RIA(4109) || props.Df1RIA(4107);
        }

        /// <summary>
        /// Returns false when there is no fallback. Otherwise the fallback gets the shape's B()
        /// value and z-order, and it inherits the hyperlink only when the shape has one and the
        /// fallback does not. It is then placed relative to the shape, visited, and only after that
        /// is the shape removed.
        /// </summary>
        internal static bool AcceptFallback(ZenbeMex.Drawing.ShapeBase shape, ZenbeMex.DocumentVisitor visitor)
        {
            ZenbeMex.Drawing.ShapeBase fallback = shape.Cc();
            if (fallback == null)
                return false;

            fallback.D(shape.B());
            fallback.ZOrder = shape.ZOrder;
            if (shape.ob() && !fallback.ob())
                fallback.HRef = shape.HRef;

            wva.G(fallback, shape);

            fallback.Accept(visitor);
            shape.Remove();

            return true;
        }

        internal static int ToFixedPointDegrees(i5 degrees)
        {
            // Divides by 60000 and shifts into 16.16 fixed point. For example, i() = 5,400,000
            // gives 90 × 65536 = 5,898,240; the cast truncates toward zero.
            return (int)(degrees.i() / 60000.0 * (1 << 16));
        }

        internal static ParagraphAlignment ToParagraphAlignment(TextPathAlignment textPathAlignment)
        {
            // All three justify-like modes collapse to Justify, and any unlisted value falls back
            // to Left.
            switch (textPathAlignment)
            {
                case TextPathAlignment.Left: return ParagraphAlignment.Left;
                case TextPathAlignment.Right: return ParagraphAlignment.Right;
                case TextPathAlignment.Center: return ParagraphAlignment.Center;
                case TextPathAlignment.Stretch:
                case TextPathAlignment.LetterJustify:
                case TextPathAlignment.WordJustify: return ParagraphAlignment.Justify;
                default: return ParagraphAlignment.Left;
            }
        }

        /// <summary>
        /// Gets the alignment using relative top-left shape coordinates.
        /// </summary>
        internal static e8 GetCssAlignment(PointF point)
        {
            // Uses exact float equality over the nine combinations of -0.5, 0 and 0.5. A y of -0.5
            // maps to Bottom and 0.5 to Top. Any other point, even 0.49, returns e8.End.
            if (point == new PointF(-0.5f, -0.5f))
                return e8.BottomLeft;

            if (point == new PointF(0.0f, -0.5f))
                return e8.BottomCenter;

            if (point == new PointF(0.5f, -0.5f))
                return e8.BottomRight;

            if (point == new PointF(-0.5f, 0.0f))
                return e8.MiddleLeft;

            if (point == new PointF(0.0f, 0.0f))
                return e8.MiddleCenter;

            if (point == new PointF(0.5f, 0.0f))
                return e8.MiddleRight;

            if (point == new PointF(-0.5f, 0.5f))
                return e8.TopLeft;

            if (point == new PointF(0.0f, 0.5f))
                return e8.TopCenter;

            if (point == new PointF(0.5f, 0.5f))
                return e8.TopRight;

            return e8.End;
        }

        /// <summary>
        /// Determines whether the rendered bounds should be applied to the image shape.
        /// </summary>
        /// <param name="format">The shape format to check.</param>
        /// <returns>The value indicates whether the format has visual effects.</returns>
        private static bool HasVisualEffects(k3 format)
        {
            // A null format counts as having no effects, so the copied bounds are kept.
            if (format == null)
                return false;

            return format.j31RIx() != 0
                || format.j31RIk()
                || format.j31RIn();
        }
    }
}
