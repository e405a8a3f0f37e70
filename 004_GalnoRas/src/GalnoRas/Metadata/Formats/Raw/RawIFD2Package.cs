using System.Collections.Generic;
using System.Linq;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw
{

	/// <summary>
	/// RawIFD2Package.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class RawIFD2Package : RawDictionaryBasePackage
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
			// The value is stored as a long, and the unchecked cast keeps only the low 16 bits: a
			// stored 70000 reads back as 4464.
			get { return (ushort)GetValue("ImageWidth").ToStruct<long>(0L); }
		}
		/// <summary>
		/// The value is widened to long so the stored type matches the ToStruct&lt;long&gt; read in
		/// the getter.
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
		/// Gets the bit per sample.
		/// </summary>
		public ushort[] BitsPerSample
		{
			// The getter reads this entry with ToArray<ushort>, so the setter must keep storing a
			// ushort array.
			get { return GetValue("BitsPerSample").ToArray<ushort>(); }
		}
		internal void SetBitsPerSample(ushort[] value)
		{
			SetValue("BitsPerSample", value);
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
		/// Gets the photometric interpretation.
		/// </summary>
		public ushort PhotometricInterpretation
		{
			get { return (ushort)GetValue("PhotometricInterpretation").ToStruct<long>(0L); }
		}
		internal void SetPhotometricInterpretation(ushort value)
		{
			SetValue("PhotometricInterpretation", (long)value);
		}

		/// <summary>
		/// Gets the strip offset.
		/// </summary>
		public long StripOffset
		{
			// Holds one long value, not one value per strip.
			get { return GetValue("StripOffset").ToStruct<long>(0L); }
		}
		internal void SetStripOffset(long value)
		{
			SetValue("StripOffset", value);
		}

		/// <summary>
		/// Gets the samples per pixel.
		/// </summary>
		public ushort SamplesPerPixel
		{
			get { return (ushort)GetValue("SamplesPerPixel").ToStruct<long>(0L); }
		}
		internal void SetSamplesPerPixel(ushort value)
		{
			SetValue("SamplesPerPixel", (long)value);
		}

		/// <summary>
		/// Gets the rows per strip.
		/// </summary>
		public ushort RowPerStrip
		{
			get { return (ushort)GetValue("RowPerStrip").ToStruct<long>(0L); }
		}
		internal void SetRowPerStrip(ushort value)
		{
			SetValue("RowPerStrip", (long)value);
		}

		/// <summary>
		/// Gets the strip byte counts.
		/// </summary>
		public long StripByteCounts
		{
			// Holds a single long, like StripOffset, not one count per strip.
			get { return GetValue("StripByteCounts").ToStruct<long>(0L); }
		}
		internal void SetStripByteCounts(long value)
		{
			SetValue("StripByteCounts", value);
		}

		/// <summary>
		/// Gets the planar configuration.
		/// </summary>
		public ushort PlanarConfiguration
		{
			get { return (ushort)GetValue("PlanarConfiguration").ToStruct<long>(0L); }
		}
		internal void SetPlanarConfiguration(ushort value)
		{
			SetValue("PlanarConfiguration", (long)value);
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
		public long[] Unknown3
		{
			// Here Unknown3 is a long array, while RawIFD3Package stores a ushort array under the
			// same key. Each setter must pass the element type its own getter reads.
			get { return GetValue("Unknown3").ToArray<long>(); }
		}
		internal void SetUnknown3(long[] value)
		{
			SetValue("Unknown3", value);
		}


		#endregion
	}
}
