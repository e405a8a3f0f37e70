/*
 * Converts single math symbol characters to text held in StringTable, and converts short text
 * tokens to and from the enums ScriptPlacement, FenceKind, CommandCode, StretchKind, SpacingKind,
 * ToggleKind, ListKind, LargeOperatorKind and DiacriticKind. Two static Hashtables keyed by boxed
 * char are filled once, when the type is first used. MapSymbol reads the primary table, and none
 * of the methods in this class reads the secondary one. Parse methods compare their input against
 * fixed StringTable entries and fall back to a fixed default or None on anything they don't
 * recognize. For the placement, fence, stretch, spacing, toggle and list pairs, the Format method
 * returns the same entries its Parse method checks, so named values round-trip as long as those
 * keys give distinct strings.
 */
using System.Collections;

/// <summary>
/// Has only static members, so all shared state lives in the two tables, which stay the same after
/// the static constructor unless outside code changes them.
/// </summary>
internal sealed class MathSymbolMaps
{
    /// <summary>
    /// Maps a symbol char to its StringTable text for MapSymbol. It is assigned in the static
    /// constructor, not at its declaration. Keys are boxed chars, so a lookup must pass a char:
    /// looking up the string "∑" would miss the '∑' key and return null. It covers fewer characters
    /// than SecondarySymbols. For example, '∂', '-' and '&lt;' have no entry here, so MapSymbol
    /// returns such input unchanged.
    /// </summary>
    internal static Hashtable PrimarySymbols;
    /// <summary>
    /// Filled by a collection initializer that calls Hashtable.Add for each entry. A repeated key
    /// would therefore throw ArgumentException during type initialization, and every later use of
    /// the class would fail with TypeInitializationException. Several characters share one
    /// StringTable key: '-', '−' and the combining overline all use -1669470546, '=' and the
    /// combining double overline use -1669522754, and 'Δ' and 'δ' use -1669465887. Each combining
    /// vector or harpoon mark shares a key with a spacing arrow; for example, U+20D6 and '←' both
    /// use -1669464491.
    /// </summary>
    internal static Hashtable SecondarySymbols = new Hashtable
    {
        {
            '-',
            StringTable.Get(-1669470546)
        },
        {
            '±',
            StringTable.Get(-1669465929)
        },
        {
            '<',
            StringTable.Get(-1669474642)
        },
        {
            '=',
            StringTable.Get(-1669522754)
        },
        {
            '>',
            StringTable.Get(-1669474623)
        },
        {
            '×',
            StringTable.Get(-1669465921)
        },
        {
            '÷',
            StringTable.Get(-1669465913)
        },
        {
            'ı',
            StringTable.Get(-1669465905)
        },
        {
            'ȷ',
            StringTable.Get(-1669465898)
        },
        {
            'Δ',
            StringTable.Get(-1669465887)
        },
        {
            '′',
            StringTable.Get(-1669465880)
        },
        {
            '″',
            StringTable.Get(-1669465869)
        },
        {
            '‴',
            StringTable.Get(-1669465862)
        },
        {
            '∀',
            StringTable.Get(-1669466107)
        },
        {
            '∁',
            StringTable.Get(-1669466100)
        },
        {
            '∂',
            StringTable.Get(-1669466089)
        },
        {
            '∃',
            StringTable.Get(-1669466082)
        },
        {
            '∄',
            StringTable.Get(-1669466071)
        },
        {
            '∅',
            StringTable.Get(-1669466064)
        },
        {
            '∆',
            StringTable.Get(-1669466053)
        },
        {
            '∇',
            StringTable.Get(-1669466046)
        },
        {
            '∈',
            StringTable.Get(-1669466035)
        },
        {
            '∉',
            StringTable.Get(-1669466028)
        },
        {
            '∊',
            StringTable.Get(-1669466017)
        },
        {
            '∋',
            StringTable.Get(-1669466010)
        },
        {
            '∌',
            StringTable.Get(-1669465999)
        },
        {
            '∍',
            StringTable.Get(-1669465992)
        },
        {
            '∎',
            StringTable.Get(-1669465725)
        },
        {
            '∏',
            StringTable.Get(-1669465718)
        },
        {
            '∐',
            StringTable.Get(-1669465707)
        },
        {
            '∑',
            StringTable.Get(-1669465700)
        },
        {
            '−',
            StringTable.Get(-1669470546)
        },
        {
            '∝',
            StringTable.Get(-1669465689)
        },
        {
            '∧',
            StringTable.Get(-1669465682)
        },
        {
            '∨',
            StringTable.Get(-1669465671)
        },
        {
            '∩',
            StringTable.Get(-1669465664)
        },
        {
            '∪',
            StringTable.Get(-1669465653)
        },
        {
            '∫',
            StringTable.Get(-1669465646)
        },
        {
            '∬',
            StringTable.Get(-1669465635)
        },
        {
            '∭',
            StringTable.Get(-1669465628)
        },
        {
            '⨌',
            StringTable.Get(-1669465617)
        },
        {
            '∮',
            StringTable.Get(-1669465610)
        },
        {
            '∯',
            StringTable.Get(-1669465855)
        },
        {
            '∰',
            StringTable.Get(-1669465848)
        },
        {
            '∱',
            StringTable.Get(-1669465837)
        },
        {
            '∲',
            StringTable.Get(-1669465830)
        },
        {
            '∳',
            StringTable.Get(-1669465819)
        },
        {
            '≈',
            StringTable.Get(-1669465812)
        },
        {
            '≠',
            StringTable.Get(-1669465801)
        },
        {
            '≤',
            StringTable.Get(-1669465794)
        },
        {
            '≥',
            StringTable.Get(-1669465783)
        },
        {
            '⋀',
            StringTable.Get(-1669465776)
        },
        {
            '⋁',
            StringTable.Get(-1669465765)
        },
        {
            '⋂',
            StringTable.Get(-1669465758)
        },
        {
            '⋃',
            StringTable.Get(-1669465747)
        },
        {
            '⨁',
            StringTable.Get(-1669465740)
        },
        {
            '⨂',
            StringTable.Get(-1669465729)
        },
        {
            '⨀',
            StringTable.Get(-1669464442)
        },
        {
            '⨄',
            StringTable.Get(-1669464431)
        },
        {
            '⟨',
            StringTable.Get(-1669464424)
        },
        {
            '⟩',
            StringTable.Get(-1669464413)
        },
        {
            '⌊',
            StringTable.Get(-1669464406)
        },
        {
            '⌋',
            StringTable.Get(-1669464395)
        },
        {
            '⌈',
            StringTable.Get(-1669464388)
        },
        {
            '⌉',
            StringTable.Get(-1669464377)
        },
        {
            '|',
            StringTable.Get(-1669476585)
        },
        {
            '‖',
            StringTable.Get(-1669464370)
        },
        {
            '⟦',
            StringTable.Get(-1669464359)
        },
        {
            '⟧',
            StringTable.Get(-1669464352)
        },
        {
            '#',
            StringTable.Get(-1669521834)
        },
        {
            '}',
            StringTable.Get(-1669523608)
        },
        {
            '{',
            StringTable.Get(-1669523699)
        },
        {
            '%',
            StringTable.Get(-1669464341)
        },
        {
            '&',
            StringTable.Get(-1669529004)
        },
        {
            '_',
            StringTable.Get(-1669473585)
        },
        {
            '\\',
            StringTable.Get(-1669464333)
        },
        {
            '̇',
            StringTable.Get(-1669464325)
        },
        {
            '̈',
            StringTable.Get(-1669464574)
        },
        {
            '⃛',
            StringTable.Get(-1669464563)
        },
        {
            '̂',
            StringTable.Get(-1669471989)
        },
        {
            '̌',
            StringTable.Get(-1669464556)
        },
        {
            '́',
            StringTable.Get(-1669464545)
        },
        {
            '̀',
            StringTable.Get(-1669464538)
        },
        {
            '̆',
            StringTable.Get(-1669464527)
        },
        {
            '̃',
            StringTable.Get(-1669464520)
        },
        {
            '̅',
            StringTable.Get(-1669470546)
        },
        {
            '̿',
            StringTable.Get(-1669522754)
        },
        {
            '⏞',
            StringTable.Get(-1669464509)
        },
        {
            '⏟',
            StringTable.Get(-1669464502)
        },
        {
            '⃖',
            StringTable.Get(-1669464491)
        },
        {
            '⃗',
            StringTable.Get(-1669464484)
        },
        {
            '⃡',
            StringTable.Get(-1669464473)
        },
        {
            '⃐',
            StringTable.Get(-1669464466)
        },
        {
            '⃑',
            StringTable.Get(-1669464455)
        },
        {
            '←',
            StringTable.Get(-1669464491)
        },
        {
            '→',
            StringTable.Get(-1669464484)
        },
        {
            '⇐',
            StringTable.Get(-1669464192)
        },
        {
            '⇒',
            StringTable.Get(-1669464181)
        },
        {
            '↔',
            StringTable.Get(-1669464473)
        },
        {
            '⇔',
            StringTable.Get(-1669464174)
        },
        {
            '↦',
            StringTable.Get(-1669464163)
        },
        {
            '↼',
            StringTable.Get(-1669464466)
        },
        {
            '⇀',
            StringTable.Get(-1669464455)
        },
        {
            '∞',
            StringTable.Get(-1669464156)
        },
        {
            '…',
            StringTable.Get(-1669464145)
        },
        {
            '⋮',
            StringTable.Get(-1669464138)
        },
        {
            '⋯',
            StringTable.Get(-1669464127)
        },
        {
            '⋰',
            StringTable.Get(-1669464120)
        },
        {
            '⋱',
            StringTable.Get(-1669464109)
        },
        {
            '⋅',
            StringTable.Get(-1669464102)
        },
        {
            '⨯',
            StringTable.Get(-1669464091)
        },
        {
            '∘',
            StringTable.Get(-1669464084)
        },
        {
            '°',
            StringTable.Get(-1669464073)
        },
        {
            '∠',
            StringTable.Get(-1669464065)
        },
        {
            '∡',
            StringTable.Get(-1669464314)
        },
        {
            '∟',
            StringTable.Get(-1669464303)
        },
        {
            '⦜',
            StringTable.Get(-1669464296)
        },
        {
            '⊿',
            StringTable.Get(-1669464285)
        },
        {
            '○',
            StringTable.Get(-1669464278)
        },
        {
            '△',
            StringTable.Get(-1669464267)
        },
        {
            '□',
            StringTable.Get(-1669464260)
        },
        {
            '▱',
            StringTable.Get(-1669464249)
        },
        {
            '∥',
            StringTable.Get(-1669464242)
        },
        {
            '∦',
            StringTable.Get(-1669464231)
        },
        {
            '⊥',
            StringTable.Get(-1669464224)
        },
        {
            '≅',
            StringTable.Get(-1669464213)
        },
        {
            '¬',
            StringTable.Get(-1669464206)
        },
        {
            '⊻',
            StringTable.Get(-1669464198)
        },
        {
            '◻',
            StringTable.Get(-1669464955)
        },
        {
            '◊',
            StringTable.Get(-1669464948)
        },
        {
            '⊢',
            StringTable.Get(-1669464937)
        },
        {
            '⊨',
            StringTable.Get(-1669464930)
        },
        {
            '∴',
            StringTable.Get(-1669464919)
        },
        {
            '⊆',
            StringTable.Get(-1669464912)
        },
        {
            '⊈',
            StringTable.Get(-1669464901)
        },
        {
            '⊂',
            StringTable.Get(-1669464894)
        },
        {
            '⊄',
            StringTable.Get(-1669464883)
        },
        {
            '⊇',
            StringTable.Get(-1669464876)
        },
        {
            '⊉',
            StringTable.Get(-1669464865)
        },
        {
            '⊃',
            StringTable.Get(-1669464858)
        },
        {
            '⊅',
            StringTable.Get(-1669464847)
        },
        {
            '∖',
            StringTable.Get(-1669464840)
        },
        {
            'α',
            StringTable.Get(-1669465085)
        },
        {
            'β',
            StringTable.Get(-1669465078)
        },
        {
            'γ',
            StringTable.Get(-1669465067)
        },
        {
            'δ',
            StringTable.Get(-1669465887)
        },
        {
            'ϵ',
            StringTable.Get(-1669465060)
        },
        {
            'ζ',
            StringTable.Get(-1669465049)
        },
        {
            'η',
            StringTable.Get(-1669465042)
        },
        {
            'θ',
            StringTable.Get(-1669465031)
        },
        {
            'ι',
            StringTable.Get(-1669465024)
        },
        {
            'κ',
            StringTable.Get(-1669465013)
        },
        {
            'λ',
            StringTable.Get(-1669465006)
        },
        {
            'μ',
            StringTable.Get(-1669464995)
        },
        {
            'ν',
            StringTable.Get(-1669464988)
        },
        {
            'ξ',
            StringTable.Get(-1669464977)
        },
        {
            'π',
            StringTable.Get(-1669464970)
        },
        {
            'ρ',
            StringTable.Get(-1669464703)
        },
        {
            'σ',
            StringTable.Get(-1669464696)
        },
        {
            'τ',
            StringTable.Get(-1669464685)
        },
        {
            'υ',
            StringTable.Get(-1669464678)
        },
        {
            'ϕ',
            StringTable.Get(-1669464667)
        },
        {
            'χ',
            StringTable.Get(-1669464660)
        },
        {
            'ψ',
            StringTable.Get(-1669464649)
        },
        {
            'ω',
            StringTable.Get(-1669464642)
        },
        {
            'ϝ',
            StringTable.Get(-1669464631)
        }
    };

