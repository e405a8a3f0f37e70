internal static partial class NativeLibraryLoader
{
    /// <summary>
    /// Extension names collected during static construction. primaryExtensions comes from
    /// PrimaryExtensions or FallbackExtensions depending on the nested HasExtension check.
    /// secondaryExtensions is filled only when the secondary check passes.
    /// </summary>
    private static readonly System.Collections.Generic.List<string> primaryExtensions = new System.Collections.Generic.List<string>();
    private static readonly System.Collections.Generic.List<string> secondaryExtensions = new System.Collections.Generic.List<string>();
    private static string primaryVersion;
    private static string secondaryVersion;
    /// <summary>
    /// Set to true at the start of the static constructor. It is cleared by a reported exception or
    /// by a failure while releasing the display or context.
    /// </summary>
    private static bool isAvailable;
    private static NativeLibraryLoader.NativeSupport support;

    /// <summary>
    /// Runs once before the type is first used. It opens a display, creates and binds a context,
    /// then queries extension lists and versions, checking the error state after each phase.
    /// </summary>
    static NativeLibraryLoader()
    {
        isAvailable = true;
        System.IntPtr display = System.IntPtr.Zero;
        ApiResult context = ApiResult.Empty;
        try
        {
            Logger.BeginSection(StringTable.Get(1247509425));
            Logger.Indent();
            // display and context are declared before try so the finally block can release
            // whichever of them was obtained before a failure.
            display = NativeMethods2.OpenDisplay(null);
            context = NativeMethods2.CreateContext(display, null);
            bool isCurrent = NativeMethods2.MakeCurrent(context);
            ErrorCode2 initError = NativeMethods2.GetError(display);
            // Either a failed MakeCurrent or a non-success error code stops probing. The message
            // joins the display, the context handle, the bind result, the error code and its
            // string.
            if (!isCurrent || initError != ErrorCode2.Success)
            {
                throw new PermissionDeniedException(StringTable.Get(1247509392) + display.ToString() + StringTable.Get(1247509345) + context.GetHandle().ToString() + StringTable.Get(1247509335) + (isCurrent ? StringTable.Get(1247509294) : StringTable.Get(1247509299)) + StringTable.Get(1247509278) + initError.ToString() + StringTable.Get(1247419626) + NativeMethods2.GetString(System.IntPtr.Zero, (NativeStringName)initError));
            }
            // support becomes Available only when this extension is present. The nested check then
            // chooses between the primary and fallback list and version names.
            if (NativeMethods2.HasExtension(System.IntPtr.Zero, StringTable.Get(1247509250)))
            {
                support = NativeLibraryLoader.NativeSupport.Available;
                if (NativeMethods2.HasExtension(System.IntPtr.Zero, StringTable.Get(1247509224)))
                {
                    primaryExtensions.AddRange(NativeMethods2.GetStrings(System.IntPtr.Zero, NativeListName.PrimaryExtensions));
                    primaryVersion = NativeMethods2.GetString(System.IntPtr.Zero, NativeStringName.PrimaryVersion);
                }
                else
                {
                    primaryExtensions.AddRange(NativeMethods2.GetStrings(System.IntPtr.Zero, NativeListName.FallbackExtensions));
                    primaryVersion = NativeMethods2.GetString(System.IntPtr.Zero, NativeStringName.FallbackVersion);
                }
            }
            else
            {
                // Without support, primaryExtensions stays empty and primaryVersion stays null.
                support = NativeLibraryLoader.NativeSupport.Unavailable;
                Logger.Warn(StringTable.Get(1247509204));
            }
            // Checked again after the extension queries so that an error there is reported
            // separately from an initialization error.
            ErrorCode2 extensionError = NativeMethods2.GetError(display);
            if (extensionError != ErrorCode2.Success)
            {
                throw new PermissionDeniedException(StringTable.Get(1247509116) + extensionError.ToString());
            }
            // The secondary list is read only when support is Available. Otherwise a warning is
            // logged and secondaryVersion stays null.
            if (support == NativeLibraryLoader.NativeSupport.Available && NativeMethods2.HasExtension(System.IntPtr.Zero, StringTable.Get(1247509041)))
            {
                secondaryExtensions.AddRange(NativeMethods2.GetStrings(System.IntPtr.Zero, NativeListName.SecondaryExtensions));
                secondaryVersion = NativeMethods2.GetString(System.IntPtr.Zero, NativeStringName.SecondaryVersion);
            }
            else
            {
                Logger.Warn(StringTable.Get(1247509019));
            }
            ErrorCode2 finalError = NativeMethods2.GetError(display);
            if (finalError != ErrorCode2.Success)
            {
                throw new PermissionDeniedException(StringTable.Get(1247508949) + finalError.ToString());
            }
        }
        catch (System.DllNotFoundException missingLibrary)
        {
            // Only a missing native library and PermissionDeniedException are handled here. Any
            // other exception leaves the static constructor and surfaces as
            // TypeInitializationException.
            ErrorReporter.Report(missingLibrary.ToString());
            isAvailable = false;
        }
        catch (PermissionDeniedException failure)
        {
            ErrorReporter.Report(failure.ToString());
            isAvailable = false;
        }
        finally
        {
            // Closes the log section opened at the start, whether probing succeeded or not.
            Logger.EndSection();
            if (display != System.IntPtr.Zero || context != ApiResult.Empty)
            {
                try
                {
                    // The context is unbound first, then destroyed, and the display is closed
                    // last, which reverses the order of creation.
                    NativeMethods2.MakeCurrent(ApiResult.Empty);
                    if (context != ApiResult.Empty && context.GetHandle() != System.IntPtr.Zero)
                    {
                        NativeMethods2.DestroyContext(context);
                    }
                    if (display != System.IntPtr.Zero)
                    {
                        NativeMethods2.CloseDisplay(display);
                    }
                }
                catch
                {
                    // Any failure during release marks the library unavailable and is swallowed,
                    // so cleanup does not throw out of the static constructor.
                    isAvailable = false;
                }
            }
        }
    }
}
