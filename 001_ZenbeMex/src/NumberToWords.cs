/*
 * Supplies a number-to-words formatter with its word tables, joining words and group words, each
 * array filled once by static initializers from StringTable2. The base formatter calls the
 * overrides here. The table getters hand over the static arrays, AppendNumber and FormatGroup pick
 * a word by numberSystem, and AppendNumberSplit turns a value into unit, tens or twenties words
 * appended through AppendWord. This class adds no instance fields.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class NumberToWords : NumberWordFormatter
{
    public NumberToWords()
    {
    }

    /// <summary>
    /// Nineteen entries returned by GetAlternateUnitWords; AppendNumberSplit never reads this array
    /// directly.
    /// </summary>
    private static readonly string[] alternateUnitWords = new string[]
    {
        StringTable2.Lookup(-2076924161),
        StringTable2.Lookup(-2076918225),
        StringTable2.Lookup(-2076918235),
        StringTable2.Lookup(-2076918190),
        StringTable2.Lookup(-2076947906),
        StringTable2.Lookup(-2076918150),
        StringTable2.Lookup(-2076950341),
        StringTable2.Lookup(-2076918164),
        StringTable2.Lookup(-2076950345),
        StringTable2.Lookup(-2076950365),
        StringTable2.Lookup(-2076950312),
        StringTable2.Lookup(-2076950315),
        StringTable2.Lookup(-2076950334),
        StringTable2.Lookup(-2076950274),
        StringTable2.Lookup(-2076950296),
        StringTable2.Lookup(-2076949733),
        StringTable2.Lookup(-2076949749),
        StringTable2.Lookup(-2076949702),
        StringTable2.Lookup(-2076949718)
    };

    /// <summary>
    /// Nineteen entries returned by GetUnitWords.
    /// </summary>
    private static readonly string[] unitWords = new string[]
    {
        StringTable2.Lookup(-2076949671),
        StringTable2.Lookup(-2076947790),
        StringTable2.Lookup(-2076949685),
        StringTable2.Lookup(-2076949691),
        StringTable2.Lookup(-2076944294),
        StringTable2.Lookup(-2076947747),
        StringTable2.Lookup(-2076949648),
        StringTable2.Lookup(-2076949662),
        StringTable2.Lookup(-2076949603),
        StringTable2.Lookup(-2076947721),
        StringTable2.Lookup(-2076949624),
        StringTable2.Lookup(-2076949575),
        StringTable2.Lookup(-2076949591),
        StringTable2.Lookup(-2076949539),
        StringTable2.Lookup(-2076949566),
        StringTable2.Lookup(-2076949513),
        StringTable2.Lookup(-2076949531),
        StringTable2.Lookup(-2076950007),
        StringTable2.Lookup(-2076949953)
    };

    /// <summary>
    /// Eight entries returned by GetAlternateTensWords.
    /// </summary>
    private static readonly string[] alternateTensWords = new string[]
    {
        StringTable2.Lookup(-2076949972),
        StringTable2.Lookup(-2076949921),
        StringTable2.Lookup(-2076949943),
        StringTable2.Lookup(-2076949894),
        StringTable2.Lookup(-2076949910),
        StringTable2.Lookup(-2076946963),
        StringTable2.Lookup(-2076949916),
        StringTable2.Lookup(-2076947447)
    };

    /// <summary>
    /// Nine entries, one for each value from 21 to 29. AppendNumberSplit reads index number − 21
    /// when upperCase is set, so 21 maps to index 0 and 29 to index 8.
    /// </summary>
    private static readonly string[] twentiesWords = new string[]
    {
        StringTable2.Lookup(-2076949866),
        StringTable2.Lookup(-2076949882),
        StringTable2.Lookup(-2076949834),
        StringTable2.Lookup(-2076949851),
        StringTable2.Lookup(-2076949814),
        StringTable2.Lookup(-2076949768),
        StringTable2.Lookup(-2076949777),
        StringTable2.Lookup(-2076949219),
        StringTable2.Lookup(-2076949236)
    };

    /// <summary>
    /// Eight entries returned by GetTensWords.
    /// </summary>
    private static readonly string[] tensWords = new string[]
    {
        StringTable2.Lookup(-2076947397),
        StringTable2.Lookup(-2076947404),
        StringTable2.Lookup(-2076949198),
        StringTable2.Lookup(-2076949209),
        StringTable2.Lookup(-2076947331),
        StringTable2.Lookup(-2076947348),
        StringTable2.Lookup(-2076949173),
        StringTable2.Lookup(-2076947328)
    };

    /// <summary>
    /// Nine entries picked by AppendNumber when upperCase is set. The index is numberSystem − 1, so
    /// numberSystem must be 1 to 9; 0 or 10 throw IndexOutOfRangeException.
    /// </summary>
    private static readonly string[] upperGroupWords = new string[]
    {
        StringTable2.Lookup(-2076949126),
        StringTable2.Lookup(-2076949131),
        StringTable2.Lookup(-2076949148),
        StringTable2.Lookup(-2076949110),
        StringTable2.Lookup(-2076949058),
        StringTable2.Lookup(-2076949075),
        StringTable2.Lookup(-2076949037),
        StringTable2.Lookup(-2076949055),
        StringTable2.Lookup(-2076949001)
    };

    /// <summary>
    /// Counterpart to the array above, used when upperCase is false, with the same 1 to 9 range for
    /// numberSystem.
    /// </summary>
    private static readonly string[] lowerGroupWords = new string[]
    {
        StringTable2.Lookup(-2076946648),
        StringTable2.Lookup(-2076946600),
        StringTable2.Lookup(-2076946610),
        StringTable2.Lookup(-2076949019),
        StringTable2.Lookup(-2076946587),
        StringTable2.Lookup(-2076949490),
        StringTable2.Lookup(-2076949453),
        StringTable2.Lookup(-2076949467),
        StringTable2.Lookup(-2076949429)
    };

    /// <summary>
    /// Three entries read by FormatGroup, so numberSystem 1 to 3 is valid there; 4 throws
    /// IndexOutOfRangeException even though AppendNumber accepts values up to 9.
    /// </summary>
    private static readonly string[] groupNames = new string[]
    {
        StringTable2.Lookup(-2076921726),
        StringTable2.Lookup(-2076949378),
        StringTable2.Lookup(-2076949399)
    };

    /// <summary>
    /// Uses only builder, numberSystem and upperCase and appends a single group word; the number
    /// flags, specialNotation and position are ignored.
    /// </summary>
    internal override void AppendNumber(StringBuilder builder, int numberSystem, bool upperCase,
        bool skipLowestDigit, bool skipZeroNumber, bool multipleUnits, bool skipOnes,
        List<int> specialNotation, int position)
    {
        this.AppendWord(builder, upperCase ? upperGroupWords[numberSystem - 1] : lowerGroupWords[numberSystem - 1], true);
    }

    /// <summary>
    /// Reports every number as a special case, whatever its value.
    /// </summary>
    protected override bool IsSpecialCase(int number)
    {
        return true;
    }

    protected override string GetConjunction()
    {
        return StringTable2.Lookup(-2076946915);
    }

    internal override bool HasSpecialForm()
    {
        return false;
    }

    /// <summary>
    /// Splits number into words using only builder, number and upperCase. Values under 20 give one
    /// unit word. Values 21 to 29 give a twenties word or a compound. Any other value gives a tens
    /// word plus an optional unit word.
    /// </summary>
    internal override void AppendNumberSplit(StringBuilder builder, int number, int numberSystem, bool upperCase,
        bool skipLowestDigit, bool skipZeroNumber, bool multipleUnits, bool skipOnes,
        List<int> specialNotation, int position)
    {
        if (number < 20)
        {
            // Zero appends nothing, and so does a negative value, since it also falls into this
            // branch.
            if (number > 0)
                this.AppendWord(builder, this.GetUnitWord(number, upperCase), true);
        }
        else
        {
            // Exactly 20 is excluded here and handled below as a bare tens word for 2.
            if (number > 20 && number < 30)
            {
                int numeralIndex = number - 20;
                // Example: 25 with upperCase gives twentiesWords[4]. Without it, the result is the
                // tens word for 2, the separator and the unit word for 5. For 21 to 29 the two
                // modes therefore differ in more than the joining character.
                if (upperCase)
                    this.AppendWord(builder, twentiesWords[numeralIndex - 1], true);
                else
                    this.AppendWord(builder, this.GetTensWord(2, false) + this.GetSeparator()
                                               + this.GetUnitWord(numeralIndex, false), true);
            }
            else
            {
                // Example: 47 gives numeralKey 4 and remainder 7, while 30 gives numeralKey 3 and
                // remainder 0, so only the tens word is written. number is reused to hold the
                // remainder.
                int numeralKey = number/10;
                number = number - (10*numeralKey);
                // With upperCase the tens and unit words are joined by GetHyphen, otherwise by
                // GetSeparator. Either way they go to AppendWord as one string.
                if (number == 0)
                    this.AppendWord(builder, this.GetTensWord(numeralKey, upperCase), true);
                else
                    this.AppendWord(builder, this.GetTensWord(numeralKey, upperCase) + (upperCase
                                                                                           ? this.GetHyphen()
                                                                                           : this.GetSeparator())
                                               + this.GetUnitWord(number, upperCase), true);
            }
        }
    }

    protected override string GetHyphen()
    {
        return StringTable2.Lookup(-2076921629);
    }

    internal override string GetNegativeWord()
    {
        return StringTable2.Lookup(-2076949346);
    }

    /// <summary>
    /// lowerCase is ignored, so the same word comes back either way.
    /// </summary>
    internal override string GetSignWord(bool lowerCase)
    {
        return StringTable2.Lookup(-2076949356);
    }

    protected override string[] GetAlternateUnitWords()
    {
        return alternateUnitWords;
    }

    protected override string[] GetAlternateTensWords()
    {
        return alternateTensWords;
    }

    /// <summary>
    /// Returns the group name for numberSystem and ignores the other arguments.
    /// </summary>
    internal override string FormatGroup(int numberSystem, bool skipLowestDigit,
        int number, List<int> specialNotation)
    {
        return groupNames[numberSystem - 1];
    }

    protected override string[] GetUnitWords()
    {
        return unitWords;
    }

    protected override string[] GetTensWords()
    {
        return tensWords;
    }
}
