/*
 * Decides whether a stream holds a GLB model and loads it as an image. CanLoad reads 20 header
 * bytes, either from the stream itself or, when IsZipArchive finds its signature, from the first
 * archive entry whose name ends with entryExtension. It then looks for marker strings in that
 * text. Load picks a validation mode from GltfLoadOptions and reads GlbData through GlbFileReader
 * for archives or through GlbData.Load otherwise. It passes the data to GltfImage.fvog.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using ZenviNor;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Validation;

internal sealed class GlbImageLoader : IImageLoader2
{
    static GlbImageLoader()
    {
        HandlerRegistry2.RegisterEntry(18, 22224, 34, 358088702);
    }

    private string entryExtension = ResourceStrings2.GetString(-923351789);

    public GlbImageLoader()
    {
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        // Both branches inspect only this many bytes and reuse one buffer for them.
        const int headerSize = 20;
        byte[] header = new byte[headerSize];
        string pattern = ResourceStrings2.GetString(-923351489);
        string[] markers = new string[]
        {
            ResourceStrings2.GetString(-923356829),
            ResourceStrings2.GetString(-923351993),
            ResourceStrings2.GetString(-923351935),
            ResourceStrings2.GetString(-923351978),
            ResourceStrings2.GetString(-923352028),
            ResourceStrings2.GetString(-923352010),
            ResourceStrings2.GetString(-923350038),
            ResourceStrings2.GetString(-923351915),
            ResourceStrings2.GetString(-923351956),
            ResourceStrings2.GetString(-923350023),
            ResourceStrings2.GetString(-923352008),
            ResourceStrings2.GetString(-923352053),
            ResourceStrings2.GetString(-923352037),
            ResourceStrings2.GetString(-923393869),
            ResourceStrings2.GetString(-923354614),
            ResourceStrings2.GetString(-923351570),
            ResourceStrings2.GetString(-923351566),
            ResourceStrings2.GetString(-923351611),
            ResourceStrings2.GetString(-923351607)
        };

        if (IsZipArchive(stream))
        {
            // Entries are walked in order, and the return inside the loop means only the first
            // entry ending with entryExtension decides the result. If no entry matches, the result
            // is false.
            foreach (DataValue entry in ArchiveWriter3.egox(stream.Stream).egmq())
            {
                if (!entry.fdkf().EndsWith(entryExtension))
                {
                    continue;
                }

                using (BufferingStream2 entryStream = entry.fdmg())
                {
                    for (int i = 0; i < headerSize; i++)
                    {
                        header[i] = (byte)entryStream.ReadByte();
                    }
                }

                // Text that matches pattern is removed before the search. A marker then counts if
                // it occurs anywhere, ignoring case; for example, a marker abc is found in
                // stripped text xABCy at index 1.
                string strippedText = Regex.Replace(Encoding.UTF8.GetString(header), pattern, string.Empty);
                return EnumerableIterators.ahtq<string>(markers,
                    new Converter2<string, bool>(marker => strippedText.IndexOf(marker, StringComparison.OrdinalIgnoreCase) >= 0));
            }

            return false;
        }

        // A plain stream is read from its current position and is not rewound here.
        for (int j = 0; j < headerSize; j++)
        {
            header[j] = (byte)stream.Stream.ReadByte();
        }

        string searchText = Regex.Replace(Encoding.UTF8.GetString(header), pattern, string.Empty);
        return EnumerableIterators.ahtq<string>(markers,
            new Converter2<string, bool>(marker => searchText.IndexOf(marker, StringComparison.OrdinalIgnoreCase) >= 0));
    }

    private bool IsZipArchive(StreamContainer stream)
    {
        long position = stream.Position;

        // The next four bytes are compared with a fixed signature, stopping at the first mismatch.
        // The saved position is restored on both paths, so callers keep reading from where they
        // started.
        if (stream.ReadByte() != 80
            || stream.ReadByte() != 75
            || stream.ReadByte() != 3
            || stream.ReadByte() != 4)
        {
            stream.Position = position;
            return false;
        }

        stream.Position = position;
        return true;
    }

    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        HandlerRegistry2.DisposeStream<GlbImage>(stream, 18);

        // Strict is the default. Only GltfLoadOptions can switch to Skip, and only they forward
        // SkipTangentsCalculation to ypi.eqqg.
        ValidationMode mode = ValidationMode.Strict;
        GltfLoadOptions gltfOptions = loadOptions as GltfLoadOptions;
        if (gltfOptions != null)
        {
            mode = gltfOptions.SkipValidation ? ValidationMode.Skip : ValidationMode.Strict;
            ypi.eqqg(gltfOptions.SkipTangentsCalculation);
        }

        // IsZipArchive leaves the position unchanged, so either reader starts at the same byte.
        GlbData data = IsZipArchive(stream)
            ? new GlbFileReader(stream.Stream, null).Read((ReadSettings)mode)
            : GlbData.Load(stream.Stream, (ReadSettings)mode);

        GltfImage image = new GltfImage();
        return image.fvog(data);
    }
}
