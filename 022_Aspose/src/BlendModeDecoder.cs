/*
 * Converts between PSD descriptor structures and plain values: gradient types and interpolation
 * methods become ClassIDs, descriptors become Colors and back, enum descriptors become blend
 * modes, and fill settings become region fillers. Reading a color depends on the descriptor's
 * shape. A single value is read as a gray percentage. Otherwise the structures are collected into
 * a dictionary by class name and tried as one RGB key set, then a second RGB key set, then CMYK.
 * The grayscale reader and writer share the same curve constants, and ToDescriptorFromRgb writes
 * the keys HasRgbKeys checks. All members are static and keep no state.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using System;
using System.Collections.Generic;

/// <summary>
/// Класс, инкапсулирующий статические функции настроек описания эффекта.
/// </summary>
internal static class BlendModeDecoder
{
    /// <summary>
    /// Получает сведения о стиле градиента
    /// </summary>
    /// <param name="gradientType">Тип градиента</param>
    /// <returns>ClassID стиля</returns>
    public static ClassID ToClassIdFromGradientType(GradientType gradientType)
    {
        // A GradientType outside the six cases leaves className at this initial value, so the
        // method still returns a ClassID instead of throwing.
        string className = string.Empty;

        switch (gradientType)
        {
            case GradientType.Linear:
                className = StringTable.DecodeString(2109610210);
                break;
            case GradientType.Radial:
                className = StringTable.DecodeString(2109610217);
                break;
            case GradientType.Angle:
                className = StringTable.DecodeString(2109610461);
                break;
            case GradientType.Reflected:
                className = StringTable.DecodeString(2109610004);
                break;
            case GradientType.Diamond:
                className = StringTable.DecodeString(2109609987);
                break;
            case GradientType.ShapeBurst:
                className = StringTable.DecodeString(2109609998);
                break;
        }

        return new ClassID(className);
    }

    /// <summary>
    /// Получает сведения о стиле интерполяции
    /// </summary>
    /// <param name="interpolationMethod">Метод интерполяции</param>
    /// <returns>ClassID стиля</returns>
    public static ClassID ToClassIdFromInterpolation(InterpolationMethod interpolationMethod)
    {
        // The enum's numeric value is treated as four packed characters, most significant byte
        // first; for example 0x41424344 becomes chars 0x41, 0x42, 0x43, 0x44, that is ABCD. Each
        // char keeps only the low 8 bits of its shift, so the string is always four characters
        // long, zero bytes included.
        uint interpolationValue = (uint)interpolationMethod;
        char[] interpolationString = new char[4];

        interpolationString[0] = (char)((interpolationValue >> 24) & 0xff);
        interpolationString[1] = (char)((interpolationValue >> 16) & 0xff);
        interpolationString[2] = (char)((interpolationValue >> 8) & 0xff);
        interpolationString[3] = (char)(interpolationValue & 0xff);
        string str = new string(interpolationString);

        return new ClassID(str);
    }

    /// <summary>
    /// Читает цвет из дескриптора.
    /// </summary>
    /// <param name="descriptor">Дескриптор с данными цвета.</param>    
    /// <returns>Цвет.</returns>
    /// <exception cref="PsdImageException">Если дескриптор не содержит допустимых данных цвета.</exception>
    public static Color ToColorFromDescriptor(DescriptorStructure descriptor)
    {
        var structures = descriptor.Structures;
        // A descriptor with exactly one structure is read as a gray value on a 0–100 scale; the
        // cast throws InvalidCastException if that structure is not a DoubleStructure. The term 1
        // - v/100 maps 100 to curve parameter 0 and 0 to parameter 1. These constants must match
        // those ToDescriptorFromColor passes to SolveRoot, so that a written gray reads back as
        // the same shade.
        if (structures.Length == 1)
        {
            var structure = (DoubleStructure)structures[0];
            var valueOfStructure = structure.Value;
            var x = CurveInterpolator.QuadraticBezier(0, 171.95925, 255, 1 - valueOfStructure / 100);
            var gray = (int)Math.Round(x);
            return Color.FromArgb(gray, gray, gray);
        }
        // Keys are the structures' class names; Dictionary.Add throws ArgumentException if two
        // structures share a name, so duplicates fail here before any color format is tried.
        Dictionary<string, OSTypeStructure> items = new Dictionary<string, OSTypeStructure>(structures.Length);
        foreach (var osTypeStructure in structures)
        {
            items.Add(osTypeStructure.KeyName.ClassName, osTypeStructure);
        }

        // Formats are tried in a fixed order: this first RGB key set, then the set HasRgbKeys
        // checks, then CMYK for four or more structures. A descriptor with two or three structures
        // matching neither RGB set falls through to the exception.
        if (items.ContainsKey(StringTable.DecodeString(2109610047))
         && items.ContainsKey(StringTable.DecodeString(2109610026))
         && items.ContainsKey(StringTable.DecodeString(2109610065)))
        {
            return ToColorFromRgbItems(items);
        }

        // HasRgbKeys rebuilds its own dictionary from the descriptor rather than reusing items;
        // its three keys are those ToDescriptorFromRgb writes, so descriptors built there take
        // this branch.
        if (HasRgbKeys(descriptor))
        {
            return ToColorFromRgbKeys(items);
        }

        // Four or more structures only select the CMYK path; ToColorFromCmykItems still checks its
        // four keys and throws if any is missing.
        if (structures.Length >= 4)
        {
            return ToColorFromCmykItems(items);
        }

        throw new PsdImageException(StringTable.DecodeString(2109610076));
    }

    /// <summary>
    /// Возвращает, является ли дескриптор RGB-дескриптором
    /// </summary>
    /// <param name="descriptor">Дескриптор</param>   
    /// <returns>True, если дескриптор содержит все RGB-ключи.</returns>
    public static bool HasRgbKeys(DescriptorStructure descriptor)
    {
        // A throwaway lookup by class name; as in ToColorFromDescriptor, a duplicate name makes
        // Add throw instead of returning false.
        Dictionary<string, OSTypeStructure> items =
            new Dictionary<string, OSTypeStructure>(descriptor.Structures.Length);
        foreach (var item in descriptor.Structures)
        {
            items.Add(item.KeyName.ClassName, item);
        }

        if (items.ContainsKey(StringTable.DecodeString(2109611947))
         && items.ContainsKey(StringTable.DecodeString(2109611994))
         && items.ContainsKey(StringTable.DecodeString(2109611979)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Записывает цвет в дескриптор.
    /// </summary>
    /// <param name="color">Цвет.</param>
    /// <param name="colorMode">Цветовой режим, в котором записывается <see cref="Color"/>.</param>    
    /// <returns>Заполненная структура.</returns>
    public static DescriptorStructure ToDescriptorFromColor(Color color, ColorModes colorMode)
    {
        // Only Grayscale gets a one-value descriptor; every other mode, CMYK included, is written
        // as RGB.
        if (colorMode == ColorModes.Grayscale)
        {
            // The channel weights sum to 1, so white (255, 255, 255) gives 255 and black gives 0,
            // keeping temp on the same 0–255 scale the reader's curve produces.
            var temp = 0.2126 * color.R + 0.7152 * color.G + 0.0722 * color.B;
            var temp2 = CurveInterpolator.SolveRoot(0, 171.95925, 255, temp);

            // SolveRoot yields the curve parameter t, and (1 - t) * 100 mirrors the reader's 1 -
            // v/100: t = 1 becomes 0, t = 0 becomes 100. The clamp pins results into 0–100, e.g.
            // -0.3 becomes 0.
            temp2 = (1 - temp2) * 100;
            temp2 = temp2 > 100 ? 100 : temp2 < 0 ? 0 : temp2;

            DoubleStructure r = new DoubleStructure(new ClassID(StringTable.DecodeString(2109612027)));
            r.Value = temp2;
            OSTypeStructure[] osTypeStructuresWithValues = new OSTypeStructure[] { r };

            return new DescriptorStructure(
                new ClassID(StringTable.DecodeString(2109622944)),
                new ClassID(StringTable.DecodeString(2109612006)),
                StringTable.DecodeString(2109579731),
                osTypeStructuresWithValues);
        }

        return OSTypeStructure.CreateRgbDescriptor(color, StringTable.DecodeString(2109622944));
    }

    /// <summary>
    /// Записывает цвет в дескриптор.
    /// </summary>
    /// <param name="r">Красный компонент.</param>
    /// <param name="g">Зеленый компонент.</param>
    /// <param name="b">Синий компонент.</param>
    /// <returns>Заполненная структура.</returns>
    public static DescriptorStructure ToDescriptorFromRgb(byte r, byte g, byte b)
    {
        // Components are stored as doubles under the same three keys HasRgbKeys looks for, so
        // ToColorFromDescriptor reads this descriptor back through ToColorFromRgbKeys.
        DoubleStructure redColor = new DoubleStructure(new ClassID(StringTable.DecodeString(2109611947)));
        redColor.Value = r;

        DoubleStructure greenColor = new DoubleStructure(new ClassID(StringTable.DecodeString(2109611994)));
        greenColor.Value = g;

        DoubleStructure blueColor = new DoubleStructure(new ClassID(StringTable.DecodeString(2109611979)));
        blueColor.Value = b;

        OSTypeStructure[] osTypeStructuresWithValues = new OSTypeStructure[] { redColor, greenColor, blueColor };

        return new DescriptorStructure(
            new ClassID(StringTable.DecodeString(2109622944)),
            new ClassID(StringTable.DecodeString(2109612013)),
            StringTable.DecodeString(2109579731),
            osTypeStructuresWithValues);
    }

    /// <summary>
    /// Получает <see cref="BlendMode"/> из значения перечисления.
    /// </summary>
    /// <param name="enumeratedDescriptor">Дескриптор перечисления.</param>
    /// <returns><see cref="BlendMode"/>, соответствующий <paramref name="enumeratedDescriptor"/>, иначе Normal.</returns>
    public static BlendMode ToBlendModeFromEnum(EnumeratedDescriptorStructure enumeratedDescriptor)
    {
        // A class name the converter cannot parse yields null and maps to Normal instead of
        // throwing.
        BlendMode? mode = BlendModeConverter.ParseBlendMode(enumeratedDescriptor.EnumName.ClassName);
        return mode.HasValue ? mode.Value : BlendMode.Normal;
    }

    /// <summary>
    /// Returns a string whose last character is '\0': non-empty input without one gets it appended
    /// (abc becomes abc followed by '\0'), input already ending in '\0' is returned unchanged, and
    /// empty input is replaced by a fixed table string instead of being extended.
    /// </summary>
    public static string EnsureNullTerminated(string str)
    {
        if(str.Length <= 0)
            return StringTable.DecodeString(2109579731);
        var lastChar = str.Length - 1;
        if(str[lastChar] != '\0')
        {
            str = str + '\0';
        }
        return str;
    }

    /// <summary>
    /// Считывает данные параметра типа градиент
    /// </summary>
    /// <param name="data">Данные дескриптора</param>
    /// <returns>тип градиента</returns>
    public static GradientKind ReadGradientKind(DescriptorStructure data)
    {
        // Two-level search: the first top-level structure with the outer key name is cast to a
        // nested descriptor, and inside it the first structure with the inner key name is cast to
        // an enumerated descriptor whose enum name is parsed. Either cast throws
        // InvalidCastException on a different structure type; no match at either level ends in the
        // exception below.
        for (int i = 0; i < data.Structures.Length; ++i)
        {
            OSTypeStructure structure = data.Structures[i];

            if (structure.KeyName.ClassName == StringTable.DecodeString(2109610454))
            {
                DescriptorStructure typeValue = (DescriptorStructure)structure;

                for (int j = 0; j < typeValue.Structures.Length; j++)
                {
                    OSTypeStructure value = typeValue.Structures[j];

                    if (value.KeyName.ClassName == StringTable.DecodeString(2109610341))
                    {
                        EnumeratedDescriptorStructure type = (EnumeratedDescriptorStructure)value;
                        return EnumConverter.ParseGradientKind(type.EnumName.ClassName);
                    }
                }
            }
        }

        throw new System.Exception(StringTable.DecodeString(2109611800));
    }

    /// <summary>
    /// Создает заливку слоя, заданную через <paramref name="settings"/>.
    /// </summary>
    /// <param name="pixelSaver">Приемник пикселей.</param>
    /// <param name="layerBounds">Границы слоя.</param>
    /// <param name="settings">Параметры заливки.</param>
    /// <param name="resourceFactory">Фабрика ресурсов слоя.</param>
    /// <returns>Заливка.</returns>
    internal static IRegionSetter CreateFill(IArgbPixelSaver pixelSaver, Rectangle layerBounds, IFillSettings settings, ResourceFactory resourceFactory)
    {
        // Each FillType is cast to its matching settings interface, so settings whose FillType
        // disagrees with their real type throw InvalidCastException; an unknown FillType throws
        // ArgumentOutOfRangeException.
        switch (settings.FillType)
        {
            case FillType.Color:
                IColorFillSettings color = (IColorFillSettings)settings;
                return new RectangleFiller(pixelSaver, color.Color.ToArgb());

            case FillType.Gradient:
                IGradientFillSettings gradient = (IGradientFillSettings)settings;
                return new GradientFill(pixelSaver, layerBounds, gradient);

            case FillType.Pattern:
                IPatternFillSettings pattern = (IPatternFillSettings)settings;
                // The pattern fill asks the factory for a resource by type; the as-cast turns any
                // other returned type into null, which is passed on to PatternRenderer unchecked.
                FxrpResource patternResource = resourceFactory(typeof(FxrpResource)) as FxrpResource;
                return new PatternRenderer(pixelSaver, pattern, patternResource);

            default:
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109610376));
        }
    }

    /// <summary>
    /// Считывает значения RGB-дескриптора и создает из них <see cref="Color" />.
    /// </summary>
    /// <param name="items">Структуры <see cref="OSTypeStructure"/> по ключам.</param>
    /// <returns>Полученный <see cref="Color" />.</returns>
    private static Color ToColorFromRgbItems(Dictionary<string, OSTypeStructure> items)
    {
        // Repeats the caller's key test so that incomplete items fail with a PsdImageException
        // rather than a KeyNotFoundException.
        if (items.ContainsKey(StringTable.DecodeString(2109610047)) && items.ContainsKey(StringTable.DecodeString(2109610026))
                                                   && items.ContainsKey(StringTable.DecodeString(2109610065)))
        {
            var redValue = GetIntValue(items[StringTable.DecodeString(2109610047)]); 
            var greenValue = GetIntValue(items[StringTable.DecodeString(2109610026)]); 
            var blueValue = GetIntValue(items[StringTable.DecodeString(2109610065)]); 
            return Color.FromArgb(255, redValue, greenValue, blueValue);
        }

        throw new PsdImageException(StringTable.DecodeString(2109611810));
    }

    /// <summary>
    /// Обрабатывает RGB-дескриптор и получает значения для Color.
    /// </summary>
    /// <param name="items">Структуры <see cref="OSTypeStructure"/> по ключам.</param>
    /// <returns>Полученный <see cref="Color" />.</returns>
    private static Color ToColorFromRgbKeys(Dictionary<string, OSTypeStructure> items)
    {
        // No key check here: callers must first confirm the three keys through HasRgbKeys, or the
        // indexer throws KeyNotFoundException.
        var redValue = GetIntValue(items[StringTable.DecodeString(2109611947)]);
        var greenValue = GetIntValue(items[StringTable.DecodeString(2109611994)]);
        var blueValue = GetIntValue(items[StringTable.DecodeString(2109611979)]);
        return Color.FromArgb(255, redValue, greenValue, blueValue);
    }

    /// <summary>
    /// Получает целое значение структуры.
    /// </summary>
    /// <param name="structure">Структура.</param>
    /// <exception cref="InvalidCastException">Если структура не является <see cref="DoubleStructure"/></exception>
    /// <returns>Целое число.</returns>
    private static int GetIntValue(OSTypeStructure structure)
    {
        // The int cast truncates toward zero, so 127.9 becomes 127 and -0.5 becomes 0; a structure
        // that is not a DoubleStructure throws InvalidCastException.
        return (int)((DoubleStructure)structure).Value;
    }

    /// <summary>
    /// Проверяет наличие в структурах <see cref="OSTypeStructure"/> данных для формирования 
    /// CMYK <see cref="Color"/>.
    /// </summary>
    /// <param name="items">Структуры по ключам.</param>
    /// <returns>Полученный <see cref="Color"/>.</returns>
    private static Color ToColorFromCmykItems(Dictionary<string, OSTypeStructure> items)
    {
        if (items.ContainsKey(StringTable.DecodeString(2109611671)) && items.ContainsKey(StringTable.DecodeString(2109611650))
            && items.ContainsKey(StringTable.DecodeString(2109611657)) && items.ContainsKey(StringTable.DecodeString(2109611700)))
        {
            // Components are truncated to whole numbers before conversion, so 12.7 percent cyan is
            // passed as 12.
            var cyanValue = GetIntValue(items[StringTable.DecodeString(2109611671)]);
            var magentaValue = GetIntValue(items[StringTable.DecodeString(2109611650)]);
            var yellowValue = GetIntValue(items[StringTable.DecodeString(2109611657)]);
            var blackValue = GetIntValue(items[StringTable.DecodeString(2109611700)]);

            byte red, green, blue;
            ColorConverter2.CmykPercentToRgb(cyanValue, magentaValue, yellowValue, blackValue,
                out red, out green, out blue);
            Color temp = Color.FromArgb(255, red, green, blue);

            return temp;
        }

        throw new PsdImageException(StringTable.DecodeString(2109611683));
    }
}
