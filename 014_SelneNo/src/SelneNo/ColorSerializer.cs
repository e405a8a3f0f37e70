/*
 * Turns a color into a one-element array holding its name, known-color value or ARGB integer, and
 * rebuilds a color from such an array by the runtime type of that element.
 */
using System;

namespace SelneNo
{
    /// <summary>
    /// Color serializator.
    /// </summary>
    public class ColorSerializer : ISerializeObject
    {
        /// <summary>
        /// Serializes color.
        /// </summary>
        /// <param name="target">Target object.</param>
        /// <returns>Color name, known color or ARGB value; null when target is not a color.</returns>
        public object[] Serialize(object target)
        {
            if (target is Color)
            {
                var color = (Color)target;
                color.ToArgb();

                // Checked first, so a named color is always stored as its name string.
                if (color.IsNamedColor)
                {
                    return new object[] { color.Name };
                }
                if (color.IsKnownColor)
                {
                    return new object[] { color.ToKnownColor() };
                }

                return new object[] { color.ToArgb() };
            }
            return null;
        }

        /// <summary>
        /// Expects exactly one element, and its runtime type picks the matching factory, so each
        /// form Serialize writes comes back through its own branch.
        /// </summary>
        public object Deserialize(object[] data)
        {
            if (data != null && data.Length == 1)
            {
                if (data[0] is string)
                {
                    return Color.FromName((string)data[0]);
                }
                if (data[0] is KnownColor)
                {
                    return Color.FromKnownColor((KnownColor)data[0]);
                }
                if (data[0] is Int32)
                {
                    return Color.FromArgb((Int32)data[0]);
                }
            }
            // A null array, an array of any other length, or an element of another type gives
            // null.
            return null;
        }
    }
}
