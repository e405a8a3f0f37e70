using System;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

/// <summary>
///     Implements processing of the hyperlink element.
/// </summary>
internal sealed class HyperlinkFieldWriter : ElementHandlerBase
{
    /// <summary>
    /// Handles the hyperlink element in one of two ways. If its children produced a single shape,
    /// that shape carries the link. Otherwise the children are wrapped in a HYPERLINK field.
    /// </summary>
    public HyperlinkFieldWriter()
    {
    }

    /// <summary>
    ///     Reads contents of the element and transforms it into an PELNELIN representation.
    /// </summary>
    internal override void WriteElement(DocumentBuilder3 context)
    {
        // Go through the supported attributes.
        string nv = string.Empty;
        string nv2 = string.Empty;
        string subAddress = string.Empty;
        string target = string.Empty;
        FieldStart here;
        Run oe;
        string bookmarkName = string.Empty;
        bool isExternal = false;
        TokenReader3 l = context.abfq();
        while (l.aavb())
        {
            string text = l.aavj();
            if (text == StringTable.cgza(1247596586))
            {
                nv = l.aavm();
            }
            else if (text == StringTable.cgza(1247652080))
            {
                bookmarkName = l.aavm();
            }
            else if (text == StringTable.cgza(1247594904))
            {
                isExternal = l.aavr();
            }
            else if (text == StringTable.cgza(1247139446))
            {
                nv2 = context.abfr(l.aavm());
            }
            else if (text == StringTable.cgza(1247594941))
            {
                subAddress = l.aavm();
            }
            else if (text == StringTable.cgza(1247594926))
            {
                target = l.aavm();
            }
            else
            {
                // An unknown attribute only raises a minor formatting-loss warning, and reading
                // continues with the next attribute.
                l.damf(WarningType.MinorFormattingLoss, WarningSource.Docx, l.aavj());
            }
        }
        // Remember the last node before the children are read.
        Node nd = context.dawm().LastChild;
        ewtb(context);
        // If the only node added by the children is a shape,
        // then reuse this shape as the hyperlink.
        Node nd2 = context.dawm().LastChild;
        // Exactly one node was appended when the shape's previous sibling is the node recorded
        // before the children. If the parent was empty, both are null and the check still matches.
        if (nd2 is ShapeBase shapeBase && shapeBase.PreviousSibling == nd)
        {
            shapeBase.feri(898, UrlHelper.dnhz(nv2, nv));
            if (StringHelper.dwlf(subAddress))
                shapeBase.feri(4120, subAddress);
            if (StringHelper.dwlf(target))
                shapeBase.feri(909, target);
        }
        else
        {
            // Wrap the nodes added above in a hyperlink field.
            here = new FieldStart(context.abfp(), new PropertyBag4(), FieldType.FieldHyperlink);
            // The start, code run and separator are each inserted relative to the node inserted
            // just before. That keeps them in the order start, code, separator ahead of the child
            // nodes.
            context.dawa(context.dawm(), here, nd);
            // The last argument is the negated attribute. A link with no such attribute therefore
            // gets true.
            HyperlinkField field = new HyperlinkField(nv2, nv, target, subAddress, bookmarkName, !isExternal);
            field.Normalize();
            oe = new Run(context.abfp(), field.ToFieldCode());
            context.dawa(context.dawm(), oe, here);
            FieldSeparator ofs = new FieldSeparator(context.abfp(), new PropertyBag4(), FieldType.FieldHyperlink);
            context.dawa(context.dawm(), ofs, oe);
            FieldEnd oh = new FieldEnd(context.abfp(), new PropertyBag4(), FieldType.FieldHyperlink, true);
            // The end goes in through a different call from the three nodes above, after the child
            // nodes.
            context.dawb(oh);
            // Remove any duplicate formatting that may have been copied on
            // insertion from the subsequent run we referenced.
            if (nd2 != null && nd2.NodeType == NodeType.Run)
            {
                PropertyBag4 rff = ((Run)nd2).fgfg();
                rff.eeky(oe.fgfg(), new int[] { 0x82 });
                rff.eeky(here.fgfg(), new int[] { 0x82 });
                rff.eeky(ofs.fgfg(), new int[] { 0x82 });
                rff.eeky(oh.fgfg(), new int[] { 0x82 });
            }
        }
    }
}
