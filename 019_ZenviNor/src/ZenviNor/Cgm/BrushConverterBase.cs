/*
 * Converts fill brushes into pattern resources for the output document, and gives pattern writers
 * a shared base that writes their dictionary fields and pattern matrix. CreateBrush picks a path
 * by brush kind. Textures and hatches become bitmap paint nodes. Linear and path gradients are
 * drawn into PNG bitmaps, wrapped in textures and registered through the context's writer, which
 * returns the resource. Subclasses supply the count that WriteFields emits and the base transform
 * that ApplyTransform combines with the document's device transform. EncodingDetector is a
 * separate static helper that maps code pages and recognizes byte signatures at the start of a
 * buffer.
 */
using ZenviNor.CoreExceptions.Rendering;
using ZenviNor.Cgm.Image;
using ZenviNor.Cgm.Mock;
using ZenviNor.Cgm.PortableDocumentFormat;
using System;
using ZenviNor.System.Mathematics;
using ZenviNor.FileFormats.Cgm.PortableDocumentFormat;
using ZenviNor.FileFormats.Cgm.ImageFilters;
using System.IO;
using ZenviNor.FileFormats.Cgm.Mock;
using System.Collections;
using ZenviNor.System.Drawing;
using ZenviNor.Cgm.Primitives;
using ZenviNor.FileFormats.Cgm.Vector;
using ZenviNor.FileFormats.Cgm.Primitives;
using ZenviNor.Cgm.Vector;

namespace ZenviNor.Cgm
{
    internal abstract class BrushConverterBase : PayloadWriter6
    {
        protected ResourceCache4 Source;
        protected StrokeRenderer Resolver;
        /// <summary>
        /// Copy of the document's device transform, taken with Clone when the converter is built;
        /// ApplyTransform appends it to the subclass's base transform.
        /// </summary>
        private readonly Transform2 deviceTransform;

        /// <summary>
        /// Value written under the second WriteFields key.
        /// </summary>
        protected abstract int GetCount();

        /// <summary>
        /// Returning null makes ApplyTransform write a plain pixel-to-point scale instead of
        /// combining a base matrix with the device transform.
        /// </summary>
        protected abstract Transform2 GetBaseTransform();

        internal BrushConverterBase(ConversionContext context) : base(context)
        {
            this.Source = (new ResourceCache4(context));
            // Source is assigned first because the renderer is constructed with it, along with the
            // context and this converter.
            this.Resolver = (new StrokeRenderer(Context, Source, this));
            this.deviceTransform = this.Context.GetLink().GetDocument().GetDeviceTransform().Clone();
        }

