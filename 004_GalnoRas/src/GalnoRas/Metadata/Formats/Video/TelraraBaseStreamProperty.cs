using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Video
{
	/// <summary>
	/// Base TELRARA stream property.
	/// 
	/// TELRARA specification defines two structures describing stream properties: stream properties in the 
	/// Header Object and extended stream properties in the (optional) Extended Header Object. Both contain 
	/// base members which are represented in this class:
	/// StreamType field defines a content type of the described stream which value is one of the presets 
	/// defined in <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraStreamType" /> enumeration.
	/// StreamNumber value represents a unique identifier of the described stream, which is used to reference 
	/// the same stream in the Data Object.
	/// StartTime and EndTime represent timestamps of the described stream's data packets. Having any 
	/// of those is optional.
	/// Bitrate field describes the average bitrate of the stream in bits per second, while AlternateBitrate 
	/// represents a most efficient bitrate in terms of consumed storage space in case of multi-bitrate 
	/// streaming.
	/// Flags support is closely bound to a particular stream type having no common flags available for all 
	/// the stream types.
	/// </summary>
	[ComVisible(false)]
	public abstract class TelraraBaseStreamProperty : CustomPackage
	{
		/// <summary>
		/// Get content type of the stream described.
		/// </summary>
		/// <value>One of <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraStreamType" /> enumeration values.</value>
		public TelraraStreamType StreamType
		{
			get
			{
				// The enum is stored as an int widened from ushort, so the double cast restores
				// it. A missing value reads as 0.
				return (TelraraStreamType)(ushort)GetValue("StreamType").ToStruct(0);
			}
		}

		internal void SetStreamType(TelraraStreamType value)
		{
			// Casting through ushort keeps the stored int within 0..65535, which the getter
			// narrows back without loss.
			SetValue("StreamType", (int)(ushort)value);
		}

		/// <summary>
		/// Get the unique identifier of the stream, used to reference the same stream in Data Object.
		/// </summary>
		/// <value>Integral value greater than 0, must not be used in case the property is not added.</value>
		public byte StreamNumber
		{
			get
			{
				// Only the low 7 bits are kept, so the result is always 0..127. For example, a
				// stored 133 (0x85) reads as 5, and a missing value reads as 0.
				return (byte)(GetValue("StreamNumber").ToStruct(0) & 127);
			}
		}

		internal void SetStreamNumber(byte value)
		{
			SetValue("StreamNumber", value);
		}

		/// <summary>
		/// Get timestamp of the stream's first data packet.
		/// </summary>
		/// <value>Unsigned integer or null if start time is not defined.</value>
		public ulong? StartTime
		{
			get
			{
				// The value is stored as a signed long and reinterpreted by an unchecked cast, so
				// a stored -1 reads as 18446744073709551615. An absent value gives null.
				long? nullable = GetValue("StartTime").ToStruct<long>();
				if (nullable == null)
				{
					return null;
				}
				return new ulong?((ulong)nullable.Value);
			}
		}

		internal void SetBitrate(ulong? value)
		{
			long? nullable = ((value == null) ? null : new long?((long)value.Value));
			SetValue("StartTime", nullable);
		}

		/// <summary>
		/// Get timestamp of the stream's last data packet.
		/// </summary>
		/// <value>Unsigned integer or null if end time is not defined.</value>
		public ulong? EndTime
		{
			get
			{
				// This reads the same way as StartTime: the signed long is reinterpreted as
				// unsigned, and an absent value gives null.
				long? nullable = GetValue("EndTime").ToStruct<long>();
				if (nullable == null)
				{
					return null;
				}
				return new ulong?((ulong)nullable.Value);
			}
		}

		internal void SetAlternateBitrate(ulong? value)
		{
			long? nullable = ((value == null) ? null : new long?((long)value.Value));
			SetValue("EndTime", nullable);
		}

		/// <summary>
		/// Gets average bitrate of stream's data packets in bits per second.
		/// </summary>
		/// <value>Unsigned integer or null if bitrate is not defined.</value>
		public uint? Bitrate
		{
			get
			{
				// The value is stored as a signed int, so a stored -1 reads back as 4294967295.
				int? nullable = GetValue("Bitrate").ToStruct<int>();
				if (nullable == null)
				{
					return null;
				}
				return new uint?((uint)nullable.Value);
			}
		}

		internal void SetBitrate(uint? value)
		{
			// Values above int.MaxValue are stored as negative ints and restored by the getter.
			// For example, 3000000000 is stored as -1294967296.
			int? nullable = ((value == null) ? null : new int?((int)value.Value));
			SetValue("Bitrate", nullable);
		}

		/// <summary>
		/// Gets average bitrate value of the stream in bits per second, the most efficient in terms of consumed storage space.
		/// </summary>
		/// <value>Unsigned integer or null if alternate bitrate is not defined.</value>
		public uint? AlternateBitrate
		{
			get
			{
				int? nullable = GetValue("AlternateBitrate").ToStruct<int>();
				if (nullable == null)
				{
					return null;
				}
				return new uint?((uint)nullable.Value);
			}
		}

		internal void SetAlternateBitrate(uint? value)
		{
			int? nullable = ((value == null) ? null : new int?((int)value.Value));
			SetValue("AlternateBitrate", nullable);
		}

		/// <summary>
		/// Flags defining additional stream properties.
		/// </summary>
		/// <value>Combination of <see cref="T:GalnoRas.Metadata.Formats.Video.TelraraExtendedStreamPropertyFlags" /> values or null if flags are not defined.</value>
		public TelraraExtendedStreamPropertyFlags? Flags
		{
			get
			{
				// The backing key is "StreamFlags", not "Flags", and it matches the descriptor
				// below that attaches the enum interpreter.
				int? nullable = GetValue("StreamFlags").ToStruct<int>();
				if (nullable == null)
				{
					return null;
				}
				return new TelraraExtendedStreamPropertyFlags?((TelraraExtendedStreamPropertyFlags)(uint)nullable.Value);
			}
		}

		internal void SetBitrate(TelraraExtendedStreamPropertyFlags? value)
		{
			int? nullable = ((value == null) ? null : new int?((int)(uint)value.Value));
			SetValue("StreamFlags", nullable);
		}

		/// <summary>
		/// Language of the stream, defined by one of three-letter strings defined in ISO-639 standard.
		/// </summary>
		/// <value>String value of the language tag.</value>
		public string Language
		{
			get
			{
				return GetValue("Language").ToString();
			}
		}

		internal void SetLanguage(string value)
		{
			SetValue("Language", value);
		}

		/// <summary>
		/// Gets the average time required to present each frame in this stream (coded in 100-nanosecond units).
		/// </summary>
		/// <value>Uint64 time units per frame.</value>
		public ulong? AverageTimePerFrame
		{
			get
			{
				// The unit is 100 ns. For example, 333667 is about 33.4 ms per frame, or roughly
				// 29.97 frames per second.
				long? nullable = GetValue("AverageTimePerFrame").ToStruct<long>();
				if (nullable == null)
				{
					return null;
				}
				return new ulong?((ulong)nullable.Value);
			}
		}

		internal void SetAverageBitrate(ulong? value)
		{
			long? nullable = ((value == null) ? null : new long?((long)value.Value));
			SetValue("AverageTimePerFrame", nullable);
		}

		/// <summary>
		/// Gets the average number of bytes per second used to encode this stream.
		/// </summary>
		/// <value>Uint32 bytes per second.</value>
		public uint? AverageBitrate
		{
			get
			{
				int? nullable = GetValue("AverageBitrate").ToStruct<int>();
				if (nullable == null)
				{
					return null;
				}
				return new uint?((uint)nullable.Value);
			}
		}

		internal void SetAverageBitrate(uint? value)
		{
			int? nullable = ((value == null) ? null : new int?((int)value.Value));
			SetValue("AverageBitrate", nullable);
		}

		internal override IEnumerable<PropertyDescriptor> PropertyDescriptors
		{
			get
			{
				// Only StreamType and StreamFlags get descriptors, both read-only. Their
				// interpreters map the stored integers to enum names.
				yield return new PropertyDescriptor("StreamType", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(TelraraStreamType)));
				yield return new PropertyDescriptor("StreamFlags", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(TelraraExtendedStreamPropertyFlags)));
			}
		}
	}
}
