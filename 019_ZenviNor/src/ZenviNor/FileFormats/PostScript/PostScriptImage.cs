using System;
using System.Collections.Generic;
using ZenviNor.ImageOptions;

namespace ZenviNor.FileFormats.PostScript
{
    /// <summary>
    /// Represents PostScript image format.
    /// </summary>
    public class PostScriptImage : Image
    {
        /// <summary>
        /// Owns a copy of the page list given to the constructor, so the caller's array is not
        /// held.
        /// </summary>
        private readonly List<ToleranceValue> _pages;

        internal PostScriptImage(ToleranceValue[] pages)
        {
            _pages = new List<ToleranceValue>((IEnumerable<ToleranceValue>)pages);
            // Pages start unitless, and GetUnitTranslationCoefficient converts from this unit.
            unitType = UnitType.Unitless;
        }

        /// <summary>
        /// Gets a value indicating whether all image data is loaded.
        /// </summary>
        public override bool IsCached => true;

        /// <summary>
        /// Gets the width of the image.
        /// </summary>
        public override int Width
        {
            // The widest page wins: each page's GetScale is compared as a float, then cut to an
            // int. With no pages the width is 0.
            get
            {
                int width = 0;
                foreach (ToleranceValue page in _pages)
                {
                    width = (int)Math.Max((float)width, page.GetScale());
                }
                return width;
            }
        } // Width

        /// <summary>
        /// Gets the height of the image.
        /// </summary>
        public override int Height
        {
            // Same maximum as Width, using each page's GetOffset; with no pages the height is 0.
            get
            {
                int height = 0;
                foreach (ToleranceValue page in _pages)
                {
                    height = (int)Math.Max((float)height, page.GetOffset());
                }
                return height;
            }
        } // Height

        /// <summary>
        /// Gets the pages of the image.
        /// </summary>
        public ToleranceValue[] Pages
        {
            get
            {
                // Returns a new array on each call, so changing the result does not change the
                // image.
                return _pages.ToArray();
            }
        } // Pages

        /// <summary>
        /// Minimal point of the view port.
        /// </summary>
        public PointF MinPoint
        {
            // Each page gets fresh extremes before Recalculate so that bounds from one page do not
            // carry into the next. With no pages, both values stay float.MaxValue.
            get
            {
                float x = float.MaxValue;
                float y = float.MaxValue;
                foreach (ToleranceValue page in _pages)
                {
                    Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                    Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                    page.Recalculate(ref min, ref max, null, false);
                    x = Math.Min(x, (float)min.GetX());
                    y = Math.Min(y, (float)min.GetY());
                }
                return new PointF(x, y);
            }
        }

        /// <summary>
        /// Maximal point of the view port.
        /// </summary>
        public PointF MaxPoint
        {
            // Mirrors MinPoint; with no pages, both values stay float.MinValue.
            get
            {
                float x = float.MinValue;
                float y = float.MinValue;
                foreach (ToleranceValue page in _pages)
                {
                    Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
                    Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
                    page.Recalculate(ref min, ref max, null, false);
                    x = Math.Max(x, (float)max.GetX());
                    y = Math.Max(y, (float)max.GetY());
                }
                return new PointF(x, y);
            }
        }

        /// <summary>
        /// Gets the unit translation coefficient. If new unit type is equal to old, the result will be equal to 1.
        /// </summary>
        /// <param name="newUnitType">Type of the new unit.</param>
        /// <returns>The translation coefficient.</returns>
        public float GetUnitTranslationCoefficient(UnitType newUnitType)
        {
            // The result is new points-per-unit divided by current points-per-unit. For example,
            // if the current unit has 72 points and the new one 1, the factor is 1/72.
            float unitTypeCoefficient = (float)UnitConverter4.GetPointsPerUnit(UnitType);
            return (float)UnitConverter4.GetPointsPerUnit(newUnitType) / unitTypeCoefficient;
        }

        /// <summary>
        /// Returns a list of strings of rendered data.
        /// </summary>
        /// <returns>
        /// List of strings
        /// </returns>
        public override string[] GetStrings()
        {
            // Starts from the base strings; the collector adds each page's strings to the same
            // list.
            List<string> list = new List<string>((IEnumerable<string>)base.GetStrings());
            UniqueNameCollector collector = new UniqueNameCollector(list);
            if (Pages != null)
            {
                foreach (ToleranceValue page in Pages)
                {
                    page.Visit(collector);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Releases loaded contents of the image.
        /// </summary>
        protected override void ReleaseContents()
        {
            // Empties the list in place; after this, Width and Height return 0 and Pages is empty.
            if (_pages != null)
            {
                _pages.Clear();
            }
        } // ReleaseContents
    }
}
