/*
 * Holds the revision numbers and color map that ReadNextObject copies from drawing-info objects.
 * DecimalRevision combines them as major × 100 + minor: major 0 and minor 40 give 40, which
 * ReadColor compares with its revision threshold.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    /// <summary>
    /// Whip dwf drawing info
    /// </summary>
    public class DwfDrawingInfo
    {
        #region constructors / destructors
        
        public DwfDrawingInfo()
        {
        }
        #endregion

        #region properties

        public int MajorRevision { get { return majorRevision; } set { majorRevision = value; } }

        public int MinorRevision { get { return minorRevision; } set { minorRevision = value; } }

        public DwfWhipColorMap ColorMap { get { return colorMap; } set { colorMap = value; } }

        public int DecimalRevision { get { return (MajorRevision * 100) + MinorRevision; } }

        private int majorRevision = 0;
        private int minorRevision = 0;
        private DwfWhipColorMap colorMap = null;
        #endregion
    }
}
