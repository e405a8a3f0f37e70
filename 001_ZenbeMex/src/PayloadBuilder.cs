/*
 * Compresses the data of an IStreamLoader into memory and wraps it in a PayloadPackage. The
 * compressed bytes become a ContentPart under TitleStyle, which a PayloadEncoder combines with a
 * CertificateChain built from LinkStyle; the result is wrapped once more under PackageStyle.
 */
using System;
using System.IO;

/// <summary>
/// Builds a package holding a compressed payload.
/// </summary>
internal sealed class PayloadBuilder
{
    public PayloadBuilder()
    {
    }

    /// <summary>
    /// Expected key.
    /// </summary>
    public static readonly string ExpectedKey = BuiltInStyles.LinkStyle.GetKey();

    /// <summary>
    /// Compresses the loader's data and wraps it into a package.
    /// </summary>
    public PayloadPackage SerializePayload(IStreamLoader entries, string version)
    {
        // The version must equal the LinkStyle key exactly, or ArgumentException is thrown.
        if (PayloadBuilder.ExpectedKey != version)
            throw new ArgumentException(StringTable2.Lookup(-2077970858) + version, StringTable2.Lookup(-2077970836));

        MemoryStream output;
        CertificateChain ns;
        ByteSource2 manifestData;

        try
        {
            output = new MemoryStream();

            // The using block closes the compression stream before output.ToArray() reads the
            // bytes.
            using (Stream xmlOutput = CompressionStreamFactory.Create(output, -1, false))
                entries.ReadInto(xmlOutput);

            ns = new CertificateChain(BuiltInStyles.LinkStyle);

            manifestData = new ByteArraySource(output.ToArray());
        }
        catch (IOException ex)
        {
            // Only IOException is wrapped in MailMergeException; other exceptions from the steps
            // above propagate unchanged.
            throw new MailMergeException(StringTable2.Lookup(-2077970791), ex);
        }

        ContentPart manifestEntry = new ContentPart(BuiltInStyles.TitleStyle, manifestData);
        return new PayloadPackage(new ContentPart(BuiltInStyles.PackageStyle, new PayloadEncoder(ns, manifestEntry)));
    }
}
