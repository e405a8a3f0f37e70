/*
 * Writes a shape transform through the context's ElementWriter3 under a given name, or under a
 * fixed string-table name via WriteShape. Between the efsg and efsh calls with that name, it
 * writes the rotation, two flip flags, and the left/top and width/height pairs. Only for a
 * ScaledElement does it also write the offset and source-size pairs. Every number passes through
 * MathUtil.efpo before it is written.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System.Linq;

internal static class ShapeSerializer
{
    internal static void WriteShape(ShapeTransform2 in_transform, IDocumentContext2 in_context)
    {
        WriteNamedShape(StringTable2.Lookup(-2076344146), in_transform, in_context);
    }

    internal static void WriteNamedShape(string in_name, ShapeTransform2 in_transform, IDocumentContext2 in_context)
    {
        // A null transform writes nothing, not even the efsg and efsh calls.
        if (in_transform == null)
            return;
        ElementWriter3 writer = in_context.GetLoader();
        writer.efsg(in_name);
        ScaledElement scaled;
        FlipOrientation flip;
        int rotation = MathUtil.efpo(in_transform.GetRotation().etem());
        writer.cmvb(StringTable2.Lookup(-2076312389), rotation);
        flip = in_transform.GetFlipOrientation();
        // Both sets both flags, and any value other than Horizontal, Vertical or Both sets
        // neither.
        bool flipHorizontal = flip == FlipOrientation.Horizontal || flip == FlipOrientation.Both;
        bool flipVertical = flip == FlipOrientation.Vertical || flip == FlipOrientation.Both;
        writer.arav(StringTable2.Lookup(-2076316065), flipHorizontal);
        writer.arav(StringTable2.Lookup(-2076316085), flipVertical);
        ShapeXmlWriter.WriteSizeElement(StringTable2.Lookup(-2076344103), MathUtil.efpo(in_transform.GetLeft()), MathUtil.efpo(in_transform.GetTop()), writer);
        ShapeXmlWriter.WriteOffsetElement(StringTable2.Lookup(-2076344107), MathUtil.efpo(in_transform.GetWidth()), MathUtil.efpo(in_transform.GetHeight()), writer);
        scaled = in_transform as ScaledElement;
        if (scaled != null)
        {
            ShapeXmlWriter.WriteSizeElement(StringTable2.Lookup(-2076344127), MathUtil.efpo(scaled.GetOffsetX()), MathUtil.efpo(scaled.GetOffsetY()), writer);
            ShapeXmlWriter.WriteOffsetElement(StringTable2.Lookup(-2076344077), MathUtil.efpo(scaled.GetSourceWidth()), MathUtil.efpo(scaled.GetSourceHeight()), writer);
        }
        writer.efsh(in_name);
    }
}
