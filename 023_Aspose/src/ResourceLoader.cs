/*
 * Builds r hosts over one shared SymbolTable. GetHost creates the table on its first call and then
 * runs Initialize. Initialize passes the stream from GetStream to the host's d method.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class ResourceLoader
{
    private static SymbolTable symbolTable;

    /// <summary>
    /// The stream is cached per thread, so each thread builds its own on its first GetStream call.
    /// </summary>
    [ThreadStatic]
    private static Stream stream = null;

    public static string GetResourceName() => ResourceCache.Lookup(596694545);

    public static Stream GetStream()
    {
        if (stream != null)
        {
            return stream;
        }

        stream = D3.d(typeof(ResourceLoader).Assembly.GetManifestResourceStream("d551debce4154c01028b08cf8381bcc0"), new byte[] { }, GetResourceName());
        return stream;
    }

    internal static void Initialize(r value)
    {
        GetHost().d(GetStream(), "", new object[]
        {
            value
        });
    }

    /// <summary>
    /// Synchronized on a static method locks on the type, so only one thread creates the table.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public static r GetHost()
    {
        bool flag = false;
        if (symbolTable == null)
        {
            // The table is set before Initialize runs. The nested GetHost call inside Initialize
            // therefore finds it non-null and does not recurse.
            symbolTable = new SymbolTable();
            flag = true;
        }
        r host = new r(symbolTable);
        if (flag)
        {
            Initialize(host);
        }
        return host;
    }
}
