/*
 * Models a solid gradient as two arrays of stops, color points and transparency points. The add
 * and remove methods never edit these arrays in place: each call copies the current array into a
 * list, changes the list and assigns a fresh array back through the property. The constructor and
 * CreateSampleGradient build their stops through AddColorPoint and AddTransparencyPoint, which
 * give each new point default values that the caller may overwrite through the returned object.
 * Removal matches points by value and refuses to drop the last remaining point.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.Gradient
{
    using Aspose.PSD.FileFormats.Psd.Core.RawColor;
    using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
    using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
    using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describe Solid PSD Gradient.  
    /// </summary>
    public class SolidGradient : BaseGradient
    {
        private IGradientColorPoint[] colorPoints;
        private IGradientTransparencyPoint[] transparencyPoints;
        private short interpolation;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidGradient"/> class.
        /// </summary>
        public SolidGradient()
        {
            this.Interpolation = 4096;
            this.GradientName = StringTable.szd(1625619184);

            // The arrays start out null, so this first call yields a one-element array. The
            // constructor ends with an opaque white stop at 0 and a black stop at 4096, plus
            // transparency stops of opacity 100 at 0 and opacity 0 at 4096.
            GradientColorPoint point = this.AddColorPoint();
            point.RawColor = RawColorHelper.CreateArgb8BitColor(Color.White);
            point.Location = 0;
            this.AddColorPoint();
            this.AddTransparencyPoint().Location = 0;
            this.AddTransparencyPoint().Opacity = 0;
        }

        /// <summary>
        /// Gets Gradient Mode. E.g. Solid or Noise.
        /// </summary>
        public override GradientKind GradientMode
        {
            get
            {
                return GradientKind.Solid;
            }
        }

        /// <summary>
        /// Gets or sets Gradient color points.
        /// </summary>
        public IGradientColorPoint[] ColorPoints
        {
            get
            {
                return this.colorPoints;
            }

            set
            {
                this.colorPoints = value;
            }
        }

        /// <summary>
        /// Gets or sets Gradient transparency points.
        /// </summary>
        public IGradientTransparencyPoint[] TransparencyPoints
        {
            get
            {
                return this.transparencyPoints;
            }

            set
            {
                this.transparencyPoints = value;
            }
        }

        /// <summary>
        /// Gets location of Gradient smooth interpolation points.
        /// </summary>
        public short Interpolation
        {
            get
            {
                return this.interpolation;
            }

            set
            {
                this.interpolation = value;
            }
        }

        /// <summary>
        /// Lfx2 Gradient resource (grdm) nodes. Can be used for 'Pattern' objects also.
        /// </summary>
        public static List<OSTypeStructure> GenerateLfx2ResourceNodes()
        {
            // Wraps the node sequence in a new list, so each call hands back its own list that the
            // caller can change without affecting later calls.
            return new List<OSTypeStructure>(ArrayConverter.qws(LayerEffectsTypes.GradientOverlay, FillType.Color).aafq());
        }

        /// <summary>
        /// Add color point.
        /// </summary>
        public GradientColorPoint AddColorPoint()
        {
            GradientPointInfo dataItem = new GradientPointInfo();
            dataItem.oxy(GradientPointType.Color);

            List<IGradientColorPoint> list;

            // A null array, as at construction or after a caller sets ColorPoints to null, counts
            // as empty.
            if (this.ColorPoints != null)
                list = new List<IGradientColorPoint>(this.ColorPoints);
            else
                list = new List<IGradientColorPoint>();

            GradientColorPoint newPoint = new GradientColorPoint(dataItem);

            list.Add(newPoint);
            // The defaults are set after the point is added, but the list holds the same object,
            // so they still apply to the stored point.
            newPoint.RawColor = RawColorHelper.CreateArgb8BitColor(Color.Black);
            newPoint.Location = 4096;
            newPoint.MedianPointLocation = 50;
            // A fresh array is assigned, so an array obtained earlier from ColorPoints keeps its
            // old contents and no longer reflects the gradient.
            this.ColorPoints = list.ToArray();

            return newPoint;
        }

        /// <summary>
        /// Add transparency point.
        /// </summary>
        public GradientTransparencyPoint AddTransparencyPoint()
        {
            TransparencyPointInfo dataItem = new TransparencyPointInfo();
            List<IGradientTransparencyPoint> list;

            if (this.TransparencyPoints != null)
                list = new List<IGradientTransparencyPoint>(this.TransparencyPoints);
            else
                list = new List<IGradientTransparencyPoint>();

            GradientTransparencyPoint newPoint = new GradientTransparencyPoint(dataItem);
            list.Add(newPoint);
            // New transparency points are fully opaque at the end location 4096. The constructor
            // overwrites Location or Opacity on the returned point to form the start stop.
            newPoint.Opacity = 100;
            newPoint.Location = 4096;
            newPoint.MedianPointLocation = 50;

            this.TransparencyPoints = list.ToArray();

            return newPoint;
        }

        /// <summary>
        /// Remove transparency point.
        /// </summary>
        /// <param name="point">Transparency point to delete.</param>
        public void RemoveTransparencyPoint(IGradientTransparencyPoint point)
        {
            // The lookup compares values, so any object equal in opacity, location and median
            // removes the first matching stored point. A point with no match is ignored without
            // error.
            int pointToRemove = this.IndexOfPoint(point);

            if (pointToRemove >= 0)
            {
                List<IGradientTransparencyPoint> list = new List<IGradientTransparencyPoint>(this.TransparencyPoints);

                // This is checked only after a match is found, and with one point left the method
                // throws rather than leave an empty array.
                if (list.Count <= 1)
                    throw new Exception(StringTable.szd(1625619181));

                list.RemoveAt(pointToRemove);
                this.TransparencyPoints = list.ToArray();
            }
        }

        /// <summary>
        /// Remove color point.
        /// </summary>
        /// <param name="point">Color point to delete.</param>
        public void RemoveColorPoint(IGradientColorPoint point)
        {
            int pointToRemove = this.IndexOfPoint(point);

            if (pointToRemove >= 0)
            {
                List<IGradientColorPoint> list = new List<IGradientColorPoint>(this.ColorPoints);

                if (list.Count <= 1)
                    throw new Exception(StringTable.szd(1625619132));

                list.RemoveAt(pointToRemove);
                this.ColorPoints = list.ToArray();
            }
        }

        /// <summary>
        /// Folds each color point's raw color hash, location and median into the running value as
        /// result * 4969 + value, starting from 826097 and wrapping on overflow. The result depends
        /// on point order, and transparency points do not enter it.
        /// </summary>
        internal override int GetSettingsHash()
        {
            int result = 826097;
            var factor = 4969;

            foreach (IGradientColorPoint o2 in this.ColorPoints)
            {
                result = unchecked((result * factor) + o2.RawColor.GetHashCode());
                result = unchecked((result * factor) + o2.Location);
                result = unchecked((result * factor) + o2.MedianPointLocation);
            }

            return result;
        }

        private int IndexOfPoint(IGradientColorPoint a)
        {
            for (int i = 0; i < this.ColorPoints.Length; i++)
            {
                IGradientColorPoint colorPoint = this.ColorPoints[i];

                // Colors are compared through GetAsInt, so two distinct RawColor objects with the
                // same value count as the same point.
                if (colorPoint.RawColor.GetAsInt() == a.RawColor.GetAsInt() &&
                    colorPoint.Location == a.Location &&
                    colorPoint.MedianPointLocation == a.MedianPointLocation)
                {
                    return i;
                }
            }

            return -1;
        }

        private int IndexOfPoint(IGradientTransparencyPoint a)
        {
            for (int i = 0; i < this.TransparencyPoints.Length; i++)
            {
                IGradientTransparencyPoint point = this.TransparencyPoints[i];

                // Opacity must match within 0.0001 rather than exactly, while location and median
                // must match exactly.
                if (Math.Abs(point.Opacity - a.Opacity) < 0.0001 &&
                    point.Location == a.Location &&
                    point.MedianPointLocation == a.MedianPointLocation)
                {
                    return i;
                }
            }

            return -1;
        }

        internal static SolidGradient CreateSampleGradient()
        {
            // Setting both arrays to null drops the constructor's stops but keeps its name and
            // Interpolation.
            SolidGradient gradient = new SolidGradient()
            {
                ColorPoints = null,
                TransparencyPoints = null
            };

            // With the add defaults this gives two black color stops at 0 and 4096, and two
            // transparency stops of opacity 100 at 0 and 4096.
            gradient.AddColorPoint().Location = 0;
            gradient.AddColorPoint();
            gradient.AddTransparencyPoint().Location = 0;
            gradient.AddTransparencyPoint();

            return gradient;
        }
    }
}
