namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using GalnoRas.Metadata.Common;

	/// <summary>
	/// Provides access to Cr2 panorama info
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2PanoramaPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the panorama frame number value.
		/// </summary>
		public ushort PanoramaFrameNumber => (ushort) this.GetValue("PanoramaFrameNumber").ToStruct<long>(0L);

		internal void SetPanoramaFrameNumber(ushort value) => this.SetValue("PanoramaFrameNumber", (long) value);

		/// <summary>
		/// Gets the panorama direction value.
		/// </summary>
		public ushort PanoramaDirection => (ushort) this.GetValue("PanoramaDirection").ToStruct<long>(0L);

		/// <summary>
		/// Both values are widened to long and read back as ushort, so a name never set reads as 0.
		/// </summary>
		internal void SetPanoramaDirection(ushort value) => this.SetValue("PanoramaDirection", (long) value);

		/// <summary>
		/// Descriptors come from MetadataPropertyEnumerable, not from a provider specific to this
		/// package.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new MetadataPropertyEnumerable();
	}
}
