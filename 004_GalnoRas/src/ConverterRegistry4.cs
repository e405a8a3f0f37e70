/*
 * Maps each file type to a factory for the converter that handles it and creates a converter for
 * the type given at construction. The static constructor fills one shared table once, and every
 * instance reads it under the same lock in Create. Registrations run in a fixed order and the
 * first converter that claims a type keeps it, while a type that no converter claims falls back to
 * the unsupported-file builder.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConverterRegistry4
{
    private static readonly object LockObject = new object();
    /// <summary>
    /// Shared by all instances; each entry pairs the converter's type with a factory that builds a
    /// new converter.
    /// </summary>
    private static readonly IDictionary<FileType, (Type LoadResultType, Func<ResourceBase> LoaderFactory)> Maps = new Dictionary<FileType, (Type, Func<ResourceBase>)>();
    private readonly FileType fileType;

    static ConverterRegistry4()
    {
        lock (LockObject)
        {
            ConfigureMaps();
        }
    }

    public ConverterRegistry4(FileType fileType)
    {
        this.fileType = fileType;
    }

    private static void ConfigureMaps()
    {
        // Order matters: when two converters list the same file type, the earlier line here wins
        // and later ones are ignored for that type.
        MapFileLoaderToSpecificLoader(KwkConverter.CanBuild, () => new KwkConverter());
        MapFileLoaderToSpecificLoader(CpioConverterFactory.CanBuild, () => new CpioConverterFactory());
        MapFileLoaderToSpecificLoader(CompressionConverterFactory.CanBuild, () => new CompressionConverterFactory());
        MapFileLoaderToSpecificLoader(SevenZipConverter3.CanBuild, () => new SevenZipConverter3());
        MapFileLoaderToSpecificLoader(TarConverterFactory.CanBuild, () => new TarConverterFactory());
        MapFileLoaderToSpecificLoader(ZipBuildFactory.CanBuild, () => new ZipBuildFactory());
        MapFileLoaderToSpecificLoader(CompressionFileTypeProvider2.CanBuild, () => new CompressionFileTypeProvider2());
        MapFileLoaderToSpecificLoader(CompressionFileTypeProvider.CanBuild, () => new CompressionFileTypeProvider());
        MapFileLoaderToSpecificLoader(XzBuilderProvider.CanBuild, () => new XzBuilderProvider());
        MapFileLoaderToSpecificLoader(LzmaFileBuilder.CanBuild, () => new LzmaFileBuilder());
        MapFileLoaderToSpecificLoader(NitConverter.CanBuild, () => new NitConverter());
        MapFileLoaderToSpecificLoader(IsoCompressionConverter.CanBuild, () => new IsoCompressionConverter());
        MapFileLoaderToSpecificLoader(UueFactory.CanBuild, () => new UueFactory());
    }

    private static void MapFileLoaderToSpecificLoader<TLoadResult>(IEnumerable<FileType> items, Func<TLoadResult> factory) where TLoadResult : ResourceBase
    {
        foreach (var item in items)
        {
            var type = typeof(TLoadResult);
            // Skipping existing keys keeps the first registration and avoids the exception
            // Dictionary.Add throws on a duplicate key.
            if (!Maps.ContainsKey(item))
            {
                Maps.Add(item, (type, factory));
            }
        }
    }

    public ResourceBase Create()
    {
        lock (LockObject)
        {
            // A type with no registered converter gets the unsupported-file builder instead of an
            // exception.
            if (!Maps.ContainsKey(this.fileType))
            {
                return UnsupportedFileBuilder.Create();
            }

            // Invokes the stored factory, so each call returns a fresh converter instance.
            return Maps[this.fileType].LoaderFactory();
        }
    }
}
