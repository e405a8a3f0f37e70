using System;

namespace Aspose.Draco
{
	/// <summary>
	/// Attribute value data types.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum DataType
    {
		/// <summary>
		/// Invalid data type.
		/// </summary>
		INVALID = 0 ,
		/// <summary>
		/// Signed 8-bit value.
		/// </summary>
		INT8 = 1,
		/// <summary>
		/// Unsigned 8-bit value.
		/// </summary>
		UINT8 = 2,
		/// <summary>
		/// Signed 16-bit value.
		/// </summary>
		INT16 = 3,
		/// <summary>
		/// Unsigned 16-bit value.
		/// </summary>
		UINT16 = 4,
		/// <summary>
		/// Signed 32-bit value.
		/// </summary>
		INT32 = 5,
		/// <summary>
		/// Unsigned 32-bit value.
		/// </summary>
		UINT32 = 6,
		/// <summary>
		/// Signed 64-bit value.
		/// </summary>
		INT64 = 7,
		/// <summary>
		/// Unsigned 64-bit value.
		/// </summary>
		UINT64 = 8,
		/// <summary>
		/// 32-bit floating point value.
		/// </summary>
		FLOAT32 = 9,
		/// <summary>
		/// 64-bit floating point value.
		/// </summary>
		FLOAT64 = 10,
		/// <summary>
		/// Two-state value.
		/// </summary>
		BOOL = 11,
		/// <summary>
		/// Total number of different data types.
		/// </summary>
		TYPESCOUNT = 12,
    }
}
