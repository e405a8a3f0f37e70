using System;
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;
using System.Drawing;

namespace GalnoRas.Signature.Options
{
    #region .. Using ..

    #endregion

    /// <summary>
    /// Stamp placeholder options
    /// Contains info about Stamp placeholder.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StampSignOptions : ImageSignOptions
    {
        /// <summary>
        /// Replaced only through the private setters. Callers get no setter and add lines to the
        /// returned list.
        /// </summary>
        private List<StampLine> outerLines;

        private List<StampLine> innerLines;

        #region Constructors

        /// <summary>
        /// Create stamp options.
        /// </summary>
        public StampSignOptions()
        {
            SetDefaults();
        }

        /// <summary>
        /// Create stamp options.
        /// </summary>
        /// <param name="left">Left position</param>
        /// <param name="top">Top position</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public StampSignOptions(int left, int top, int width, int height)
        {
            SetDefaults();
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Type of stamp placeholder
        /// </summary>
        public StampType StampType { get; set; }

        /// <summary>
        /// Outer lines of stamp
        /// </summary>
        public List<StampLine> OuterLines
        {
            get { return outerLines; }
        }

        private void SetOuterLines(List<StampLine> value)
        {
            outerLines = value;
        }

        /// <summary>
        /// Inner lines of stamp.
        /// Number of lines depends on Stamp type.
        /// For round stamp inner line will create circle inside bigger circle.
        /// </summary>
        public List<StampLine> InnerLines
        {
            get { return innerLines; }
        }

        private void SetInnerLines(List<StampLine> value)
        {
            innerLines = value;
        }

        /// <summary>
        /// Stamp background options.
        /// </summary>
        public Background Background { get; set; } = new Background
        {
            Color = Color.Transparent,
            Transparency = 0,
            Brush = null
        };

        /// <summary>
        /// A null Background reads as transparent with zero transparency and no brush, so callers
        /// need no null checks.
        /// </summary>
        internal Color GetBackgroundColor()
        {
            return Background?.Color ?? Color.Transparent;
        }

        /// <summary>
        /// The setters create a new Background if it is missing before writing. Setting one value
        /// after Background was nulled leaves the others at whatever a new Background holds.
        /// </summary>
        internal void SetBackgroundColor(Color value)
        {
            if (Background == null)
                Background = new Background();

            Background.Color = value;
        }

        internal double GetBackgroundTransparency()
        {
            return Background?.Transparency ?? 0;
        }

        internal void SetBackgroundTransparency(double value)
        {
            if (Background == null)
                Background = new Background();

            Background.Transparency = value;
        }

        internal GalnoRas.Signature.Domain.Extensions.Brush GetBackgroundBrush()
        {
            return Background?.Brush;
        }

        internal void SetBackgroundBrush(GalnoRas.Signature.Domain.Extensions.Brush value)
        {
            if (Background == null)
                Background = new Background();

            Background.Brush = value;
        }

        /// <summary>
        /// True only for a non-null Background whose colour is not Color.Transparent.
        /// System.Drawing equality also compares the colour's name, so an ARGB colour with zero
        /// alpha still counts as set.
        /// </summary>
        internal bool HasBackgroundColor()
        {
            if (Background == null)
                return false;

            return Background.Color != Color.Transparent;
        }

        /// <summary>
        /// Backcgound color crop type.
        /// Specifies whether the crop point is inner or outer stamp area.
        /// </summary>
        public StampBackgroundCropType BackgroundColorCropType { get; set; }

        /// <summary>
        /// Background image crop type.
        /// Specifies whether the crop point is inner or outer stamp area.
        /// </summary>
        public StampBackgroundCropType BackgroundImageCropType { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Both constructors run this before any position is assigned, so the positional arguments
        /// are not overwritten. It replaces both line lists with new empty ones and marks the
        /// options as a stamp signature.
        /// </summary>
        internal void SetDefaults()
        {
            StampType = StampTypes.Round;
            SetOuterLines(new List<StampLine>());
            SetInnerLines(new List<StampLine>());
            Background = new Background
            {
                Color = Color.Transparent,
                Brush = null,
                Transparency = 0
            };
            BackgroundColorCropType = StampBackgroundCropType.InnerArea;
            BackgroundImageCropType = StampBackgroundCropType.InnerArea;
            SetSignatureType(SignatureType.Stamp);
        }

        internal override TransparentSignatureRenderer CreateStreamFactory()
        {
            return new StampRenderer2();
        }

        internal override void OnReset()
        {
            // A stamp with neither outer nor inner lines passes the image-missing validation key
            // to FormatText.
            if (OuterLines.Count == 0 && InnerLines.Count == 0)
                FormatText("GALNORAS.SIGNATURE.OPTIONS.VALIDATION.IMAGEISMISSING", Array.Empty<string>());
        }

        /// <summary>
        /// Each call creates a new GUID identifier. Repeated calls give distinct signatures, each
        /// carrying the position and size current at that moment.
        /// </summary>
        internal override BaseSignature CreateSignature()
        {
            var signature = new ImageSignature(Guid.NewGuid().ToString())
            {
                Left = Left,
                Top = Top,
                Width = Width,
                Height = Height,
                IsSignature = true
            };
            signature.SetDeleted(false);

            return signature;
        }

        #endregion
    }
}
