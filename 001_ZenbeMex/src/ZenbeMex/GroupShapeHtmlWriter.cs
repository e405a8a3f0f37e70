namespace ZenbeMex
{
    using System.Collections.Generic;

    using ZenbeMex.Drawing;

    /// <summary>
    /// Writes the markup that positions the child shapes of a group shape.
    /// </summary>
    internal static class GroupShapeHtmlWriter
    {
        /// <summary>
        /// Writes the wrapping markup for the shapes of a group shape.
        /// </summary>
        /// <param name="writer">Writer to write content to.</param>
        /// <param name="visitor">Visitor that holds the shapes to write.</param>
        /// <param name="isBackground">Determines whether to take shapes located in background or not.</param>
        internal static void WriteGroupShape(rGa writer, mbb visitor, bool isBackground)
        {
            // Background and foreground shapes are kept in separate lists on the visitor, and the
            // chosen list also picks the outer tag.
            IList<ShapeBase> shapes = isBackground
                                      ? visitor.u
                                      : visitor.t;
            string tag = isBackground
                             ? iEb.i(-612373679)
                             : iEb.i(-612373653);

            // An empty list writes nothing at all, not even an empty wrapper, so callers may call
            // this for both layers unconditionally.
            if (shapes.Count == 0)
                return;

            // The three opening elements are closed in reverse order after the loop; adding an
            // element here needs a matching close below.
            writer.vJ1RIb(tag);
            writer.vJ1RIb(iEb.i(-612373832));
            writer.vJ1RIb(iEb.i(-612373844));

            // Identifiers are numbered from one in list order, so the first child gets index 1.
            int shapeIndex = 1;
            foreach (ShapeBase shape in shapes)
            {
                // The layout attribute holds two indexes into the visitor's shape table plus one
                // value for each of them; it is cast without a null check, so every listed shape
                // must carry it.
                var shapeLayout = (n4)shape.kd()[4156];
                writer.vJ1RIb(iEb.i(-612373862));
                writer.i(iEb.i(-612939285), string.Format(iEb.i(-612373868), shapeIndex));
                writer.i(iEb.i(-612944724), iEb.i(-612373884));
                writer.i(iEb.i(-612471141), GroupShapeHtmlWriter.FormatPosition(shape));

                // Each child produces two inner blocks, one for each referenced shape, each
                // holding its position and its own value.
                writer.vJ1RIb(iEb.i(-612373772));
                writer.vJ1RIn(iEb.i(-613182570), string.Empty);
                writer.i(iEb.i(-612471141), GroupShapeHtmlWriter.FormatPosition(visitor.o[shapeLayout.a]));
                writer.n(iEb.i(-612431967), shapeLayout.c);
                writer.vJ1RIc(iEb.i(-612373772));

                writer.vJ1RIb(iEb.i(-612373772));
                writer.vJ1RIn(iEb.i(-612896977), string.Empty);
                writer.i(iEb.i(-612471141), GroupShapeHtmlWriter.FormatPosition(visitor.o[shapeLayout.b]));
                writer.n(iEb.i(-612431967), shapeLayout.d);
                writer.vJ1RIc(iEb.i(-612373772));

                writer.vJ1RIc(iEb.i(-612373862));
                shapeIndex++;
            }

            writer.vJ1RIc(iEb.i(-612373844));
            writer.vJ1RIc(iEb.i(-612373832));
            writer.vJ1RIc(tag);
        }

        /// <summary>
        /// Formats the position of the shape, preferring its stored css style.
        /// </summary>
        private static string FormatPosition(ShapeBase shape)
        {
            // A stored style string is used as is; a position is computed from the shape only when
            // none is stored.
            string cssStyle = (string)shape.kd()[896];
            return string.Format(iEb.i(-612923389), VO.d(cssStyle) ? cssStyle : Nua.A(shape));
        }
    }
}
