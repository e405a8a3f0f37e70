/// <summary>
/// Holds one error or warning at a time and decides whether to print it. Callers set ErrorCode and
/// FormatArgs, then call Check with a severity or call ThrowError. GetMessage turns the code into a
/// table message formatted with the arguments, and Report writes it to the console. Level is a
/// verbosity threshold shared by every check, and WarningCount tracks the warnings seen since the
/// last Reset.
/// </summary>
internal class ErrorLog
{
    /// <summary>
    /// Key into GetMessageText; a code with no table entry is reported through message 0.
    /// </summary>
    internal int ErrorCode;

    /// <summary>
    /// Arguments for the message's format placeholders; GetMessage overwrites them with the code
    /// itself when the code has no entry.
    /// </summary>
    internal object[] FormatArgs;

    /// <summary>
    /// Threshold used by Check, where a higher value lets more messages through.
    /// </summary>
    internal int Level;

    /// <summary>
    /// Counts every warning passed to Check since construction or the last Reset, whether or not it
    /// was printed.
    /// </summary>
    internal int WarningCount;

    public ErrorLog()
    {
    }

    public int GetLevel()
    {
        return Level;
    }

    public void SetLevel(int level)
    {
        Level = level;
    }

    public int GetWarningCount()
    {
        return WarningCount;
    }

    public virtual void ThrowError()
    {
        // The message is printed before the throw, so it reaches the console even if the caller
        // catches the exception; the exception carries the same text.
        Report();
        throw new System.Exception(GetMessage());
    }

    public virtual void Check(int level)
    {
        // A negative level marks a warning: the first one since Reset is always printed, later
        // ones print only when Level is 3 or more, and the count grows either way. Example: with
        // Level 1, two Check(-1) calls print once and leave WarningCount at 2.
        if (level < 0)
        {
            if (WarningCount == 0 || Level >= 3)
            {
                Report();
            }
            WarningCount++;
        }
        else if (Level >= level)
        {
            // A non-negative level prints only when Level reaches it, so with Level 2, Check(2)
            // prints and Check(3) stays silent.
            Report();
        }
    }

    public virtual void Report()
    {
        System.Console.WriteLine(GetMessage());
    }

    public virtual string GetMessage()
    {
        string text = GetMessageText(ErrorCode);
        // An unknown code such as 200 replaces FormatArgs with {200} and falls back to message 0,
        // so the code still appears in the output.
        if (text == null)
        {
            FormatArgs = new object[1] { ErrorCode };
            text = GetMessageText(0);
        }
        // Formatting uses the current culture, and FormatArgs must not be null here because
        // string.Format rejects a null argument array.
        return string.Format(System.Globalization.CultureInfo.CurrentCulture, text, FormatArgs);
    }

    public virtual void Reset()
    {
        // Level and FormatArgs are kept, so the threshold survives a reset and the next warning is
        // again printed unconditionally.
        WarningCount = 0;
        ErrorCode = 0;
    }

