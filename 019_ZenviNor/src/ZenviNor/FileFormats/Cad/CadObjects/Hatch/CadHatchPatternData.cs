/*
 * Holds one hatch pattern line, with its angle, base point, offset and dash lengths, and fills it
 * from successive code/value pairs. ReadPatternData reads by position, fetching one pair for each
 * of codes 43, 44, 45, 46 and 79 after the angle pair whether or not the attribute matches, and
 * then the dash values. DashLengthCount and DashLengths keep each other in step when set through
 * their properties, though the reader writes the count field directly.
 */
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Cad Hatch Pattern Data
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadHatchPatternData
    {
        private short dashLengthCount;
        private List<double> dashLengths;
        private double lineAngle;
        private Cad2DPoint lineBasePoint;
        private Cad2DPoint lineOffset;
        /// <summary>
        /// Both points are created here because ReadPatternData writes their X and Y in place
        /// rather than assigning new points.
        /// </summary>
        public CadHatchPatternData()
        {
            LineBasePoint = new Cad2DPoint();
            LineOffset = new Cad2DPoint();
        }
        /// <summary>
        /// Number of dash length items (for pattern type 2 only)
        /// </summary>
        public short DashLengthCount
        {
            get { return dashLengthCount; }
            // Capacity follows the new count but is never set below the number of items already
            // present, which List would reject.
            set { dashLengthCount = value; DashLengths.Capacity = System.Math.Max((int)value, DashLengths.Count); }
        }

        /// <summary>
        /// Dash lengths of pattern line (for pattern type 2 only).
        /// </summary>
        public List<double> DashLengths
        {
            // Created on first access, so the getter never returns null.
            get
            {
                if (this.dashLengths == null)
                    dashLengths = new List<double>();
                return dashLengths;
            }
            set
            {
                dashLengths = value;
                // Assigning a list resets the count to that list's size.
                dashLengthCount = (short)dashLengths.Count;
            }
        }

        /// <summary>
        /// Angle of pattern line (for pattern type 2 only).
        /// </summary>
        public double LineAngle
        {
            get { return lineAngle; }
            set { lineAngle = value; }
        }

        /// <summary>
        /// Pattern line base point as specified in .NET DXF Summary DXF 43/44
        /// </summary>
        public Cad2DPoint LineBasePoint
        {
            get { return lineBasePoint; }
            set { lineBasePoint = value; }
        }

        /// <summary>
        /// Pattern line offset as specified in .NET DXF Summary DXF 45/46
        /// </summary>
        public Cad2DPoint LineOffset
        {
            get { return lineOffset; }
            set { lineOffset = value; }
        }

        /// <summary>
        /// Expects cs to be the Cad053 angle pair. A point is updated only when its Y pair matches,
        /// using whatever X was read, so a missing 43 with a 44 of 2 gives a base point of (NaN,
        /// 2). Returns the last pair fetched: the 79 pair when there are no dashes, the final dash
        /// pair otherwise, or whatever pair stood where 79 was expected.
        /// </summary>
        internal CadCodeValue ReadPatternData(CadCodeValue cs, ICadFileFormatInfo reader)
        {
            double x = double.NaN, y = double.NaN;
            double x1 = double.NaN, y1 = double.NaN;
            if (cs.Attribute == CadEntityAttribute.Cad053)
            {
                LineAngle = cs.GetDoubleValue();
            }
            cs = reader.GetVersion();
            if (cs.Attribute == CadEntityAttribute.Cad043)
            {
                x = cs.GetDoubleValue();
            }
            cs = reader.GetVersion();
            if (cs.Attribute == CadEntityAttribute.Cad044)
            {
                y = cs.GetDoubleValue();
                LineBasePoint.X = x;
                LineBasePoint.Y = y;
            }
            cs = reader.GetVersion();
            if (cs.Attribute == CadEntityAttribute.Cad045)
            {
                x1 = cs.GetDoubleValue();
            }
            cs = reader.GetVersion();
            if (cs.Attribute == CadEntityAttribute.Cad046)
            {
                y1 = cs.GetDoubleValue();
                LineOffset.X = x1;
                LineOffset.Y = y1;
            }
            cs = reader.GetVersion();
            if (cs.Attribute == CadEntityAttribute.Cad079)
            {
                // Sets the field directly, so the list capacity is not adjusted; the loop then
                // fetches that many pairs, keeps only Cad049 values, and appends them to any dash
                // lengths already present.
                dashLengthCount = cs.GetShortValue();
                for (int i = 0; i < DashLengthCount; i++)
                {
                    cs = reader.GetVersion();
                    if (cs.Attribute == CadEntityAttribute.Cad049)
                    {
                        DashLengths.Add(cs.GetDoubleValue());
                    }
                }
            }
            return cs;
        }
    }
}
