/*
 * Provides a per-call dispatcher over one shared lookup table, a table-of-contents entry that
 * hands text extraction to its PDF parser, and a digest helper that picks SHA-1 or SHA-256. The
 * first GetInstance call builds the table and then initializes it through a second dispatcher, fed
 * with the embedded resource stream.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Parser.Data;

internal static class LicenseEngineProvider
{
    private static LookupTable lookupTable;

    /// <summary>
    /// Thread-static, so each thread opens and caches its own resource stream on first use.
    /// </summary>
    [ThreadStatic]
    private static Stream resourceStream;

    public static string GetResourceName()
    {
        return ResourceStrings.azv(844094216);
    }

    public static Stream GetResourceStream()
    {
        if (resourceStream == null)
        {
            resourceStream = StreamFactory.CreateStream(typeof(LicenseEngineProvider).Assembly.GetManifestResourceStream("332e22a9b6f0449c2daa5b5a3188b872"), new byte[] {}, GetResourceName());
        }
        return resourceStream;
    }

    internal static void Initialize(Dispatcher2 dispatcher)
    {
        GetInstance().exy(GetResourceStream(), ResourceStrings.azv(844094216), new object[]{dispatcher});
    }

    /// <summary>
    /// Synchronized, so only one thread builds the table. Initialize calls back into GetInstance;
    /// the lock is reentrant and the table is already set, so the nested call returns a fresh
    /// dispatcher without initializing again.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public static Dispatcher2 GetInstance()
    {
        bool created = false;
        if (lookupTable == null)
        {
            lookupTable = new LookupTable();
            created = true;
        }
        Dispatcher2 dispatcher = new Dispatcher2(lookupTable);
        if (created)
        {
            Initialize(dispatcher);
        }
        return dispatcher;
    }
}

internal sealed class TocEntry : TocItem
{
    private readonly PdfDocumentParser parser;
    private readonly Point location;

    public TocEntry(PdfDocumentParser parser, Point location, int depth, string text, int? pageIndex) : base(depth, text, pageIndex)
    {
        if (parser == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844078619));
        }
        if (location == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844078604));
        }
        this.parser = parser;
        this.location = location;
    }

    public Point GetLocation()
    {
        return location;
    }

    public override TextReader ExtractText()
    {
        return parser.CreateTocItemReader(this);
    }
}

internal sealed class DigestComputer
{
    /// <summary>
    /// Only Sha1 and Sha256 are accepted; any other value throws ArgumentException.
    /// </summary>
    internal static byte[] ComputeDigest(uy algorithm, byte[] data)
    {
        if (algorithm == uy.Sha1)
        {
            return new Sha1Hasher().ComputeHash(data);
        }
        if (algorithm == uy.Sha256)
        {
            using (System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create())
            {
                return sha256.ComputeHash(data);
            }
        }
        throw new ArgumentException(ResourceStrings.azv(844091374));
    }
}