    /// <summary>
    /// Runs once, before the first access to any static member. C# runs the SecondarySymbols field
    /// initializer before this body, so both tables are ready together. Because the class declares
    /// an explicit static constructor, the runtime waits for that first access instead of
    /// initializing earlier at a time of its own choosing.
    /// </summary>
    static MathSymbolMaps()
    {
        // Uses its own keys, not the ones SecondarySymbols gives the same character. For example,
        // '∀' uses -1669470632 here and -1669466107 there, so the two tables can hold different
        // text for one symbol. Hashtable has no set order, so the order of the entries below
        // affects nothing except which Add would throw on a duplicate.
        PrimarySymbols = new Hashtable
        {
            {
                '∀',
                StringTable.Get(-1669470632)
            },
            {
                '∁',
                StringTable.Get(-1669470618)
            },
            {
                '∃',
                StringTable.Get(-1669470600)
            },
            {
                '∅',
                StringTable.Get(-1669470330)
            },
            {
                '∆',
                StringTable.Get(-1669470312)
            },
            {
                '∇',
                StringTable.Get(-1669470296)
            },
            {
                '∈',
                StringTable.Get(-1669470276)
            },
            {
                '∏',
                StringTable.Get(-1669470266)
            },
            {
                '∐',
                StringTable.Get(-1669470254)
            },
            {
                '∑',
                StringTable.Get(-1669470240)
            },
            {
                '∧',
                StringTable.Get(-1669470227)
            },
            {
                '∨',
                StringTable.Get(-1669470216)
            },
            {
                '∩',
                StringTable.Get(-1669470459)
            },
            {
                '∪',
                StringTable.Get(-1669470450)
            },
            {
                '∫',
                StringTable.Get(-1669470437)
            },
            {
                '∬',
                StringTable.Get(-1669470428)
            },
            {
                '∭',
                StringTable.Get(-1669470416)
            },
            {
                '∮',
                StringTable.Get(-1669470401)
            },
            {
                '∯',
                StringTable.Get(-1669470389)
            },
            {
                '∰',
                StringTable.Get(-1669470378)
            },
            {
                '∱',
                StringTable.Get(-1669470364)
            },
            {
                '∲',
                StringTable.Get(-1669470342)
            },
            {
                '∳',
                StringTable.Get(-1669471088)
            },
            {
                '⋀',
                StringTable.Get(-1669471066)
            },
            {
                '⋁',
                StringTable.Get(-1669471050)
            },
            {
                '⋂',
                StringTable.Get(-1669471036)
            },
            {
                '⋃',
                StringTable.Get(-1669471022)
            },
            {
                '⨁',
                StringTable.Get(-1669471008)
            },
            {
                '⨂',
                StringTable.Get(-1669470993)
            },
            {
                '⨀',
                StringTable.Get(-1669470979)
            },
            {
                '⨄',
                StringTable.Get(-1669471223)
            },
            {
                '⟨',
                StringTable.Get(-1669471212)
            },
            {
                '⟩',
                StringTable.Get(-1669471198)
            },
            {
                '⌊',
                StringTable.Get(-1669471184)
            },
            {
                '⌋',
                StringTable.Get(-1669471170)
            },
            {
                '⌈',
                StringTable.Get(-1669471156)
            },
            {
                '⌉',
                StringTable.Get(-1669471141)
            },
            {
                '|',
                StringTable.Get(-1669471130)
            },
            {
                '‖',
                StringTable.Get(-1669471118)
            },
            {
                '⟦',
                StringTable.Get(-1669471106)
            },
            {
                '⟧',
                StringTable.Get(-1669470831)
            },
            {
                '#',
                StringTable.Get(-1669470816)
            },
            {
                '}',
                StringTable.Get(-1669470805)
            },
            {
                '{',
                StringTable.Get(-1669470798)
            },
            {
                '%',
                StringTable.Get(-1669470787)
            },
            {
                '&',
                StringTable.Get(-1669470780)
            },
            {
                '_',
                StringTable.Get(-1669470769)
            },
            {
                '\\',
                StringTable.Get(-1669470762)
            },
            {
                '̇',
                StringTable.Get(-1669470743)
            },
            {
                '̈',
                StringTable.Get(-1669470734)
            },
            {
                '⃛',
                StringTable.Get(-1669470722)
            },
            {
                '̂',
                StringTable.Get(-1669470963)
            },
            {
                '̌',
                StringTable.Get(-1669470950)
            },
            {
                '́',
                StringTable.Get(-1669470931)
            },
            {
                '̀',
                StringTable.Get(-1669470920)
            },
            {
                '̆',
                StringTable.Get(-1669470905)
            },
            {
                '̃',
                StringTable.Get(-1669470894)
            },
            {
                '̅',
                StringTable.Get(-1669470879)
            },
            {
                '̿',
                StringTable.Get(-1669470870)
            },
            {
                '⏞',
                StringTable.Get(-1669470854)
            },
            {
                '⏟',
                StringTable.Get(-1669465459)
            },
            {
                '⃖',
                StringTable.Get(-1669465441)
            },
            {
                '⃗',
                StringTable.Get(-1669465422)
            },
            {
                '⃡',
                StringTable.Get(-1669465400)
            },
            {
                '⃐',
                StringTable.Get(-1669465374)
            },
            {
                '⃑',
                StringTable.Get(-1669465349)
            },
            {
                '←',
                StringTable.Get(-1669465581)
            },
            {
                '→',
                StringTable.Get(-1669465566)
            },
            {
                '⇐',
                StringTable.Get(-1669465548)
            },
            {
                '⇒',
                StringTable.Get(-1669465529)
            },
            {
                '↔',
                StringTable.Get(-1669465511)
            },
            {
                '⇔',
                StringTable.Get(-1669465489)
            },
            {
                '∞',
                StringTable.Get(-1669465211)
            },
            {
                'α',
                StringTable.Get(-1669465197)
            },
            {
                'β',
                StringTable.Get(-1669465186)
            },
            {
                'γ',
                StringTable.Get(-1669465174)
            },
            {
                'δ',
                StringTable.Get(-1669465159)
            },
            {
                'ϵ',
                StringTable.Get(-1669465148)
            },
            {
                'ζ',
                StringTable.Get(-1669465131)
            },
            {
                'η',
                StringTable.Get(-1669465119)
            },
            {
                'θ',
                StringTable.Get(-1669465110)
            },
            {
                'ι',
                StringTable.Get(-1669465095)
            },
            {
                'κ',
                StringTable.Get(-1669465339)
            },
            {
                'λ',
                StringTable.Get(-1669465328)
            },
            {
                'μ',
                StringTable.Get(-1669465314)
            },
            {
                'ν',
                StringTable.Get(-1669465304)
            },
            {
                'ξ',
                StringTable.Get(-1669465294)
            },
            {
                'π',
                StringTable.Get(-1669465284)
            },
            {
                'ρ',
                StringTable.Get(-1669465274)
            },
            {
                'σ',
                StringTable.Get(-1669465261)
            },
            {
                'τ',
                StringTable.Get(-1669465250)
            },
            {
                'υ',
                StringTable.Get(-1669465237)
            },
            {
                'ϕ',
                StringTable.Get(-1669465224)
            },
            {
                'χ',
                StringTable.Get(-1669465979)
            },
            {
                'ψ',
                StringTable.Get(-1669465970)
            },
            {
                'ω',
                StringTable.Get(-1669465957)
            },
            {
                'ϝ',
                StringTable.Get(-1669465946)
            }
        };
    }

