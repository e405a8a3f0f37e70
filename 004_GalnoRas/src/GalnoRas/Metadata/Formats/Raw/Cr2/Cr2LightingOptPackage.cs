using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	/// <summary>
	/// Represents LightingOptTag metadata package in Cr2 files.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2LightingOptPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Descriptors come from PropertyCatalog, built anew on each call.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new PropertyCatalog();

		/// <summary>
		/// Held in a field rather than the key/value store, so GetValue and SetValue never reach
		/// it, and it starts at 0 on every new instance. Unlike the other values, it has a public
		/// setter.
		/// </summary>
		private long Size_ = 0;
		/// <summary>
		/// Gets the Size(Lightingoptsize) value of current package.
		/// </summary>
		public long Size
		{
			get { return Size_; }
			set { Size_ = value; }
		}

		/// <summary>
		/// Gets the PeripheralIlluminationCorrTag value of current package.
		/// </summary>
		public int PeripheralIlluminationCorr => (int)GetValue("PeripheralIlluminationCorr").ToStruct<long>(0L);

		/// <summary>
		/// Widened from int to long, so negative values keep their sign; the getter casts back to
		/// int. For example, -1 is stored as -1 and read as -1.
		/// </summary>
		internal void SetPeripheralIlluminationCorr(int value) => SetValue("PeripheralIlluminationCorr", (long)value);

		/// <summary>
		/// Gets the AutoLightingOptimizerTag value of current package.
		/// </summary>
		public int AutoLightingOptimizer => (int)GetValue("AutoLightingOptimizer").ToStruct<long>(0L);

		internal void SetAutoLightingOptimizer(int value) => SetValue("AutoLightingOptimizer", (long)value);

		/// <summary>
		/// Gets the HighlightTonePriorityTag value of current package.
		/// </summary>
		public int HighlightTonePriority => (int)GetValue("HighlightTonePriority").ToStruct<long>(0L);

		internal void SetHighlightTonePriority(int value) => SetValue("HighlightTonePriority", (long)value);

		/// <summary>
		/// Gets the LongExposureNoiseReductionTag value of current package.
		/// </summary>
		public int LongExposureNoiseReduction => (int)GetValue("LongExposureNoiseReduction").ToStruct<long>(0L);

		internal void SetLongExposureNoiseReduction(int value) => SetValue("LongExposureNoiseReduction", (long)value);

		/// <summary>
		/// Gets the HighISONoiseReductionTag value of current package.
		/// </summary>
		public int HighISONoiseReduction => (int)GetValue("HighISONoiseReduction").ToStruct<long>(0L);

		internal void SetHighISONoiseReduction(int value) => SetValue("HighISONoiseReduction", (long)value);

		/// <summary>
		/// Gets the DigitalLensOptimizerTag value of current package.
		/// </summary>
		public int DigitalLensOptimizer => (int)GetValue("DigitalLensOptimizer").ToStruct<long>(0L);

		internal void SetDigitalLensOptimizer(int value) => SetValue("DigitalLensOptimizer", (long)value);
	}
}
