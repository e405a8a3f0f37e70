namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using GalnoRas.Metadata.Common;

	/// <summary>
	/// Provides access to Cr2 multi exposure info
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2MultiExpPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the multi exposure value.
		/// </summary>
		public int MultiExposure => (int) this.GetValue("MultiExposure").ToStruct<long>(0L);

		/// <summary>
		/// All three values here are int rather than ushort; each is stored as long and cast back,
		/// and a name never set reads as 0.
		/// </summary>
		internal void SetMultiExposure(int value) => this.SetValue("MultiExposure", (long) value);

		/// <summary>
		/// Gets the multi exposure control value.
		/// </summary>
		public int MultiExposureControl => (int) this.GetValue("MultiExposureControl").ToStruct<long>(0L);

		internal void SetMultiExposureControl(int value) => this.SetValue("MultiExposureControl", (long) value);

		/// <summary>
		/// Gets the multi exposure shots value.
		/// </summary>
		public int MultiExposureShots => (int) this.GetValue("MultiExposureShots").ToStruct<long>(0L);

		internal void SetMultiExposureShots(int value) => this.SetValue("MultiExposureShots", (long) value);

		/// <summary>
		/// Descriptors for listing come from Cr2MultiExpPackageProvider rather than
		/// ImageTagDescriptors.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new Cr2MultiExpPackageProvider();
	}
}
