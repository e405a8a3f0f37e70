using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	/// <summary>
	/// Represents LogInfoTag metadata package in Cr2 files.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2LogInfoPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Descriptors for this package come from RawPropertyCollection2, built anew on each call.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new RawPropertyCollection2();

		/// <summary>
		/// Gets the CompressionFormatTag value of current package.
		/// </summary>
		public int CompressionFormat => (int)GetValue("CompressionFormat").ToStruct<long>(0L);

		/// <summary>
		/// The int is widened to long and the getter narrows it back to int, so any value set here
		/// round-trips; for example, -5 reads back as -5. A stored value outside int range would
		/// not read back as stored.
		/// </summary>
		internal void SetCompressionFormat(int value) => SetValue("CompressionFormat", (long)value);

		/// <summary>
		/// Gets the SharpnessTag value of current package.
		/// </summary>
		public int Sharpness => (int)GetValue("Sharpness").ToStruct<long>(0L);

		internal void SetSharpness(int value) => SetValue("Sharpness", (long)value);

		/// <summary>
		/// Gets the SaturationTag value of current package.
		/// </summary>
		public int Saturation => (int)GetValue("Saturation").ToStruct<long>(0L);

		internal void SetSaturation(int value) => SetValue("Saturation", (long)value);

		/// <summary>
		/// Gets the ColorToneTag value of current package.
		/// </summary>
		public int ColorTone => (int)GetValue("ColorTone").ToStruct<long>(0L);

		internal void SetColorTone(int value) => SetValue("ColorTone", (long)value);

		/// <summary>
		/// Gets the ColorSpace2 value of current package.
		/// </summary>
		public int ColorSpace2 => (int)GetValue("ColorSpace2").ToStruct<long>(0L);

		internal void SetColorSpace2(int value) => SetValue("ColorSpace2", (long)value);

		/// <summary>
		/// Gets the ColorMatrix value of current package.
		/// </summary>
		public int ColorMatrix => (int)GetValue("ColorMatrix").ToStruct<long>(0L);

		internal void SetColorMatrix(int value) => SetValue("ColorMatrix", (long)value);

		/// <summary>
		/// Gets the CanonLogVersion value of current package.
		/// </summary>
		public int CanonLogVersion => (int)GetValue("CanonLogVersion").ToStruct<long>(0L);

		/// <summary>
		/// Each key string, such as CanonLogVersion, is shared by one getter and its setter.
		/// Renaming only one side breaks the pair.
		/// </summary>
		internal void SetCanonLogVersion(int value) => SetValue("CanonLogVersion", (long)value);
	}
}
