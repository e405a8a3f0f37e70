/*
 * Adds a float array to StyledElement; CreateContext returns null, and GetKind returns 96, the
 * code of the backtick character.
 */
using System;

namespace ZenviNor
{
    internal sealed class ShapeWithFloats : StyledElement
    {
        private float[] floatValues;
        internal ShapeWithFloats(ShapeWithFloats a) : base((StyledElement)a)
        {
            // Shares the source's array rather than copying it, so edits made through either
            // object affect both.
            this.SetFloatValues(a.GetFloatValues());
        }
        internal float[] GetFloatValues()
        {
            return this.floatValues;
        }
        internal void SetFloatValues(float[] a)
        {
            this.floatValues = a;
        }
        internal override BoundedDrawable2 CreateContext()
        {
            return null;
        }
        internal override global::System.Byte GetKind()
        {
            return System.Convert.ToByte('`');
        }
    }
}
