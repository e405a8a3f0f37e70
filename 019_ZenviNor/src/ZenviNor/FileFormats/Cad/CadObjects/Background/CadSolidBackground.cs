/*
 * Stores a solid background fill as two independent integers, a public color value and an internal
 * color index, and reports its object type as the solid background kind; setting either value
 * leaves the other unchanged.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
namespace ZenviNor.FileFormats.Cad.CadObjects.Background
{
    /// <summary>
    /// Allows defining Fill.
    /// </summary>
    [ComVisible(false)]
    public class CadSolidBackground : CadBaseObject
    {
        private int _colorValue;
        /// <summary>
        /// Read and written only through GetColorIndex and SetColorIndex, not through ColorValue.
        /// </summary>
        private int _computedColorValue;

        /// <summary>
        /// Gets or sets the fill color value.
        /// </summary>
        /// <value>The color value.</value>
        public int ColorValue
        {
            get { return _colorValue; }
            set { _colorValue = value; }
        }

        internal int GetColorIndex()
        {
            return _computedColorValue;
        }

        internal void SetColorIndex(int newValue)
        {
            _computedColorValue = newValue;
        }

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.SOLID_BACKGROUND;
        }
    }
}
