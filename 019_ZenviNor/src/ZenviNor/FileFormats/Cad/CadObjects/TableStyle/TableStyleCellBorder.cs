/*
 * Holds the settings of one table cell border as a plain mutable record. Each property reads and
 * writes its own backing field directly, with no validation, conversion or side effects, so any
 * value a reader or caller assigns is kept as given.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.TableStyle
{
    [ComVisible(false)]
    public class TableStyleCellBorder
    {
        private CellBorderEdgeType edgeFlag;

        private int overrides;

        private int type;

        private short color;

        private int lineWeight;

        private int invisibility;

        private double lineSpacing;

        /// <summary>
        /// The handle is kept as a string rather than as a resolved object, and it stays null until
        /// it is assigned. The numeric fields likewise start at zero.
        /// </summary>
        private String lineTypeHandle;
        public CellBorderEdgeType EdgeFlag
        {
            get { return edgeFlag; }
            set { edgeFlag = value; }
        }

        public int Overrides
        {
            get { return overrides; }
            set { overrides = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public short Color
        {
            get { return color; }
            set { color = value; }
        }

        public int LineWeight
        {
            get { return lineWeight; }
            set { lineWeight = value; }
        }

        public int Invisibility
        {
            get { return invisibility; }
            set { invisibility = value; }
        }

        public double LineSpacing
        {
            get { return lineSpacing; }
            set { lineSpacing = value; }
        }

        public string LineTypeHandle
        {
            get { return lineTypeHandle; }
            set { lineTypeHandle = value; }
        }
    }
}
