using System;
using System.Collections;
using System.Text;

/// <summary>
/// Представляет таблицу соответствий кодов, имён и индексов глифов встроенного шрифта.
/// </summary>
internal sealed class FontCmap : CharMapBase, ICharMap
{
    /// <summary>
    /// Ключи стандартных имён глифов.
    /// </summary>
    private static readonly int[] StandardNameKeys =
    {
        596702402, 596689095, 596689099, 596688956, 596688943, 596688924, 596688897, 596689011, 596688995, 596688976,
        596688960, 596689841, 596689824, 596689815, 596689819, 596689804, 596689905, 596689893, 596689896, 596689886,
        596689860, 596689864, 596689727, 596689698, 596689704, 596689692, 596689664, 596689783, 596689787, 596689771,
        596689758, 596689730, 596689588, 596689575, 596689580, 596689556, 596689564, 596689540, 596689548, 596689652,
        596689660, 596689636, 596689644, 596689620, 596689628, 596689604, 596689612, 596689460, 596689468, 596689444,
        596689452, 596689428, 596689436, 596689412, 596689420, 596689524, 596689532, 596689508, 596689516, 596689492,
        596689500, 596689482, 596690362, 596690345, 596690311, 596690420, 596690404, 596690412, 596690388, 596690396,
        596690372, 596690380, 596695944, 596690228, 596690236, 596690212, 596690220, 596690196, 596690204, 596690180,
        596690188, 596690292, 596690300, 596690276, 596690284, 596690260, 596690268, 596690244, 596690252, 596690100,
        596690108, 596690084, 596690092, 596690076, 596690050, 596690163, 596690144, 596690129, 596690116, 596689975,
        596689958, 596689964, 596689937, 596689923, 596690034, 596690016, 596690015, 596689995, 596690855, 596690832,
        596690841, 596690830, 596690931, 596690916, 596690900, 596690881, 596690737, 596690722, 596690719, 596690698,
        596690790, 596690771, 596690754, 596690608, 596690607, 596690579, 596690567, 596690676, 596690680, 596690669,
        596690641, 596690625, 596690480, 596690471, 596690473, 596690436, 596690441, 596690557, 596690542, 596690519,
        596690501, 596691382, 596691387, 596691360, 596691359, 596691332, 596691447, 596691448, 596691437, 596691410,
        596692634, 596703107, 596703216, 596703225, 596703209, 596692942, 596722127, 596703183, 596692945, 596703027,
        596703012, 596702996, 596703001, 596692784, 596692616, 596702989, 596703098, 596703086, 596703060, 596692710,
        596701802, 596703047, 596703048, 596702886, 596702870, 596702875, 596702863, 596702960, 596702947, 596702932,
        596702914, 596702770, 596702759, 596702760, 596702726, 596702838, 596702843, 596702828, 596702801, 596702799,
        596703679, 596703648, 596703637, 596703622, 596703627, 596703737, 596703721, 596703706, 596703695, 596703551,
        596703520, 596703509, 596703491, 596703603, 596703588, 596703592, 596703581, 596703564, 596703409, 596703407,
        596703391, 596703360, 596703477, 596703459, 596703443, 596703428, 596703433, 596703290, 596703272, 596703256,
        596703245, 596703358, 596703331, 596703316, 596703298, 596704178, 596704167, 596704168, 596704152, 596691395,
        596691249, 596691241, 596691202, 596691327, 596691304, 596691289, 596691121, 596691094, 596691075, 596691196,
        596691179, 596691161, 596690999, 596690979, 596690974, 596690957, 596691067, 596691031, 596691011, 596691902,
        596691882, 596691840, 596691965, 596691945, 596691929, 596691913, 596691748, 596691732, 596691716, 596691828,
        596691812, 596691796, 596691780, 596691636, 596691620, 596691604, 596691588, 596691597, 596691699, 596691705,
        596691665, 596691510, 596691488, 596691485, 596691466, 596691583, 596691552, 596691541, 596691526, 596691531,
        596692412, 596692385, 596692370, 596692359, 596692360, 596692477, 596692462, 596692435, 596692420, 596692425,
        596692282, 596692271, 596692240, 596692229, 596692342, 596692347, 596692332, 596692305, 596692290, 596692151,
        596692152, 596692116, 596692100, 596692105, 596692198, 596692176, 596692175, 596692029, 596692011, 596691993,
        596692085, 596692066, 596692051, 596692044, 596692922, 596692907, 596692868, 596692978, 596692962, 596692780,
        596692740, 596692852, 596692835, 596692817, 596692812, 596692671, 596692655, 596692690, 596692673, 596692540,
        596692522, 596692486, 596692594, 596692577, 596692572, 596692554, 596701624, 596701588, 596701571, 596701694,
        596701676, 596701656, 596701492, 596701475, 596701470, 596701451, 596701540, 596701520, 596701518, 596701372,
        596701335, 596701317, 596701438, 596701423, 596701393, 596701389, 596701243, 596701225, 596701184, 596701309,
        596701291, 596701273, 596702128, 596702125, 596702108, 596702090, 596702200, 596702166, 596702145, 596702015,
        596701992, 596701978, 596701960, 596702054, 596702036, 596702031, 596701880, 596701846, 596701831, 596704254,
        596704224, 596704210, 596704196, 596704054, 596704058, 596704033, 596704020, 596704024, 596704013, 596704127,
        596704099
    };

