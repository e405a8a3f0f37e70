/// <summary>
/// Reduces a word to a stem by removing endings from its end, using cursor fields inherited from
/// StemmerBase. Filter loads the text, Stem marks two regions and runs the removal steps, and the
/// result is read back. Each Remove step records rvh, looks the ending up with rvl, records rvg and
/// then calls rvi() depending on which entry matched. A lookup result of 0 means no match and makes
/// the step return false. Between steps, Stem saves the cursor as a distance from rve and restores
/// it, so a failed or partial step does not move where the next one starts.
/// </summary>
internal sealed class RussianStemmer : StemmerBase, ICharFilter
{
    private readonly TextSpan2[] _perfectiveGerundSuffixes;
    private readonly TextSpan2[] _adjectiveSuffixes;
    private readonly TextSpan2[] _participleSuffixes;
    private readonly TextSpan2[] _reflexiveSuffixes;
    private readonly TextSpan2[] _verbSuffixes;
    private readonly TextSpan2[] _nounSuffixes;
    private readonly TextSpan2[] _derivationalSuffixes;
    private readonly TextSpan2[] _tidyUpSuffixes;
    private readonly char[] _vowels;
    /// <summary>
    /// Position at or after which RemoveDerivational may act; it stays at rve when MarkRegions does
    /// not complete all four scans.
    /// </summary>
    private int _regionTwoStart;
    /// <summary>
    /// Start of the span the suffix steps work in; Stem copies it into rvf before those steps run.
    /// </summary>
    private int _regionVStart;
    public char[] Filter(char[] text)
    {
        // rvi(text) runs first so that Stem sees this word's cursor fields, and rvk() is read only
        // after Stem finishes.
        rvi(text);
        Stem();
        return rvk();
    }

    private bool MarkRegions()
    {
        // Both marks start at rve. Four scans then alternate rvi and rvm over _vowels with bounds
        // 1072 and 1103, each moving rvd forward one position until its test passes or rvd reaches
        // rve, which ends the scanning.
        bool reachedLimit = false;
        int savedCursor = rvd;
        _regionVStart = rve;
        _regionTwoStart = rve;
        while (true)
        {
            if (rvi(_vowels, 1072, 1103))
                break;
            else if (rvd >= rve)
            {
                reachedLimit = true;
                break;
            }
            rvd++;
        }
        if (reachedLimit == false)
        {
            // _regionVStart is set after the first scan and _regionTwoStart after the fourth.
            // Example: if the second scan reaches rve, _regionVStart keeps the first scan's
            // position and _regionTwoStart stays at rve, so IsInRegionTwo is true only at rve.
            _regionVStart = rvd;
            while (true)
            {
                if (rvm(_vowels, 1072, 1103))
                    break;
                else if (rvd >= rve)
                {
                    reachedLimit = true;
                    break;
                }
                rvd++;
            }
            if (reachedLimit == false)
            {
                while (true)
                {
                    if (rvi(_vowels, 1072, 1103))
                        break;
                    else if (rvd >= rve)
                    {
                        reachedLimit = true;
                        break;
                    }
                    rvd++;
                }
                if (reachedLimit == false)
                {
                    while (true)
                    {
                        if (rvm(_vowels, 1072, 1103))
                            break;
                        else if (rvd >= rve)
                        {
                            reachedLimit = true;
                            break;
                        }
                        rvd++;
                    }
                    if (reachedLimit == false)
                    {
                        _regionTwoStart = rvd;
                    }
                }
            }
        }
        // The cursor is restored and the method always returns true; only the two fields carry its
        // result.
        rvd = savedCursor;
        return true;
    }

    private bool IsInRegionTwo() { return _regionTwoStart <= rvd; }
    private bool RemovePerfectiveGerund()
    {
        rvh = rvd;
        int found = rvl(_perfectiveGerundSuffixes, 9);
        if (found == 0)
        {
            return false;
        }
        rvg = rvd;
        switch (found)
        {
            case 0:
                return false;
            case 1:
                // Case 1 accepts either of two one-character checks. Between them, rvd returns to
                // the same distance from rve, so both checks start at the same place, and only a
                // passing check reaches rvi(). Case 2 calls rvi() unconditionally.
                int offset = rve - rvd;
                if (!rvl(1, ""))
                {
                    rvd = rve - offset;
                    if (!rvl(1, ""))
                    {
                        return false;
                    }
                }
                rvi();

                break;
            case 2:
                rvi();
                break;
        }
        return true;
    }

    private bool RemoveAdjective()
    {
        rvh = rvd;
        int found = rvl(_adjectiveSuffixes, 26);
        if (found == 0)
        {
            return false;
        }
        rvg = rvd;
        if (found == 0)
        {
            return false;
        }
        else if (found == 1)
        {
            rvi();
        }
        return true;
    }

    private bool RemoveAdjectival()
    {
        // The adjective ending is required, but the participle after it is optional: a failed
        // participle lookup restores the cursor, and the method still returns true.
        if (!RemoveAdjective())
        {
            return false;
        }
        int savedOffset = rve - rvd;
        rvh = rvd;
        int found = rvl(_participleSuffixes, 8);
        if (found == 0)
        {
            rvd = rve - savedOffset;
        }
        else
        {
            rvg = rvd;
            switch (found)
            {
                case 0:
                    rvd = rve - savedOffset;
                    break;
                case 1:
                    int offset = rve - rvd;
                    if (!rvl(1, ""))
                    {
                        rvd = rve - offset;
                        if (!rvl(1, ""))
                        {
                            rvd = rve - savedOffset;
                            break;
                        }
                    }
                    rvi();
                    break;
                case 2:
                    rvi();
                    break;
            }
        }
        return true;
    }

