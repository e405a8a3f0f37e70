using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo.Masking.Options;

namespace SelneNo.Masking.Result
{
    /// <summary>
    /// Represents masking results.
    /// </summary>
    /// <seealso cref="T:System.IDisposable"/>
    /// <seealso cref="T:System.Collections.Generic.IEnumerable`1"/>
    /// <seealso cref="M:System.Collections.Generic.IEnumerable`1.GetEnumerator"/>
    /// <seealso cref="M:System.Collections.IEnumerable.GetEnumerator"/>
    public abstract class MaskingResult : DisposableObject, IEnumerable<IMaskingLayer>
    {
        /// <summary>
        /// The masking options
        /// </summary>
        public readonly MaskingOptions MaskingOptions;

        /// <summary>
        /// The origin image object
        /// </summary>
        protected readonly RasterImage OriginImage;

        /// <summary>
        /// The masking area
        /// </summary>
        protected readonly Rectangle MaskingArea;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaskingResult"/> class.
        /// </summary>
        /// <param name="maskingOptions">The masking options.</param>
        /// <param name="originImage">The origin image object.</param>
        /// <param name="maskingArea">The masking area.</param>
        protected MaskingResult(MaskingOptions maskingOptions, RasterImage originImage, Rectangle maskingArea)
        {
            // The options object is kept by reference, not copied, so later changes the caller
            // makes to it show through this field. No argument is checked for null.
            MaskingOptions = maskingOptions;
            // The image is kept by reference, not cloned.
            OriginImage = originImage;
            // The area is stored apart from MaskingOptions.MaskingArea, so the two can differ.
            // Length, the indexer and both enumerators read the abstract Layers on every access.
            MaskingArea = maskingArea;
        }

        /// <summary>
        /// Gets the masking layers.
        /// </summary>
        public abstract IMaskingLayer[] Layers { get; }

        /// <summary>
        /// Gets the length of masking results.
        /// </summary>
        /// <value>
        /// The length of masking results.
        /// </value>
        public int Length => Layers.Length;

        /// <summary>
        /// Gets a masking result with a specific index.
        /// </summary>
        /// <value>
        /// The masking result.
        /// </value>
        /// <param name="index">The index of masking result.</param>
        /// <returns>An instance of <see cref="IMaskingLayer"/>.</returns>
        public IMaskingLayer this[int index] => Layers[index];

        /// <summary>
        /// Returns an <see cref="T:System.Collections.Generic.IEnumerator`1"/> that iterates through the <see cref="N:System.Collections"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<IMaskingLayer> GetEnumerator() => ((IEnumerable<IMaskingLayer>) Layers).GetEnumerator();

        /// <summary>
        /// Returns an <see cref="T:System.Collections.IEnumerator"/> that iterates through the <see cref="N:System.Collections"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator() => Layers.GetEnumerator();
    }
}
