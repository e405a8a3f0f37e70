/*
 * Holds a hatch brush's two colours and its hatch style as plain fields. The colours stay as raw
 * int values, so splitting them into channels is left to callers.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusHatchBrushData : EmfPlusBaseBrushData
    {
        /// <summary>
        /// Both colours are 0 until set, because the constructor assigns nothing.
        /// </summary>
        int backArgb32Color;
        int foreArgb32Color;
        EmfPlusHatchStyle hatchStyle;

        public EmfPlusHatchBrushData()
        {
        }

        public int BackArgb32Color
        {
            get { return this.backArgb32Color; }
            set { this.backArgb32Color = value; }
        }

        public int ForeArgb32Color
        {
            get { return this.foreArgb32Color; }
            set { this.foreArgb32Color = value; }
        }

        public EmfPlusHatchStyle HatchStyle
        {
            get { return this.hatchStyle; }
            set { this.hatchStyle = value; }
        }
    }
}
