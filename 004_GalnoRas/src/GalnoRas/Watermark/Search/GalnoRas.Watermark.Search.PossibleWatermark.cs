/*
 * Defines the common shape of every watermark candidate a search returns: a parent content part,
 * geometry that defaults to zero in points, text taken from a fragment collection, and image data
 * read through an optional watermarkable image. Subclasses supply Parent and Detach, and they may
 * override the geometry, the image source and SetImageData. PossibleWatermarkCollection sets the
 * back-reference to its collection when an item is added, and clears it on removal after calling
 * Detach.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search
{
    [ComVisible(false)]
    public abstract class PossibleWatermark
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int? pageNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormattedTextFragmentCollection formattedTextFragments;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PossibleWatermarkCollection watermarkCollection;
        public abstract ContentPart Parent { get; }
        internal abstract void Detach();
        /// <summary>
        /// Starts with an empty fragment collection of the NoFormattedText type, so Text returns
        /// null, and Insert on it ends in NotSupportedException once the evaluation check passes,
        /// unless a subclass overrides FormattedTextFragments.
        /// </summary>
        internal PossibleWatermark()
        {
            SetFormattedTextFragments(new FormattedTextFragmentCollection(FormattedTextFragmentCollectionType.NoFormattedText));
        }
        public virtual int? PageNumber
        {
            get
            {
                return pageNumber;
            }
        }
        public virtual double Width
        {
            get
            {
                return 0.0;
            }
        }
        public virtual double Height
        {
            get
            {
                return 0.0;
            }
        }
        public virtual double X
        {
            get
            {
                return 0.0;
            }
        }
        public virtual double Y
        {
            get
            {
                return 0.0;
            }
        }
        public virtual double RotateAngle
        {
            get
            {
                return 0.0;
            }
        }
        /// <summary>
        /// The getter returns the concatenated fragment text, or null when there are no fragments;
        /// the setter throws here, and subclasses such as the hyperlink wrapper override it to
        /// accept text.
        /// </summary>
        public virtual string Text
        {
            get
            {
                return FormattedTextFragments.GetText();
            }
            set
            {
                throw new NotSupportedException("Text can't be set for an object of this type.");
            }
        }
        public virtual FormattedTextFragmentCollection FormattedTextFragments
        {
            get
            {
                return formattedTextFragments;
            }
        }
        private void SetFormattedTextFragments(FormattedTextFragmentCollection value)
        {
            formattedTextFragments = value;
        }
        /// <summary>
        /// Reads null when the subclass supplies no watermarkable image; writes go to SetImageData,
        /// which the base class rejects.
        /// </summary>
        public byte[] ImageData
        {
            get
            {
                WatermarkableImage image = GetWatermarkableImage();
                if (image == null)
                {
                    return null;
                }
                return image.GetBytes();
            }
            set
            {
                SetImageData(value);
            }
        }
        public virtual UnitOfMeasurement UnitOfMeasurement
        {
            get
            {
                return UnitOfMeasurement.Point;
            }
        }
        internal PossibleWatermarkCollection GetWatermarkCollection()
        {
            return watermarkCollection;
        }
        internal void SetWatermarkCollection(PossibleWatermarkCollection value)
        {
            watermarkCollection = value;
        }
        /// <summary>
        /// Returns the dimensions of the watermarkable image, or (0, 0) when there is none; e.g. an
        /// image 300 wide and 100 high gives (300, 100).
        /// </summary>
        internal IntPair4 GetSize()
        {
            WatermarkableImage image = GetWatermarkableImage();
            if (image == null)
            {
                return new IntPair4(0, 0);
            }
            return new IntPair4(image.Width, image.Height);
        }
        internal virtual WatermarkableImage GetWatermarkableImage()
        {
            return null;
        }
        /// <summary>
        /// This is the default for candidates whose image cannot be replaced, and it hands the
        /// rejection to ArgumentGuard2.
        /// </summary>
        internal virtual void SetImageData(byte[] imageData)
        {
            ArgumentGuard2.ThrowImageNotSettable();
        }
    }
}