    private bool RemoveReflexive()
    {
        rvh = rvd;
        int found = rvl(_reflexiveSuffixes, 2);
        if (found == 0)
        {
            return false;
        }
        rvg = rvd;
        if (found == 0)
        {
            return false;
        }
        else if (found == 1)
        {
            rvi();
        }
        return true;
    }

    private bool RemoveVerb()
    {
        rvh = rvd;
        int found = rvl(_verbSuffixes, 46);
        if (found == 0)
        {
            return false;
        }
        rvg = rvd;
        switch (found)
        {
            case 0:
                return false;
            case 1:
                int offset = rve - rvd;
                if (!rvl(1, ""))
                {
                    rvd = rve - offset;
                    if (!rvl(1, ""))
                    {
                        return false;
                    }
                }
                rvi();
                break;
            case 2:
                rvi();
                break;
        }
        return true;
    }

    private bool RemoveNoun()
    {
        rvh = rvd;
        int found = rvl(_nounSuffixes, 36);
        if (found == 0)
        {
            return false;
        }
        rvg = rvd;
        if (found == 0)
        {
            return false;
        }
        else if (found == 1)
        {
            rvi();
        }
        return true;
    }

    private bool RemoveDerivational()
    {
        rvh = rvd;
        int found = rvl(_derivationalSuffixes, 2);
        if (found == 0)
        {
            return false;
        }
        rvg = rvd;
        // The region test uses the position that rvl left in rvd, so a found suffix is still
        // rejected when that position is before _regionTwoStart.
        if (!IsInRegionTwo())
        {
            return false;
        }
        switch (found)
        {
            case 0:
                return false;
            case 1:
                rvi();
                break;
        }
        return true;
    }

    private bool TidyUp()
    {
        rvh = rvd;
        int found = rvl(_tidyUpSuffixes, 4);
        if (found == 0)
        {
            return false;
        }
        rvg = rvd;
        switch (found)
        {
            case 0:
                return false;
            // Case 1 calls rvi(), then marks rvh and rvg around two successive one-character
            // checks and calls rvi() again only if both pass. Failing either check keeps the first
            // removal. Case 2 needs one check, and case 3 needs none.
            case 1:
                rvi();
                rvh = rvd;
                if (!rvl(1, ""))
                {
                    return false;
                }
                rvg = rvd;
                if (!rvl(1, ""))
                {
                    return false;
                }
                rvi();
                break;
            case 2:
                if (!rvl(1, ""))
                {
                    return false;
                }
                rvi();
                break;
            case 3:
                rvi();
                break;
        }
        return true;
    }

    private void Stem()
    {
        // MarkRegions scans from the current start, and the cursor is restored before rvf takes
        // it. rvd then jumps to rve, because the steps work from the end.
        int savedCursor = rvd;
        MarkRegions();
        rvd = savedCursor;
        rvf = rvd;
        rvd = rve;
        // Offsets are kept relative to rve. Example: with rve at 10 this offset is 0, so rvd = rve
        // - 0 puts the cursor back at 10 even if a step left it at 7.
        int limitOffset = rve - rvd;
        if (rvd < _regionVStart)
        {
            return;
        }
        else
        {
            rvd = _regionVStart;
        }
        int savedLimitBackward = rvf;
        rvf = rvd;
        rvd = rve - limitOffset;
        int endingsOffset = rve - rvd;
        int gerundOffset = rve - rvd;
        int reflexiveOffset;
        // A matched gerund ends this phase. Otherwise an optional reflexive ending is tried, then
        // adjectival, verb and noun, each one tried only if the one before it failed, and all from
        // the same saved position.
        if (!RemovePerfectiveGerund())
        {
            rvd = rve - gerundOffset;
            reflexiveOffset = rve - rvd;
            if (!RemoveReflexive())
            {
                rvd = rve - reflexiveOffset;
            }
            int suffixOffset = rve - rvd;
            if (!RemoveAdjectival())
            {
                rvd = rve - suffixOffset;
                if (!RemoveVerb())
                {
                    rvd = rve - suffixOffset;
                    RemoveNoun();
                }
            }
        }
        // These steps run whether or not the first phase matched: a one-character check that calls
        // rvi() on success, then RemoveDerivational, then TidyUp.
        rvd = rve - endingsOffset;
        int trailingOffset = rve - rvd;
        rvh = rvd;
        if (!rvl(1, ""))
        {
            rvd = rve - trailingOffset;
        }
        else
        {
            rvg = rvd;
            rvi();
        }
        int derivationalOffset = rve - rvd;
        RemoveDerivational();
        rvd = rve - derivationalOffset;
        int tidyUpOffset = rve - rvd;
        TidyUp();
        rvd = rve - tidyUpOffset;
        rvf = savedLimitBackward;
        // rvf gets back its earlier value, which is the start position recorded before
        // MarkRegions, and rvd returns there.
        rvd = rvf;
    }
}
