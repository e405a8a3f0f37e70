using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	/// <summary>
	/// Represents aspect information.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2AspectInfoPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the descriptors of the package properties.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			// A new PropertyDescriptorSource2 instance is built on each call rather than cached.
			return new PropertyDescriptorSource2();
		}

		/// <summary>
		/// Gets the Aspect ratio.
		/// </summary>
		public int AspectRatio
		{
			get
			{
				// The cast from long to int keeps only the low 32 bits, so values outside the int
				// range wrap. All getters in this class behave this way.
				return (int)base.GetValue("AspectRatio").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Aspect ratio.
		/// </summary>
		internal void SetAspectRatio(int value)
		{
			// Widening int to long is exact, so any int, negative ones included, reads back
			// unchanged.
			base.SetValue("AspectRatio", (long)value);
		}
		/// <summary>
		/// Gets the CroppedImageWidth.
		/// </summary>
		public int CroppedImageWidth
		{
			get
			{
				return (int)base.GetValue("CroppedImageWidth").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the CroppedImageWidth.
		/// </summary>
		internal void SetCroppedImageWidth(int value)
		{
			base.SetValue("CroppedImageWidth", (long)value);
		}
		/// <summary>
		/// Gets the CroppedImageHeight.
		/// </summary>
		public int CroppedImageHeight
		{
			get
			{
				return (int)base.GetValue("CroppedImageHeight").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the CroppedImageHeight.
		/// </summary>
		internal void SetCroppedImageHeight(int value)
		{
			base.SetValue("CroppedImageHeight", (long)value);
		}
		/// <summary>
		/// Gets the CroppedImageLeft.
		/// </summary>
		public int CroppedImageLeft
		{
			get
			{
				// A negative offset survives the round trip through long, so -8 reads back as -8.
				// Nothing here checks it against the cropped width.
				return (int)base.GetValue("CroppedImageLeft").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the CroppedImageLeft.
		/// </summary>
		internal void SetCroppedImageLeft(int value)
		{
			base.SetValue("CroppedImageLeft", (long)value);
		}
		/// <summary>
		/// Gets the CroppedImageTop.
		/// </summary>
		public int CroppedImageTop
		{
			get
			{
				// The top offset is a signed int like the left one, and nothing checks it against
				// CroppedImageHeight.
				return (int)base.GetValue("CroppedImageTop").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the CroppedImageTop.
		/// </summary>
		internal void SetCroppedImageTop(int value)
		{
			base.SetValue("CroppedImageTop", (long)value);
		}
	}
}
