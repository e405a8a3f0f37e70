using System.Collections.Generic;

/// <summary>
/// Looks up a mapping using the contents of a Coverage table.<para />
/// Поиск сопоставления с использованием содержимого таблицы Coverage.
/// </summary>
internal sealed class CmapRangeSubtable : NameRecord
{
    /// <summary>
    /// Значения из таблицы "Coverage"
    /// </summary>
    private ushort[] glyphIds;


    /// <summary>
    /// Первый код символа в таблице "Coverage"
    /// </summary>
    private uint firstCode;


    /// <summary>
    /// Количество кодов символов в таблице "Coverage"
    /// </summary>
    private uint count;
    public CmapRangeSubtable(ushort platformId, ushort encodingId, CmapHeader header)
        : base(platformId, encodingId, header)
    {
    }

    /// <summary>
    /// Метод загружает из контеинера данные, которые соотвествуют
    /// записи "Coverage".
    /// </summary>
    /// <param name="reader">Сontainer of loaded data records.</param>
    internal override void Visit(BigEndianReader reader)
    {
        reader.ifd();
        reader.ifd();
        this.firstCode = reader.ifd();
        this.count = reader.ifd();

        var ids = new List<ushort>();
        for (uint i = 0; i < this.count; ++i)
        {
            ids.Add(reader.iff());
        }

        this.glyphIds = ids.ToArray();

        base.Visit(reader);
    }

    /// <summary>
    /// Ищет сопоставление данного кода.<para />
    /// Gets the glyph index of the given character code.
    /// </summary>
    /// <param name="code">The character code to search coverage data for.<para />
    /// Код символа для которого осуществляется поиск данных, предоставленных таблицей "coverage".
    ///  </param>
    /// <returns>The glyph index of the given code, or zero.<para />
    /// Индекс глифа или ноль.</returns>
    public override int ResolveGlyph(int code)
    {
        if (code < this.firstCode || code >= this.firstCode + this.count)
        {
            return 0;
        }

        return this.glyphIds[code - this.firstCode];
    }

    /// <summary>
    /// Provides the collections of mappings.<para />
    /// Предоставляет коллекции сопоставлений.
    /// </summary>
    /// <returns>The mappings of the coverage table.
    /// Сопоставления таблицы "coverage".</returns>
    internal override GlyphIndexResult Visit(CodeMapper mapper)
    {
        var result = new GlyphIndexResult(((FontContext)this.GetOwner()).kkc());
        for (uint code = firstCode; code <= firstCode + count && code <= char.MaxValue; ++code)
        {
            int glyph = ResolveGlyph((int)code);
            if (glyph != 0)
            {
                GlyphInfo info = mapper.d(glyph);
                var region = new GridRegion((char)code, glyph, info.azk, info.v);
                result.d(region);
                if (region.Top() == 0)
                {
                    result.v(region);
                }
            }
        }

        return result;
    }
}
