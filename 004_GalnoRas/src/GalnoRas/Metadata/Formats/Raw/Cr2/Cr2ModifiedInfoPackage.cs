namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using GalnoRas.Metadata.Common;

	/// <summary>
	/// Provides access to Cr2 modified info
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2ModifiedInfoPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the modified tone curve value.
		/// </summary>
		public ushort ModifiedToneCurve => (ushort) this.GetValue("ModifiedToneCurve").ToStruct<long>(0L);

		/// <summary>
		/// Values are widened to long for storage and the getter casts them back to ushort, so any
		/// ushort round-trips unchanged and a name never set reads as 0.
		/// </summary>
		internal void SetModifiedToneCurve(ushort value) => this.SetValue("ModifiedToneCurve", (long) value);

		/// <summary>
		/// Gets the modified sharpness value.
		/// </summary>
		public ushort ModifiedSharpness => (ushort) this.GetValue("ModifiedSharpness").ToStruct<long>(0L);

		/// <summary>
		/// A stored long outside 0 to 65535 would be cut to its low 16 bits by the getter cast in
		/// an unchecked context; for example, 70000 reads back as 4464.
		/// </summary>
		internal void SetModifiedSharpness(ushort value) => this.SetValue("ModifiedSharpness", (long) value);

		/// <summary>
		/// Gets the modified sharpness frequency value.
		/// </summary>
		public ushort ModifiedSharpnessFreq => (ushort) this.GetValue("ModifiedSharpnessFreq").ToStruct<long>(0L);

		internal void SetModifiedSharpnessFreq(ushort value) => this.SetValue("ModifiedSharpnessFreq", (long) value);

		/// <summary>
		/// Gets the modified sensor red level.
		/// </summary>
		public ushort ModifiedSensorRedLevel => (ushort) this.GetValue("ModifiedSensorRedLevel").ToStruct<long>(0L);

		internal void SetModifiedSensorRedLevel(ushort value) => this.SetValue("ModifiedSensorRedLevel", (long) value);

		/// <summary>
		/// Gets the modified sensor blue level.
		/// </summary>
		public ushort ModifiedSensorBlueLevel => (ushort) this.GetValue("ModifiedSensorBlueLevel").ToStruct<long>(0L);

		internal void SetModifiedSensorBlueLevel(ushort value) => this.SetValue("ModifiedSensorBlueLevel", (long) value);

		/// <summary>
		/// Gets the modified white balance red.
		/// </summary>
		public ushort ModifiedWhiteBalanceRed => (ushort) this.GetValue("ModifiedWhiteBalanceRed").ToStruct<long>(0L);

		internal void SetModifiedWhiteBalanceRed(ushort value) => this.SetValue("ModifiedWhiteBalanceRed", (long) value);

		/// <summary>
		/// Gets the modified white balance blue.
		/// </summary>
		public ushort ModifiedWhiteBalanceBlue => (ushort) this.GetValue("ModifiedWhiteBalanceBlue").ToStruct<long>(0L);

		/// <summary>
		/// The red and blue white balance levels are set separately, and nothing here ties them to
		/// each other or to ModifiedWhiteBalance.
		/// </summary>
		internal void SetModifiedWhiteBalanceBlue(ushort value) => this.SetValue("ModifiedWhiteBalanceBlue", (long) value);

		/// <summary>
		/// Gets the modified white balance value.
		/// </summary>
		public ushort ModifiedWhiteBalance => (ushort) this.GetValue("ModifiedWhiteBalance").ToStruct<long>(0L);

		internal void SetModifiedWhiteBalance(ushort value) => this.SetValue("ModifiedWhiteBalance", (long) value);

		/// <summary>
		/// Gets the modified color temp value.
		/// </summary>
		public ushort ModifiedColorTemp => (ushort) this.GetValue("ModifiedColorTemp").ToStruct<long>(0L);

		internal void SetModifiedColorTemp(ushort value) => this.SetValue("ModifiedColorTemp", (long) value);

		/// <summary>
		/// Gets the modified picture style value.
		/// </summary>
		public ushort ModifiedPictureStyle => (ushort) this.GetValue("ModifiedPictureStyle").ToStruct<long>(0L);

		internal void SetModifiedPictureStyle(ushort value) => this.SetValue("ModifiedPictureStyle", (long) value);

		/// <summary>
		/// Gets the modified digital gain value.
		/// </summary>
		public ushort ModifiedDigitalGain => (ushort) this.GetValue("ModifiedDigitalGain").ToStruct<long>(0L);

		internal void SetModifiedDigitalGain(ushort value) => this.SetValue("ModifiedDigitalGain", (long) value);

		/// <summary>
		/// This package's descriptors come from ImageTagDescriptors, while the multi-exposure
		/// package uses its own provider.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new ImageTagDescriptors();
	}
}
