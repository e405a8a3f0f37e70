/*
 * Reworks the sibling nodes that follow fdInline.K() up to fdInline.F() according to the field's
 * type. A handler either takes a shape out of those nodes, configures the shape passed in, or
 * trims the leading shapes. CallFieldMethod is the only entry point, and equation fields are
 * handed to RC2.m instead of a handler here. Most paths that change nodes finish by calling B9.O
 * on fdInline.d and fdInline.F(), either directly or through TrimShapesBetweenSeparatorEnd. No
 * state is kept between calls.
 */
using System;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Loading;

namespace ZenbeMex.Fields
{
    /// <summary>
    /// Turns the results of shape-related fields into shapes.
    /// </summary>
    internal static class FieldShapeProcessor
    {
        #region Field call

        /// <summary>
        /// Dispatchs the call to appropriate method.
        /// </summary>
        internal static void CallFieldMethod(ZUc fdInline, Shape fldShape, LoadOptions loadOptions)
        {
            // Field types not listed are left untouched. loadOptions is read only for
            // INCLUDEPICTURE/IMPORT and SHAPE fields, and fldShape is used only by LINK and the
            // three OLE types, which return at once when it is null.
            switch (fdInline.d.FieldType)
            {
                case FieldType.FieldQuote:
                    ProcessQuote(fdInline);
                    break;
                case FieldType.FieldEquation:
                    RC2.m(fdInline);
                    break;
                case FieldType.FieldImport:
                case FieldType.FieldIncludePicture:
                    ProcessIncludePicture(fdInline, loadOptions.PreserveIncludePictureField);
                    break;
                case FieldType.FieldLink:
                    ProcessLink(fdInline, fldShape);
                    break;
                case FieldType.FieldEmbed:
                case FieldType.FieldOcx:
                case FieldType.FieldHtmlActiveX:
                    ProcessIncludeOle(fdInline, fldShape);
                    break;
                case FieldType.FieldShape:
                    ProcessShape(fdInline, loadOptions.WarningCallback);
                    break;
                case FieldType.FieldHyperlink:
                    ProcessHyperlink(fdInline);
                    break;
            }
        }
        #endregion

        #region HYPERLINK processing
        /// <summary>
        /// Sets the link of the field to the shape if the shape is the only node of the field.
        /// </summary>
        private static void ProcessHyperlink(ZUc fdInline)
        {
            // Without a node from K() there is no sibling to inspect, so the field is left as it
            // is.
            if (fdInline.K() == null) 
                return;

            ShapeBase shape = fdInline.K().NextSibling as ShapeBase;
            // The link is applied only when exactly one node lies between K() and F() and that
            // node is a ShapeBase. Otherwise nothing happens, not even B9.O.
            if (shape != null && shape.NextSibling == fdInline.F())
            {
                uUh fdHyperlink = uUh.O(fdInline);

                shape.HRef = fdHyperlink.F().Y(false);

                // ScreenTip and Target are assigned only when MN.t returns true for the value, so
                // the shape keeps its own values otherwise.
                if (MN.t(fdHyperlink.N()))
                    shape.ScreenTip = fdHyperlink.N();

                if (MN.t(fdHyperlink.Y()))
                    shape.Target = fdHyperlink.Y();

                TrimShapesBetweenSeparatorEnd(fdInline);
            }
        }
        #endregion

        #region QUOTE processing
        /// <summary>
        /// Removes the shapes of the field when its first shape is flagged.
        /// </summary>
        private static void ProcessQuote(ZUc fdInline)
        {
            // Only the first node after K() is checked. If it is a ShapeBase whose Om().EgiFA(780)
            // is true, every node up to F() is removed and B9.O runs; otherwise the field is left
            // alone.
            ShapeBase shape = fdInline.K().NextSibling as ShapeBase;
            if (shape != null && shape.Om().EgiFA(780))
            {
                RemoveShapeBetweenSeparatorEnd(fdInline, false, null);

                B9.O(fdInline.d, true, fdInline.F(), true, default(lUF));
            }
        }
        #endregion