        /// <summary>
        /// Writes two entries: a fixed key/value pair, then the subclass's GetCount under a second
        /// key.
        /// </summary>
        internal override void WriteFields(OffsetTableWriter writer)
        {
            writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922779653));
            writer.WriteEntry(ResourceStrings2.GetString(-922779700), this.GetCount());
        }

        /// <summary>
        /// The transform argument is passed on only in the path-gradient case; the linear-gradient
        /// case passes null instead.
        /// </summary>
        internal static BrushConverterBase CreateBrush(Brush3 brush, ConversionContext context, Transform2 transform)
        {
            BrushType3 kind = brush.GetKind();
            switch (kind)
            {
                // Kinds not matched below leave the switch and reach the NotSupportedException at
                // the end.
                default:
                {
                    break;
                }

                case BrushType3.Texture:
                {
                    // The kind check is what makes this cast valid; a brush reporting Texture that
                    // is not a TextureData throws InvalidCastException.
                    return new BitmapPaintNode(context, (TextureData)brush);
                }

                case BrushType3.Hatch:
                {
                    return new BitmapPaintNode(context, (HatchEntityAdapter)brush);
                }

                case BrushType3.LinearGradient:
                {
                    // The gradient is drawn into a bitmap whose area is held near 262144 pixels; a
                    // pattern matrix then maps the bitmap back onto the original bounds.
                    LinearGradientFill gradient = (LinearGradientFill)brush;
                    FloatRect bounds = gradient.GetBounds();
                    Transform2 originalTransform = gradient.GetTransform();
                    FloatRect area;
                    float scaleX;
                    float scaleY;
                    if (bounds.GetWidth() * bounds.GetHeight() > 262144f)
                    {
                        // Example: 1024 by 1024 bounds give 1048576 pixels, so the factor is
                        // sqrt(0.25) = 0.5 and the bitmap is 512 by 512. Both axes share the
                        // factor, which keeps the aspect ratio. The angle is not probed in this
                        // branch.
                        float factor = (float)System.Math.Sqrt(262144f / bounds.GetWidth() / bounds.GetHeight());
                        scaleY = factor;
                        scaleX = factor;
                        area = new FloatRect((float)System.Math.Floor(bounds.GetX() * scaleX), (float)System.Math.Floor(bounds.GetY() * scaleY), (float)System.Math.Ceiling(bounds.GetWidth() * scaleX), (float)System.Math.Ceiling(bounds.GetHeight() * scaleY));
                    }
                    else
                    {
                        // Smaller gradients are drawn at their own size, with the origin floored
                        // and the size rounded up to whole pixels.
                        area = new FloatRect((float)System.Math.Floor(bounds.GetX()), (float)System.Math.Floor(bounds.GetY()), (float)System.Math.Ceiling(bounds.GetWidth()), (float)System.Math.Ceiling(bounds.GetHeight()));
                        scaleY = 1f;
                        scaleX = 1f;
                        double angle = gradient.GetAngle();
                        // The probe brush is built with angle 0 when the angle is not a multiple
                        // of 90, and with the real angle otherwise; the original angle is put back
                        // once probing ends.
                        if (gradient.GetAngle() % 90 != 0)
                        {
                            gradient.SetAngle(0);
                        }

                        ShapePath probe = ((ShapePath)BrushConverter2.CreateBrush(gradient));
                        try
                        {
                            Offset2D[] edge = new Offset2D[2]
                            {
                                (new Offset2D(area.GetLeft(), area.GetTop())),
                                (new Offset2D(area.GetRight(), area.GetTop()))
                            };
                            // Measures the top edge before and after the probe brush's transform.
                            // If the transform lengthens it, the bitmap width becomes the longer
                            // length and scaleX shrinks to match. Example: width 100 and
                            // transformed length 141.4 give a 142-pixel width and scaleX = 100 /
                            // 142, about 0.704.
                            double lengthBefore = BrushConverterBase.Distance(edge[0], edge[1]);
                            probe.Transform().TransformPoints(edge);
                            double lengthAfter = BrushConverterBase.Distance(edge[0], edge[1]);
                            if (lengthBefore < lengthAfter)
                            {
                                area = new FloatRect((float)System.Math.Floor(bounds.GetX()), (float)System.Math.Floor(bounds.GetY()), (float)System.Math.Ceiling(lengthAfter), (float)System.Math.Ceiling(bounds.GetHeight()));
                                scaleX = bounds.GetWidth() / area.GetWidth();
                            }
                        }
                        finally
                        {
                            if (probe != null)
                            {
                                ((System.IDisposable)probe).Dispose();
                            }
                        }

                        gradient.SetAngle(angle);
                    }

                    // The bounds are set to the bitmap area so the brush created next covers the
                    // bitmap; the bounds and transform captured earlier are restored before
                    // returning.
                    gradient.SetBounds(area);
                    ImageBuffer image = (new ImageBuffer((int)(area.GetWidth()), (int)(area.GetHeight())));
                    try
                    {
                        CanvasScope canvas = (new CanvasScope(image));
                        try
                        {
                            ShapePath shape = ((ShapePath)BrushConverter2.CreateBrush(gradient));
                            try
                            {
                                System.IO.MemoryStream stream = (new System.IO.MemoryStream());
                                try
                                {
                                    // The brush's transform becomes the pattern matrix, and is
                                    // then reset to identity so the fill draws in plain bitmap
                                    // pixels.
                                    Transform2 patternTransform = TransformHexConverter.ToTransform(shape.Transform());
                                    shape.SetTransform(new AffineMatrix8());
                                    canvas.GetCanvas().FillRectangle(shape, 0f, 0f, image.GetWidth(), image.GetHeight());
                                    image.Save(stream, ImageFormat.Png);
                                    TextureData texture = (new TextureData(stream.ToArray()));
                                    // These appended steps map bitmap pixels back to the original
                                    // space. They shift by the area origin, undo the downscale
                                    // with 1/scale, then shift by minus the bounds origin.
                                    // Example: bounds x 100 and scale 0.5 give area x 50, so pixel
                                    // 0 moves to 50, then 100, then 0.
                                    patternTransform.Translate(area.GetX(), area.GetY(), MatrixOrder.Append);
                                    patternTransform.Scale(1f / scaleX, 1f / scaleY, MatrixOrder.Append);
                                    patternTransform.Translate(-bounds.GetX(), -bounds.GetY(), MatrixOrder.Append);
                                    texture.SetTransform(patternTransform);
                                    // Restores the transform and bounds read at the start, so the
                                    // caller's brush ends as it began.
                                    gradient.SetTransform(originalTransform);
                                    gradient.SetBounds(bounds);
                                    // The texture already carries its full matrix, so null is
                                    // passed rather than the caller's transform.
                                    return context.GetWriter().GetOrAddPatternResource(texture, null);
                                }
                                finally
                                {
                                    ((System.IDisposable)stream).Dispose();
                                }
                            }
                            finally
                            {
                                if (shape != null)
                                {
                                    ((System.IDisposable)shape).Dispose();
                                }
                            }
                        }
                        finally
                        {
                            ((System.IDisposable)canvas).Dispose();
                        }
                    }
                    finally
                    {
                        ((System.IDisposable)image).Dispose();
                    }
                }

                case BrushType3.PathGradient:
                {
                    // The point scan serves only to reject fills with zero width or height; the
                    // bitmap size comes from the recorder's bounds instead.
                    PathGradientFill fill = (PathGradientFill)brush;
                    // maxX and maxY start at MinValue, so all-negative points still set the
                    // maxima.
                    float minX = System.Single.MaxValue;
                    float minY = System.Single.MaxValue;
                    float maxX = System.Single.MinValue;
                    float maxY = System.Single.MinValue;
                    // Only PathGeometry3 children, and within them only PointSequence3 children,
                    // add points; other child types are skipped.
                    for (int geometryIndex = 0; geometryIndex < fill.GetPathData().ChildCount(); geometryIndex++)
                    {
                        PathGeometry3 geometry = (fill.GetPathData()[geometryIndex] as PathGeometry3);
                        if (geometry == null)
                        {
                            continue;
                        }

                        for (int segmentIndex = 0; segmentIndex < geometry.ChildCount(); segmentIndex++)
                        {
                            PointSequence3 sequence = (geometry[segmentIndex] as PointSequence3);
                            if (sequence == null)
                            {
                                continue;
                            }

                            foreach (Vector3D2 point in sequence.GetPoints())
                            {
                                if (point.GetX() < minX)
                                {
                                    minX = (float)point.GetX();
                                }

                                if (point.GetX() > maxX)
                                {
                                    maxX = (float)point.GetX();
                                }

                                if (point.GetY() < minY)
                                {
                                    minY = (float)point.GetY();
                                }

                                if (point.GetY() > maxY)
                                {
                                    maxY = (float)point.GetY();
                                }
                            }
                        }
                    }

                    // Example: a horizontal line from (0,5) to (10,5) has minY = maxY = 5, so
                    // SourceWrapper is thrown with the brush.
                    if (maxX == minX || maxY == minY)
                    {
                        throw new SourceWrapper(brush);
                    }

                    PathRecorder2 recorder = (new PathRecorder2());
                    fill.GetPathData().Visit(recorder);
                    FloatRect recordedBounds = recorder.GetRecorder().GetBounds();
                    // The recorder's bounds, cut to whole pixels by the int casts, set the bitmap
                    // size.
                    ImageBuffer image = (new ImageBuffer((int)(recordedBounds.GetWidth()), (int)(recordedBounds.GetHeight())));
                    try
                    {
                        CanvasScope canvas = (new CanvasScope(image));
                        try
                        {
                            PathGradientBrush gradientBrush = ((PathGradientBrush)BrushConverter2.CreateBrush(fill));
                            try
                            {
                                System.IO.MemoryStream stream = (new System.IO.MemoryStream());
                                try
                                {
                                    // The fill's transform is cloned for the texture before the
                                    // brush's path is reset with a new AffineMatrix8 for drawing
                                    // into the bitmap.
                                    Transform2 fillTransform = fill.GetTransform().Clone();
                                    gradientBrush.SetPath(new AffineMatrix8());
                                    canvas.GetCanvas().FillRectangle(gradientBrush, 0f, 0f, image.GetWidth(), image.GetHeight());
                                    image.Save(stream, ImageFormat.Png);
                                    TextureData texture = (new TextureData(stream.ToArray()));
                                    texture.SetTransform(fillTransform);
                                    // The brush's wrap mode is handed to the texture through
                                    // SetOwner.
                                    texture.SetOwner(gradientBrush.GetWrapMode());
                                    // Unlike the linear case, the caller's transform is passed on
                                    // here.
                                    return context.GetWriter().GetOrAddPatternResource(texture, transform);
                                }
                                finally
                                {
                                    ((System.IDisposable)stream).Dispose();
                                }
                            }
                            finally
                            {
                                if (gradientBrush != null)
                                {
                                    ((System.IDisposable)gradientBrush).Dispose();
                                }
                            }
                        }
                        finally
                        {
                            ((System.IDisposable)canvas).Dispose();
                        }
                    }
                    finally
                    {
                        ((System.IDisposable)image).Dispose();
                    }
                }
            }

            throw new System.NotSupportedException(ResourceStrings2.GetString(-922779687));
        }

        /// <summary>
        /// Writes the pattern matrix. With a base transform, the matrix is that transform followed
        /// by the device transform. Without one, it is a uniform scale of PixelsToPoints(1) on both
        /// axes with no translation.
        /// </summary>
        protected void ApplyTransform(OffsetTableWriter writer)
        {
            Transform2 transform;
            if (this.GetBaseTransform() == null)
            {
                float scale = ((float)UnitConverter3.PixelsToPoints(1));
                transform = new Transform2(scale, 0, 0, scale, 0, 0);
            }
            else
            {
                // Multiply runs on the clone, so the object returned by GetBaseTransform is left
                // as it was.
                transform = this.GetBaseTransform().Clone();
                transform.Multiply(this.deviceTransform, MatrixOrder.Append);
            }

            writer.WriteEntry(ResourceStrings2.GetString(-922786054), transform);
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override ComponentKind2 GetKind()
        {
            return ComponentKind2.Pattern;
        }

        /// <summary>
        /// Euclidean length, used to tell whether the probe transform stretched the top edge.
        /// </summary>
        private static double Distance(Offset2D a, Offset2D b)
        {
            double dx = a.GetX() - b.GetX();
            double dy = a.GetY() - b.GetY();
            return System.Math.Sqrt(dx * dx + dy * dy);
        }
    }

    internal static class EncodingDetector
    {
        /// <summary>
        /// Maps code-page keys to boxed int values. A missing key reads back as null from the
        /// Hashtable, and LookupMapping turns that into defaultValue.
        /// </summary>
        private static readonly System.Collections.Hashtable codePageMap;

        private static readonly byte[] defaultPreamble;

        private static readonly byte[] signature1;

        private static readonly byte[] signature2;

        private static readonly byte[] signature3;

        private static readonly byte[] signature4;

        private static readonly byte[] signature5;

        /// <summary>
        /// Index-aligned with encodings: a match on signatures[i] returns encodings[i].
        /// </summary>
        private static readonly byte[][] signatures;

        private static readonly System.Text.Encoding[] encodings;

        public static int LookupMapping(int codePage, int defaultValue)
        {
            object mapped = EncodingDetector.codePageMap[codePage];
            if (mapped == null)
            {
                return defaultValue;
            }

            return (int)mapped;
        }

        /// <summary>
        /// Tries signatures in array order and stops at the first whose bytes all equal the start
        /// of data. Signatures longer than length are skipped. If one signature is a prefix of
        /// another, whichever comes first wins. With no match it returns null and preambleLength
        /// stays 0.
        /// </summary>
        public static System.Text.Encoding DetectEncoding(byte[] data, int length, out int preambleLength)
        {
            int signatureIndex;
            int byteIndex;
            System.Text.Encoding result = null;
            preambleLength = 0;
            for (signatureIndex = 0; signatureIndex < EncodingDetector.signatures.Length && result == null; signatureIndex++)
            {
                int signatureLength;
                byte[] signature = EncodingDetector.signatures[signatureIndex];
                signatureLength = signature.Length;
                if (signatureLength <= length)
                {
                    bool matches = true;

                    for (byteIndex = 0; byteIndex < signatureLength; byteIndex++)
                    {
                        if (signature[byteIndex] != data[byteIndex])
                        {
                            matches = false;
                            break;
                        }
                    }

                    if (matches)
                    {
                        result = EncodingDetector.encodings[signatureIndex];
                        preambleLength = signatureLength;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the same array instance on every call, not a copy.
        /// </summary>
        public static byte[] GetPreamble()
        {
            return EncodingDetector.defaultPreamble;
        }
    }
}
