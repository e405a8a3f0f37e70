/// <summary>
/// Translates a numeric index into a KeyCode value, then adjusts that value using an extended flag,
/// an alternate flag and, in one case, a KeyFlags value. ToKeyCodeWithFlags always starts from the
/// plain table lookup in ToKeyCode. It then applies one of two remapping switches, chosen by the
/// extended flag, and applies the alternate rule last, so the three steps run in that fixed order.
/// An out flag reports the inputs the code rejects, and a KeyCode is still returned in those cases.
/// </summary>
internal static class KeyCodeMap
{
    /// <summary>
    /// This is a stateless lookup in which each index from 0 to 106 has its own arm. Several of
    /// those arms (0, 84, 85, 90 and 94 through 99) yield code 0, which is also what the discard
    /// arm returns for negative indexes and for anything above 106, so a result of 0 does not tell
    /// an unmapped index apart from one mapped to 0.
    /// </summary>
    public static KeyCode ToKeyCode(int index)
    {
        return index switch {
            0 => (KeyCode)0,
            1 => (KeyCode)50,
            2 => (KeyCode)110,
            3 => (KeyCode)111,
            4 => (KeyCode)112,
            5 => (KeyCode)113,
            6 => (KeyCode)114,
            7 => (KeyCode)115,
            8 => (KeyCode)116,
            9 => (KeyCode)117,
            10 => (KeyCode)118,
            11 => (KeyCode)109,
            12 => (KeyCode)120,
            13 => (KeyCode)121,
            14 => (KeyCode)53,
            15 => (KeyCode)52,
            16 => (KeyCode)99,
            17 => (KeyCode)105,
            18 => (KeyCode)87,
            19 => (KeyCode)100,
            20 => (KeyCode)102,
            21 => (KeyCode)107,
            22 => (KeyCode)103,
            23 => (KeyCode)91,
            24 => (KeyCode)97,
            25 => (KeyCode)98,
            26 => (KeyCode)122,
            27 => (KeyCode)123,
            28 => (KeyCode)49,
            29 => (KeyCode)3,
            30 => (KeyCode)83,
            31 => (KeyCode)101,
            32 => (KeyCode)86,
            33 => (KeyCode)88,
            34 => (KeyCode)89,
            35 => (KeyCode)90,
            36 => (KeyCode)92,
            37 => (KeyCode)93,
            38 => (KeyCode)94,
            39 => (KeyCode)124,
            40 => (KeyCode)125,
            41 => (KeyCode)119,
            42 => (KeyCode)1,
            43 => (KeyCode)129,
            44 => (KeyCode)108,
            45 => (KeyCode)106,
            46 => (KeyCode)85,
            47 => (KeyCode)104,
            48 => (KeyCode)84,
            49 => (KeyCode)96,
            50 => (KeyCode)95,
            51 => (KeyCode)126,
            52 => (KeyCode)127,
            53 => (KeyCode)128,
            54 => (KeyCode)2,
            55 => (KeyCode)62,
            56 => (KeyCode)5,
            57 => (KeyCode)51,
            58 => (KeyCode)60,
            59 => (KeyCode)10,
            60 => (KeyCode)11,
            61 => (KeyCode)12,
            62 => (KeyCode)13,
            63 => (KeyCode)14,
            64 => (KeyCode)15,
            65 => (KeyCode)16,
            66 => (KeyCode)17,
            67 => (KeyCode)18,
            68 => (KeyCode)19,
            69 => (KeyCode)64,
            70 => (KeyCode)61,
            71 => (KeyCode)58,
            72 => (KeyCode)45,
            73 => (KeyCode)56,
            74 => (KeyCode)79,
            75 => (KeyCode)47,
            76 => (KeyCode)72,
            77 => (KeyCode)48,
            78 => (KeyCode)80,
            79 => (KeyCode)59,
            80 => (KeyCode)46,
            81 => (KeyCode)57,
            82 => (KeyCode)54,
            83 => (KeyCode)55,
            84 => (KeyCode)0,
            85 => (KeyCode)0,
            86 => (KeyCode)130,
            87 => (KeyCode)20,
            88 => (KeyCode)21,
            89 => (KeyCode)63,
            90 => (KeyCode)0,
            91 => (KeyCode)7,
            92 => (KeyCode)8,
            93 => (KeyCode)9,
            94 => (KeyCode)0,
            95 => (KeyCode)0,
            96 => (KeyCode)0,
            97 => (KeyCode)0,
            98 => (KeyCode)0,
            99 => (KeyCode)0,
            100 => (KeyCode)22,
            101 => (KeyCode)23,
            102 => (KeyCode)24,
            103 => (KeyCode)25,
            104 => (KeyCode)26,
            105 => (KeyCode)27,
            106 => (KeyCode)28,
            _ => (KeyCode)0,
        };
    }

