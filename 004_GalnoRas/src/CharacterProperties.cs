/*
 * Builds a property table for all 65,536 UTF-16 code units and two composition lookup tables, all
 * once in the static constructor. Each table entry is one int packing four byte-wide fields: 0
 * category, 1 bidi direction, 2 combining class and 3 numeric type. SetField writes these fields
 * during initialization, and GetField reads them for the public getters and predicates. The
 * composition lookups turn a pair of chars or a longer string into one composed char, with U+FFFF
 * as the no-result value.
 */
using System;
using System.Collections.Generic;

[CodecMarker]
internal static partial class CharacterProperties
{
    /// <summary>
    /// One packed int per UTF-16 code unit, indexed by the char value. It is created with 65,536
    /// slots, so every char from U+0000 to U+FFFF has an entry.
    /// </summary>
    private static readonly ChunkedIntArray properties;

    /// <summary>
    /// Char-to-string map built by DecompositionData.Create in the static constructor.
    /// </summary>
    private static readonly Dictionary<char, string> decompositions;

    /// <summary>
    /// Composition table keyed by the int from ToKey(char, char): the first char sits in the high
    /// 16 bits and the second in the low 16. Single-char keys use U+FFFF as the first char.
    /// </summary>
    private static readonly CharDictionary2 pairCompositions;

    /// <summary>
    /// Composition table for keys longer than two chars, looked up by the whole string in
    /// ComposeKey.
    /// </summary>
    private static readonly StringCharDictionary stringCompositions;

    /// <summary>
    /// Order matters. InitializeDefaults must run first because it overwrites every entry with the
    /// default int, which would wipe any field written before it. The later initializers change
    /// only one byte of an entry through SetField and keep the rest. Both composition tables come
    /// from the same builder instance.
    /// </summary>
    static CharacterProperties()
    {
        properties = new ChunkedIntArray(65536);
        InitializeDefaults();
        InitializeCategories();
        InitializeBidiClasses();
        InitializeNumericTypes();
        InitializeCombiningClasses();
        decompositions = DecompositionData.Create();
        CompositionTableBuilder builder = new CompositionTableBuilder();
        pairCompositions = builder.BuildPairTable();
        stringCompositions = builder.BuildStringTable();
    }

    /// <summary>
    /// Reads the low byte (field 0) and casts it to BidiClass.
    /// </summary>
    public static BidiClass GetCategory(char c)
    {
        return (BidiClass)GetField(c, 0);
    }

    /// <summary>
    /// Reads field 1, which InitializeDefaults sets to 29 for every char before later initializers
    /// run.
    /// </summary>
    public static BidiDirection GetBidiClass(char c)
    {
        return (BidiDirection)GetField(c, 1);
    }

    /// <summary>
    /// Reads field 2. A char that no initializer sets keeps the default 0.
    /// </summary>
    public static CombiningClass GetCombiningClass(char c)
    {
        return (CombiningClass)GetField(c, 2);
    }

    public static NumericType GetNumericType(char c)
    {
        // Reads field 3, shifted down 24 bits.
        return (NumericType)GetField(c, 3);
    }

    /// <summary>
    /// True for the Unassigned, Format and Control categories; every other category gives false.
    /// </summary>
    public static bool IsIgnorable(char c)
    {
        BidiClass category = GetCategory(c);
        if (category != BidiClass.Unassigned && category != BidiClass.Format)
        {
            return category == BidiClass.Control;
        }

        return true;
    }

    /// <summary>
    /// True only for the Format and Control categories.
    /// </summary>
    public static bool IsBaseOrMark(char c)
    {
        BidiClass category = GetCategory(c);
        if (category != BidiClass.Format)
        {
            return category == BidiClass.Control;
        }

        return true;
    }

    /// <summary>
    /// True when field 0 equals Unassigned.
    /// </summary>
    public static bool IsNoCategory(char c)
    {
        return GetCategory(c) == BidiClass.Unassigned;
    }

