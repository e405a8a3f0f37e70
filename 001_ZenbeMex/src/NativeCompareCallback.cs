/// <summary>
/// Cdecl callback that takes a context pointer, an index and an item pointer, and returns an int.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal delegate int NativeCompareCallback(nint context, int index, nint item);
