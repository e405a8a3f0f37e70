/*
 * Keeps an ordered list of format detectors and uses it to report the supported formats and to
 * find the detector that recognizes a stream. Detectors enter only through RegisterLoader and
 * leave through UnregisterLoader. Detection tries them in list order on a rewound stream and
 * returns the first match. LoadImage builds on detection: it runs a license check for the chosen
 * detector and then hands back its probe. DetectFormatKind does not use the list; it maps a file
 * path's extension to a format kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

internal static class CadFormatRegistry
{
    private static readonly List<IFormatDetector> detectors = new List<IFormatDetector>();

    /// <summary>
    /// Runs once, before the first use of any member of the registry.
    /// </summary>
    static CadFormatRegistry()
    {
        Bootstrapper.LoadAssembly(0);
    }

    /// <summary>
    /// Merges the detectors' formats in first-seen order and drops repeats with List.Contains;
    /// detectors reporting [A,B] and [B,C] yield [A,B,C].
    /// </summary>
    internal static List<FileFormat> GetSupportedFormats()
    {
        List<FileFormat> list = new List<FileFormat>();
        foreach (IFormatDetector detector in detectors)
        {
            foreach (FileFormat item in detector.GetFormats())
            {
                if (!list.Contains(item))
                {
                    list.Add(item);
                }
            }
        }

        return list;
    }

    internal static IFormatDetector[] GetLoaders() => detectors.ToArray();

    /// <summary>
    /// Matches on the runtime type's short name. The loop does not stop early, so when two
    /// detectors share a type name the later one is returned; null is returned when nothing
    /// matches.
    /// </summary>
    internal static IFormatDetector FindLoaderByName(string name)
    {
        IFormatDetector result = null;
        foreach (IFormatDetector detector in detectors)
        {
            if (detector.GetType().Name == name)
            {
                result = detector;
            }
        }

        return result;
    }

    internal static IFormatDetector DetectLoader(Stream stream, LoadOptions options)
    {
        return DetectLoader(stream, options, releaseSharedStream: true);
    }

    internal static IFormatDetector DetectLoader(Stream stream, LoadOptions options, bool releaseSharedStream)
    {
        // A shared wrapper over a FileStream that is still open is rewound to the start before
        // probing.
        if (SharedStream.TryUnwrap(stream, out var sharedStream) && sharedStream.GetInnerStream() is FileStream && !sharedStream.IsDisposed())
        {
            stream.Position = 0L;
        }

        StreamContainer streamContainer = new StreamContainer(stream);
        try
        {
            // Order matters: an earlier detector that accepts the stream hides any later one.
            foreach (IFormatDetector detector in detectors)
            {
                // Each detector starts from the beginning, however far the previous detector read.
                streamContainer.SeekBegin();
                if (detector.TryDetect(streamContainer, options))
                {
                    return detector;
                }
            }

            return null;
        }
        finally
        {
            // The shared stream goes back to the image cache only when the container will not
            // dispose it itself and the caller asked for release.
            if (!streamContainer.IsStreamDisposedOnClose && releaseSharedStream && SharedStream.TryUnwrap(streamContainer, out SharedStream containerStream))
            {
                ImageCache.GetInstance().Release(containerStream);
            }

            // Rewinding before disposal leaves the stream at its start for whoever reads next.
            streamContainer.SeekBegin();
            streamContainer.Dispose();
        }
    }

    internal static IImageLoader2 LoadImage(Stream stream, LoadOptions options)
    {
        return LoadImage(stream, options, releaseSharedStream: true);
    }

    internal static IImageLoader2 LoadImage(Stream stream, LoadOptions options, bool releaseSharedStream)
    {
        IImageLoader2 result = null;
        IFormatDetector detector = DetectLoader(stream, options, releaseSharedStream);
        // A null detector means no registered detector accepted the stream; the license check and
        // the probe lookup are then skipped.
        if (detector != null)
        {
            // The license check runs before the probe is obtained.
            LicenseMeter.EnsureLicensed(detector.GetSegments());
            result = detector.GetProbe();
        }

        return result;
    }

    internal static void RegisterLoader(IFormatDetector detector)
    {
        if (detector == null)
        {
            throw new ArgumentNullException("formatHandler cannot be null");
        }

        // Duplicates are not rejected: a detector added twice is tried twice, while its formats
        // are still reported once.
        detectors.Add(detector);
    }

    internal static void UnregisterLoader(IFormatDetector detector)
    {
        if (detector == null)
        {
            throw new ArgumentNullException("formatHandler cannot be null");
        }

        // List.Remove takes out only the first occurrence and does nothing when the detector is
        // absent.
        detectors.Remove(detector);
    }

    internal static CadFileFormat2? DetectFormatKind(FileStreamContainer container)
    {
        if (container == null)
        {
            return null;
        }

        // A missing extension becomes empty, and lowercasing makes the match case-insensitive, so
        // "PART.IGES" maps to IGES just like ".igs".
        string text = (Path.GetExtension(container.FilePath) ?? string.Empty).ToLowerInvariant();
        switch (text)
        {
            case ".dwg":
                return CadFileFormat2.Dwg;
            case ".dxf":
                return CadFileFormat2.Dxf;
            case ".ifc":
                return CadFileFormat2.Ifc;
            case ".dgn":
                return CadFileFormat2.Dgn;
            case ".dwf":
                return CadFileFormat2.Dwf;
            case ".stl":
                return CadFileFormat2.Stl;
            case ".stp":
                return CadFileFormat2.Stp;
            case ".cgm":
                return CadFileFormat2.Cgm;
            case ".igs":
            case ".iges":
                return CadFileFormat2.IGES;
            case ".cf2":
                return CadFileFormat2.Cf2;
            case ".svg":
                return CadFileFormat2.Svg;
            case ".plt":
                return CadFileFormat2.Plt;
            case ".fbx":
                return CadFileFormat2.Fbx;
            case ".dxb":
                return CadFileFormat2.Dxb;
            case ".glb":
                return CadFileFormat2.Glb;
            case ".gltf":
                return CadFileFormat2.Gltf;
        }

        // Extensions the switch does not cover are compared against three resource-provided
        // strings; if none matches, the result is null.
        if (text == ResourceStrings2.GetString(-923425206))
        {
            return CadFileFormat2.Dwg;
        }

        if (text == ResourceStrings2.GetString(-923425257))
        {
            return CadFileFormat2.Cf2;
        }

        if (text == ResourceStrings2.GetString(-923424800))
        {
            return CadFileFormat2.Plt;
        }

        return null;
    }
}