    /// <summary>
    /// Takes a category value rather than a char. True for Surrogate and PrivateUse only.
    /// </summary>
    public static bool IsExcludedCategory(BidiClass category)
    {
        if (category != BidiClass.Surrogate)
        {
            return category == BidiClass.PrivateUse;
        }

        return true;
    }

    /// <summary>
    /// Field n occupies bits n*8 to n*8+7 of the packed int. Example: with field 1 = 29 and field 2
    /// = 230 the entry is 0x00E61D00. For field 2 the mask is 0x00FF0000, and (0x00E61D00 &amp;
    /// 0x00FF0000) &gt;&gt; 16 gives 230. Field 0 skips the shift and just masks the low byte.
    /// </summary>
    private static int GetField(char c, int field)
    {
        int packed = properties[c];
        if (field == 0)
        {
            return packed & 0xFF;
        }

        int shift = field * 8;
        return (packed & (255 << shift)) >> shift;
    }

    /// <summary>
    /// Read-modify-write: it clears only the target byte and ORs in the new value, so the other
    /// three fields of the entry survive. Only the low 8 bits of value are kept; for example, 300
    /// (0x12C) stores 0x2C. Starting from the default 0x00001D00, setting field 2 to 230 gives
    /// 0x00E61D00.
    /// </summary>
    private static void SetField(char c, int field, int value)
    {
        int packed = properties[c];
        if (field == 0)
        {
            // -256 is ~0xFF, so this keeps bits 8 to 31 and replaces only the low byte.
            packed = (packed & -256) | (value & 0xFF);
        }
        else
        {
            int shift = field * 8;
            int mask = 255 << shift;
            // Masking after the shift drops any bits of value above the low 8, so a wide value
            // cannot spill into a neighbouring field.
            packed = (packed & ~mask) | ((value << shift) & mask);
        }

        properties[c] = packed;
    }

    /// <summary>
    /// Builds the same int key that ComposeKey builds for a two-char string, so ComposePair(a, b)
    /// and ComposeKey of the string a+b reach the same entry. It returns the table char when
    /// CharDictionary2.IsPresent reports false for it, and U+FFFF otherwise.
    /// </summary>
    public static char ComposePair(char c, char c2)
    {
        char result = pairCompositions[ToKey(c, c2)];
        if (!CharDictionary2.IsPresent(result))
        {
            return result;
        }

        return '\uffff';
    }

    /// <summary>
    /// Routes by length: keys of zero to two chars go to the pair table through ToKey(string), and
    /// longer keys go to the string table. An empty key passes IsPairKey and then throws in ToKey.
    /// A null key throws a NullReferenceException when its Length is read. Both branches use U+FFFF
    /// as the no-result char.
    /// </summary>
    internal static char ComposeKey(string key)
    {
        if (IsPairKey(key))
        {
            char result = pairCompositions[ToKey(key)];
            if (!CharDictionary2.IsPresent(result))
            {
                return result;
            }

            return '\uffff';
        }

        // The string table signals a missing key with a value that IsNotFoundValue recognises, and
        // this method maps that value to U+FFFF.
        char result2 = stringCompositions[key];
        if (!StringCharDictionary.IsNotFoundValue(result2))
        {
            return result2;
        }

        return '\uffff';
    }

    private static int ToKey(string key)
    {
        return key.Length switch
        {
            1 => ToKey('\uffff', key[0]),
            2 => ToKey(key[0], key[1]),
            _ => throw new ArgumentOutOfRangeException("key"),
        };
    }

    private static int ToKey(char c, char c2)
    {
        return (c << 16) | c2;
    }

    private static bool IsPairKey(string key)
    {
        // Counts the empty string as a pair key, which sends it to ToKey(string) and its
        // exception.
        return key.Length <= 2;
    }

