/// <summary>
/// Looks up a palette by the record's primary value and builds an index array whose length is the
/// record's secondary value, filled with the palette's ARGB colors; entries past the palette's
/// color count stay zero. A missing handle, a non-palette object, or a count above 65535 returns
/// without changing anything.
/// </summary>
internal sealed class PaletteIndexLoader : ArrayWriterBase
{
    internal override void Apply(FileCacheKey record, DeviceContext context)
    {
        DerivedUintPair pair = (DerivedUintPair)record;
        PaletteData palette = context.GetObjectTable().GetItem(pair.GetPrimary()) as PaletteData;
        if (palette == null)
        {
            return;
        }

        long entryCount = (long)pair.GetSecondary();
        if (entryCount < 0 || entryCount > ushort.MaxValue)
        {
            return;
        }

        int[] indices = new int[(int)entryCount];
        for (int i = 0; i < (int)entryCount; i++)
        {
            if (i < palette.GetColors().Length)
            {
                indices[i] = palette.GetColors()[i].ToArgb();
            }
        }

        palette.SetIndices(indices);
        palette.SetPaletteOffset((ushort)pair.GetSecondary());
    }
}
