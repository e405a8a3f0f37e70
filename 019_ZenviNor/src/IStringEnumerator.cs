/*
 * COM enumerator of strings bound to a fixed interface GUID, so its members must stay in this
 * order because COM calls them by vtable slot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 1591

[ComImport]
[Guid("00000101-0000-0000-C000-000000000046")]
[InterfaceType(1)]
internal interface IStringEnumerator
{
	/// <summary>
	/// PreserveSig returns the raw HRESULT instead of throwing; SizeParamIndex 0 ties the marshaled
	/// array length to cElements, so both arrays need at least that many entries.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Next([In] uint cElements, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr, SizeParamIndex = 0), Out] string[] rgszNames, [MarshalAs(UnmanagedType.LPArray), Out] uint[] rgCookie);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Skip([In] uint cElements);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Reset();

	[MethodImpl(MethodImplOptions.PreserveSig)]
	int Clone([MarshalAs(UnmanagedType.Interface)] out IStringEnumerator ppenumName);
}