    /// <summary>
    /// Compares the input, ignoring case, with the StringTable entry that BoolToSuffix returns for
    /// true, so IsTrueString(BoolToSuffix(true)) gives true. Input that differs from that entry
    /// only in letter case is also accepted.
    /// </summary>
    internal static bool IsTrueString(string value)
    {
        // This string.Compare overload is culture-sensitive, so case folding follows the current
        // culture. It returns 0 only on a match; any other result, including for text with extra
        // spaces, gives false.
        return string.Compare(value, StringTable.Get(-1669464624), true) == 0;
    }

    /// <summary>
    /// Uses keys -1669482472 and -1669481250, a different pair from BoolToSuffix. IsTrueString is
    /// written against the BoolToSuffix entry, not against this text.
    /// </summary>
    internal static string BoolToText(bool value)
    {
        // The false case is tested first and returns early, so true takes the final return.
        if (!value)
        {
            return StringTable.Get(-1669482472);
        }
        return StringTable.Get(-1669481250);
    }

    /// <summary>
    /// The true branch returns the exact entry IsTrueString checks, which makes this the writing
    /// side of that check. The false branch returns key -1669464613, which IsTrueString does not
    /// check for.
    /// </summary>
    internal static string BoolToSuffix(bool value)
    {
        if (!value)
        {
            return StringTable.Get(-1669464613);
        }
        return StringTable.Get(-1669464624);
    }

