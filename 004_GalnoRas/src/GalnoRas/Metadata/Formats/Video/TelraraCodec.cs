using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
	/// <summary>
	/// Codec information representation.
	/// 
	/// Holds the codec name, its type, description and additional information such as the CPU requirements 
	/// for encoding video, or the sampling rate and channels used for encoded audio.
	/// </summary>
	[ComVisible(false)]
	public class TelraraCodec : CustomPackage
	{
		/// <summary>
		/// Gets the name (friendly name) of codec, typically the manufacturer's name.
		/// </summary>
		/// <value>String value.</value>
		public string Name
		{
			get
			{
				return GetValue("CodecEntryName").ToString();
			}
		}

		internal void SetName(string value)
		{
			SetValue("CodecEntryName", value);
		}

		/// <summary>
		/// Gets the codec type.
		/// </summary>
		/// <value>One of <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraCodecType" /> values.</value>
		public TelraraCodecType CodecType
		{
			get
			{
				// The type is stored as an int widened from ushort. A missing entry reads as 0.
				return (TelraraCodecType)(ushort)GetValue("CodecEntryType").ToStruct(0);
			}
		}

		internal void SetCodecType(TelraraCodecType value)
		{
			// Narrowing to ushort first keeps the stored int within 0..65535, matching the
			// getter's cast.
			SetValue("CodecEntryType", (int)(ushort)value);
		}

		/// <summary>
		/// Gets the description name (friendly name, typically the manufacturer's name) of codec.
		/// </summary>
		/// <value>String value.</value>
		public string Description
		{
			get
			{
				return GetValue("CodecEntryDescription").ToString();
			}
		}

		internal void SetDescription(string value)
		{
			SetValue("CodecEntryDescription", value);
		}

		/// <summary>
		/// Gets the codec's information: CPU requirements, bit rate, sampling rate and channels.
		/// </summary>
		/// <value>String value.</value>
		public string Information
		{
			get
			{
				return GetValue("CodecEntryInformation").ToString();
			}
		}

		internal void SetInformation(string value)
		{
			SetValue("CodecEntryInformation", value);
		}

		internal override IEnumerable<PropertyDescriptor> PropertyDescriptors
		{
			get
			{
				// Only the type entry is described, read-only, with an interpreter that maps the
				// integer to TelraraCodecType names. The string entries get no descriptor here.
				yield return new PropertyDescriptor("CodecEntryType", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(TelraraCodecType)));
			}
		}
	}
}
