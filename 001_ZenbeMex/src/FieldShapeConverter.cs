/*
 * Turns a field into settings on a shape, with ConvertField choosing a converter by the field type
 * of d.fjsc. The converters walk the sibling nodes between d.apkm() and d.apko() and hand nodes to
 * d.fjsc.fhfw. They copy values parsed from the field code onto the shape or its OleFormat, and
 * most of them end by calling BookmarkVisitorBase.dxdq over the range from d.fjsc to d.apko().
 * ExtractResultShape and UnwrapField are the shared node walkers, and GetCompatScale gives a
 * shrink factor for pictures when the document's UICompat97To2003 option is set.
 */
using System;
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Loading;

internal static partial class FieldShapeConverter
{
    /// <summary>
    /// Field types not listed in the switch are left untouched. Import and IncludePicture fields
    /// are also left alone when PreserveIncludePictureField is set. The shape e is used only by the
    /// embed and link converters, which return early when it is null.
    /// </summary>
    internal static void ConvertField(cfy d, ZenbeMex.Drawing.Shape e, LoadOptions x)
    {
        switch (d.fjsc.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldQuote:
                ConvertQuote(d);
                break;
            case ZenbeMex.Fields.FieldType.FieldHyperlink:
                ConvertHyperlink(d);
                break;
            case ZenbeMex.Fields.FieldType.FieldShape:
                ConvertShapeField(d, x.WarningCallback);
                break;
            case ZenbeMex.Fields.FieldType.FieldImport:
            case ZenbeMex.Fields.FieldType.FieldIncludePicture:
                if (x.PreserveIncludePictureField)
                    break;
                ConvertIncludePicture(d);
                break;
            case ZenbeMex.Fields.FieldType.FieldEmbed:
            case ZenbeMex.Fields.FieldType.FieldHtmlActiveX:
            case ZenbeMex.Fields.FieldType.FieldOcx:
                ConvertEmbed(d, e);
                break;
            case ZenbeMex.Fields.FieldType.FieldLink:
                ConvertLink(d, e);
                break;
            case ZenbeMex.Fields.FieldType.FieldEquation:
                TextRunCleaner.axwd(d);
                break;
        }
    }

    private static void ConvertHyperlink(cfy d)
    {
        if (d.apkm() == null)
            return;

        // The converter acts only when exactly one shape lies in the range: the node after apkm()
        // is a shape whose next sibling is apko(). Any other layout leaves the field as it is.
        ZenbeMex.Drawing.ShapeBase shape = d.apkm().NextSibling as ZenbeMex.Drawing.ShapeBase;
        if (shape != null && shape.NextSibling == d.apko())
        {
            var fieldDef = HyperlinkField.deeq(d);
            // HRef is always set. ScreenTip and Target are overwritten only when the parsed values
            // have content, so existing values on the shape survive otherwise.
            shape.HRef = fieldDef.deew().anqu(false);

            if (TextUtilities.HasContent(fieldDef.deeu()))
                shape.ScreenTip = fieldDef.deeu();

            if (TextUtilities.HasContent(fieldDef.deev()))
                shape.Target = fieldDef.deev();

            UnwrapField(d);
        }
    }

    private static void ConvertQuote(cfy d)
    {
        // Extraction runs only when the node right after apkm() is a shape whose fevz() set
        // reports true for bedl(780). ExtractResultShape is then called with e = false, so it
        // walks the whole range instead of stopping at the first shape.
        ZenbeMex.Drawing.ShapeBase shape = d.apkm().NextSibling as ZenbeMex.Drawing.ShapeBase;
        if (shape != null && shape.fevz().bedl(780))
        {
            ExtractResultShape(d, false, null);
            BookmarkVisitorBase.dxdq(d.fjsc, true, d.apko(), true, grp.None);
        }
    }

    private static void ConvertShapeField(cfy d, ZenbeMex.IWarningCallback e)
    {
        // e = true stops the walk at the first shape or group shape, so any nodes after it stay in
        // place. When start and end have different parents, a warning goes to the callback and
        // null comes back.
        ZenbeMex.Drawing.ShapeBase x = ExtractResultShape(d, true, e);
        if (x != null)
        {
            ZenbeMex.Drawing.ShapeBase y = (ZenbeMex.Drawing.Shape)x.fhfs(NodeType.Shape);
            if (y != null)
            {
                x.feri(fcen(y.feup(), x.feup()));
                // When width or height differ by more than 0.3, attributes 4160 and 4161 of x take
                // y's 4131 and 4132. For example, widths of 100 and 100.5 differ by 0.5, which
                // triggers the copy.
                if (System.Math.Abs((x.Width - y.Width)) > 0.3 || System.Math.Abs((x.Height - y.Height)) > 0.3)
                {
                    x.fevz().eekw(4160, y.fevz()[4131]);
                    x.fevz().eekw(4161, y.fevz()[4132]);
                }

                x.WrapType = ZenbeMex.Drawing.WrapType.Inline;
            }

            BookmarkVisitorBase.dxdq(d.fjsc, true, d.apko(), true, grp.None);
        }
    }

