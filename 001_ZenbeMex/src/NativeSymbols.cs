using System;
using System.Runtime.InteropServices;

/// <summary>
/// Provides helpers to access unmanaged data within unmanaged libraries.
/// </summary>
internal sealed class NativeSymbols
{
    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "NSAddImage")]
    internal static extern IntPtr NSAddImage(string p0, ukl p1);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "NSAddressOfSymbol")]
    internal static extern IntPtr NSAddressOfSymbol(IntPtr p0);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "NSIsSymbolNameDefined")]
    internal static extern Boolean NSIsSymbolNameDefined(string p0);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "NSIsSymbolNameDefined")]
    internal static extern Boolean NSIsSymbolNameDefined(IntPtr p0);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "NSLookupAndBindSymbol")]
    internal static extern IntPtr NSLookupAndBindSymbol(string p0);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "NSLookupAndBindSymbol")]
    internal static extern IntPtr NSLookupAndBindSymbol(IntPtr p0);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "NSLookupSymbolInImage")]
    internal static extern IntPtr NSLookupSymbolInImage(IntPtr p0, IntPtr p1, cpi p2);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "dlopen")]
    internal static extern IntPtr dlopen(string p0, Int32 p1);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "dlclose")]
    internal static extern Int32 dlclose(IntPtr p0);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "dlsym")]
    internal static extern IntPtr dlsym(IntPtr p0, string p1);

    /// <summary>
    /// Extern wrapper to native Apple API function.
    /// </summary>
    [DllImport("libdl.dylib", EntryPoint = "dlsym")]
    internal static extern IntPtr dlsym(IntPtr p0, IntPtr p1);

    /// <summary>
    /// Prepend symbol with underscore, find it in unmanaged library and bind to new address.
    /// </summary>
    public static IntPtr FindSymbol(string name)
    {
        // Room for the underscore prefix, the name and the terminating zero, one byte per char.
        // Chars above 0xFF are truncated by the byte cast.
        IntPtr buffer = Marshal.AllocHGlobal(name.Length + 2);

        try
        {
            // Byte 95 is the underscore that the symbol lookup expects in front of C names.
            Marshal.WriteByte(buffer, 95);

            int i;
            for (i = 0; i < name.Length; i++)
                Marshal.WriteByte(buffer, i + 1, (byte)name[i]);

            Marshal.WriteByte(buffer, name.Length + 1, 0);
            return BindSymbol(buffer);
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
    }

    /// <summary>
    /// Prepend symbol with underscore, find it in unmanaged library and bind to new address.
    /// </summary>
    public static unsafe IntPtr FindSymbol(IntPtr name)
    {
        // A new symbol is on stack, does not need to be freed
        const int budget = 64;
        // The 64-byte buffer holds the underscore, up to 62 name bytes and the terminator.
        var ptr = stackalloc byte[budget];
        var t = ptr;
        var s = (byte*)name.ToPointer();
        // length counts the loop test, so it reaches budget - 1 once 62 name bytes have been
        // copied, and that case is rejected.
        var length = 0;
        // Prepend '_'
        *t++ = 0x5f;
        // Max length is limited by stack allocation
        while (*s != 0 && ++length < budget)
        {
            *t++ = *s++;
        }
        // Need to consider that we should have had extra space for null terminator
        if (length >= budget - 1)
        {
            throw new NotSupportedException(
                $"Objc symbol too long. Symbol name exceeds budget of {budget}: '{Marshal.PtrToStringAnsi(name)}'. Increase {nameof(budget)} value.");
        }
        // The buffer is only valid inside this frame. BindSymbol must use it before returning and
        // must not keep the pointer.
        return BindSymbol(new IntPtr(ptr));
    }

    /// <summary>
    /// Looks up library symbol with prepended underscore, binds it and returns its address.
    /// </summary>
    private static IntPtr BindSymbol(IntPtr name)
    {
        IntPtr address = IntPtr.Zero;

        // A symbol is bound only when its name is defined; otherwise, or when binding fails, the
        // result is IntPtr.Zero.
        if (NSIsSymbolNameDefined(name))
        {
            address = NSLookupAndBindSymbol(name);
            if (address != IntPtr.Zero)
                address = NSAddressOfSymbol(address);
        }

        return address;
    }

    /// <summary>
    /// Simplify. Search for the symbol and return it`s address.
    /// </summary>
    public static IntPtr DlSym(IntPtr handle, string name)
    {
        return dlsym(handle, name);
    }

    /// <summary>
    /// Simplify. Search for the symbol and return it`s address.
    /// </summary>
    public static IntPtr DlSym(IntPtr handle, IntPtr name)
    {
        return dlsym(handle, name);
    }

    /// <summary>
    /// Load the library.
    /// </summary>
    public static IntPtr DlOpen(string path)
    {
        // Mode 2 is the dlopen flag for resolving all symbols at load time.
        return dlopen(path, 2);
    }

    /// <summary>
    /// Unload the library.
    /// </summary>
    public static void DlClose(IntPtr handle)
    {
        dlclose(handle);
    }
}