    /// <summary>
    /// Builds the default entry on char 0 and copies it to every other char. Setting all four
    /// fields overwrites every byte of entry 0, so the result does not depend on what the table
    /// held before. Field 1 becomes 29 and the others 0, giving 0x00001D00.
    /// </summary>
    private static void InitializeDefaults()
    {
        SetField('\0', 0, 0);
        SetField('\0', 1, 29);
        SetField('\0', 3, 0);
        SetField('\0', 2, 0);
        // Read after the four SetField calls so that the copy carries the finished default.
        int defaults = properties[0];
        // Runs to 65535 inclusive, the last index of the 65,536-slot table. Char 0 itself is not
        // rewritten.
        for (int i = 1; i <= 65535; i++)
        {
            properties[i] = defaults;
        }
    }

    /// <summary>
    /// Writes field 2 for single combining characters given as char literals; every other char
    /// keeps the 0 copied in by InitializeDefaults. Each call touches only byte 2, so the category,
    /// bidi and numeric fields set by the earlier initializers stay intact. The values written here
    /// run from 1 to 240, so each fits the byte-wide field without truncation.
    /// </summary>
    private static void InitializeCombiningClasses()
    {
        SetField('̀', 2, 230);
        SetField('́', 2, 230);
        SetField('̂', 2, 230);
        SetField('̃', 2, 230);
        SetField('̄', 2, 230);
        SetField('̅', 2, 230);
        SetField('̆', 2, 230);
        SetField('̇', 2, 230);
        SetField('̈', 2, 230);
        SetField('̉', 2, 230);
        SetField('̊', 2, 230);
        SetField('̋', 2, 230);
        SetField('̌', 2, 230);
        SetField('̍', 2, 230);
        SetField('̎', 2, 230);
        SetField('̏', 2, 230);
        SetField('̐', 2, 230);
        SetField('̑', 2, 230);
        SetField('̒', 2, 230);
        SetField('̓', 2, 230);
        SetField('̔', 2, 230);
        SetField('̕', 2, 232);
        SetField('̖', 2, 220);
        SetField('̗', 2, 220);
        SetField('̘', 2, 220);
        SetField('̙', 2, 220);
        SetField('̚', 2, 232);
        SetField('̛', 2, 216);
        SetField('̜', 2, 220);
        SetField('̝', 2, 220);
        SetField('̞', 2, 220);
        SetField('̟', 2, 220);
        SetField('̠', 2, 220);
        SetField('̡', 2, 202);
        SetField('̢', 2, 202);
        SetField('̣', 2, 220);
        SetField('̤', 2, 220);
        SetField('̥', 2, 220);
        SetField('̦', 2, 220);
        SetField('̧', 2, 202);
        SetField('̨', 2, 202);
        SetField('̩', 2, 220);
        SetField('̪', 2, 220);
        SetField('̫', 2, 220);
        SetField('̬', 2, 220);
        SetField('̭', 2, 220);
        SetField('̮', 2, 220);
        SetField('̯', 2, 220);
        SetField('̰', 2, 220);
        SetField('̱', 2, 220);
        SetField('̲', 2, 220);
        SetField('̳', 2, 220);
        SetField('̴', 2, 1);
        SetField('̵', 2, 1);
        SetField('̶', 2, 1);
        SetField('̷', 2, 1);
        SetField('̸', 2, 1);
        SetField('̹', 2, 220);
        SetField('̺', 2, 220);
        SetField('̻', 2, 220);
        SetField('̼', 2, 220);
        SetField('̽', 2, 230);
        SetField('̾', 2, 230);
        SetField('̿', 2, 230);
        SetField('̀', 2, 230);
        SetField('́', 2, 230);
        SetField('͂', 2, 230);
        SetField('̓', 2, 230);
        SetField('\u0344', 2, 230);
        SetField('ͅ', 2, 240);
        SetField('͆', 2, 230);
        SetField('͇', 2, 220);
        SetField('͈', 2, 220);
        SetField('͉', 2, 220);
        SetField('͊', 2, 230);
        SetField('͋', 2, 230);
        SetField('͌', 2, 230);
        SetField('͍', 2, 220);
        SetField('͎', 2, 220);
        SetField('͐', 2, 230);
        SetField('͑', 2, 230);
        SetField('͒', 2, 230);
        SetField('͓', 2, 220);
        SetField('͔', 2, 220);
        SetField('͕', 2, 220);
        SetField('͖', 2, 220);
        SetField('͗', 2, 230);
        SetField('͘', 2, 232);
        SetField('͙', 2, 220);
        SetField('͚', 2, 220);
        SetField('͛', 2, 230);
        SetField('͜', 2, 233);
        SetField('͝', 2, 234);
        SetField('͞', 2, 234);
        SetField('͟', 2, 233);
        SetField('͠', 2, 234);
        SetField('͡', 2, 234);
        SetField('͢', 2, 233);
        SetField('ͣ', 2, 230);
        SetField('ͤ', 2, 230);
        SetField('ͥ', 2, 230);
        SetField('ͦ', 2, 230);
        SetField('ͧ', 2, 230);
        SetField('ͨ', 2, 230);
        SetField('ͩ', 2, 230);
        SetField('ͪ', 2, 230);
        SetField('ͫ', 2, 230);
        SetField('ͬ', 2, 230);
        SetField('ͭ', 2, 230);
        SetField('ͮ', 2, 230);
        SetField('ͯ', 2, 230);
        SetField('҃', 2, 230);
        SetField('҄', 2, 230);
        SetField('҅', 2, 230);
        SetField('҆', 2, 230);
        SetField('҇', 2, 230);
        SetField('֑', 2, 220);
        SetField('֒', 2, 230);
        SetField('֓', 2, 230);
        SetField('֔', 2, 230);
        SetField('֕', 2, 230);
        SetField('֖', 2, 220);
        SetField('֗', 2, 230);
        SetField('֘', 2, 230);
        SetField('֙', 2, 230);
        SetField('֚', 2, 222);
        SetField('֛', 2, 220);
        SetField('֜', 2, 230);
        SetField('֝', 2, 230);
        SetField('֞', 2, 230);
        SetField('֟', 2, 230);
        SetField('֠', 2, 230);
        SetField('֡', 2, 230);
        SetField('֢', 2, 220);
        SetField('֣', 2, 220);
        SetField('֤', 2, 220);
        SetField('֥', 2, 220);
        SetField('֦', 2, 220);
        SetField('֧', 2, 220);
        SetField('֨', 2, 230);
        SetField('֩', 2, 230);
        SetField('֪', 2, 220);
        SetField('֫', 2, 230);
        SetField('֬', 2, 230);
        SetField('֭', 2, 222);
        SetField('֮', 2, 228);
        SetField('֯', 2, 230);
        SetField('ְ', 2, 10);
        SetField('ֱ', 2, 11);
        SetField('ֲ', 2, 12);
        SetField('ֳ', 2, 13);
        SetField('ִ', 2, 14);
        SetField('ֵ', 2, 15);
        SetField('ֶ', 2, 16);
        SetField('ַ', 2, 17);
        SetField('ָ', 2, 18);
        SetField('ֹ', 2, 19);
        SetField('ֺ', 2, 19);
        SetField('ֻ', 2, 20);
        SetField('ּ', 2, 21);
        SetField('ֽ', 2, 22);
        SetField('ֿ', 2, 23);
        SetField('ׁ', 2, 24);
        SetField('ׂ', 2, 25);
        SetField('ׄ', 2, 230);
        SetField('ׅ', 2, 220);
        SetField('ׇ', 2, 18);
        SetField('ؐ', 2, 230);
        SetField('ؑ', 2, 230);
        SetField('ؒ', 2, 230);
        SetField('ؓ', 2, 230);
        SetField('ؔ', 2, 230);
        SetField('ؕ', 2, 230);
        SetField('ؖ', 2, 230);
        SetField('ؗ', 2, 230);
        SetField('ؘ', 2, 30);
        SetField('ؙ', 2, 31);
        SetField('ؚ', 2, 32);
        SetField('ً', 2, 27);
        SetField('ٌ', 2, 28);
        SetField('ٍ', 2, 29);
        SetField('َ', 2, 30);
        SetField('ُ', 2, 31);
        SetField('ِ', 2, 32);
        SetField('ّ', 2, 33);
        SetField('ْ', 2, 34);
        SetField('ٓ', 2, 230);
        SetField('ٔ', 2, 230);
        SetField('ٕ', 2, 220);
        SetField('ٖ', 2, 220);
        SetField('ٗ', 2, 230);
        SetField('٘', 2, 230);
        SetField('ٙ', 2, 230);
        SetField('ٚ', 2, 230);
        SetField('ٛ', 2, 230);
        SetField('ٜ', 2, 220);
        SetField('ٝ', 2, 230);
        SetField('ٞ', 2, 230);
        SetField('ٰ', 2, 35);
        SetField('ۖ', 2, 230);
        SetField('ۗ', 2, 230);
        SetField('ۘ', 2, 230);
        SetField('ۙ', 2, 230);
        SetField('ۚ', 2, 230);
        SetField('ۛ', 2, 230);
        SetField('ۜ', 2, 230);
        SetField('۟', 2, 230);
        SetField('۠', 2, 230);
        SetField('ۡ', 2, 230);
        SetField('ۢ', 2, 230);
        SetField('ۣ', 2, 220);
        SetField('ۤ', 2, 230);
        SetField('ۧ', 2, 230);
        SetField('ۨ', 2, 230);
        SetField('۪', 2, 220);
        SetField('۫', 2, 230);
        SetField('۬', 2, 230);
        SetField('ۭ', 2, 220);
        SetField('ܑ', 2, 36);
        SetField('ܰ', 2, 230);
        SetField('ܱ', 2, 220);
        SetField('ܲ', 2, 230);
        SetField('ܳ', 2, 230);
        SetField('ܴ', 2, 220);
        SetField('ܵ', 2, 230);
        SetField('ܶ', 2, 230);
        SetField('ܷ', 2, 220);
        SetField('ܸ', 2, 220);
        SetField('ܹ', 2, 220);
        SetField('ܺ', 2, 230);
        SetField('ܻ', 2, 220);
        SetField('ܼ', 2, 220);
        SetField('ܽ', 2, 230);
        SetField('ܾ', 2, 220);
        SetField('ܿ', 2, 230);
        SetField('݀', 2, 230);
        SetField('݁', 2, 230);
        SetField('݂', 2, 220);
        SetField('݃', 2, 230);
        SetField('݄', 2, 220);
        SetField('݅', 2, 230);
        SetField('݆', 2, 220);
        SetField('݇', 2, 230);
        SetField('݈', 2, 220);
        SetField('݉', 2, 230);
        SetField('݊', 2, 230);
        SetField('߫', 2, 230);
        SetField('߬', 2, 230);
        SetField('߭', 2, 230);
        SetField('߮', 2, 230);
        SetField('߯', 2, 230);
        SetField('߰', 2, 230);
        SetField('߱', 2, 230);
        SetField('߲', 2, 220);
        SetField('߳', 2, 230);
        SetField('़', 2, 7);
        SetField('्', 2, 9);
        SetField('॑', 2, 230);
        SetField('॒', 2, 220);
        SetField('॓', 2, 230);
        SetField('॔', 2, 230);
        SetField('়', 2, 7);
        SetField('্', 2, 9);
        SetField('਼', 2, 7);
        SetField('੍', 2, 9);
        SetField('઼', 2, 7);
        SetField('્', 2, 9);
        SetField('଼', 2, 7);
        SetField('୍', 2, 9);
        SetField('்', 2, 9);
        SetField('్', 2, 9);
        SetField('ౕ', 2, 84);
        SetField('ౖ', 2, 91);
        SetField('಼', 2, 7);
        SetField('್', 2, 9);
        SetField('്', 2, 9);
        SetField('්', 2, 9);
        SetField('ุ', 2, 103);
        SetField('ู', 2, 103);
        SetField('ฺ', 2, 9);
        SetField('่', 2, 107);
        SetField('้', 2, 107);
        SetField('๊', 2, 107);
        SetField('๋', 2, 107);
        SetField('ຸ', 2, 118);
        SetField('ູ', 2, 118);
        SetField('່', 2, 122);
        SetField('້', 2, 122);
        SetField('໊', 2, 122);
        SetField('໋', 2, 122);
        SetField('༘', 2, 220);
        SetField('༙', 2, 220);
        SetField('༵', 2, 220);
        SetField('༷', 2, 220);
        SetField('༹', 2, 216);
        SetField('ཱ', 2, 129);
        SetField('ི', 2, 130);
        SetField('ུ', 2, 132);
        SetField('ེ', 2, 130);
        SetField('ཻ', 2, 130);
        SetField('ོ', 2, 130);
        SetField('ཽ', 2, 130);
        SetField('ྀ', 2, 130);
        SetField('ྂ', 2, 230);
        SetField('ྃ', 2, 230);
        SetField('྄', 2, 9);
        SetField('྆', 2, 230);
        SetField('྇', 2, 230);
        SetField('࿆', 2, 220);
        SetField('့', 2, 7);
        SetField('္', 2, 9);
        SetField('်', 2, 9);
        SetField('ႍ', 2, 220);
        SetField('፟', 2, 230);
        SetField('᜔', 2, 9);
        SetField('᜴', 2, 9);
        SetField('្', 2, 9);
        SetField('៝', 2, 230);
        SetField('ᢩ', 2, 228);
        SetField('᤹', 2, 222);
        SetField('᤺', 2, 230);
        SetField('᤻', 2, 220);
        SetField('ᨗ', 2, 230);
        SetField('ᨘ', 2, 220);
        SetField('᬴', 2, 7);
        SetField('᭄', 2, 9);
        SetField('᭫', 2, 230);
        SetField('᭬', 2, 220);
        SetField('᭭', 2, 230);
        SetField('᭮', 2, 230);
        SetField('᭯', 2, 230);
        SetField('᭰', 2, 230);
        SetField('᭱', 2, 230);
        SetField('᭲', 2, 230);
        SetField('᭳', 2, 230);
        SetField('᮪', 2, 9);
        SetField('᰷', 2, 7);
        SetField('᷀', 2, 230);
        SetField('᷁', 2, 230);
        SetField('᷂', 2, 220);
        SetField('᷃', 2, 230);
        SetField('᷄', 2, 230);
        SetField('᷅', 2, 230);
        SetField('᷆', 2, 230);
        SetField('᷇', 2, 230);
        SetField('᷈', 2, 230);
        SetField('᷉', 2, 230);
        SetField('᷊', 2, 220);
        SetField('᷋', 2, 230);
        SetField('᷌', 2, 230);
        SetField('᷍', 2, 234);
        SetField('᷎', 2, 214);
        SetField('᷏', 2, 220);
        SetField('᷐', 2, 202);
        SetField('᷑', 2, 230);
        SetField('᷒', 2, 230);
        SetField('ᷓ', 2, 230);
        SetField('ᷔ', 2, 230);
        SetField('ᷕ', 2, 230);
        SetField('ᷖ', 2, 230);
        SetField('ᷗ', 2, 230);
        SetField('ᷘ', 2, 230);
        SetField('ᷙ', 2, 230);
        SetField('ᷚ', 2, 230);
        SetField('ᷛ', 2, 230);
        SetField('ᷜ', 2, 230);
        SetField('ᷝ', 2, 230);
        SetField('ᷞ', 2, 230);
        SetField('ᷟ', 2, 230);
        SetField('ᷠ', 2, 230);
        SetField('ᷡ', 2, 230);
        SetField('ᷢ', 2, 230);
        SetField('ᷣ', 2, 230);
        SetField('ᷤ', 2, 230);
        SetField('ᷥ', 2, 230);
        SetField('ᷦ', 2, 230);
        SetField('᷾', 2, 230);
        SetField('᷿', 2, 220);
        SetField('⃐', 2, 230);
        SetField('⃑', 2, 230);
        SetField('⃒', 2, 1);
        SetField('⃓', 2, 1);
        SetField('⃔', 2, 230);
        SetField('⃕', 2, 230);
        SetField('⃖', 2, 230);
        SetField('⃗', 2, 230);
        SetField('⃘', 2, 1);
        SetField('⃙', 2, 1);
        SetField('⃚', 2, 1);
        SetField('⃛', 2, 230);
        SetField('⃜', 2, 230);
        SetField('⃡', 2, 230);
        SetField('⃥', 2, 1);
        SetField('⃦', 2, 1);
        SetField('⃧', 2, 230);
        SetField('⃨', 2, 220);
        SetField('⃩', 2, 230);
        SetField('⃪', 2, 1);
        SetField('⃫', 2, 1);
        SetField('⃬', 2, 220);
        SetField('⃭', 2, 220);
        SetField('⃮', 2, 220);
        SetField('⃯', 2, 220);
        SetField('⃰', 2, 230);
        SetField('ⷠ', 2, 230);
        SetField('ⷡ', 2, 230);
        SetField('ⷢ', 2, 230);
        SetField('ⷣ', 2, 230);
        SetField('ⷤ', 2, 230);
        SetField('ⷥ', 2, 230);
        SetField('ⷦ', 2, 230);
        SetField('ⷧ', 2, 230);
        SetField('ⷨ', 2, 230);
        SetField('ⷩ', 2, 230);
        SetField('ⷪ', 2, 230);
        SetField('ⷫ', 2, 230);
        SetField('ⷬ', 2, 230);
        SetField('ⷭ', 2, 230);
        SetField('ⷮ', 2, 230);
        SetField('ⷯ', 2, 230);
        SetField('ⷰ', 2, 230);
        SetField('ⷱ', 2, 230);
        SetField('ⷲ', 2, 230);
        SetField('ⷳ', 2, 230);
        SetField('ⷴ', 2, 230);
        SetField('ⷵ', 2, 230);
        SetField('ⷶ', 2, 230);
        SetField('ⷷ', 2, 230);
        SetField('ⷸ', 2, 230);
        SetField('ⷹ', 2, 230);
        SetField('ⷺ', 2, 230);
        SetField('ⷻ', 2, 230);
        SetField('ⷼ', 2, 230);
        SetField('ⷽ', 2, 230);
        SetField('ⷾ', 2, 230);
        SetField('ⷿ', 2, 230);
        SetField('〪', 2, 218);
        SetField('〫', 2, 228);
        SetField('〬', 2, 232);
        SetField('〭', 2, 222);
        SetField('〮', 2, 224);
        SetField('〯', 2, 224);
        SetField('゙', 2, 8);
        SetField('゚', 2, 8);
        SetField('꙯', 2, 230);
        SetField('꙼', 2, 230);
        SetField('꙽', 2, 230);
        SetField('꠆', 2, 9);
        SetField('꣄', 2, 9);
        SetField('꤫', 2, 220);
        SetField('꤬', 2, 220);
        SetField('꤭', 2, 220);
        SetField('꥓', 2, 9);
        SetField('ﬞ', 2, 26);
        SetField('︠', 2, 230);
        SetField('︡', 2, 230);
        SetField('︢', 2, 230);
        SetField('︣', 2, 230);
        SetField('︤', 2, 230);
        SetField('︥', 2, 230);
        SetField('︦', 2, 230);
    }
}
