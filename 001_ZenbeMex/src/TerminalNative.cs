/*
 * P/Invoke bindings to libc's isatty, tcgetattr and tcsetattr for checking and changing terminal
 * settings on a file descriptor.
 */
using System.Runtime.InteropServices;

internal sealed class TerminalNative
{
    /// <summary>
    /// The native int result is marshaled as a 4-byte value and read as a bool, with nonzero
    /// meaning true.
    /// </summary>
    [DllImport("libc", EntryPoint = "isatty", CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I4)]
    public static extern bool Isatty(int fd);

    [DllImport("libc", EntryPoint = "tcgetattr", CallingConvention = CallingConvention.Cdecl)]
    public static extern int Tcgetattr(int fd, out NativeParagraphState termios);

    [DllImport("libc", EntryPoint = "tcsetattr", CallingConvention = CallingConvention.Cdecl)]
    public static extern int Tcsetattr(int fd, TermiosSettings options, ref NativeParagraphState termios);
}
