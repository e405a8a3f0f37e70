/*
 * Wraps a native handle described by a name, size, style, bold and italic flags and a kind. Every
 * public constructor ends in Initialize. Omitted arguments default to a null name, zero size and
 * style, bold false, italic true and HandleKind.Default. Dispose and the finalizer both go through
 * DisposeCore, whose argument is true only when the call comes from Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class NativeHandle2 : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isDisposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isInitialized;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool ownsHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ApiResult result;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isShared;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static object syncRoot = new object();

	/// <summary>
	/// Static, so all instances share one map keyed by ApiResult, and syncRoot is static as well.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static Dictionary<ApiResult, NativeHandle2> instances = new Dictionary<ApiResult, NativeHandle2>();

	/// <summary>
	/// Runs before the type is first used, so NativeLibraryLoader.EnsureLoaded is called before any
	/// instance is created.
	/// </summary>
	static NativeHandle2()
	{
		NativeLibraryLoader.EnsureLoaded();
	}

	public NativeHandle2() : this(null, 0, 0)
	{
	}

	public NativeHandle2(string name) : this(name, 0, 0)
	{
	}

	public NativeHandle2(string name, int size) : this(name, size, 0)
	{
	}

	public NativeHandle2(string name, int size, int style) : this(name, size, style, false, true)
	{
	}

	public NativeHandle2(string name, int size, int style, bool bold) : this(name, size, style, bold, true)
	{
	}

	public NativeHandle2(string name, int size, int style, bool bold, bool italic)
	{
		Initialize(name, size, style, bold, italic, HandleKind.Default);
	}

	public NativeHandle2(string name, int size, int style, bool bold, bool italic, HandleKind kind)
	{
		Initialize(name, size, style, bold, italic, kind);
	}

	public void Dispose()
	{
		DisposeCore(true);
		// Stops the finalizer from running later, so DisposeCore(false) does not follow an
		// explicit Dispose.
		GC.SuppressFinalize(this);
	}

	~NativeHandle2()
	{
		DisposeCore(false);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}

	public override string ToString()
	{
		return string.Format(StringTable.Get(1247509470), name, result, handle);
	}
}