        #region SHAPE processing
        /// <summary>
        /// Takes the shape of a SHAPE field from the field result.
        /// </summary>
        private static void ProcessShape(ZUc fdInline, IWarningCallback callback)
        {
            // returnFirst is true, so removal stops at the first Shape or GroupShape and any nodes
            // after it stay in place. A parent mismatch returns null, and the field is then left
            // untouched.
            ShapeBase sourceShape = RemoveShapeBetweenSeparatorEnd(fdInline, true, callback);

            if (sourceShape != null)
            {
                ShapeBase sourceImage = (Shape)sourceShape.E(NodeType.Shape);
                if (sourceImage != null)
                {
                    sourceShape.a(MergeAttributes(sourceImage.f(), sourceShape.f()));
                    // A size difference over 0.3 in either dimension copies Om() entries 4131 and
                    // 4132 of the inner shape into entries 4160 and 4161 of the outer one. For
                    // example, widths of 100 and 100.2 copy nothing, while 100 and 100.5 do.
                    if (System.Math.Abs(sourceShape.Width - sourceImage.Width) > 0.3 || System.Math.Abs(sourceShape.Height - sourceImage.Height) > 0.3)
                    {
                        sourceShape.Om().m(4160, sourceImage.Om()[4131]);
                        sourceShape.Om().m(4161, sourceImage.Om()[4132]);
                    }
                    sourceShape.WrapType = WrapType.Inline;
                }
                // Runs only when a shape was taken out, whether or not it held an inner Shape.
                B9.O(fdInline.d, true, fdInline.F(), true, default(lUF));
            }
        }

        /// <summary>
        /// The result is built by zw.d from attributes1, the inner shape's set in ProcessShape.
        /// attributes2.K is then called on it with key 40 and then key 30, and the merged set is
        /// returned.
        /// </summary>
        private static qCF MergeAttributes(qCF attributes1, qCF attributes2)
        {
            qCF attributes = zw.d<qCF>(attributes1);
            attributes2.K(attributes, 40);
            attributes2.K(attributes, 30);
            return attributes;
        }
        #endregion

        /// <summary>
        /// Returns 1 unless UICompat97To2003 is set. Otherwise each measure above its limit gives
        /// the limit divided by the measure, and the smaller factor is returned. For example, X() =
        /// 19380 and F() = 6780 give 0.5 and 1, so the result is 0.5; values within both limits
        /// give 1.
        /// </summary>
        private static double GetShapeSizeLimitScale(v7 image, DocumentBase doc)
        {
            if (!doc.O3().H3.UICompat97To2003)
                return 1d;

            var limitedWidth = image.X() > 9690d ? 9690d / image.X() : 1d;
            var limitedHeight = image.F() > 13560d ? 13560d / image.F() : 1d;
            return limitedWidth < limitedHeight ? limitedWidth : limitedHeight;
        }

        #region INCLUDE OLE processing
        /// <summary>
        /// Creates an ole object connected with the field from its contents.
        /// </summary>
        private static void ProcessIncludeOle(ZUc fdInline, Shape shape)
        {
            if (shape == null)
                return;

            // OCX fields become OLE controls and EMBED or HTMLACTIVEX fields become OLE objects,
            // but only when K().v() is non-null. Without it the shape is turned into an image.
            ShapeType shapeType = fdInline.d.FieldType == FieldType.FieldOcx ? ShapeType.OleControl : ShapeType.OleObject;
            if (fdInline.K().v() != null)
            {
                shape.T4(shapeType);
                shape.OleFormat.e(fdInline.K().v());            

                OUh fdIncludeOle = OUh.c(fdInline);
                shape.OleFormat.ProgId = fdIncludeOle.n();
            }
            else
            {
                shape.T4(ShapeType.Image);
            }

            // Runs on both branches, so once the shape is non-null the leading shapes are trimmed
            // and B9.O is always called.
            TrimShapesBetweenSeparatorEnd(fdInline);
        }
        #endregion
        #region LINK processing

        private static void ProcessLink(ZUc fdInline, Shape shape)
        {
            if (shape == null)
                return;

            // get the link information 
            NUh fdLink = NUh.u(fdInline);

            // When p() is RUe.Rtf, the shape and the field nodes are left unchanged and nothing is
            // trimmed.
            if (fdLink.p() == RUe.Rtf)
                return;

            // set the shape for OLE object
            shape.T4(ShapeType.OleObject);
            // The OLE data is loaded only when K().v() is non-null. The link properties below are
            // set either way.
            if (fdInline.K().v() != null)
                shape.OleFormat.e(fdInline.K().v());
            
            var oleFormat = shape.OleFormat;

            // set the specified properties to the shape's OLE format
            oleFormat.ProgId = fdLink.Y();
            oleFormat.SourceFullName = fdLink.M();
            oleFormat.AutoUpdate = fdLink.U();
            oleFormat.I(fdLink.F());
            oleFormat.U(fdLink.p());

            // SourceItem is assigned only when MN.t returns true for it.
            if (MN.t(fdLink.T()))
                oleFormat.SourceItem = fdLink.T();

            TrimShapesBetweenSeparatorEnd(fdInline);
        }
        #endregion

