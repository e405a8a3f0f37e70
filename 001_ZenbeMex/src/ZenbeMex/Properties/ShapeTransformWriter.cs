/*
 * Serializes a shape transform as a DrawingML element named by the caller, with xfrm as the
 * default. It writes rotation, flip flags, offset and extent, and adds child offset and extent
 * only when the transform is an mUe.
 */
using ZenbeMex.Drawing;

namespace ZenbeMex.Properties;

/// <summary>
/// Dml framework serializer for Shape types.
/// </summary>
internal static class ShapeTransformWriter
{
    /// <summary>
    /// Serializes transform, rotation, flipping and sizing properties of <paramref name="transform" />.
    /// </summary>
    internal static void Write(global::bUe transform, global::bUV context)
    {
        global::ZenbeMex.Properties.ShapeTransformWriter.WriteTransform("xfrm", transform, context);
    }

    internal static void WriteTransform(string elementName, global::bUe transform, global::bUV context)
    {
        // A null transform writes nothing, not even an empty element.
        if (transform == null)
        {
            return;
        }
        global::kUR writer = context.cURiFt();
        writer.jpiFv(elementName);
        int rotation = global::YJ.F(transform.F().O());
        writer.M("rot", rotation);
        FlipOrientation flipOrientation = transform.U();
        // Both sets both flags. For example, Horizontal gives flipH true and flipV false.
        bool value = flipOrientation == FlipOrientation.Horizontal || flipOrientation == FlipOrientation.Both;
        bool value2 = flipOrientation == FlipOrientation.Vertical || flipOrientation == FlipOrientation.Both;
        writer.kURiFF("flipH", value);
        writer.kURiFF("flipV", value2);
        global::KUN.v("off", global::YJ.F(transform.s()), global::YJ.F(transform.A()), writer);
        global::KUN.c("ext", global::YJ.F(transform.p()), global::YJ.F(transform.y()), writer);
        // Only this subtype carries child coordinates, so other transforms never get chOff and
        // chExt.
        if (transform is global::mUe childTransform)
        {
            global::KUN.v("chOff", global::YJ.F(childTransform.u()), global::YJ.F(childTransform.g()), writer);
            global::KUN.c("chExt", global::YJ.F(childTransform.m()), global::YJ.F(childTransform.O()), writer);
        }
        writer.jpiFc(elementName);
    }
}
