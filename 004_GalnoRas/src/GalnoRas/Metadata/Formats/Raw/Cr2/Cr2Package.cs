/*
 * Stores a RAW TIFF tag package under a fixed name, and registers a full-access descriptor, typed
 * from the value and carrying no tags, for any property name not yet described before the base
 * class creates the property.
 */
namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	using System;
	using System.Runtime.InteropServices;
	using GalnoRas.Metadata.Common;
	using GalnoRas.Metadata.Tagging;

	/// <summary>
	/// CR2 package.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2Package : RawPackage
	{
		internal Cr2Package(RawTiffTagPackage rawTiffTagPackage) => this.SetRawTiffTagPackage(rawTiffTagPackage);
		
		/// <summary>
		/// Gets the RAW TIFF tag package.
		/// </summary>
		public RawTiffTagPackage RawTiffTagPackage => this.GetValue("RawTiffTagPackage").ToClass<RawTiffTagPackage>();

		internal void SetRawTiffTagPackage(RawTiffTagPackage value) => this.SetValue("RawTiffTagPackage", value);

		internal override MetadataProperty CreateProperty(string name, PropertyValue value)
		{
			// The check keeps a repeated name from adding a second descriptor, so only its first
			// value's type is recorded.
			if (!this.GetDescriptors().ContainsKey(name))
			{
				this.GetDescriptors().Add(name, new PropertyDescriptor(name, value.Type, PropertyAccessLevels.Full, Array.Empty<PropertyTag>()));
			}

			return base.CreateProperty(name, value);
		}
	}
}
