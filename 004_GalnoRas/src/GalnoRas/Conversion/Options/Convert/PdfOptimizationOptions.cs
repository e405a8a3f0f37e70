using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Defines optimization options for PDF conversion.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
	public sealed class PdfOptimizationOptions : ValueObject
	{
        /// <summary>
        /// Convert Options for Optimization Pdf File
        /// </summary>
        public PdfOptimizationOptions()
        {
            // Quality starts at 100, the top of the documented 0–100 range. The setter does not
            // check the range, so any int is stored as given.
            ImageQuality = 100;
            FontSubsetStrategy = PdfFontSubsetStrategy.None;   
        }

		/// <summary>
		/// Gets or sets a value indicating whether duplicate streams should be replaced with references to a single stream
		/// </summary>
		public bool LinkDuplicateStreams { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether remove unused objects.
		/// </summary>
		public bool RemoveUnusedObjects { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether remove unreferenced resources from PDF.
		/// </summary>
		public bool RemoveUnusedStreams { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether images should be compressed to reduce the size of the resulting PDF file.
        /// </summary>
        public bool CompressImages { get; set; }

		/// <summary>
		/// Gets or sets jpeg quality of image compression. Use values between 0 - 100.
		/// </summary>
		public int ImageQuality { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether fonts should be unembedded to reduce the size of the resulting PDF file.
		/// </summary>
		public bool UnembedFonts { get; set; }

		/// <summary>
		/// Gets or sets unembed font subset strategy.
		/// </summary>
		public PdfFontSubsetStrategy FontSubsetStrategy { get; set; }

		/// <summary>
		/// Provides inherited enumerator for equality components
		/// </summary>
		protected override IEnumerable<object> GetEqualityComponents()
		{
			// ImageQuality and FontSubsetStrategy take part in equality even when CompressImages
			// or UnembedFonts is false. Two instances that differ only in an unused quality or
			// strategy therefore compare unequal.
			yield return LinkDuplicateStreams;
			yield return RemoveUnusedObjects;
			yield return RemoveUnusedStreams;
			yield return CompressImages;
			yield return ImageQuality;
			yield return UnembedFonts;
			yield return FontSubsetStrategy;
		}
	}
}