        #region INCLUDEPICTURE processing
        private static void ProcessIncludePicture(ZUc fdInline, bool preserveField)
        {
            // With PreserveIncludePictureField on, the field keeps its result nodes and no shape
            // is created or changed.
            if (preserveField)
                return;

            ProcessInclude(fdInline);
        }

        private static void ProcessInclude(ZUc fdInline)
        {
            Shape fdShape;

            gUh includeText = gUh.c(fdInline);

            // try to find an existing shape
            ShapeBase shape = RemoveShapeBetweenSeparatorEnd(fdInline, false, null);
            // If no shape was found among the removed nodes, a new inline image is created with Dr
            // and hr first called with 1. It is then sized from its image data only when F().B()
            // is false and ImageData.n() returns a buffer.
            if (shape == null)
            {
                // shape not found, a new one is created
                fdShape = new Shape(fdInline.d.Document, ShapeType.Image);
                fdInline.d.P(fdShape);
                fdShape.Dr(1d);
                fdShape.hr(1d);

                fdShape.WrapType = WrapType.Inline;
                fdShape.ImageData.SourceFullName = includeText.t();

                if (!fdInline.F().B())
                {
                    byte[] currentBuffer = fdShape.ImageData.n();
                    if (currentBuffer != null)
                    {
                        v7 fdGraphicsImage = c7.M(currentBuffer);

                        // For example, with UICompat97To2003 set and X() = 19380, the scale is
                        // 0.5, so y() = 400 gives Dr(200). Without the option, the scale is 1.
                        double scale = GetShapeSizeLimitScale(fdGraphicsImage, fdInline.d.Document);
                        fdShape.Dr(scale * fdGraphicsImage.y());
                        fdShape.hr(scale * fdGraphicsImage.s());
                    }
                }
            }
            else
            {
                // shape exits, we just try set it correctly
                Shape shape1 = shape as Shape;
                // A GroupShape found here is left as it is. A Shape becomes inline unless it is
                // behind text, and it takes includeText.t() as its source only when it isn't a
                // link and IN.H returns false for that string.
                if (shape1 != null)
                {
                    if (!shape1.BehindText)
                        shape1.WrapType = WrapType.Inline;
                    if (!shape1.ImageData.IsLink && !IN.H(includeText.t()))
                        shape1.ImageData.SourceFullName = includeText.t();
                }
            }
            // Runs on every path except the PreserveIncludePictureField one.
            B9.O(fdInline.d, true, fdInline.F(), true, default(lUF));
        }
        #endregion
        #region Interanl routines

        /// <summary>
        /// Removes the nodes between the field start and end and returns the last shape found,
        /// or the first one if <paramref name="returnFirst"/> is set.
        /// </summary>
        private static ShapeBase RemoveShapeBetweenSeparatorEnd(ZUc fdInline, bool returnFirst, IWarningCallback callback)
        {
            Node node = fdInline.K().NextSibling;
            ShapeBase result = null;

            // The walk follows NextSibling links, so F() must share fdInline.d's parent. Otherwise
            // a Validator warning goes through callback and null is returned before any node is
            // touched.
            if (fdInline.d.ParentNode != fdInline.F().ParentNode)
            {
                FCB.c(callback, WarningSource.Validator, YFP.O(-746176299));
                return null;
            }

            while (node != fdInline.F())
            {
                // nextNode is read before P is called, so the walk continues from the node's
                // original sibling whatever P does with the node.
                Node nextNode = node.NextSibling;
                fdInline.d.P(node);
                if (node.NodeType == NodeType.Shape || node.NodeType == NodeType.GroupShape)
                {
                    result = (ShapeBase)node;
                    // Without returnFirst, every node up to F() is passed to P and the last shape
                    // seen is returned. For example, shape A, a run and then shape B give B.
                    if (returnFirst)
                        return result;
                }
                node = nextNode;
            }

            return result;
        }

        /// <summary>
        /// Removes the shapes that directly follow the field start.
        /// </summary>
        private static void TrimShapesBetweenSeparatorEnd(ZUc fdInline)
        {
            // Each pass rereads K().NextSibling, so the loop only advances if P moves that node
            // away. It stops at null or at the first node that is neither a Shape nor a GroupShape
            // and for which hUF.Y is false, since && binds before ||.
            for (; ; )
            {
                Node shape = fdInline.K().NextSibling;
                if (shape == null || !hUF.Y(shape) && shape.NodeType != NodeType.Shape && shape.NodeType != NodeType.GroupShape)
                    break;

                fdInline.d.P(shape);
            } 

            // B9.O runs even when no node was trimmed.
            B9.O(fdInline.d, true, fdInline.F(), true, default(lUF));
        }
        #endregion
    }
}
