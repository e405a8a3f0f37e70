using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native handle
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandle4 : IEquatable<NativeHandle4>
{
	#region Properties

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntPtr handle;

	/// <summary>
	/// Returns a struct that does not wrap any native pointer
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly NativeHandle4 Zero = new NativeHandle4();

	#endregion Properties

	#region Methods

	/// <summary>
	/// Passes <paramref name="value"/> and <paramref name="callback"/> to the wrapped native handle.
	/// </summary>
	/// <param name="value">Native value to set</param>
	/// <param name="callback">Callback to register</param>
	public void SetHandle(IntPtr value, NativeCallback callback)
	{
		HandleNative.dehh(this.handle, value, callback);
	}

	/// <summary>
	/// Returns the native pointer held by the wrapped handle.
	/// </summary>
	public IntPtr GetHandle()
	{
		// Only reads the pointer; the handle itself is not changed or released.
		return HandleNative.dehh(this.handle);
	}

	public int GetValue()
	{ return ((IntPtr) HandleNative.dehi(this.handle)).ToInt32(); }

	public int GetLength()
	{ return HandleNative.dehk(this.handle); }

	public int GetOffset()
	{ return HandleNative.dehj(this.handle); }

	public int GetCapacity()
	{ return HandleNative.dehl(this.handle); }

	/// <summary>
	/// Releases the native handle and clears the wrapped pointer.
	/// </summary>
	public void Release()
	{
		HandleNative.dehh(this);
		// Cleared after the native release so this copy compares equal to Zero; other struct
		// copies still hold the old pointer.
		this.handle = IntPtr.Zero;
	}

	/// <summary>
	/// Compares two NativeHandle4 structs
	/// </summary>
	public static bool operator ==(NativeHandle4 left, NativeHandle4 right)
	{
		return left.Equals(right);
	}

	/// <summary>
	/// Compares two NativeHandle4 structs
	/// </summary>
	public static bool operator !=(NativeHandle4 left, NativeHandle4 right)
	{
		return !left.Equals(right);
	}

	public override bool Equals(object obj)
	{
		// A boxed value of another type, or null, is never equal.
		return (obj is NativeHandle4) ? this.Equals((NativeHandle4) obj) : false;
	}

	public override int GetHashCode()
	{
		// Hashes the same field Equals compares, keeping equal handles in the same hash bucket.
		return this.handle.GetHashCode();
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077896311), this.handle);
	}

	/// <summary>
	/// Compares two NativeHandle4 structs
	/// </summary>
	public bool Equals(NativeHandle4 other)
	{
		// Equality is by pointer value only, so two copies of one handle are equal and Zero equals
		// any released copy.
		return this.handle == other.handle;
	}

	#endregion Methods
}