    /// <summary>
    /// Uses exact, case-sensitive equality with four StringTable entries, checked in the order Top,
    /// Bottom, Start, End. Null, empty or unknown text falls through to Bottom, so a missing value
    /// and the explicit Bottom text both parse to Bottom.
    /// </summary>
    internal static ScriptPlacement ParsePlacement(string value)
    {
        if (value == StringTable.Get(-1669464603))
        {
            return ScriptPlacement.Top;
        }
        if (value == StringTable.Get(-1669464592))
        {
            return ScriptPlacement.Bottom;
        }
        if (value == StringTable.Get(-1669524062))
        {
            return ScriptPlacement.Start;
        }
        if (value == StringTable.Get(-1669524039))
        {
            return ScriptPlacement.End;
        }
        // The fallback is Bottom, not the first member tested.
        return ScriptPlacement.Bottom;
    }

    /// <summary>
    /// Returns the same keys ParsePlacement checks, so ParsePlacement(FormatPlacement(p)) gives
    /// back p for each of the four named members. Any other number cast to ScriptPlacement is
    /// written with Bottom's text, which then parses back as Bottom.
    /// </summary>
    internal static string FormatPlacement(ScriptPlacement value)
    {
        return value switch
        {
            ScriptPlacement.Top => StringTable.Get(-1669464603),
            ScriptPlacement.Bottom => StringTable.Get(-1669464592),
            ScriptPlacement.Start => StringTable.Get(-1669524062),
            ScriptPlacement.End => StringTable.Get(-1669524039),
            _ => StringTable.Get(-1669464592),
        };
    }

