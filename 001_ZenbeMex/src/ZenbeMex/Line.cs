/*
 * Builds a line shape from a field's text. Handle creates a shape, then ParseLineParams reads the
 * field's arguments into an attribute set. Any p1 to p4 arguments are collected as x1, y1, x2, y2
 * and turned into a bounding box and flip flags by SetLineCoords. Handle then registers those
 * attributes as a custom node at the field's starting key and may append the shape.
 */
using System;
using System.Linq;
using ZenbeMex.Drawing;
namespace ZenbeMex
{
    /// <summary>
    /// Disable the warning 1591 (missing XML comments) - internal code.
    /// </summary>
#pragma warning disable 1591
    internal static class Line
    {
        private const int FlipOrientationKey = 4096;
        private const int LeftKey = 4129;
        private const int TopKey = 4130;
        private const int WidthKey = 4131;
        private const int HeightKey = 4132;
        private const int ShapeTypeKey = 4155;

        internal static readonly mF3 LineName = new mF3("LINE");

        internal static readonly mF3 From = LineName.WithName("from");
        internal static readonly mF3 To = From.WithName(@"to");

        internal static void Handle(OCZ ctx, CompositeNode build, qCF state, string textValue)
        {
            // The key is read before ParseLineParams advances the same parser, so it still holds
            // the field's starting position.
            string fieldStart = ctx.Parser().Key();

            Shape shape = new Shape(ctx.Owner());

            if (state != null)
            {
                state.j(shape.f());
            }

            mUy shapeAtts = new mUy();
            mUy atts = new mUy();
            // Force connector type here as shape types currently have no name.
            atts.SetAttr(ShapeTypeKey, ShapeType.Line);

            ParseLineParams(ctx, atts, textValue);

            yC7.t(ctx, shapeAtts);

            shape.SetAttributes(shapeAtts);

            atts.j(shape.Om());

            ctx.AddCustomNode(ctx, fieldStart, atts);

            // The shape is added to the build only when this check on it passes; the custom node
            // is registered either way.
            if (build.r3ka8zscesabkstb24kjjv9sml9wq7pwiFA(shape))
                build.AppendChild(shape);
        }

        private static void ParseLineParams(OCZ ctx, mUy atts, string textValue)
        {
            ctx.mK(null);

            bCZ context = ctx.Parser();
            // Any of p1 to p4 left out stays 0, so giving only p3=10 yields a line from x=0 to
            // x=10.
            double[] coords = new double[4];

            ctx.ProcessLineArgs(context, atts, textValue);

            while (context.Next())
            {
                // Only arguments that ProcessLineArg does not consume are tried as p1 to p4
                // coordinates.
                if (!ctx.ProcessLineArg(ctx, atts, textValue)) // p1,p2,p3,p4 x1,y1,x2,y2 parameters
                {
                    CalculateLineArgs(context, coords);
                }
            }

            SetLineCoords(atts, coords);
        }

        internal static void CalculateLineArgs(bCZ context, double[] coords) // p1,p2,p3,p4 x1,y1,x2,y2 parameters
        {
            // The value comes from Name() while Key() chooses the slot; a key other than p1 to p4
            // is still parsed but then ignored.
            double value = HCk.B(context.Name());

            if (context.Key() == "p1")
            {
                coords[0] = value;
            }
            else if (context.Key() == "p2")
            {
                coords[1] = value;
            }
            else if (context.Key() == "p3")
            {
                coords[2] = value;
            }
            else if (context.Key() == "p4")
            {
                coords[3] = value;
            }
        }

        /// <summary>
        /// For p1=10, p2=5, p3=2, p4=20 this gives Left 2, Top 5, Width 8, Height 15, and a
        /// Horizontal flip because x1 is greater than x2.
        /// </summary>
        internal static void SetLineCoords(mUy atts, double[] coords)
        {
            /* Here we convert 4 values x1,y1,x2,y2 to Top, Left, Width and Height values we need to build the shape. */
            atts.SetAttr(LeftKey, Math.Min(coords[0], coords[2]));
            atts.SetAttr(TopKey, Math.Min(coords[1], coords[3]));
            atts.SetAttr(WidthKey, Math.Abs(coords[0] - coords[2]));
            atts.SetAttr(HeightKey, Math.Abs(coords[1] - coords[3]));

            bool flipX = coords[0] > coords[2];
            bool flipY = coords[1] > coords[3];

            if (flipX && flipY)
            {
                atts.SetAttr(FlipOrientationKey, FlipOrientation.Both);
            }
            else if (flipX)
            {
                atts.SetAttr(FlipOrientationKey, FlipOrientation.Horizontal);
            }
            else if (flipY)
            {
                // When neither axis is reversed, no flip attribute is set; equal coordinates count
                // as not reversed.
                atts.SetAttr(FlipOrientationKey, FlipOrientation.Vertical);
            }
        }
    }
#pragma warning restore 1591
}