    /// <summary>
    /// Codes 0 to 104 each map to one table entry; any other code returns null, so GetMessage
    /// falls back to message 0 with the code itself as the format argument.
    /// </summary>
    protected virtual string GetMessageText(int code)
    {
        // Each call looks the text up again through StringTable2, and nothing is cached here.
        return code switch
        {
            0 => StringTable2.Lookup(-2076446192),
            1 => StringTable2.Lookup(-2076446157),
            2 => StringTable2.Lookup(-2076446125),
            3 => StringTable2.Lookup(-2076446091),
            4 => StringTable2.Lookup(-2076446062),
            5 => StringTable2.Lookup(-2076446025),
            6 => StringTable2.Lookup(-2076445954),
            7 => StringTable2.Lookup(-2076445398),
            8 => StringTable2.Lookup(-2076445363),
            9 => StringTable2.Lookup(-2076445336),
            10 => StringTable2.Lookup(-2076445292),
            11 => StringTable2.Lookup(-2076445262),
            12 => StringTable2.Lookup(-2076445244),
            13 => StringTable2.Lookup(-2076445678),
            14 => StringTable2.Lookup(-2076445615),
            15 => StringTable2.Lookup(-2076445549),
            16 => StringTable2.Lookup(-2076445506),
            17 => StringTable2.Lookup(-2076445481),
            18 => StringTable2.Lookup(-2076445466),
            19 => StringTable2.Lookup(-2076444923),
            20 => StringTable2.Lookup(-2076444844),
            21 => StringTable2.Lookup(-2076444822),
            22 => StringTable2.Lookup(-2076444793),
            23 => StringTable2.Lookup(-2076444719),
            24 => StringTable2.Lookup(-2076444690),
            25 => StringTable2.Lookup(-2076445164),
            26 => StringTable2.Lookup(-2076445136),
            27 => StringTable2.Lookup(-2076445090),
            28 => StringTable2.Lookup(-2076445116),
            29 => StringTable2.Lookup(-2076445039),
            30 => StringTable2.Lookup(-2076445014),
            31 => StringTable2.Lookup(-2076444931),
            32 => StringTable2.Lookup(-2076448497),
            33 => StringTable2.Lookup(-2076448480),
            34 => StringTable2.Lookup(-2076448391),
            35 => StringTable2.Lookup(-2076448381),
            36 => StringTable2.Lookup(-2076448332),
            37 => StringTable2.Lookup(-2076448310),
            38 => StringTable2.Lookup(-2076448755),
            39 => StringTable2.Lookup(-2076448680),
            40 => StringTable2.Lookup(-2076448661),
            41 => StringTable2.Lookup(-2076448623),
            42 => StringTable2.Lookup(-2076448603),
            43 => StringTable2.Lookup(-2076448523),
            44 => StringTable2.Lookup(-2076448000),
            45 => StringTable2.Lookup(-2076447912),
            46 => StringTable2.Lookup(-2076447890),
            47 => StringTable2.Lookup(-2076447823),
            48 => StringTable2.Lookup(-2076447788),
            49 => StringTable2.Lookup(-2076448225),
            50 => StringTable2.Lookup(-2076448216),
            51 => StringTable2.Lookup(-2076448134),
            52 => StringTable2.Lookup(-2076448120),
            53 => StringTable2.Lookup(-2076448035),
            54 => StringTable2.Lookup(-2076448025),
            55 => StringTable2.Lookup(-2076447435),
            56 => StringTable2.Lookup(-2076447366),
            57 => StringTable2.Lookup(-2076447352),
            58 => StringTable2.Lookup(-2076447272),
            59 => StringTable2.Lookup(-2076447247),
            60 => StringTable2.Lookup(-2076447732),
            61 => StringTable2.Lookup(-2076447680),
            62 => StringTable2.Lookup(-2076447566),
            63 => StringTable2.Lookup(-2076447551),
            64 => StringTable2.Lookup(-2076446954),
            65 => StringTable2.Lookup(-2076446939),
            66 => StringTable2.Lookup(-2076446855),
            67 => StringTable2.Lookup(-2076446833),
            68 => StringTable2.Lookup(-2076446803),
            69 => StringTable2.Lookup(-2076446766),
            70 => StringTable2.Lookup(-2076447212),
            71 => StringTable2.Lookup(-2076447157),
            72 => StringTable2.Lookup(-2076447096),
            73 => StringTable2.Lookup(-2076447023),
            74 => StringTable2.Lookup(-2076447000),
            75 => StringTable2.Lookup(-2076450504),
            76 => StringTable2.Lookup(-2076450465),
            77 => StringTable2.Lookup(-2076450415),
            78 => StringTable2.Lookup(-2076450388),
            79 => StringTable2.Lookup(-2076450355),
            80 => StringTable2.Lookup(-2076450790),
            81 => StringTable2.Lookup(-2076450764),
            82 => StringTable2.Lookup(-2076450777),
            83 => StringTable2.Lookup(-2076450720),
            84 => StringTable2.Lookup(-2076450597),
            85 => StringTable2.Lookup(-2076450574),
            86 => StringTable2.Lookup(-2076450587),
            87 => StringTable2.Lookup(-2076449991),
            88 => StringTable2.Lookup(-2076449966),
            89 => StringTable2.Lookup(-2076449941),
            90 => StringTable2.Lookup(-2076449886),
            91 => StringTable2.Lookup(-2076449823),
            92 => StringTable2.Lookup(-2076450260),
            93 => StringTable2.Lookup(-2076450193),
            94 => StringTable2.Lookup(-2076450118),
            95 => StringTable2.Lookup(-2076450091),
            96 => StringTable2.Lookup(-2076449533),
            97 => StringTable2.Lookup(-2076449466),
            98 => StringTable2.Lookup(-2076449393),
            99 => StringTable2.Lookup(-2076449371),
            100 => StringTable2.Lookup(-2076449298),
            101 => StringTable2.Lookup(-2076449779),
            102 => StringTable2.Lookup(-2076449716),
            103 => StringTable2.Lookup(-2076449645),
            104 => StringTable2.Lookup(-2076449630),
            _ => null,
        };
    }
}