    /// <summary>
    /// Признак готовности кэша.
    /// </summary>
    private bool cacheReady;


    /// <summary>
    /// Представляет перечисление таблиц, относящихся к текущему шрифту.
    /// </summary>
    private ArrayList entries;


    /// <summary>
    /// Ссылка на загруженные данные шрифта.
    /// </summary>
    private FontFace face;


    /// <summary>
    /// Представляет таблицу соответсвия имён глифов кодам ASCII.
    /// </summary>
    private NameLookupTable codeByName;


    /// <summary>
    /// Представляет таблицу соответствия имён глифов их позициям.
    /// </summary>
    private NameLookupTable glyphIndexMap;


    /// <summary>
    /// Расширенные имена глифов этого встроенного шрифта
    /// </summary>
    private NameLookupTable nameIndexMap;

    /// <summary>
    /// Представляет список имен глифов.
    /// </summary>
    private string[] standardNames;


    /// <summary>
    /// The sync root.
    /// </summary>
    private object standardNamesLock = new object();


    private object mapLock = new object();


    private object codeLock = new object();

    internal FontCmap(FontFace face)
    {
        this.entries = new ArrayList();
        this.face = face;
    }

    internal ArrayList GetEntries()
    {
        return this.entries;
    }

    internal bool IsCacheReady()
    {
        return this.cacheReady;
    }

    internal void SetCacheReady(bool value)
    {
        this.cacheReady = value;
    }

    /// <summary>
    /// Возвращает символ, соответствующий указанному коду глифа.
    /// </summary>
    /// <param name="code">Код, для которого идет получение символа.</param>
    /// <returns>Соответствующий символ или ноль, если код не является записью символа.</returns>
    public char GetCharFromGlyph(CharCode code)
    {
        CharEntry entry = code as CharEntry;
        if (entry != null)
        {
            return CacheFactory.d().heiFd(entry.d());
        }

        return '\0';
    }

    /// <summary>
    /// Метод не поддерживается для встроенных шрифтов.
    /// </summary>
    /// <param name="glyph">The glyph.</param>
    /// <param name="value">The character.</param>
    /// <exception cref="NotSupportedException">Always thrown.</exception>
    public void SetGlyphChar(ushort glyph, char value)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Возвращает глиф для указанного кода символа.
    /// </summary>
    /// <param name="code">Код символа.</param>
    /// <returns>Запись первого имени глифа, которое есть в шрифте, иначе пустая запись.</returns>
    public CharCode GetGlyphForChar(int code)
    {
        int count = CacheFactory.d().heiFd((char)code);
        for (int i = 0; i < count; ++i)
        {
            string name = CacheFactory.d().heiFd(((char)code), i);
            if (this.GetCodeByName().jpf(name))
            {
                if (this.GetCodeByName()[name] != 0)
                {
                    return new CharEntry(name);
                }
            }
        }

        return CharEntry.v;
    }

    public CharCode GetGlyphByIndex(int index)
    {
        if (index < this.face.GetStore().iaj().v().Length)
        {
            return new CodePoint(this.face.GetStore().iaj().v()[index]);
        }
        else
        {
            return new CodePoint(0);
        }
    }