    /// <summary>
    /// Only the Matched text gives Matched. Null and every other string give Centered. It checks
    /// the same two keys as ParseList, -1669524049 and -1669464830, so one set of tokens serves
    /// both FenceKind and ListKind.
    /// </summary>
    internal static FenceKind ParseFence(string value)
    {
        if (value == StringTable.Get(-1669524049))
        {
            return FenceKind.Centered;
        }
        if (value == StringTable.Get(-1669464830))
        {
            return FenceKind.Matched;
        }
        // Reached for null as well, since == with a null operand is simply false and never throws.
        return FenceKind.Centered;
    }

    /// <summary>
    /// The inverse of ParseFence. A value outside the two named members is written with the
    /// Centered text, which matches the parse default.
    /// </summary>
    internal static string FormatFence(FenceKind value)
    {
        if (value == FenceKind.Centered)
        {
            return StringTable.Get(-1669524049);
        }
        if (value == FenceKind.Matched)
        {
            return StringTable.Get(-1669464830);
        }
        return StringTable.Get(-1669524049);
    }

    /// <summary>
    /// Recognizes a fixed set of command words. It switches first on length and then on one
    /// character, so any input is compared in full against at most two StringTable entries. The
    /// character tested depends on length: index 0 for lengths 9, 5 and 1, index 3 for lengths 4
    /// and 6, and index 2 for length 3. Matching is exact and case-sensitive.
    /// </summary>
    internal static CommandCode ParseCommand(string value)
    {
        // The null check has to come before value.Length. Null skips every branch and ends at
        // None.
        if (value != null)
        {
            switch (value.Length)
            {
                // The two nine-character candidates are told apart by their first character, 'b'
                // or 'o'. Any other first character goes straight to None.
                case 9:
                    switch (value[0])
                    {
                        case 'b':
                            if (value == StringTable.Get(-1669464804))
                            {
                                return CommandCode.Code213;
                            }
                            break;
                        case 'o':
                            if (value == StringTable.Get(-1669464820))
                            {
                                return CommandCode.Code200;
                            }
                            break;
                    }
                    break;
                // Five-character input is routed by its first character, so each of 'e', 'f' and
                // 'o' leads to a single full comparison.
                case 5:
                    switch (value[0])
                    {
                        case 'e':
                            if (value == StringTable.Get(-1669464764))
                            {
                                return CommandCode.Code317;
                            }
                            break;
                        case 'f':
                            if (value == StringTable.Get(-1669464776))
                            {
                                return CommandCode.Code103;
                            }
                            break;
                        case 'o':
                            if (value == StringTable.Get(-1669464788))
                            {
                                return CommandCode.Code201;
                            }
                            break;
                    }
                    break;
                // For four-character input, value[3] is the last character. The length case above
                // ensures that index exists, so the indexer can't throw here.
                case 4:
                    switch (value[3])
                    {
                        case 'b':
                            if (value == StringTable.Get(-1669464708))
                            {
                                return CommandCode.Code208;
                            }
                            break;
                        case 'c':
                            if (value == StringTable.Get(-1669464739))
                            {
                                return CommandCode.Code203;
                            }
                            break;
                        case 'e':
                            if (value == StringTable.Get(-1669464717))
                            {
                                return CommandCode.Code210;
                            }
                            break;
                        case 'p':
                            if (value == StringTable.Get(-1669464752))
                            {
                                return CommandCode.Code207;
                            }
                            break;
                        case 'y':
                            if (value == StringTable.Get(-1669464730))
                            {
                                return CommandCode.Code205;
                            }
                            break;
                    }
                    break;
                // Single-letter commands are decided by the character alone, with no StringTable
                // lookup. For example, "d" returns Code204 and "m" returns Code216, while "x"
                // matches no case and falls through to None.
                case 1:
                    switch (value[0])
                    {
                        case 'd':
                            return CommandCode.Code204;
                        case 'e':
                            return CommandCode.Code100;
                        case 'f':
                            return CommandCode.Code202;
                        case 'm':
                            return CommandCode.Code216;
                    }
                    break;
                // value[2] is the last character of a three-character input, so these candidates
                // are told apart by their final letter.
                case 3:
                    switch (value[2])
                    {
                        case 'b':
                            if (value == StringTable.Get(-1669467471))
                            {
                                return CommandCode.Code104;
                            }
                            break;
                        case 'c':
                            if (value == StringTable.Get(-1669467441))
                            {
                                return CommandCode.Code211;
                            }
                            break;
                        case 'd':
                            if (value == StringTable.Get(-1669467461))
                            {
                                return CommandCode.Code206;
                            }
                            break;
                        case 'g':
                            if (value == StringTable.Get(-1669467451))
                            {
                                return CommandCode.Code106;
                            }
                            break;
                        // Two three-character candidates share the final letter 'm'. This is the
                        // only branch that tries two comparisons in sequence, and the first one
                        // that matches wins.
                        case 'm':
                            if (value == StringTable.Get(-1669467491))
                            {
                                return CommandCode.Code102;
                            }
                            if (value == StringTable.Get(-1669467481))
                            {
                                return CommandCode.Code108;
                            }
                            break;
                        case 'n':
                            if (value == StringTable.Get(-1669467501))
                            {
                                return CommandCode.Code101;
                            }
                            break;
                        case 'p':
                            if (value == StringTable.Get(-1669467511))
                            {
                                return CommandCode.Code105;
                            }
                            break;
                        case 'r':
                            if (value == StringTable.Get(-1669467431))
                            {
                                return CommandCode.Code212;
                            }
                            break;
                        case 'x':
                            if (value == StringTable.Get(-1669470508))
                            {
                                return CommandCode.Code214;
                            }
                            break;
                    }
                    break;
                // value[3] tells the two six-character commands apart by an upper-case letter.
                // Because char comparison is case-sensitive, a lower-case letter at that position
                // returns None.
                case 6:
                    switch (value[3])
                    {
                        case 'L':
                            if (value == StringTable.Get(-1669467639))
                            {
                                return CommandCode.Code217;
                            }
                            break;
                        case 'U':
                            if (value == StringTable.Get(-1669467628))
                            {
                                return CommandCode.Code218;
                            }
                            break;
                    }
                    break;
                // Lengths 7, 8 and 2 each have a single candidate, so the full comparison happens
                // directly, with no character switch.
                case 7:
                    if (value == StringTable.Get(-1669467421))
                    {
                        return CommandCode.Code209;
                    }
                    break;
                case 8:
                    if (value == StringTable.Get(-1669467407))
                    {
                        return CommandCode.Code215;
                    }
                    break;
                case 2:
                    if (value == StringTable.Get(-1669467394))
                    {
                        return CommandCode.Code107;
                    }
                    break;
            }
        }
        // Reached for null, for a length with no case, and for a length whose character switch or
        // full comparison found no match.
        return CommandCode.None;
    }

