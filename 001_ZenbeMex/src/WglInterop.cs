/*
 * Declares the shared static state of this class and its imports of wgl functions from
 * OPENGL32.DLL. Names and addresses are parallel arrays indexed together, and the extension cache
 * and lock object are shared with the query and reload code.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

internal sealed partial class WglInterop
{
    /// <summary>
    /// The eighteen names come from the string table when the type initializes. Each name's
    /// position is its slot in entryPoints, and HasExtension checks two of them through the same
    /// lookup keys.
    /// </summary>
    private static string[] entryPointNames = new string[]
    {
        StringTable2.Lookup(-2077888536), StringTable2.Lookup(-2077889009), StringTable2.Lookup(-2077888977),
        StringTable2.Lookup(-2077888948), StringTable2.Lookup(-2077888927), StringTable2.Lookup(-2077888893),
        StringTable2.Lookup(-2077888852), StringTable2.Lookup(-2077888817), StringTable2.Lookup(-2077888779),
        StringTable2.Lookup(-2077892324), StringTable2.Lookup(-2077892289), StringTable2.Lookup(-2077892316),
        StringTable2.Lookup(-2077892285), StringTable2.Lookup(-2077892246), StringTable2.Lookup(-2077892202),
        StringTable2.Lookup(-2077892175), StringTable2.Lookup(-2077892143), StringTable2.Lookup(-2077892104)
    };

    /// <summary>
    /// Sized from the names array, which must be set first: static initializers in one file run in
    /// text order, so moving this line above the names would fail type initialization. Slots stay
    /// zero until ReloadEntryPoints fills them.
    /// </summary>
    private static System.IntPtr[] entryPoints = new System.IntPtr[entryPointNames.Length];

    /// <summary>
    /// Maps each extension name to true. It is emptied on reload and refilled by the next
    /// HasExtension.
    /// </summary>
    private static readonly Dictionary<string, bool> extensions = new Dictionary<string, bool>();

    private static readonly object syncRoot = new object();

    /// <summary>
    /// Each import binds to the exact export name, with no A or W suffix added. SetLastError lets
    /// callers read the error code through Marshal.GetLastWin32Error after a failure, and
    /// SuppressUnmanagedCodeSecurity skips the permission stack walk on each call under .NET
    /// Framework.
    /// </summary>
    [DllImport("OPENGL32.DLL", EntryPoint = "wglCreateContext", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern System.IntPtr CreateContext(System.IntPtr p0);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglDeleteContext", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool DeleteContext(System.IntPtr p0);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglGetCurrentContext", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern System.IntPtr GetCurrentContext();

    [DllImport("OPENGL32.DLL", EntryPoint = "wglMakeCurrent", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool MakeCurrent(System.IntPtr p0, System.IntPtr p1);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglChoosePixelFormat", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int ChoosePixelFormat(System.IntPtr p0, ref PixelFormatDescriptor p1);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglDescribePixelFormat", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int DescribePixelFormat(System.IntPtr p0, int p1, int p2, ref PixelFormatDescriptor p3);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglGetCurrentDC", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern System.IntPtr GetCurrentDC();

    /// <summary>
    /// The string overload marshals the name as an ANSI string, the default character set, while
    /// the IntPtr overload takes a name that is already marshalled.
    /// </summary>
    [DllImport("OPENGL32.DLL", EntryPoint = "wglGetProcAddress", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern System.IntPtr GetProcAddress(string p0);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglGetProcAddress", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern System.IntPtr GetProcAddress(System.IntPtr p0);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglGetPixelFormat", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int GetPixelFormat(System.IntPtr p0);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglSetPixelFormat", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool SetPixelFormat(System.IntPtr p0, int p1, ref PixelFormatDescriptor p2);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglSwapBuffers", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool SwapBuffers(System.IntPtr p0);

    [DllImport("OPENGL32.DLL", EntryPoint = "wglShareLists", ExactSpelling = true, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern bool ShareLists(System.IntPtr p0, System.IntPtr p1);
}
