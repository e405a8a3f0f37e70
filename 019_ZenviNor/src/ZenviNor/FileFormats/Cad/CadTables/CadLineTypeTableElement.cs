using System;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad.CadTables
{
    /// <summary>
    /// Table element for linetype
    /// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
    public class CadLineTypeTableElement
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CadLineTypeTableElement()
        {
            // Offset starts as a fresh point so readers of a new element never see null, though
            // the setter still accepts null.
            this.Offset = new Cad2DPoint();
        }

        /// <summary>
        /// Backing field for DashDotLength despite its name; nothing here ties it to the sum of a
        /// pattern's elements.
        /// </summary>
        double linetypeTotalPatternLength;

        /// <summary>
        /// Gets or sets DashDot length
        /// </summary>
        public double DashDotLength
        { get { return linetypeTotalPatternLength; } set { linetypeTotalPatternLength = value; } }

        short shapeNumber;

        /// <summary>
        /// Gets or sets a number for shape Code 75
        /// </summary>
        public Int16 ShapeNumber
        { get { return shapeNumber; } set { shapeNumber = value; } }

        private ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint offset;

        /// <summary>
        /// Gets or sets Offset (10, 20)
        /// </summary>
        public Cad2DPoint Offset
        { get { return offset; } set { offset = value; } }
        /// <summary>
        /// Scale defaults to 0, not 1, so callers building an element by hand must set it.
        /// </summary>
        double scale;

        /// <summary>
        /// Scale (41, 51)
        /// </summary>
        public double Scale
        { get { return scale; } set { scale = value; } }

        double rotationAngle;
        /// <summary>
        /// RotationAngle (50, 52)
        /// </summary>
        public double RotationAngle
        { get { return rotationAngle; } set { rotationAngle = value; } }

        FileFormats.Cad.CadConsts.CadLineTypeShapeFlag shapeFlag;

        /// <summary>
        /// Shape flag (74)
        /// </summary>
        public FileFormats.Cad.CadConsts.CadLineTypeShapeFlag ShapeFlag
        { get { return shapeFlag; } set { shapeFlag = value; } }

        /// <summary>
        /// Text, ShapeNumber and StyleHandle are stored independently; nothing here checks them
        /// against ShapeFlag.
        /// </summary>
        string text;

        /// <summary>
        /// Gets or sets the text value for the element of the LineType.
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { text = value; }
        }

        /// <summary>
        /// The style is kept as a string handle, null until assigned, not as an object reference.
        /// </summary>
        string styleHandle;
        /// <summary>
        /// Code 340: STYLE
        /// </summary>
        public string StyleHandle
        { get { return styleHandle; } set { styleHandle = value; } }
    }
}
