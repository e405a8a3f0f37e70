/*
 * Holds the drawing state for a plot: line, pen, point, brush, text and scale settings, an origin,
 * a 0/1 rotation flag, visibility, a resolution, a palette, two optional brushes, and two
 * integer-keyed maps of pattern matrices and coordinate arrays. The default constructor fills the
 * settings with fresh defaults and leaves both brushes null. The copy constructor, which Clone
 * uses, builds new settings objects from the source's, so the copy can be edited without touching
 * the source. Most setters ignore null, so those fields keep their previous value. The two maps
 * are edited in place through SetPattern, ResetPattern and SetCoordinates rather than replaced.
 */
using System;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser
{
    /// <summary>
    /// Represents plot properties.
    /// </summary>
    public class PltPlotProperties
    {
        /// <summary>
        /// Maps a pattern index to a row-major matrix indexed [row, column], as built by
        /// SetPattern.
        /// </summary>
        private Dictionary<int, int[,]> _patternMatrices;
        private DrawingState _lineProperties;
        private Transformer _fillBrush;
        private Transformer _strokeBrush;
        /// <summary>
        /// Maps a key to a non-empty coordinate array; SetCoordinates removes a key instead of
        /// storing an empty array.
        /// </summary>
        private Dictionary<int, double[]> _coordinates;
        private FilterKind2 _palette;
        private RenderOptions7 _textSettings;
        private SlotState2 _pen;
        private RenderState6 _brushSettings;
        private PageSetup2 _pointSettings;
        /// <summary>
        /// Only 0 or 1 is ever stored, because SetRotation drops any other value.
        /// </summary>
        private int _rotation;
        private PlotBuffer _scaleSettings;
        private bool _isVisible;
        private int _resolution;
        private Offset2D _origin;

        internal PltPlotProperties()
        {
            SetLineProperties(new DrawingState());
            SetOrigin(new Offset2D(0f, 0f));
            SetPen(new SlotState2());
            SetPointSettings(new PageSetup2());
            SetBrushSettings(new RenderState6());
            SetRotation(0);
            SetScaleSettings(new PlotBuffer());
            SetPalette(FilterKind2.CreateDefault());
            // Both brushes start null, and the copy constructor checks for null before copying
            // them.
            SetFillBrush(null);
            SetStrokeBrush(null);
            _patternMatrices = new Dictionary<int, int[,]>();
            SetIsVisible(true);
            _coordinates = new Dictionary<int, double[]>();
            SetTextSettings(new RenderOptions7());
            // Default resolution; SetResolution applies no range check, so any integer can replace
            // it.
            SetResolution(300);
        }

        internal PltPlotProperties(PltPlotProperties anotherInstance)
        {
            SetLineProperties(new DrawingState(anotherInstance.GetLineProperties()));
            SetOrigin(anotherInstance.GetOrigin());
            SetPen(new SlotState2(anotherInstance.GetPen()));
            SetPointSettings(new PageSetup2(anotherInstance.GetPointSettings()));
            SetBrushSettings(new RenderState6(anotherInstance.GetBrushSettings()));
            SetRotation(anotherInstance.GetRotation());
            SetScaleSettings(new PlotBuffer(anotherInstance.GetScaleSettings()));
            SetPalette(FilterKind2.Resolve(anotherInstance.GetPalette()));
            SetFillBrush(anotherInstance.GetFillBrush() == null ? null : Transformer.Copy(anotherInstance.GetFillBrush()));
            SetStrokeBrush(anotherInstance.GetStrokeBrush() == null ? null : Transformer.Copy(anotherInstance.GetStrokeBrush()));
            // The new dictionary has its own entries but holds the same matrix arrays as the
            // source, so changing an array element in place would show in both; SetPattern avoids
            // this by always storing a new matrix.
            _patternMatrices = new Dictionary<int, int[,]>((IDictionary<int, int[,]>)anotherInstance.GetPatternMatrices());
            SetIsVisible(anotherInstance.GetIsVisible());
            // As with the patterns, the coordinate arrays are shared with the source rather than
            // duplicated.
            _coordinates = new Dictionary<int, double[]>((IDictionary<int, double[]>)anotherInstance.GetCoordinates());
            SetTextSettings(new RenderOptions7(anotherInstance.GetTextSettings()));
            SetResolution(anotherInstance.GetResolution());
        }

        internal bool GetIsVisible()
        {
            return _isVisible;
        }

        internal void SetIsVisible(bool value)
        {
            _isVisible = value;
        }

        internal int GetResolution()
        {
            return _resolution;
        }

        internal void SetResolution(int value)
        {
            _resolution = value;
        }

        internal Transformer GetFillBrush()
        {
            return _fillBrush;
        }

        internal void SetFillBrush(Transformer value)
        {
            _fillBrush = value;
        }

        internal Transformer GetStrokeBrush()
        {
            return _strokeBrush;
        }

        internal void SetStrokeBrush(Transformer value)
        {
            _strokeBrush = value;
        }

        internal FilterKind2 GetPalette()
        {
            return _palette;
        }

        internal void SetPalette(FilterKind2 value)
        {
            // A null palette is ignored, so the previous palette stays in place.
            if (value == null)
            {
                return;
            }
            _palette = value;
        }

        internal int GetRotation()
        {
            return _rotation;
        }

        internal void SetRotation(int value)
        {
            // Out-of-range values are silently ignored; for example, SetRotation(2) leaves the
            // earlier 0 or 1 in place.
            if (value < 0 || value > 1)
            {
                return;
            }
            _rotation = value;
        }

        internal PlotBuffer GetScaleSettings()
        {
            return _scaleSettings;
        }

        internal void SetScaleSettings(PlotBuffer value)
        {
            if (value == null)
            {
                return;
            }
            _scaleSettings = value;
        }

        internal DrawingState GetLineProperties()
        {
            return _lineProperties;
        }

        internal void SetLineProperties(DrawingState value)
        {
            if (value == null)
            {
                return;
            }
            _lineProperties = value;
        }

        internal Offset2D GetOrigin()
        {
            return _origin;
        }

        internal void SetOrigin(Offset2D value)
        {
            _origin = value;
        }

        internal RenderOptions7 GetTextSettings()
        {
            return _textSettings;
        }

        internal void SetTextSettings(RenderOptions7 value)
        {
            if (value == null)
            {
                return;
            }
            _textSettings = value;
        }

        internal SlotState2 GetPen()
        {
            return _pen;
        }

        internal void SetPen(SlotState2 value)
        {
            if (value == null)
            {
                return;
            }
            _pen = value;
        }

        internal RenderState6 GetBrushSettings()
        {
            return _brushSettings;
        }

        internal void SetBrushSettings(RenderState6 value)
        {
            if (value == null)
            {
                return;
            }
            _brushSettings = value;
        }

        internal PageSetup2 GetPointSettings()
        {
            return _pointSettings;
        }

        internal void SetPointSettings(PageSetup2 value)
        {
            if (value == null)
            {
                return;
            }
            _pointSettings = value;
        }

        /// <summary>
        /// Returns the live dictionary, so callers that edit it change this instance directly.
        /// </summary>
        internal Dictionary<int, int[,]> GetPatternMatrices()
        {
            return _patternMatrices;
        }

        internal Dictionary<int, double[]> GetCoordinates()
        {
            return _coordinates;
        }

        internal void ClearCoordinates()
        {
            _coordinates.Clear();
        }

        internal void SetCoordinates(int key, double[] value)
        {
            // An empty array means "no coordinates": SetCoordinates(3, new double[0]) removes key
            // 3 if it is present and otherwise does nothing. The value must not be null, because
            // its Length is read first.
            if (value.Length == 0)
            {
                if (_coordinates.ContainsKey(key))
                {
                    _coordinates.Remove(key);
                }
                return;
            }
            // A non-empty array replaces the entry for an existing key, or is added under a new
            // key.
            if (_coordinates.ContainsKey(key))
            {
                _coordinates[key] = value;
                return;
            }
            _coordinates.Add(key, value);
        }

        /// <summary>
        /// Cloning process for an instance object
        /// </summary>
        /// <returns>Object The cloned object</returns>
        internal virtual PltPlotProperties Clone()
        {
            return new PltPlotProperties(this);
        }

        internal void ResetAllPatterns()
        {
            // Loops over a snapshot of the keys, so SetPattern can write to the dictionary during
            // the loop; each pattern becomes a 1×1 matrix holding 0.
            foreach (int key in new List<int>(_patternMatrices.Keys))
            {
                SetPattern(key, 1, 1, Array.Empty<int>());
            }
        }

        internal void ResetPattern(int patternIndex)
        {
            SetPattern(patternIndex, 1, 1, Array.Empty<int>());
        }

        internal void SetPattern(int patternIndex, int patternWidth, int patternHeight, int[] pattern)
        {
            // Negative dimensions make this allocation throw. A zero width or height gives an
            // empty matrix.
            int[,] matrix = new int[patternHeight, patternWidth];
            for (int i = 0; i < patternHeight; i++)
            {
                for (int j = 0; j < patternWidth; j++)
                {
                    // The flat input is read row by row: element (i, j) comes from index
                    // i*width+j. Missing entries become 0 and extra entries are ignored. For
                    // example, width 2, height 2 and pattern [5, 6, 7] give rows [5, 6] and [7,
                    // 0].
                    if (i * patternWidth + j < pattern.Length)
                    {
                        matrix[i, j] = pattern[i * patternWidth + j];
                    }
                    else
                    {
                        matrix[i, j] = 0;
                    }
                }
            }
            // A new matrix always replaces the old one, so any earlier reference to that array is
            // left unchanged.
            if (_patternMatrices.ContainsKey(patternIndex))
            {
                _patternMatrices[patternIndex] = matrix;
                return;
            }
            _patternMatrices.Add(patternIndex, matrix);
        }
    }
}
