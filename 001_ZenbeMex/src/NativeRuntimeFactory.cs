internal sealed partial class NativeRuntimeFactory : LoaderBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int module;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private nint exportsHandle;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private nint interfaceHandle;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IIdentifierLookup stateProvider;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private InputHook inputHook;

	public NativeRuntimeFactory()
	{
		Logger.Info(StringTable.Get(1246029948));
	}

	/// <summary>
	/// Loads the native module on first use and caches it. The lock keeps concurrent callers from
	/// loading twice, and a zero value means nothing is loaded yet. If loading throws, the field
	/// stays zero, so the next call tries again.
	/// </summary>
	private int EnsureLoaded()
	{
		lock (this)
		{
			if (module == 0)
			{
				module = LoadFirstSupported(out exportsHandle, out interfaceHandle);
			}
			return module;
		}
	}

	/// <summary>
	/// Scans a directory for files whose names start with a fixed prefix and loads each one in
	/// turn. It keeps the first module whose tables load, and unloads every candidate that fails.
	/// If none is kept, it throws PlatformNotSupportedException.
	/// </summary>
	private static int LoadFirstSupported(out nint exports, out nint nativeInterface)
	{
		int num = 0;
		exports = System.IntPtr.Zero;
		nativeInterface = System.IntPtr.Zero;
		string[] files = System.IO.Directory.GetFiles(StringTable.Get(1246029911));
		foreach (string text in files)
		{
			if (System.IO.Path.GetFileName(text).StartsWith(StringTable.Get(1246029888)))
			{
				// A negative result means the file failed to load and is skipped. An exception
				// thrown inside LoadModule is not caught here, so it ends the whole search.
				int num2 = LoadModule(text, out exports, out nativeInterface);
				if (num2 >= 0)
				{
					try
					{
						// A module counts as supported only if its tables load. Both a false
						// result and an exception lead to logging and unloading, and the loop
						// moves on to the next file.
						if (NativeCacheLoader.LoadTables(num2, null))
						{
							num = num2;
							break;
						}
					}
					catch (System.Exception ex)
					{
						Logger.Error(ex.ToString());
					}
					Logger.InfoFormat(StringTable.Get(1246029885), text);
					NativeLoader.Unload(num2);
				}
			}
		}
		if (num == 0)
		{
			Logger.Info(StringTable.Get(1246029827));
			throw new System.PlatformNotSupportedException();
		}
		return num;
	}

	/// <summary>
	/// Each step depends on the one before: module id, then exports handle, then interface, then a
	/// version query. A zero handle or a failed version query throws NotSupportedException, and the
	/// version failure adds the native error to the message.
	/// </summary>
	private static int LoadModule(string path, out nint exports, out nint nativeInterface)
	{
		Logger.InfoFormat(StringTable.Get(1246031836), path);
		exports = System.IntPtr.Zero;
		nativeInterface = System.IntPtr.Zero;
		int num = NativeLoader.Load(path, LoadFlags.ResolveNow | LoadFlags.KeepLoaded);
		if (num < 0)
		{
			Logger.Info(StringTable.Get(1246031787));
			return num;
		}
		Logger.InfoFormat(StringTable.Get(1246031764), path, num);
		exports = NativeExports.CreateHandle(num);
		if (exports == System.IntPtr.Zero)
		{
			throw new System.NotSupportedException(StringTable.Get(1246031725));
		}
		Logger.InfoFormat(StringTable.Get(1246031685), exports);
		nativeInterface = NativeInterface.Open(exports);
		if (nativeInterface == System.IntPtr.Zero)
		{
			throw new System.NotSupportedException(StringTable.Get(1246031632));
		}
		Logger.InfoFormat(StringTable.Get(1246031599), nativeInterface);
		if (!NativeInterface.GetVersion(nativeInterface, out var major, out var minor))
		{
			LoadError error = NativeInterface.GetLastError();
			throw new System.NotSupportedException(StringTable.Get(1246031548) + error);
		}
		Logger.InfoFormat(StringTable.Get(1246031481), major, minor, nativeInterface);
		return num;
	}

	/// <summary>
	/// Releases resources in the reverse order LoadModule created them: interface, then exports,
	/// then module. The handles are set back to zero after release, so a second call skips them.
	/// </summary>
	protected override void ReleaseHandles(bool disposing)
	{
		if (interfaceHandle != System.IntPtr.Zero)
		{
			Logger.Info(StringTable.Get(1246031423));
			NativeInterface.Close(interfaceHandle);
			interfaceHandle = System.IntPtr.Zero;
		}
		if (exportsHandle != System.IntPtr.Zero)
		{
			Logger.Info(StringTable.Get(1246031386));
			NativeExports.ReleaseHandle(exportsHandle);
			exportsHandle = System.IntPtr.Zero;
		}
		if (module >= 0)
		{
			Logger.Info(StringTable.Get(1246031359));
			NativeLoader.Unload(module);
		}
		base.ReleaseHandles(disposing);
	}

	public override ISession CreateSession(int first, int second, int third, int fourth, string name, CellStyle style, CallbackHandler callback, CacheRecord cacheRecord)
	{
		// EnsureLoaded must run first because it fills interfaceHandle and exportsHandle, which
		// are passed on just below.
		int loaded = this.EnsureLoaded();
		return new Session(interfaceHandle, exportsHandle, loaded, first, second, third, fourth, name, style, callback, cacheRecord);
	}

	public override IMatcher2 CreateContext()
	{
		return new NativeCacheLoader(this.EnsureLoaded());
	}

	public override IRenderContext CreateStream(CellStyle style, IHandleHolder2 handleHolder, IRenderContext parent, bool flag, int first, int second, LoadFlags2 flags)
	{
		// The holder must be a HandleImpl; any other implementation makes the cast throw
		// InvalidCastException.
		return new StreamImpl(style, (HandleImpl)handleHolder, parent, first, second, flags);
	}

	public override Clock.TypeCache GetSharedCache()
	{
		// The cache lives in a static field, so it is created once and shared by every factory
		// instance.
		if (NativeRuntimeFactory.SingletonHolder.sharedCache == null)
		{
			NativeRuntimeFactory.SingletonHolder.sharedCache = new Clock.TypeCache(NativeRuntimeFactory.SingletonHolder.Instance.Resolve);
		}
		return NativeRuntimeFactory.SingletonHolder.sharedCache;
	}

	public override IFieldCatalog GetPrimaryRegistry()
	{
		lock (this)
		{
			// The primary and secondary registries return the same InputHook object, created on
			// whichever call comes first.
			return inputHook = inputHook ?? new InputHook();
		}
	}

	public override IGeometryProvider GetSecondaryRegistry()
	{
		lock (this)
		{
			return inputHook = inputHook ?? new InputHook();
		}
	}

	public override IIdentifierLookup GetStateProvider()
	{
		lock (this)
		{
			// Created lazily under the lock, so each factory keeps a single StateProvider.
			return stateProvider = stateProvider ?? new StateProvider();
		}
	}

	public override DataTable2 CreateOptions()
	{
		// Returns a new resolver on every call; nothing is cached.
		return new FormatResolver();
	}

	[System.Serializable]
	private sealed partial class SingletonHolder
	{
		/// <summary>
		/// Static, so it is shared by all NativeRuntimeFactory instances; GetSharedCache fills it
		/// lazily.
		/// </summary>
		public static Clock.TypeCache sharedCache;

		public static readonly NativeRuntimeFactory.SingletonHolder Instance = new NativeRuntimeFactory.SingletonHolder();

		public SingletonHolder()
		{
		}
	}
}
