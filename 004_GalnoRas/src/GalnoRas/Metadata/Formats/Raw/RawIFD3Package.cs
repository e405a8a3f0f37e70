using System.Collections.Generic;
using System.Linq;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw
{
	/// <summary>
	/// IFD3Package.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class RawIFD3Package : RawDictionaryBasePackage
	{
		#region Fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _position;

		/// <summary>
		/// Stores this directory's position in the file, separate from the values in the
		/// dictionary.
		/// </summary>
		internal long GetCachedValue()
		{
			return _position;
		}
		internal void SetCachedValue(long set)
		{
			_position = set;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns a new descriptor source on every call.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			return new PropertyDescriptorSource();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the width of the image.
		/// </summary>
		public ushort ImageWidth
		{
			// The unchecked cast keeps only the low 16 bits of the stored long: 70000 reads back
			// as 4464.
			get { return (ushort)GetValue("ImageWidth").ToStruct<long>(0L); }
		}
		/// <summary>
		/// The value is widened to long so it matches the getter's ToStruct&lt;long&gt; read.
		/// </summary>
		internal void SetImageWidth(ushort value)
		{
			SetValue("ImageWidth", (long)value);
		}

		/// <summary>
		/// Gets the height of the image.
		/// </summary>
		public ushort ImageHeight
		{
			get { return (ushort)GetValue("ImageHeight").ToStruct<long>(0L); }
		}
		internal void SetImageHeight(ushort value)
		{
			SetValue("ImageHeight", (long)value);
		}

		/// <summary>
		/// Gets the compression.
		/// </summary>
		public ushort Compression
		{
			get { return (ushort)GetValue("Compression").ToStruct<long>(0L); }
		}
		internal void SetCompression(ushort value)
		{
			SetValue("Compression", (long)value);
		}

		/// <summary>
		/// Gets the strip offset.
		/// </summary>
		public long StripOffset
		{
			get { return GetValue("StripOffset").ToStruct<long>(0L); }
		}
		internal void SetStripOffset(long value)
		{
			SetValue("StripOffset", value);
		}

		/// <summary>
		/// Gets the strip byte counts.
		/// </summary>
		public long StripByteCounts
		{
			get { return GetValue("StripByteCounts").ToStruct<long>(0L); }
		}
		internal void SetStripByteCounts(long value)
		{
			SetValue("StripByteCounts", value);
		}

		/// <summary>
		/// Gets the first unknown value.
		/// </summary>
		public long Unknown1
		{
			get { return GetValue("Unknown1").ToStruct<long>(0L); }
		}
		internal void SetUnknown1(long value)
		{
			SetValue("Unknown1", value);
		}

		/// <summary>
		/// Gets the second unknown value.
		/// </summary>
		public long Unknown2
		{
			get { return GetValue("Unknown2").ToStruct<long>(0L); }
		}
		internal void SetUnknown2(long value)
		{
			SetValue("Unknown2", value);
		}

		/// <summary>
		/// Gets the third unknown value.
		/// </summary>
		public ushort[] Unknown3
		{
			// Here Unknown3 is a ushort array, while RawIFD2Package stores a long array under the
			// same key.
			get { return GetValue("Unknown3").ToArray<ushort>(); }
		}
		/// <summary>
		/// The value must stay a ushort array to match the ToArray&lt;ushort&gt; read above.
		/// </summary>
		internal void SetUnknown3(ushort[] value)
		{
			SetValue("Unknown3", value);
		}

		/// <summary>
		/// Gets the fourth unknown value.
		/// </summary>
		public long Unknown4
		{
			get { return GetValue("Unknown4").ToStruct<long>(0L); }
		}
		internal void SetUnknown4(long value)
		{
			SetValue("Unknown4", value);
		}
		#endregion
	}
}