    /// <summary>
    /// Uses exact matches on four keys. Null and unknown text give None. The None key -1669467431
    /// is the same entry ParseCommand matches for Code212, so that one token has a meaning in both
    /// sets.
    /// </summary>
    internal static StretchKind ParseStretch(string value)
    {
        if (value == StringTable.Get(-1669467431))
        {
            return StretchKind.None;
        }
        if (value == StringTable.Get(-1669467613))
        {
            return StretchKind.Horizontal;
        }
        if (value == StringTable.Get(-1669467603))
        {
            return StretchKind.Both;
        }
        if (value == StringTable.Get(-1669467591))
        {
            return StretchKind.Vertical;
        }
        // The fallback is the same member as the first test, so unknown text and the None text
        // parse alike.
        return StretchKind.None;
    }

    /// <summary>
    /// Returns the keys ParseStretch checks, so each of the four named members round-trips. Any
    /// other value is written with None's text.
    /// </summary>
    internal static string FormatStretch(StretchKind value)
    {
        return value switch
        {
            StretchKind.None => StringTable.Get(-1669467431),
            StretchKind.Horizontal => StringTable.Get(-1669467613),
            StretchKind.Both => StringTable.Get(-1669467603),
            StretchKind.Vertical => StringTable.Get(-1669467591),
            _ => StringTable.Get(-1669467431),
        };
    }

    /// <summary>
    /// Only the exact Compact text gives Compact. Null, unknown text and the Normal text all give
    /// Normal.
    /// </summary>
    internal static SpacingKind ParseSpacing(string value)
    {
        if (value == StringTable.Get(-1669467581))
        {
            return SpacingKind.Normal;
        }
        if (value == StringTable.Get(-1669467568))
        {
            return SpacingKind.Compact;
        }
        // Normal is the default, so an absent value reads as Normal.
        return SpacingKind.Normal;
    }

    /// <summary>
    /// The inverse of ParseSpacing. Values outside the two named members are written with the
    /// Normal text, matching the parse default.
    /// </summary>
    internal static string FormatSpacing(SpacingKind value)
    {
        if (value == SpacingKind.Normal)
        {
            return StringTable.Get(-1669467581);
        }
        if (value == SpacingKind.Compact)
        {
            return StringTable.Get(-1669467568);
        }
        return StringTable.Get(-1669467581);
    }

    /// <summary>
    /// Defaults to Off, so null, empty or any unrecognized text reads as off. Only the exact On
    /// text, with the same case, gives On.
    /// </summary>
    internal static ToggleKind ParseToggle(string value)
    {
        if (value == StringTable.Get(-1669467556))
        {
            return ToggleKind.On;
        }
        if (value == StringTable.Get(-1669467541))
        {
            return ToggleKind.Off;
        }
        // The default repeats the Off result above, so the explicit Off check changes no outcome.
        return ToggleKind.Off;
    }

    /// <summary>
    /// Returns the text ParseToggle accepts for each member. Any value other than On is written as
    /// the Off text, which parses back as Off.
    /// </summary>
    internal static string FormatToggle(ToggleKind value)
    {
        if (value == ToggleKind.On)
        {
            return StringTable.Get(-1669467556);
        }
        if (value == ToggleKind.Off)
        {
            return StringTable.Get(-1669467541);
        }
        return StringTable.Get(-1669467541);
    }

    /// <summary>
    /// Uses the same two keys and the same Centered default as ParseFence, so a token valid for one
    /// enum is valid for the other. The two stay in step only while both keep these keys.
    /// </summary>
    internal static ListKind ParseList(string value)
    {
        if (value == StringTable.Get(-1669524049))
        {
            return ListKind.Centered;
        }
        if (value == StringTable.Get(-1669464830))
        {
            return ListKind.Matched;
        }
        return ListKind.Centered;
    }

    /// <summary>
    /// The inverse of ParseList. Values outside Centered and Matched are written with the Centered
    /// text.
    /// </summary>
    internal static string FormatList(ListKind value)
    {
        if (value == ListKind.Centered)
        {
            return StringTable.Get(-1669524049);
        }
        if (value == ListKind.Matched)
        {
            return StringTable.Get(-1669464830);
        }
        return StringTable.Get(-1669524049);
    }

