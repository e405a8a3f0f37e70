using System;
using System.Collections.Generic;

/// <summary>
/// Параметры обработки, загружаемые из набора значений.
/// </summary>
internal sealed class Settings2
{
    /// <summary>
    /// Второй флаг.
    /// </summary>
    FlagSet35 secondaryFlag;

    /// <summary>
    /// Параметры выравнивания.
    /// </summary>
    ShapeAlignment options;

    /// <summary>
    /// Заголовок.
    /// </summary>
    string header = string.Empty;

    /// <summary>
    /// Окончание.
    /// </summary>
    string footer = string.Empty;

    /// <summary>
    /// Первый флаг.
    /// </summary>
    FlagSet35 primaryFlag = FlagSet35.Auto;

    /// <summary>
    /// Режим отображения.
    /// </summary>
    FlagSet33 viewMode = FlagSet33.Alternate;

    /// <summary>
    /// Уровень.
    /// </summary>
    FlagSet36 level = FlagSet36.Full;

    /// <summary>
    /// Первый список форматов.
    /// </summary>
    readonly List<FlagSet34> primaryFormats = new List<FlagSet34>();

    /// <summary>
    /// Второй список форматов.
    /// </summary>
    readonly List<FlagSet34> secondaryFormats = new List<FlagSet34>();

    /// <summary>
    /// Значения и параметры обработки.
    /// </summary>
    public Settings2()
    {
    }

    /// <summary>
    /// Инициализация.
    /// </summary>
    /// <param name="params_">Параметры обработки.</param>
    public void Load(ItemMap<string> params_)
    {
        // Keys missing from the map keep the field defaults: empty header and footer, Auto,
        // Alternate and Full. The secondary flag keeps the enum's default value.
        if (params_.ContainsKey(StringTable2.Lookup(-2076764959)))
            header = params_[StringTable2.Lookup(-2076764959)];

        if (params_.ContainsKey(StringTable2.Lookup(-2076764397)))
            footer = params_[StringTable2.Lookup(-2076764397)];

        if (params_.ContainsKey(StringTable2.Lookup(-2076764403)))
            primaryFlag = FlagSetConverter.ParseFlagSet35(params_[StringTable2.Lookup(-2076764403)]);

        if (params_.ContainsKey(StringTable2.Lookup(-2076764360)))
            secondaryFlag = FlagSetConverter.ParseFlagSet35(params_[StringTable2.Lookup(-2076764360)]);

        if (params_.ContainsKey(StringTable2.Lookup(-2076764373)))
            viewMode = FlagSetConverter.ParseFlagSet33(params_[StringTable2.Lookup(-2076764373)]);

        if (params_.ContainsKey(StringTable2.Lookup(-2076764383)))
            level = FlagSetConverter.ParseFlagSet36(params_[StringTable2.Lookup(-2076764383)]);

        // Load only appends to the format lists and never clears them. Calling it twice adds the
        // entries twice.
        ReadFormatList(params_, StringTable2.Lookup(-2076764334), primaryFormats);
        // The getter returns the same list instance as the field, so this fills secondaryFormats.
        ReadFormatList(params_, StringTable2.Lookup(-2076764339), GetSecondaryFormats());

        // Options are always replaced, even when the map has none of the keys they read.
        options = ShapeAlignment.FromAttributes(params_);
    }

    /// <summary>
    /// Заполняет список форматов из параметров или значениями по умолчанию.
    /// </summary>
    /// <param name="params_">Параметры обработки.</param>
    /// <param name="key">Ключ.</param>
    /// <param name="list">Список для заполнения.</param>
    static void ReadFormatList(ItemMap<string> params_, string key, List<FlagSet34> list)
    {
        // A missing or invalid value adds four defaults in the fixed order Top, Bottom, Left,
        // Right.
        if (!params_.ContainsKey(key) || !StringHelper.IsValid(params_[key]))
        {
            list.Add(FlagSet34.Top);
            list.Add(FlagSet34.Bottom);
            list.Add(FlagSet34.Left);
            list.Add(FlagSet34.Right);
            return;
        }

        // Splits on single spaces only. Consecutive spaces produce empty items, which are still
        // passed to ParseFlagSet34.
        foreach (string item in params_[key].Split(new char[] { ' ' }))
        {
            list.Add(FlagSetConverter.ParseFlagSet34(item));
        }
    }

    /// <summary>
    /// Заголовок.
    /// </summary>
    public string GetHeader()
    {
        return header;
    }

    /// <summary>
    /// Окончание.
    /// </summary>
    public string GetFooter()
    {
        return footer;
    }

    /// <summary>
    /// Параметры выравнивания.
    /// </summary>
    public ShapeAlignment GetOptions()
    {
        return options;
    }

    /// <summary>
    /// Первый список форматов.
    /// </summary>
    public List<FlagSet34> GetPrimaryFormats()
    {
        // Returns the live list, so changes made by callers change these settings.
        return primaryFormats;
    }

    /// <summary>
    /// Второй список форматов.
    /// </summary>
    public List<FlagSet34> GetSecondaryFormats()
    {
        return secondaryFormats;
    }

    /// <summary>
    /// Первый флаг.
    /// </summary>
    public FlagSet35 GetPrimaryFlag()
    {
        return primaryFlag;
    }

    /// <summary>
    /// Второй флаг.
    /// </summary>
    public FlagSet35 GetSecondaryFlag()
    {
        return secondaryFlag;
    }

    /// <summary>
    /// Режим отображения.
    /// </summary>
    public FlagSet33 GetViewMode()
    {
        return viewMode;
    }

    /// <summary>
    /// Уровень.
    /// </summary>
    public FlagSet36 GetLevel()
    {
        return level;
    }

    /// <summary>
    /// Установлен ли первый флаг?
    /// </summary>
    public bool IsPrimaryFlagSet()
    {
        return IsSet(GetPrimaryFlag());
    }

    /// <summary>
    /// Установлен ли второй флаг?
    /// </summary>
    public bool IsSecondaryFlagSet()
    {
        return IsSet(GetSecondaryFlag());
    }

    /// <summary>
    /// Обычный ли режим отображения?
    /// </summary>
    public bool IsViewModeZero()
    {
        // Only Normal counts. The default Alternate gives false.
        return GetViewMode() == FlagSet33.Normal;
    }

    /// <summary>
    /// Установлен ли флаг?
    /// </summary>
    /// <param name="flag">Флаг.</param>
    static bool IsSet(FlagSet35 flag)
    {
        // Only Enabled counts as set. Auto does not.
        return flag == FlagSet35.Enabled;
    }
}
