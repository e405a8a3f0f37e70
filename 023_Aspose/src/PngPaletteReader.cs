/// <summary>
/// Represents the PLTE chunk.<para />
/// Представляет блок PLTE.
/// </summary>
internal sealed class PngPaletteReader : ChunkDecoder
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PngPaletteReader"/> class.<para />
    /// Инициализирует новый эеземпляр класса <see cref="PngPaletteReader"/>.
    /// </summary>
    public PngPaletteReader()
    {
    }

    /// <summary>
    /// Gets the type of the chunk.<para />
    /// Возвращает тип блока.
    /// </summary>
    /// <value>Тип текущего блока <see cref="ChunkKind"/><para />
    /// The type of the chunk <see cref="ChunkKind"/>.</value>
    [System.Runtime.CompilerServices.SpecialName]
    public override ChunkKind ChunkType() => ChunkKind.PLTE;

    /// <summary>
    /// Decodes the specified data.<para />
    /// Позволяет декодировать данные.
    /// </summary>
    /// <param name="reader">Источник, который содержит данные для декодирования</param>
    /// <param name="size">Количество данных для декодирования.</param>
    /// <returns> Представляет палитру. 
    /// Декодированный блок                            <para />
    /// Represents a palette. Decoded chunk.</returns>
    /// <exception cref="ChunkFormatException">Если размер данных не кратен трём.<para />
    /// If the data size is not a multiple of three.
    /// </exception>
    /// <exception cref="InnerFormatException">Если прочитано меньше данных, чем <paramref name="size"/>.<para />
    /// If less data than <paramref name="size"/> was read.
    /// </exception>
    protected override ChunkWriterBase ReadPalette(ChunkReader reader, int size)
    {
        if (size % 3 != 0)
        {
            throw new ChunkFormatException(ResourceCache.Lookup(596830850));
        }

        int[] colors = new int[size / 3];

        byte[] buffer = new byte[size];
        if (((ByteBuffer)reader).sziFd(buffer, 0, buffer.Length) < size)
        {
            throw new InnerFormatException(ResourceCache.Lookup(596830947));
        }

        int index = 0;
        for (int offset = 0; offset < size; offset += 3)
        {
            int color =
                unchecked((int)0xff000000)
                | buffer[offset + 0] << 0x10
                | buffer[offset + 1] << 0x08
                | buffer[offset + 2] << 0x00;
            colors[index] = unchecked((int)color);
            ++index;
        }

        return new GammaChunk(new ArrayColorTable(colors));
    }
}