    /// <summary>
    /// Returns the StringTable entry that SecondarySymbols stores for the operator's own character.
    /// For example, Sum gives key -1669465700, the value for '∑', and NaryUnion gives -1669465747,
    /// the value for '⋃'. None and unlisted values return null rather than fallback text, so
    /// callers must handle null.
    /// </summary>
    internal static string FormatLargeOperator(LargeOperatorKind value)
    {
        return value switch
        {
            LargeOperatorKind.ForAll => StringTable.Get(-1669466107),
            LargeOperatorKind.Complement => StringTable.Get(-1669466100),
            LargeOperatorKind.PartialDifferential => StringTable.Get(-1669466089),
            LargeOperatorKind.Exists => StringTable.Get(-1669466082),
            LargeOperatorKind.NotExists => StringTable.Get(-1669466071),
            LargeOperatorKind.EmptySet => StringTable.Get(-1669466064),
            LargeOperatorKind.Increment => StringTable.Get(-1669466053),
            LargeOperatorKind.Nabla => StringTable.Get(-1669466046),
            LargeOperatorKind.ElementOf => StringTable.Get(-1669466035),
            LargeOperatorKind.NotElementOf => StringTable.Get(-1669466028),
            LargeOperatorKind.SmallElementOf => StringTable.Get(-1669466017),
            LargeOperatorKind.Contains => StringTable.Get(-1669466010),
            LargeOperatorKind.NotContains => StringTable.Get(-1669465999),
            LargeOperatorKind.SmallContains => StringTable.Get(-1669465992),
            LargeOperatorKind.EndOfProof => StringTable.Get(-1669465725),
            LargeOperatorKind.Product => StringTable.Get(-1669465718),
            LargeOperatorKind.Coproduct => StringTable.Get(-1669465707),
            LargeOperatorKind.Sum => StringTable.Get(-1669465700),
            LargeOperatorKind.LogicalAnd => StringTable.Get(-1669465682),
            LargeOperatorKind.LogicalOr => StringTable.Get(-1669465671),
            LargeOperatorKind.Intersection => StringTable.Get(-1669465664),
            LargeOperatorKind.Union => StringTable.Get(-1669465653),
            LargeOperatorKind.Integral => StringTable.Get(-1669465646),
            LargeOperatorKind.DoubleIntegral => StringTable.Get(-1669465635),
            LargeOperatorKind.TripleIntegral => StringTable.Get(-1669465628),
            LargeOperatorKind.ContourIntegral => StringTable.Get(-1669465610),
            LargeOperatorKind.SurfaceIntegral => StringTable.Get(-1669465855),
            LargeOperatorKind.VolumeIntegral => StringTable.Get(-1669465848),
            LargeOperatorKind.ClockwiseIntegral => StringTable.Get(-1669465837),
            LargeOperatorKind.ClockwiseContourIntegral => StringTable.Get(-1669465830),
            LargeOperatorKind.AnticlockwiseContourIntegral => StringTable.Get(-1669465819),
            LargeOperatorKind.NaryAnd => StringTable.Get(-1669465776),
            LargeOperatorKind.NaryOr => StringTable.Get(-1669465765),
            LargeOperatorKind.NaryIntersection => StringTable.Get(-1669465758),
            LargeOperatorKind.NaryUnion => StringTable.Get(-1669465747),
            _ => null,
        };
    }

    /// <summary>
    /// Accepts only a one-character string that holds the operator glyph itself, not StringTable
    /// text. For example, "∑" gives Sum, while "∑∑", empty and null give None. It matches the
    /// characters directly, so no Format output is needed to parse.
    /// </summary>
    internal static LargeOperatorKind ParseLargeOperator(string value)
    {
        if (value != null)
        {
            switch (value.Length)
            {
                // The explicit arm for the run from '−' to '∦' and the final discard arm both give
                // None. Only the glyphs that have an arm of their own produce a kind.
                case 1:
                    return value[0] switch
                    {
                        '⋀' => LargeOperatorKind.NaryAnd,
                        '⋁' => LargeOperatorKind.NaryOr,
                        '⋂' => LargeOperatorKind.NaryIntersection,
                        '⋃' => LargeOperatorKind.NaryUnion,
                        '−' or '∓' or '∔' or '∕' or '∖' or '∗' or '∘' or '∙' or '√' or '∛' or '∜' or '∝' or '∞' or '∟' or '∠' or '∡' or '∢' or '∣' or '∤' or '∥' or '∦' => LargeOperatorKind.None,
                        '∀' => LargeOperatorKind.ForAll,
                        '∁' => LargeOperatorKind.Complement,
                        '∂' => LargeOperatorKind.PartialDifferential,
                        '∃' => LargeOperatorKind.Exists,
                        '∄' => LargeOperatorKind.NotExists,
                        '∅' => LargeOperatorKind.EmptySet,
                        '∆' => LargeOperatorKind.Increment,
                        '∇' => LargeOperatorKind.Nabla,
                        '∈' => LargeOperatorKind.ElementOf,
                        '∉' => LargeOperatorKind.NotElementOf,
                        '∊' => LargeOperatorKind.SmallElementOf,
                        '∋' => LargeOperatorKind.Contains,
                        '∌' => LargeOperatorKind.NotContains,
                        '∍' => LargeOperatorKind.SmallContains,
                        '∎' => LargeOperatorKind.EndOfProof,
                        '∏' => LargeOperatorKind.Product,
                        '∐' => LargeOperatorKind.Coproduct,
                        '∑' => LargeOperatorKind.Sum,
                        '∧' => LargeOperatorKind.LogicalAnd,
                        '∨' => LargeOperatorKind.LogicalOr,
                        '∩' => LargeOperatorKind.Intersection,
                        '∪' => LargeOperatorKind.Union,
                        '∫' => LargeOperatorKind.Integral,
                        '∬' => LargeOperatorKind.DoubleIntegral,
                        '∭' => LargeOperatorKind.TripleIntegral,
                        '∮' => LargeOperatorKind.ContourIntegral,
                        '∯' => LargeOperatorKind.SurfaceIntegral,
                        '∰' => LargeOperatorKind.VolumeIntegral,
                        '∱' => LargeOperatorKind.ClockwiseIntegral,
                        '∲' => LargeOperatorKind.ClockwiseContourIntegral,
                        '∳' => LargeOperatorKind.AnticlockwiseContourIntegral,
                        _ => LargeOperatorKind.None,
                    };
                // Any length other than 1, including 0, lands here, so the empty string never
                // reaches value[0].
                default:
                    return LargeOperatorKind.None;
            }
        }
        return LargeOperatorKind.None;
    }

