/*
 * Acts as a platform factory that refuses to run on OS major version 4 or lower and loads a native
 * library on construction. The library handle is stored in a static field shared by all instances.
 * Several accessors go through one ComServer that is created lazily under a lock and is closed by
 * DisposeCore on explicit disposal. The key factory delegate is built once and cached in a static
 * field.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal partial class WindowsPlatform : DocumentFactoryBase
{
	[Serializable]
	private sealed partial class CachedDelegates
	{
		/// <summary>
		/// Shared by every instance and filled on the first GetTransaction call.
		/// </summary>
		public static ConnectionProxy.KeyFactory CachedFactory;

		public static readonly CachedDelegates Instance = new CachedDelegates();
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ComServer _server;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly object _syncRoot = new object();

	/// <summary>
	/// Static, so each construction overwrites the handle stored by the one before it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static nint s_moduleHandle;

	public WindowsPlatform()
	{
		// Major version 4 or lower throws before anything is loaded.
		if (Environment.OSVersion.Version.Major <= 4)
		{
			throw new PlatformNotSupportedException(StringTable2.Lookup(-2077892360));
		}
		LoadNativeLibrary();
		// On major version 6 or later, and only when diagnostics are enabled, the native status is
		// queried and logged.
		if (Environment.OSVersion.Version.Major >= 6 && SingletonHost.Platform().IsDiagnosticsEnabled())
		{
			bool status = NativeMethods2.QueryStatus();
			Logger.Log(StringTable2.Lookup(-2077891819), new object[] { status });
		}
	}

	internal static nint GetModuleHandle()
	{
		return s_moduleHandle;
	}

	private static void SetModuleHandle(nint value)
	{
		s_moduleHandle = value;
	}

	private static void LoadNativeLibrary()
	{
		nint library = NativeMethods2.LoadLibrary(StringTable2.Lookup(-2077891795));
		SetModuleHandle(library);
		// A zero handle means the load failed, and the error message includes the last Win32 error
		// code.
		if (GetModuleHandle() == IntPtr.Zero)
		{
			throw new ApplicationException(string.Format(StringTable2.Lookup(-2077891758), StringTable2.Lookup(-2077891795), global::System.Runtime.InteropServices.Marshal.GetLastWin32Error()));
		}
		// On success the handle value is logged.
		Logger.LogError(string.Format(StringTable2.Lookup(-2077891737), GetModuleHandle()));
	}

	public override IDocumentSession Open(int width, int height, int pix_w, int pix_h, string hmdpi_vmdpi, CodeResult clsid, CreateFlags bin_data, ControlContainer shape)
	{
		return new ConsoleWindowHost(width, height, pix_w, pix_h, hmdpi_vmdpi, bin_data, shape);
	}

	public override IEvaluator2 GetConnection()
	{
		return new DisplayWatcher();
	}

	public override IRawSession BeginEdit(CodeResult clsid, INativeHandleHolder textState, IRawSession position, bool revision, int imageBrightness, int imageContrast, AccessFlags2 paragraphFormat)
	{
		// textState is cast through object to WindowHandle, so any other type throws
		// InvalidCastException; revision is not passed on.
		return new RawSession(clsid, (WindowHandle)(object)textState, position, imageBrightness, imageContrast, paragraphFormat);
	}

	public override IRawSession BeginEditRange(ConnectionKey officeMathObject, INativeHandleHolder textState, IRawSession position, bool revision, int imageBrightness, int imageContrast, AccessFlags2 paragraphFormat)
	{
		return new RawSession(officeMathObject, (WindowHandle)(object)textState, position, imageBrightness, imageContrast, paragraphFormat);
	}

	public override ConnectionProxy.KeyFactory GetTransaction()
	{
		// There is no lock here, so concurrent first calls may each build a delegate, and the last
		// assignment is the one kept.
		return CachedDelegates.CachedFactory ?? (CachedDelegates.CachedFactory = new ConnectionProxy.KeyFactory(CachedDelegates.Instance.CreateKey));
	}

	public override IIndexedSource2 GetCursor()
	{
		// GetCursor, GetSettings and GetOptions all go through the same lazily created server.
		return GetServer().CreateChannel();
	}

	public override IPointProvider GetSettings()
	{
		return GetServer().CreateFactory();
	}

	public override ITextMetrics GetStatistics()
	{
		return new DefaultRecordStore();
	}

	public override IIndexLookup GetOptions()
	{
		return GetServer().CreateState();
	}

	private ComServer GetServer()
	{
		// The lock ensures that concurrent first callers share one ComServer instead of each
		// creating one.
		object obj = _syncRoot;
		Monitor.Enter(obj);
		try
		{
			if (_server == null)
			{
				_server = new ComServer();
			}
			return _server;
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	protected override void DisposeCore(bool disposing)
	{
		// Repeated disposal returns at once.
		if (IsDisposed)
		{
			return;
		}
		// The server is closed only on explicit disposal, not on the finalizer path.
		if (disposing)
		{
			ComServer server = _server;
			if (server != null)
			{
				server.Close();
				_server = null;
			}
		}
		base.DisposeCore(disposing);
	}
}
