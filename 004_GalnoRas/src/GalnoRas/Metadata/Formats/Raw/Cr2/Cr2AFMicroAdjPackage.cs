using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	/// <summary>
	/// Represents microadjust values of an image.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2AFMicroAdjPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the descriptors of the package properties.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			// A new MicroAdjPropertyDescriptors instance replaces the base descriptors on every
			// call, so callers never share one instance.
			return new MicroAdjPropertyDescriptors();
		}

		/// <summary>
		/// Gets the AF micro adjustment mode.
		/// </summary>
		public int AFMicroAdjMode
		{
			get
			{
				// The cast from long to int keeps only the low 32 bits. A stored 2147483648
				// therefore reads back as -2147483648.
				return (int)base.GetValue("AFMicroAdjMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AF micro adjustment mode.
		/// </summary>
		internal void SetAFMicroAdjMode(int value)
		{
			base.SetValue("AFMicroAdjMode", (long)value);
		}
		/// <summary>
		/// Gets the AF micro adjustment value.
		/// </summary>
		public float AFMicroAdjValue
		{
			get
			{
				// The value is read as a double and narrowed to float, so extra precision is lost.
				// For example, a stored 0.1 comes back as about 0.100000001.
				return (float)base.GetValue("AFMicroAdjValue").ToStruct<double>(0d);
			}
		}

		/// <summary>
		/// Sets the AF micro adjustment value.
		/// </summary>
		internal void SetAFMicroAdjValue(float value)
		{
			base.SetValue("AFMicroAdjValue", (object)value);
		}
	}
}
