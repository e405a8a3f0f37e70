using System.Collections;
using System.Collections.Generic;
using SelneNo.Masking.Options;

namespace SelneNo.Masking.Result
{
    /// <summary>
    /// Masking result.
    /// </summary>
    public abstract class MaskingResult : DisposableObject, IEnumerable<IMaskingLayer>
    {
        /// <summary>
        /// The masking options
        /// </summary>
        public readonly MaskingOptions MaskingOptions;
        /// <summary>
        /// Stored as given and not owned by the result.
        /// </summary>
        protected readonly RasterImage OriginImage;
        protected readonly Rectangle MaskingArea;

        /// <summary>
        /// Length, the indexer and both enumerators all read this property, so an implementation
        /// must never return null.
        /// </summary>
        public abstract IMaskingLayer[] Layers { get; }

        protected MaskingResult(MaskingOptions maskingOptions, RasterImage originImage, Rectangle maskingArea)
        {
            this.MaskingOptions = maskingOptions;
            this.OriginImage = originImage;
            this.MaskingArea = maskingArea;
        }

        /// <summary>
        /// Gets the number of the masking layers.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public int Length
        {
            get { return this.Layers.Length; }
        }

        /// <summary>
        /// Gets the mask of the index object.
        /// </summary>
        /// <value>
        /// The <see cref="IMaskingLayer"/>.
        /// </value>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IMaskingLayer this[int index]
        {
            // An index outside 0 to Length - 1 throws IndexOutOfRangeException from the array
            // access.
            get { return this.Layers[index]; }
        }

        #region Implementation of IEnumerable

        public IEnumerator<IMaskingLayer> GetEnumerator()
        {
            // The cast is needed because an array only exposes the generic enumerator through its
            // interface.
            return ((IEnumerable<IMaskingLayer>)this.Layers).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.Layers.GetEnumerator();
        }
        #endregion
    }
}
