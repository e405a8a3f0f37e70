using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
	/// <summary>
	/// Typed kind of metadata package which represents a custom property collection for Windows Media Video formats (TELRARA, WMV, WMA).
	/// 
	/// Format specification is publicly available at Microsoft MSDN library: http://msdn.microsoft.com/en-us/library/windows/desktop/dd743051.aspx
	/// 
	/// See <see cref="P:GalnoRas.Metadata.Formats.Video.TelraraPackage.Flags" /> for flags relating to the entire file.
	/// </summary>
	[ComVisible(false)]
	public class TelraraPackage : CustomPackage
	{
		internal override IEnumerable<PropertyDescriptor> PropertyDescriptors
		{
			get
			{
				// These keys are AddOrUpdate. Bits per pixel and bits per sample share the Bitrate
				// tag, while image height and width are tagged as measures.
				yield return new PropertyDescriptor("Flags", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, new EnumValueInterpreter2(typeof(TelraraFilePropertyFlags)));
				yield return new PropertyDescriptor("CreationDate", MetadataPropertyType.DateTime, PropertyAccessLevels.AddOrUpdate, Tags.Time.Created);
				yield return new PropertyDescriptor("VideoBitsPerPixels", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Bitrate);
				yield return new PropertyDescriptor("Bitrate", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Bitrate);
				yield return new PropertyDescriptor("AlternateBitrate", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Bitrate);
				yield return new PropertyDescriptor("AudioBitsPerSample", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Bitrate);
				yield return new PropertyDescriptor("AverageBitrate", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Bitrate);
				yield return new PropertyDescriptor("VideoImageHeight", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Measure);
				yield return new PropertyDescriptor("VideoImageWidth", MetadataPropertyType.Integer, PropertyAccessLevels.AddOrUpdate, Tags.PropertyType.Measure);
			}
		}

		/// <summary>
		/// Gets unique file identifier.
		/// </summary>
		/// <value>Unique file identifier from Header Object.</value>
		public Guid FileID => new Guid(GetValue("FileId").ToArray<byte>());

		/// <summary>
		/// The value is stored as the 16-byte array from ToByteArray, which FileID passes to the
		/// Guid(byte[]) constructor, so the byte order round-trips.
		/// </summary>
		internal void SetFileId(Guid value)
		{
			SetValue("FileId", value.ToByteArray());
		}

		/// <summary>
		/// Gets the time of creation for this TELRARA file.
		/// </summary>
		/// <value>File's creation time.</value>
		public DateTime CreationDate => GetValue("CreationDate").ToStruct(DateTime.MinValue);

		/// <summary>
		/// If this is never called, CreationDate reads DateTime.MinValue.
		/// </summary>
		internal void SetCreationDate(DateTime value)
		{
			SetValue("CreationDate", value);
		}

		/// <summary>
		/// Gets flags relating to the entire TELRARA file.
		/// </summary>
		/// <value>Combination of <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraFilePropertyFlags" /> enumeration values or 0 if no flags defined.</value>
		public TelraraFilePropertyFlags Flags => (TelraraFilePropertyFlags)(uint)GetValue("Flags").ToStruct(0);

		internal void SetFlags(TelraraFilePropertyFlags value)
		{
			// Flags with the top bit set are stored as negative ints, and the getter's uint cast
			// restores them. A missing value reads as 0, meaning no flags.
			SetValue("Flags", (int)(uint)value);
		}

		/// <summary>
		/// Gets a collection of <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraBaseStreamProperty" /> properties of the file.
		/// </summary>
		/// <value>Array of named typed <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraBaseStreamProperty" /> objects. It can be empty array if no properties found.</value>
		public TelraraBaseStreamProperty[] StreamProperties => GetValue("StreamProperties").ToArray<TelraraBaseStreamProperty>();

		internal void SetStreamProperties(TelraraBaseStreamProperty[] value)
		{
			SetValue("StreamProperties", value);
		}

		/// <summary>
		/// Gets named kind metadata descriptors array representing primary metadata for the whole file, ordered as represented in Header Object (use 
		/// <see cref="P:GalnoRas.Metadata.Formats.Video.TelraraMetadataDescriptor.OriginalName" /> value to get the actual name).
		/// </summary>
		/// <value>Array of named typed <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraMetadataDescriptor" /> objects. It can be empty array if no descriptors found.</value>
		public TelraraBaseDescriptor[] MetadataDescriptors => GetValue("MetadataDescriptors").ToClass<TelraraMetadataDescriptorCollection>().ToDescriptorArray();

		internal void SetMetadataDescriptors(TelraraBaseDescriptor[] value)
		{
			// The array is wrapped in a collection keyed by composite name, so descriptors with
			// equal names keep only the last. The getter unwraps it through ToDescriptorArray.
			SetValue("MetadataDescriptors", new TelraraMetadataDescriptorCollection(value));
		}

		/// <summary>
		/// Gets the friendly name codec entries, one for each codec available for encoding in the TELRARA file.
		/// </summary>
		/// <value>Array of <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraCodec" /> objects. It can be empty array if no codecs found.</value>
		public TelraraCodec[] CodecInformation => GetValue("CodecInformation").ToArray<TelraraCodec>();

		internal void SetCodecInformation(TelraraCodec[] value)
		{
			SetValue("CodecInformation", value);
		}
	}
}
