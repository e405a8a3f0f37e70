/// <summary>
/// Declares 7z as the only type it builds, and returns a new ArchiveContext on each call to
/// CreateHandler.
/// </summary>
internal sealed class SevenZipConverter3:ResourceBase
    {

        public static readonly System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType> CanBuild = new GalnoRas.Conversion.FileTypes.FileType[]{GalnoRas.Conversion.FileTypes.CompressionFileType.SevenZ};

        public override IConvertibleDocument CreateHandler()
        {
            return new ArchiveContext();
        }

    }