    private static void ConvertIncludePicture(cfy d)
    {
        hqp x = hqp.bugn(d);

        ZenbeMex.Drawing.ShapeBase shapeBase = ExtractResultShape(d, false, null);
        // When the field result holds no shape, a new inline image is created at size 1.0 by 1.0
        // and given the parsed source name.
        if (shapeBase == null)
        {
            var shape = new ZenbeMex.Drawing.Shape(d.fjsc.Document, ShapeType.Image);
            d.fjsc.fhfw(shape);

            shape.feub(1.0);
            shape.feuc(1.0);
            shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
            shape.ImageData.SourceFullName = x.bugn();

            // The picture's bytes are read only when apko().fffc() is false. If fehr returns null,
            // the 1.0 by 1.0 size stays.
            if (!d.apko().fffc())
            {
                byte[] resData = shape.ImageData.fehr();
                if (resData != null)
                {
                    ImageInfo3 source = BytesHelper.abon(resData);
                    double scaleFactor = GetCompatScale(source, d.fjsc.Document);
                    shape.feub(scaleFactor * source.evvj());
                    shape.feuc(scaleFactor * source.evvk());
                }
            }
        }
        else
        {
            var shape = shapeBase as ZenbeMex.Drawing.Shape;
            if (shape != null)
            {
                // Shapes behind text keep their wrap type, and all others become inline. The
                // source name is written only for images that are not links, and only when
                // TextNormalizer.dnih returns false for the parsed name.
                if (!shape.BehindText)
                    shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;

                if (!shape.ImageData.IsLink && !TextNormalizer.dnih(x.bugn()))
                    shape.ImageData.SourceFullName = x.bugn();
            }
        }

        BookmarkVisitorBase.dxdq(d.fjsc, true, d.apko(), true, grp.None);
    }

    /// <summary>
    /// Returns 1.0 unless UICompat97To2003 is set. Otherwise it returns the smaller of two ratios
    /// that bring evvn down to 9690 and evvo down to 13560, so the result never exceeds 1.0.
    /// Example: evvn 19380 and evvo 13560 give 0.5 and 1.0, so 0.5 is returned.
    /// </summary>
    private static double GetCompatScale(ImageInfo3 d, DocumentBase e)
    {
        if (!e.fdfb().cwkz.UICompat97To2003)
            return 1.0;

        double compatScale = d.evvn() > 9690.0 ? 9690.0 / d.evvn() : 1.0;
        double compatScale2 = d.evvo() > 13560.0 ? 13560.0 / d.evvo() : 1.0;

        return compatScale < compatScale2 ? compatScale : compatScale2;
    }

    private static void ConvertEmbed(cfy d, ZenbeMex.Drawing.Shape e)
    {
        if (e == null)
            return;

        // OCX fields become OLE controls, while Embed and HTMLActiveX fields become OLE objects.
        var type = d.fjsc.FieldType == ZenbeMex.Fields.FieldType.FieldOcx ? ShapeType.OleControl : ShapeType.OleObject;

        // Only when apkm() carries an ffqh() object is that key attached and the ProgId taken from
        // the field code's value.
        if (d.apkm().ffqh() != null)
        {
            e.fett(type);
            e.OleFormat.felc((ObjectKey)d.apkm().ffqh());

            FieldCodeBuilder y = FieldCodeBuilder.FromFieldCode(d);
            e.OleFormat.ProgId = y.GetValue();
        }
        else
        {
            // Actual field result is missing. Convert to plain image.
            e.fett(ZenbeMex.Drawing.ShapeType.Image);
        }

        UnwrapField(d);
    }

    private static void ConvertLink(cfy d, ZenbeMex.Drawing.Shape e)
    {
        if (e == null)
            return;

        LinkPathResolver x = LinkPathResolver.axtt(d);
        // Links of kind FileLinkPackageContents are skipped entirely, which leaves both the field
        // and the shape unchanged.
        if (x.axty() == Direction.FileLinkPackageContents)
            return;

        e.fett(ZenbeMex.Drawing.ShapeType.OleObject);

        if (d.apkm().ffqh() != null)
            e.OleFormat.felc((ObjectKey)d.apkm().ffqh());

        // All OLE settings come from the parsed link. SourceItem is replaced only when the link
        // has content for it.
        var f = e.OleFormat;
        f.ProgId = x.axtt();
        f.SourceFullName = x.axtu();
        f.AutoUpdate = x.axtw();
        f.felj(x.axtx());
        f.felc(x.axty());

        if (TextUtilities.HasContent(x.axtv()))
            f.SourceItem = x.axtv();

        UnwrapField(d);
    }

    private static ZenbeMex.Drawing.ShapeBase ExtractResultShape(cfy d, bool e, IWarningCallback x)
    {
        // Every node from after apkm() up to apko() is handed to fhfw, and the method returns the
        // last shape or group shape seen, or the first one when e is true. next is read before the
        // fhfw call so the walk does not depend on the node's links afterwards.
        Node node = d.apkm().NextSibling;
        ShapeBase result = null;
        // The sibling walk relies on d.fjsc and apko() sharing a parent. When they do not, nothing
        // is walked, x receives a Validator warning and null is returned.
        if (d.fjsc.ParentNode != d.apko().ParentNode)
        {
            WarningHelper.dcsu(x, WarningSource.Validator,
                "This document contains a field, which is unsafe to convert to shape", Array.Empty<object>());
        }
        else
        {
            while (node != d.apko())
            {
                var next = node.NextSibling;
                d.fjsc.fhfw(node);

                if (node.NodeType == NodeType.Shape || node.NodeType == NodeType.GroupShape)
                {
                    result = (ShapeBase)node;
                    if (e)
                        break;
                }

                node = next;
            }
        }

        return result;
    }

    private static void UnwrapField(cfy d)
    {
        // NextSibling of apkm() is read again on each pass. Nodes are handed to fhfw while they
        // are shapes, group shapes or nodes accepted by NodeTreeHelper.ehsi, and the loop stops at
        // null or at any other node.
        while (true)
        {
            Node node = d.apkm().NextSibling;
            if (node == null || (!NodeTreeHelper.ehsi(node) && node.NodeType != NodeType.Shape
                                 && node.NodeType != NodeType.GroupShape))
                break;

            d.fjsc.fhfw(node);
        }

        BookmarkVisitorBase.dxdq(d.fjsc, true, d.apko(), true, grp.None);
    }
}
