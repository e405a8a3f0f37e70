/*
 * Abstract base for raster export settings, holding a NamedGroupRecord plus quality, optimize and
 * color type values. The parameterless constructor builds a default record and sets quality 100,
 * optimize on and color Normal. The record constructor stores the given record and calls awtn.
 * Both save methods pass this instance, wrapped in a one-element array, to inc.
 */
using System;
using SelneNo;

    [LabelAttribute]
    internal abstract partial class RasterExportOptions : ICloneable
    {
        protected readonly NamedGroupRecord source;
        private double quality;
        private bool optimize;
        private BlendMode colorType;
        public abstract string GetFormatName();
        public abstract int GetDefaultBitDepth();

        internal RasterExportOptions()
        {
            source = new NamedGroupRecord(new PrefixedValue(new byte[1]), new PrefixedValue(StringTable.GetString(1522731217)), StringTable.GetString(1523033245), new WmfObjectBase[0]);
            SetQuality(100d);
            SetOptimize(true);
            SetColorType(BlendMode.Normal);
        }

        internal RasterExportOptions(NamedGroupRecord record)
        {
            source = record;
            awtn();
        }

        public bool GetOptimize()
        {
            return optimize;
        }

        public void SetOptimize(bool value)
        {
            optimize = value;
        }

        public double GetQuality()
        {
            return quality;
        }

        public void SetQuality(double value)
        {
            // Accepts 0 to 100 inclusive; 100.5 or -1 throws ArgumentException and keeps the
            // previous value.
            if (value < 0d || value > 100d)
            {
                throw new ArgumentException(StringTable.GetString(1522731206));
            }

            quality = value;
        }

        public BlendMode GetColorType()
        {
            return colorType;
        }

        public void SetColorType(BlendMode value)
        {
            colorType = value;
        }

        public virtual void SaveImage(RasterImage image)
        {
            inc.ApplyEffects(image, new RasterExportOptions[] {this});
        }

        public virtual void SaveToStream(PsdLayer layer)
        {
            inc.ApplyEffectsToPsd(layer, new RasterExportOptions[] {this});
        }

        /// <summary>
        /// MemberwiseClone is shallow, so a clone shares the same source record with the original.
        /// </summary>
        public RasterExportOptions CloneOptions()
        {
            return (RasterExportOptions) MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return MemberwiseClone();
        }
    }