    /// <summary>
    /// Looks up only the first character in PrimarySymbols. On a hit it returns that table text in
    /// place of the whole input, so "∑x" yields the text stored for '∑' and drops "x". Null and
    /// empty input come back as they are, and so does any string whose first character has no entry
    /// or maps to empty text.
    /// </summary>
    internal static string MapSymbol(string value)
    {
        // Without this check, value[0] below would throw IndexOutOfRangeException on an empty
        // string and NullReferenceException on null.
        if (value == null || value == string.Empty)
        {
            return value;
        }
        // The Hashtable indexer returns null for a missing key instead of throwing, and the checks
        // below rely on that. value[0] is boxed as a char, which matches the char keys in the
        // table.
        string text = (string)PrimarySymbols[value[0]];
        // An empty mapped text is also treated as a miss, so the caller always gets non-empty text
        // back unless the input itself was empty.
        if (text == null || text == string.Empty)
        {
            return value;
        }
        return text;
    }

    /// <summary>
    /// True only for a one-character string holding one of the nine integral glyphs from '∫' to
    /// '∳'. These are the same characters ParseLargeOperator maps to the integral kinds. '⨌'
    /// appears in SecondarySymbols but is not among them. Null, empty and longer strings give
    /// false.
    /// </summary>
    internal static bool IsIntegralSymbol(string value)
    {
        bool result = false;
        if (value != null && value.Length == 1)
        {
            switch (value[0])
            {
                case '∫':
                case '∬':
                case '∭':
                case '∮':
                case '∯':
                case '∰':
                case '∱':
                case '∲':
                case '∳':
                    result = true;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Dot through Tilde, OverBrace, UnderBrace and the six plain and double arrows use the same
    /// keys SecondarySymbols stores for their characters. Bar, DoubleBar and the five vector and
    /// harpoon marks use keys of their own. For example, Bar gives -1669467530, while
    /// SecondarySymbols has -1669470546 for the combining overline. None and unlisted values return
    /// null.
    /// </summary>
    internal static string FormatDiacritic(DiacriticKind value)
    {
        return value switch
        {
            DiacriticKind.Dot => StringTable.Get(-1669464325),
            DiacriticKind.DoubleDot => StringTable.Get(-1669464574),
            DiacriticKind.TripleDot => StringTable.Get(-1669464563),
            DiacriticKind.Hat => StringTable.Get(-1669471989),
            DiacriticKind.Check => StringTable.Get(-1669464556),
            DiacriticKind.Acute => StringTable.Get(-1669464545),
            DiacriticKind.Grave => StringTable.Get(-1669464538),
            DiacriticKind.Breve => StringTable.Get(-1669464527),
            DiacriticKind.Tilde => StringTable.Get(-1669464520),
            DiacriticKind.Bar => StringTable.Get(-1669467530),
            DiacriticKind.DoubleBar => StringTable.Get(-1669471982),
            DiacriticKind.OverBrace => StringTable.Get(-1669464509),
            DiacriticKind.UnderBrace => StringTable.Get(-1669464502),
            DiacriticKind.VectorLeft => StringTable.Get(-1669467263),
            DiacriticKind.VectorRight => StringTable.Get(-1669467256),
            DiacriticKind.VectorLeftRight => StringTable.Get(-1669467245),
            DiacriticKind.HarpoonLeft => StringTable.Get(-1669467238),
            DiacriticKind.HarpoonRight => StringTable.Get(-1669467227),
            DiacriticKind.LeftArrow => StringTable.Get(-1669464491),
            DiacriticKind.RightArrow => StringTable.Get(-1669464484),
            DiacriticKind.LeftRightArrow => StringTable.Get(-1669464473),
            DiacriticKind.DoubleLeftArrow => StringTable.Get(-1669464192),
            DiacriticKind.DoubleRightArrow => StringTable.Get(-1669464181),
            DiacriticKind.DoubleLeftRightArrow => StringTable.Get(-1669464174),
            _ => null,
        };
    }

    /// <summary>
    /// Takes the mark character itself and maps combining marks and spacing arrows to separate
    /// kinds. For example, U+20D6 gives VectorLeft while '←' gives LeftArrow, and U+0302 gives Hat.
    /// </summary>
    internal static DiacriticKind ParseDiacritic(string value)
    {
        if (value != null)
        {
            switch (value.Length)
            {
                // Only a single UTF-16 unit is examined. A base letter followed by its mark, such
                // as "a" plus U+0302, has length 2 and returns None.
                case 1:
                    return value[0] switch
                    {
                        '̀' => DiacriticKind.Grave,
                        '́' => DiacriticKind.Acute,
                        '̂' => DiacriticKind.Hat,
                        '̃' => DiacriticKind.Tilde,
                        '̅' => DiacriticKind.Bar,
                        '̆' => DiacriticKind.Breve,
                        '̇' => DiacriticKind.Dot,
                        '̈' => DiacriticKind.DoubleDot,
                        '̌' => DiacriticKind.Check,
                        '̿' => DiacriticKind.DoubleBar,
                        '⃐' => DiacriticKind.HarpoonLeft,
                        '⃑' => DiacriticKind.HarpoonRight,
                        '⃖' => DiacriticKind.VectorLeft,
                        '⃗' => DiacriticKind.VectorRight,
                        '⃛' => DiacriticKind.TripleDot,
                        '⏞' => DiacriticKind.OverBrace,
                        '⏟' => DiacriticKind.UnderBrace,
                        '⃡' => DiacriticKind.VectorLeftRight,
                        '←' => DiacriticKind.LeftArrow,
                        '→' => DiacriticKind.RightArrow,
                        '↔' => DiacriticKind.LeftRightArrow,
                        '⇐' => DiacriticKind.DoubleLeftArrow,
                        '⇒' => DiacriticKind.DoubleRightArrow,
                        '⇔' => DiacriticKind.DoubleLeftRightArrow,
                        _ => DiacriticKind.None,
                    };
                // Empty strings and strings of two or more characters return None here, so
                // value[0] is never read for them.
                default:
                    return DiacriticKind.None;
            }
        }
        return DiacriticKind.None;
    }
}
