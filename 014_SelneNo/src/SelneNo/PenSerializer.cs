/*
 * Flattens a pen into a fixed 17-slot array of its properties and rebuilds a pen from such an
 * array after checking the type of every slot. Serialize and Deserialize share the slot order as
 * their only contract: slot 0 is the alignment, slot 1 the brush, slot 2 the color and slot 16 the
 * width, so reordering one side breaks the other.
 */
using SelneNo.Brushes;

namespace SelneNo
{
    /// <summary>
    /// Pen serializator.
    /// </summary>
    public class PenSerializer : ISerializeObject
    {
        /// <summary>
        /// Serializes pen.
        /// </summary>
        /// <param name="target">Target object.</param>
        /// <returns>Pen properties; null when target is not a pen.</returns>
        public object[] Serialize(object target)
        {
            var pen = target as Pen;
            if (pen != null)
            {
                // Deserialize reads slots by these exact positions, and it accepts null only in
                // slots 1, 3, 4, 5, 8 and 15 (brush, compound array, custom caps, dash pattern,
                // transform).
                return new object[] 
                    {
                        pen.Alignment, 
                        pen.Brush,
                        pen.Color,
                        pen.CompoundArray,
                        pen.CustomEndCap,
                        pen.CustomStartCap,
                        pen.DashCap,
                        pen.DashOffset,
                        pen.DashPattern,
                        pen.DashStyle, 
                        pen.EndCap, 
                        pen.LineJoin,
                        pen.MiterLimit, 
                        pen.Opacity, 
                        pen.StartCap,
                        pen.Transform, 
                        pen.Width
                    };
            }
            return null;
        }

        public object Deserialize(object[] data)
        {
            // A null array or any length other than 17 gives null rather than a partly built pen.
            if (data != null && data.Length == 17 )
            {
                // All 17 slots must match their expected type before anything is built; a single
                // mismatch falls through to the null return.
                if (data[0] is PenAlignment && (data[1] is Brush || data[1] == null) && data[2] is Color &&
                    (data[3] is float[] || data[3] == null) && (data[4] is CustomLineCap || data[4] == null) &&
                    (data[5] is CustomLineCap || data[5] == null) && data[6] is DashCap && data[7] is float &&
                    (data[8] is float[] || data[8] == null) && data[9] is DashStyle && data[10] is LineCap && data[11] is LineJoin &&
                    data[12] is float && data[13] is float && data[14] is LineCap && (data[15] is Matrix || data[15] == null) &&
                    data[16] is float)
                {
                    // The pen is built from the brush and width slots first, and the remaining
                    // properties are then set on it.
                    Pen pen = new Pen((Brush)data[1], (float)data[16]);
                    pen.Alignment = (PenAlignment)data[0];
                    // The color slot is applied only when the pen's brush is a SolidBrush; with
                    // any other brush the stored color is not used.
                    if (pen.Brush is SolidBrush)
                    {
                        pen.Color = (Color)data[2];
                    }
                    // The as casts let the nullable slots pass through as null instead of
                    // throwing.
                    pen.CompoundArray = data[3] as float[];
                    pen.CustomEndCap = data[4] as CustomLineCap;
                    pen.CustomStartCap = data[5] as CustomLineCap;
                    pen.DashCap = (DashCap)data[6];
                    pen.DashOffset = (float)data[7];
                    pen.DashPattern = data[8] as float[];
                    pen.DashStyle = (DashStyle)data[9];
                    pen.EndCap = (LineCap)data[10];
                    pen.LineJoin = (LineJoin)data[11];
                    pen.MiterLimit = (float)data[12];
                    pen.Opacity = (float)data[13];
                    pen.StartCap = (LineCap)data[14];
                    pen.Transform = data[15] as Matrix;
                    return pen;
                }

            }
            return null;
        }
    }
}
