/*
 * Serializes a BrushBase into nested named groups on the writer returned by output.Reader().
 * WriteBrush dispatches on GetBrushType to one writer per brush kind. Each writer opens a group
 * with aykw, writes its members with aylc or ayla, and closes the group with ayky. Lists of colors
 * and color stops become inner groups, one per element, each opened and closed inside the brush's
 * group, so every aykw is balanced by an ayky. Members that can be null are written only when
 * present; enums, numbers, booleans and rectangles are written unconditionally. Texture image
 * bytes are stored through output.cwjy().bszn, and only the returned index is written.
 */
using System;
using Aspose.Drawing;
using Aspose.Rendering;

internal sealed class BrushSerializer3
    {
        /// <summary>
        /// Every write goes through output.Reader(); image data also goes through output.cwjy().
        /// </summary>
        private LazyStreamReader output;

        public BrushSerializer3(LazyStreamReader stream)
        {
            this.output = stream;
        }

        public void WriteBrush(BrushBase brush)
        {
            // The brush is cast to the class that matches its reported type, so a brush whose
            // GetBrushType disagrees with its runtime class throws InvalidCastException here.
            switch (brush.GetBrushType())
            {
                case DrBrushType.Solid:
                    WriteSolidBrush((SolidBrushHolder)brush);
                    break;
                case DrBrushType.Texture:
                    WriteTextureBrush((ImageTextureBrush)brush);
                    break;
                case DrBrushType.Hatch:
                    WriteHatchBrush((HatchBrush2)brush);
                    break;
                case DrBrushType.LinearGradient:
                    WriteLinearGradientBrush((LinearGradientBrush2)brush);
                    break;
                case DrBrushType.PathGradient:
                    WritePathGradientBrush((PathGradientBrush2)brush);
                    break;
                default:
                    // A brush type outside the five handled kinds is rejected here rather than
                    // written as an empty group.
                    throw new NotSupportedException(StringTable.GetString(1522552169));
            }
        }

        private void WriteSolidBrush(SolidBrushHolder brush)
        {
            // A solid brush is one group holding a single member, under the same key that
            // color-stop groups use for their color.
            output.Reader().aykw(StringTable.GetString(1522549586));
            output.Reader().aylc(StringTable.GetString(1522729989), brush.GetBrush());
            output.Reader().ayky();
        }

        private void WriteTextureBrush(ImageTextureBrush brush)
        {
            output.Reader().aykw(StringTable.GetString(1522549581));
            // The image bytes are not written inline. bszn returns an integer index, and that
            // index is written under the same key that GarmenixNodeReader.TryReadBytes and
            // TryReadFont read before they resolve it with cwjy().bszo.
            int dataIndex = output.cwjy().bszn(brush.GetImageData());
            output.Reader().aylc(StringTable.GetString(1522550307), dataIndex);
            if (brush.GetTransform() != null)
                output.Reader().aylc(StringTable.GetString(1522738946), brush.GetTransform());
            // The cast gives the wrap mode the static type Enum, which decides which aylc overload
            // receives it; every enum member in this class is passed the same way.
            output.Reader().aylc(StringTable.GetString(1522549755), (Enum)brush.GetWrapMode());
            output.Reader().aylc(StringTable.GetString(1522549736), brush.GetMaxDimension());
            output.Reader().ayla(StringTable.GetString(1522549726), brush.GetBounds());

            // When GetColors is null, no color list group is written at all, which a reader sees
            // differently from an empty group.
            if (brush.GetColors() != null)
            {
                output.Reader().aykw(StringTable.GetString(1522549710));
                // Each color gets its own inner group with a single member, which is the layout
                // GarmenixNodeReader.TryReadColors walks child by child.
                foreach (ArgbColor color in brush.GetColors())
                {
                    output.Reader().aykw(StringTable.GetString(1522729989));
                    output.Reader().aylc(StringTable.GetString(1522550653), color);
                    output.Reader().ayky();
                }
                output.Reader().ayky();
            }
            // Closes the texture group; the color list group, if any, was closed just above.
            output.Reader().ayky();
        }

        private void WriteHatchBrush(HatchBrush2 brush)
        {
            output.Reader().aykw(StringTable.GetString(1522549566));
            // The back and fore brushes are passed to aylc as values rather than written
            // recursively through WriteBrush.
            output.Reader().aylc(StringTable.GetString(1522549695), brush.GetBackBrush());
            output.Reader().aylc(StringTable.GetString(1522549653), brush.GetForeBrush());
            output.Reader().aylc(StringTable.GetString(1522549635), (Enum)brush.GetHatchStyle());
            output.Reader().ayky();
        }

        private void WriteLinearGradientBrush(LinearGradientBrush2 brush)
        {
            output.Reader().aykw(StringTable.GetString(1522549545));
            output.Reader().aylc(StringTable.GetString(1522549346), brush.GetAngle());
            // bewr and bewp use the same keys here as in WritePathGradientBrush, so both gradient
            // kinds share the layout of these members.
            if (brush.bewr() != null)
                output.Reader().aylc(StringTable.GetString(1522549287), brush.bewr());
            if (brush.bewp() != null)
                output.Reader().aylc(StringTable.GetString(1522549264), brush.bewp());
            if (brush.GetEndColor() != null)
                output.Reader().aylc(StringTable.GetString(1522549302), brush.GetEndColor());
            // Angle scalability is a boolean and is written even when false, unlike the nullable
            // colors around it.
            output.Reader().aylc(StringTable.GetString(1522549334), brush.IsAngleScalable());
            if (brush.GetStartColor() != null)
                output.Reader().aylc(StringTable.GetString(1522549319), brush.GetStartColor());
            if (brush.GetTransform() != null)
                output.Reader().aylc(StringTable.GetString(1522738946), brush.GetTransform());
            output.Reader().aylc(StringTable.GetString(1522549755), (Enum)brush.GetWrapMode());
            output.Reader().ayla(StringTable.GetString(1522549362), brush.GetRectangle());

            // Each stop becomes an inner group holding a color and a position, keyed as
            // GarmenixNodeReader.TryReadColorStops expects; the path gradient uses the same outer
            // group key.
            if (brush.bewn() != null)
            {
                output.Reader().aykw(StringTable.GetString(1522549263));
                foreach (ColorStop stop in brush.bewn())
                {
                    output.Reader().aykw(StringTable.GetString(1522729989));
                    output.Reader().aylc(StringTable.GetString(1522729989), stop.GetColor());
                    output.Reader().aylc(StringTable.GetString(1522550290), stop.GetPosition());
                    output.Reader().ayky();
                }
                output.Reader().ayky();
            }
            output.Reader().ayky();
        }

        private void WritePathGradientBrush(PathGradientBrush2 brush)
        {
            output.Reader().aykw(StringTable.GetString(1522549507));
            if (brush.bewr() != null)
                output.Reader().aylc(StringTable.GetString(1522549287), brush.bewr());
            if (brush.bewp() != null)
                output.Reader().aylc(StringTable.GetString(1522549264), brush.bewp());
            if (brush.GetTransform() != null)
                output.Reader().aylc(StringTable.GetString(1522738946), brush.GetTransform());
            output.Reader().aylc(StringTable.GetString(1522549755), (Enum)brush.GetWrapMode());
            if (brush.dqsy != null)
                output.Reader().aylc(StringTable.GetString(1522549459), brush.dqsy);
            // dqsz and dqta are written unconditionally through ayla, while dqsy above is skipped
            // when null.
            output.Reader().ayla(StringTable.GetString(1522549473), brush.dqsz);
            output.Reader().ayla(StringTable.GetString(1522549432), brush.dqta);
            if (brush.bewn() != null)
            {
                output.Reader().aykw(StringTable.GetString(1522549263));
                foreach (ColorStop stop in brush.bewn())
                {
                    output.Reader().aykw(StringTable.GetString(1522729989));
                    output.Reader().aylc(StringTable.GetString(1522729989), stop.GetColor());
                    output.Reader().aylc(StringTable.GetString(1522550290), stop.GetPosition());
                    output.Reader().ayky();
                }
                output.Reader().ayky();
            }
            // dqtb is written as a color list, using the same per-element layout as the texture
            // brush colors but under its own group key.
            if (brush.dqtb != null)
            {
                output.Reader().aykw(StringTable.GetString(1522549453));
                foreach (ArgbColor color in brush.dqtb)
                {
                    output.Reader().aykw(StringTable.GetString(1522729989));
                    output.Reader().aylc(StringTable.GetString(1522550653), color);
                    output.Reader().ayky();
                }
                output.Reader().ayky();
            }
            // The cast to GarmenixNode selects the ayla overload, so the member is written as a node.
            if (brush.dqsx != null)
                output.Reader().ayla(StringTable.GetString(1522548837), (GarmenixNode)brush.dqsx);
            // Closes the path gradient group; every inner group opened above has already been
            // closed.
            output.Reader().ayky();
        }
    }
