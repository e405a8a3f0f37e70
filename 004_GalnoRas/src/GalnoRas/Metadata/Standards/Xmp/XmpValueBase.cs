using GalnoRas.Metadata.Common;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	/// <summary>
	/// Represents the base of XMP value data structure.
	/// </summary>
	[ComVisible(false)]
	public abstract class XmpValueBase : PropertyValue, IXmpType
	{
		internal XmpValueBase(string value) : base(value)
		{
		}

		internal XmpValueBase(long value) : base(value)
		{
		}

		internal XmpValueBase(bool value) : base(value)
		{
		}

		internal XmpValueBase(Guid value) : base(value)
		{
		}

		internal XmpValueBase(double value) : base(value)
		{
		}

		internal XmpValueBase(DateTime value) : base(value)
		{
		}

		internal XmpValueBase(PropertyValue[] values) : base(values)
		{
		}

		internal XmpValueBase(MetadataPackage[] values) : base(values)
		{
		}

		#region IXmpType Implementation


		/// <summary>
		/// Gets the XMP text representation.
		/// </summary>
		/// <returns>
		/// The textual representation of XMP type instance.
		/// </returns>
		public abstract string GetXmpRepresentation();


		#endregion


		#region Methods Override


		///<returns>
		///This property value's underlying <see cref="XmpValueBase.GetXmpRepresentation()" /> result.
		///</returns>
		public override string ToString()
		{
			// The text form is the XMP representation, so formatting a value and writing it as XMP
			// give the same string.
			return this.GetXmpRepresentation();
		}


		#endregion


		#region Internals


		/// <summary>
		/// The argument name is always "value", whatever the caller's own parameter is called.
		/// </summary>
		internal static Exception CreateInvalidValueException()
		{
			return CreateInvalidValueException("value");
		}

		private static Exception CreateInvalidValueException(string argumentName)
		{
			return new System.ArgumentException("Invalid string value", argumentName);
		}


		#endregion
	}
}