    /// <summary>
    /// The short index is widened to int for the lookup, so every short value is accepted. valid
    /// only reports rejection, and the caller receives a KeyCode either way.
    /// </summary>
    public static KeyCode ToKeyCodeWithFlags(short index, KeyFlags flags, bool extended, bool alternate, out bool valid)
    {
        valid = true;
        KeyCode keyCode = KeyCodeMap.ToKeyCode((int)index);
        // Without the extended flag, eleven specific table codes are replaced by other codes. For
        // example, index 82 gives 54 from the table and becomes 67 here, while the same index with
        // extended set stays 54 because the other switch has no case for it.
        if (!extended)
        {
            switch (keyCode)
            {
                case (KeyCode)54:
                    keyCode = (KeyCode)67;
                    break;
                case (KeyCode)59:
                    keyCode = (KeyCode)68;
                    break;
                case (KeyCode)46:
                    keyCode = (KeyCode)69;
                    break;
                case (KeyCode)57:
                    keyCode = (KeyCode)70;
                    break;
                case (KeyCode)47:
                    keyCode = (KeyCode)71;
                    break;
                case (KeyCode)48:
                    keyCode = (KeyCode)73;
                    break;
                case (KeyCode)58:
                    keyCode = (KeyCode)74;
                    break;
                case (KeyCode)45:
                    keyCode = (KeyCode)75;
                    break;
                case (KeyCode)56:
                    keyCode = (KeyCode)76;
                    break;
                case (KeyCode)62:
                    keyCode = (KeyCode)78;
                    break;
                case (KeyCode)55:
                    keyCode = (KeyCode)81;
                    break;
                // Code 64 (table index 69) is the only case that reads flags: 255 rejects the key
                // and leaves it as 64, 19 turns it into 63, and any other flags value keeps 64.
                case (KeyCode)64:
                    {
                        if (flags == (KeyFlags)255)
                        {
                            valid = false;
                        }
                        else if (flags == (KeyFlags)19)
                        {
                            keyCode = (KeyCode)63;
                        }
                        break;
                    }
            }
        }
        else
        {
            // With the extended flag, 49 (index 28) becomes 82, 3 (index 29) becomes 4, 5 (index
            // 56) becomes 6 and 128 (index 53) becomes 77, while 1 (index 42) is rejected through
            // valid and keeps code 1. Only one arm of a switch runs, so a value changed here is
            // not changed again by another case.
            switch (keyCode)
            {
                case (KeyCode)49:
                    keyCode = (KeyCode)82;
                    break;
                case (KeyCode)5:
                    keyCode = (KeyCode)6;
                    break;
                case (KeyCode)6:
                    keyCode = (KeyCode)5;
                    break;
                case (KeyCode)3:
                    keyCode = (KeyCode)4;
                    break;
                case (KeyCode)4:
                    keyCode = (KeyCode)3;
                    break;
                case (KeyCode)1:
                    valid = false;
                    break;
                case (KeyCode)128:
                    keyCode = (KeyCode)77;
                    break;
            }
        }

        // This rule runs after either switch, so it sees the remapped value. Index 29 without
        // extended gives 3 and then 63, but with extended it first becomes 4 and this rule leaves
        // it alone.
        if (alternate && keyCode == (KeyCode)3)
        {
            keyCode = (KeyCode)63;
        }

        return keyCode;
    }
}
