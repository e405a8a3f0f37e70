using System.Runtime.InteropServices;

namespace ZenviNor
{
    /// <summary>
    /// Base class for contour options
    /// </summary>
    [ComVisible(false)]
    public class ContourOptions
    {
        /// <summary>
        /// Defaults to false, so contours are left unconverted unless a caller opts in.
        /// </summary>
        private bool _contoursToPolylines;
        private bool _clearSimilar;
        /// <summary>
        /// Null means no width was chosen; callers must treat a missing value as distinct from
        /// zero.
        /// </summary>
        private float? _width;
        /// <summary>
        /// Defaults to 100 segments per resampled contour; the setter accepts any value, including
        /// zero or negative, without checking.
        /// </summary>
        private int _resamplingPoints = 100;
        /// <summary>
        /// Defaults to a tolerance of 3.0; like the other settings it is stored as given, with no
        /// range check.
        /// </summary>
        private double _widthOfSimilarContours = 3.0;

        /// <summary>
        /// When this flag exists, each contour will be converted to a polyline and the new lines created will be added to the contour collection
        /// </summary>
        public bool ContoursToPolylines
        {
            get { return this._contoursToPolylines; }
            set { this._contoursToPolylines = value; }
        }

        /// <summary>
        /// When this value exists, set the width that will be used in the appearance
        /// </summary>
        public float? Width
        {
            get { return this._width; }
            set { this._width = value; }
        }

        /// <summary>
        /// When this flag exists, identifies identical contours and eliminates one
        /// </summary>
        public bool ClearSimilar
        {
            get { return this._clearSimilar; }
            set { this._clearSimilar = value; }
        }

        /// <summary>
        /// When this value exists, when the contour is converted to Polyline, it is resampled with this value and an equal number of line segments are created
        /// </summary>
        public int ResamplingPoints
        {
            get { return this._resamplingPoints; }
            set { this._resamplingPoints = value; }
        }

        /// <summary>
        /// When this value exists, set the width value used to identify similar contours
        /// </summary>
        public double WidthOfSimilarContours
        {
            get { return this._widthOfSimilarContours; }
            set { this._widthOfSimilarContours = value; }
        }
    }
}