    /// <summary>
    /// Метод не поддерживается для встроенных шрифтов.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="code">Не используется.</param>
    public CharCode SetGlyphForChar(Key key, char code)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Обеспечивает доступ к таблице, которая соотносит имена глифов с кодами ASCII.<para />
    /// Provides access to the table that maps glyph names to ASCII codes.
    /// </summary>
    /// <value><see cref="NameLookupTable"/> object which maps glyph names of the embedded font to Ascii codes.</value>
    public NameLookupTable GetCodeByName()
    {
        if (this.codeByName == null)
        {
            lock (this.codeLock)
            {
                if (this.codeByName == null)
                {
                    NameLookupTable map = new NameLookupTable();
                    for (int code = 0; code < 256; ++code)
                    {
                        int glyph = this.face.GetStore().iak().v[code];
                        string name = this.GetGlyphName(glyph);
                        if (!map.jpf(name))
                        {
                            map.v(name, code);
                        }
                    }
                    this.codeByName = map;
                }
            }
        }

        return this.codeByName;
    }

    /// <summary>
    /// Обеспечивает доступ к таблице, которая соотносит имена глифов с их позициями в текущем шрифте.<para />
    /// Provides access to the table to map glyph names with their positions in the current font.
    /// </summary>
    /// <value>Объект <see cref="NameLookupTable"/>, который соотносит имена и позиции глифов во встроенном
    /// шрифте.</value>
    public NameLookupTable GetGlyphIndexMap()
    {
        if (this.glyphIndexMap == null)
        {
            lock (this.mapLock)
            {
                if (this.glyphIndexMap == null)
                {
                    NameLookupTable map = new NameLookupTable();
                    for (int glyph = 0; glyph <= 390 + this.face.GetStore().c().ogm(); ++glyph)
                    {
                        string name = this.GetGlyphName(glyph);
                        for (ushort position = 0; position < this.face.GetStore().iaj().d().Length; ++position)
                        {
                            if (this.face.GetStore().iaj().d()[position] == glyph)
                            {
                                map.v(name, position);
                                break;
                            }
                        }
                    }
                    this.glyphIndexMap = map;
                }
            }
        }

        return this.glyphIndexMap;
    }

    /// <summary>
    /// Обеспечивает доступ к таблице, которая соотносит имена и индексы глифов в
    /// текущем шрифте.<para />
    /// Provides access to the table to map glyph names and indexes in the current font.
    /// </summary>
    /// <value>Объект <see cref="NameLookupTable"/>, который соотносит имена и индексы глифов во
    /// встроенном шрифте.</value>
    public NameLookupTable GetNameIndexMap()
    {
        if (this.nameIndexMap == null)
        {
            lock (this.mapLock)
            {
                if (this.nameIndexMap == null)
                {
                    NameLookupTable map = new NameLookupTable();
                    for (int glyph = 0; glyph <= 390 + this.face.GetStore().c().ogm(); ++glyph)
                    {
                        string name = this.GetGlyphName(glyph);
                        map[name] = glyph;
                    }
                    this.nameIndexMap = map;
                }
            }
        }

        return this.nameIndexMap;
    }

    /// <summary>
    /// Методы получает имя глифа по его идексу.
    /// </summary>
    /// <param name="glyph">Индекс глифа.</param>
    /// <returns>Имя глифа.</returns>
    private string GetGlyphName(int glyph)
    {
        if (glyph > 390)
        {
            int offset;
            int length;
            this.face.GetStore().c().d(glyph - 390 - 1, out offset, out length);

            string name = Encoding.ASCII.GetString(this.face.GetStore().c().ogp(), offset, length);

            return name;
        }
        else
        {
            string[] names = this.GetStandardNames();
            return names[glyph];
        }
    }

    /// <summary>
    /// Обеспечивает доступ к массиву предопределеннных имен глифов.<para />
    /// Provides access to an array of predefined glyph names.
    /// </summary>
    /// <value>Массив строк, который содержит предопределенные имена глифов.
    /// </value>
    protected string[] GetStandardNames()
    {
        if (this.standardNames == null)
        {
            lock (this.standardNamesLock)
            {
                if (this.standardNames == null)
                {
                    this.FillStandardNames();
                }
            }
        }

        return this.standardNames;
    }

    /// <summary>
    /// Метод заполняет массив имен глифов.
    /// <para/>
    /// Fills the array of glyph names.
    /// </summary>
    private void FillStandardNames()
    {
        string[] names = new string[391];
        for (int i = 0; i < StandardNameKeys.Length; i++)
        {
            names[i] = ResourceCache.Lookup(StandardNameKeys[i]);
        }

        this.standardNames = names;
    }
}
