/*
 * Detects the host platform once and caches the result in static flags that the public getters
 * return. Initialize runs under a lock guarded by a volatile flag. It checks for a Mono runtime
 * type and a Windows platform ID, and on other hosts calls uname to classify the system name.
 * Depending on the settings mode, it probes a native runtime to set the sandboxed flag and tries
 * to create a native context to set the native-library flag, then logs the outcome. Getters read
 * the flags without locking, so each returns false until Initialize has set it.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Provides access to the utsname structure and, hence, information
/// about the operating system and hardware.
/// </summary>
internal sealed class PlatformInfo
{
    private static bool isWindows;
    private static bool isMacOsLike;
    private static bool hasNativeLibrary;
    private static bool isBsd;
    private static bool isUnixLike;
    private static bool isMono;
    /// <summary>
    /// Volatile so that a set value is seen by other threads. It is tested inside the lock, so
    /// detection completes once.
    /// </summary>
    private static volatile bool initialized;
    private static bool isSandboxed;

    /// <summary>
    /// Binds to uname in libc. The only caller is GetSystemName, which runs only when the host is
    /// not detected as Windows.
    /// </summary>
    [DllImport("libc", EntryPoint = "uname")]
    static extern void NativeUname(out UtsName uname_struct);

    private PlatformInfo()
    {
    }

    /// <summary>
    /// Single lock object that serializes every call to Initialize.
    /// </summary>
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Whether environment is any version of Windows.
    /// </summary>
    public static bool IsWindows() 
    {
        return isWindows;
    }

    public static bool HasNativeLibrary()
    {
        return hasNativeLibrary;
    }

    public static bool IsMacOsLike()
    {
        return isMacOsLike;
    }

    public static bool IsSandboxed()
    {
        return isSandboxed;
    }

    private static void SetSandboxed(bool value)
    {
        isSandboxed = value;
    }

    public static bool IsUnixLike()
    {
        return isUnixLike;
    }

    public static bool IsBsd()
    {
        return isBsd;
    }

    public static bool IsMono()
    {
        return isMono;
    }

    public static bool IsLegacy() 
    {
        return false;
    }               

    private static string GetSystemName()
    {
        // Logs the managed size of UtsName before the native call fills its fixed-length fields.
        // Only SysName is returned; the other fields are traced for diagnostics.
        Logger.Info(StringTable.GetString(1247508213), Marshal.SizeOf(typeof(UtsName)).ToString());
        Logger.Warn();
        UtsName machineInfo = new UtsName();
        NativeUname(out machineInfo);
        Logger.Trace(StringTable.GetString(1247508197));
        Logger.Info();
        Logger.Trace(machineInfo.SysName);
        Logger.Trace(machineInfo.NodeName);
        Logger.Trace(machineInfo.Release);
        Logger.Trace(machineInfo.Version);
        Logger.Trace(machineInfo.Machine);
        Logger.Trace();
        return machineInfo.SysName.ToString();
    }

    private static bool HasMonoRuntimeType()
    {
        // Type.GetType returns null rather than throwing when a type name does not resolve, so a
        // missing type simply gives false.
        return Type.GetType(StringTable.GetString(1247083271)) != null;
    }

    /// <summary>
    /// Returns true only when the native version's build is at least 2000 and either the default
    /// feature is enabled or the runtime feature query returns 0. An exception from the native API
    /// is logged and leaves the result false.
    /// </summary>
    private static bool DetectNativeRuntime()
    {
        bool monoRuntimeLoaded = false;
        NativeVersion runtimeVersion;
        runtimeVersion = default(NativeVersion);

        try
        {
            runtimeVersion = NativeApi.GetVersion();
            // For example, a build of 1999 skips both feature checks, and the method returns
            // false.
            if (runtimeVersion.GetBuild() >= 2000)
            {
                if (NativeApi.IsFeatureEnabled(NativeFeature.Default))
                    monoRuntimeLoaded = true;
                else if (NativeApi.QueryFeature(NativeFeature.Runtime) == 0)
                    monoRuntimeLoaded = true;
                else
                    Logger.Info(StringTable.GetString(1247508183), NativeApi.GetLastErrorText());
            }
        }
        catch (Exception x)
        {
            Logger.Info(StringTable.GetString(1247508136), x);
        }

        // The version numbers are logged only on success; otherwise only a warning is written.
        if (!monoRuntimeLoaded) 
            Logger.Warn(StringTable.GetString(1247508101));
        else
            Logger.Info(StringTable.GetString(1247508065), runtimeVersion.Major, runtimeVersion.Minor, runtimeVersion.Patch);

        return monoRuntimeLoaded;
    }

    /// <summary>
    /// All three flags start false. An empty or null name throws PlatformNotSupportedException. One
    /// known name sets isUnix and isLinux, a second sets isUnix and isMacintosh, and any other name
    /// sets only isUnix.
    /// </summary>
    private static void DetectUnixFlavor(out bool isUnix, out bool isLinux, out bool isMacintosh)
    {
        isUnix = isLinux = isMacintosh = false;

        System.String osLookupString = GetSystemName();
        if (string.IsNullOrEmpty(osLookupString))
            throw new PlatformNotSupportedException(StringTable.GetString(1247507992));

        if (osLookupString == StringTable.GetString(1247508017))
            isUnix = isLinux = true;
        else if (osLookupString == StringTable.GetString(1247508013))
            isUnix = isMacintosh = true;
        else
            isUnix = true;
    }

    private static bool IsWindowsPlatform()
    {
        // Any of the four Windows platform IDs counts as Windows.
        return Environment.OSVersion.Platform == PlatformID.Win32NT
                || Environment.OSVersion.Platform == PlatformID.Win32S
                || Environment.OSVersion.Platform == PlatformID.Win32Windows
                || Environment.OSVersion.Platform == PlatformID.WinCE;
    }

    private static bool HasNativeHandle()
    {
        // A zero pointer and any exception during creation both count as no native handle.
        try
        {
            return ContextAllocator.Create() != IntPtr.Zero;
        }
        catch
        {
            return false;
        }
    }

    internal static void Initialize(SharedState settings)
    {
        lock (syncRoot)
        {
            // Callers that arrive concurrently wait on the lock, and only the first one runs
            // detection.
            if (!initialized)
            {
                isMono = HasMonoRuntimeType();
                isWindows = IsWindowsPlatform();

                // On Windows the three uname-based flags stay false.
                if (!isWindows) 
                    DetectUnixFlavor(out isMacOsLike, out isUnixLike, out isBsd);

                // The native runtime probe runs only in Auto mode; in any other mode the sandboxed
                // flag keeps its default false.
                if (settings.GetSettings() == PlatformMode.Auto)
                    SetSandboxed(DetectNativeRuntime());

                // Creating a native handle is attempted when the unix-like flag is set and the
                // sandboxed flag is not, or in Force mode on any platform.
                if ((isUnixLike && !IsSandboxed()) || settings.GetSettings() == PlatformMode.Force)
                    hasNativeLibrary = HasNativeHandle();

                // An exception earlier in this block leaves initialized false, so a later call
                // runs detection again.
                initialized = true;

                // The platform label follows the first true flag in this order: Windows,
                // unix-like, BSD, macOS-like, native library, and otherwise a fallback label.
                Logger.Info(StringTable.GetString(1247507926), 
                    IsWindows() ? StringTable.GetString(1247507830) : IsUnixLike() ? StringTable.GetString(1247508017) : IsBsd() ? StringTable.GetString(1247507834) : isMacOsLike ? StringTable.GetString(1247507853) : HasNativeLibrary() ? StringTable.GetString(1247507863) : StringTable.GetString(1247507886),
                    IsMono() ? StringTable.GetString(1247507805) : StringTable.GetString(1247507808));
            }
        }
    }

    /// <summary>
    /// Sequential layout with inline fixed-length strings, five of 256 characters and one of 1024,
    /// which the marshaller fills from the buffer that uname writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct UtsName
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
        public string SysName; // sysname Name of the operating system implementation.

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
        public string NodeName;   // nodename Network name of this machine.
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
        public string Release; // release Release level of the operating system.
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
        public string Version; // version Version of the operating system.
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
        public string Machine;	 // machine "x86_64", ...            
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=1024)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
        public string DomainName;   // __domainname   
    };        
}
