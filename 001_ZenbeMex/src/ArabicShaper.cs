/// <summary>
/// Turns the text in TextSource2 into contextual glyph codes written to OutputBuffer. ShapeText
/// first runs ComputeContexts, which gives every source index an Isolated, Initial, Medial or Final
/// context based on joining types. It then hands that array to exactly one of two passes:
/// ApplyFontLigatures when a FontMatch is present and reports addi() or addh(), otherwise
/// ApplyLamAlefLigatures. Both passes walk the source left to right and write each character's
/// presentation form with its source index. When two or three characters form a ligature they call
/// bxpo to replace output already written, and both finish with OutputBuffer.bzjb(). The font pass
/// looks ligatures up in one of two static tables, filled once by the static constructor and keyed
/// by PackKey.
/// </summary>
internal sealed class ArabicShaper : ShapingTransform
{
    /// <summary>
    /// May be null. In that case UsesFontLigatures returns false and only the lam-alef pass runs;
    /// otherwise its addi() result also picks which static table ApplyFontLigatures reads.
    /// </summary>
    private readonly FontMatch fontMatch;
    /// <summary>
    /// Static table shared by all instances and filled once by the static constructor. It is keyed
    /// by PackKey values built from two or three characters and their contexts, and is read only
    /// when fontMatch.addi() is false.
    /// </summary>
    private static readonly CharTable ligatures;
    /// <summary>
    /// Read instead of ligatures whenever fontMatch.addi() is true; every key in it is a
    /// two-character key.
    /// </summary>
    private static readonly CharTable alternateLigatures;
    internal override void ShapeText()
    {
        // Contexts are computed once from the unmodified source, and whichever pass runs reads the
        // same array.
        CharContext[] contexts = this.ComputeContexts();
        // The two passes are exclusive, so the Unicode lam-alef presentation forms are produced
        // only when font ligatures are off.
        if (UsesFontLigatures())
        {
            ApplyFontLigatures(contexts);
        }
        else
        {
            this.ApplyLamAlefLigatures(contexts);
        }
    }
    /// <summary>
    /// Returns one context per source index, decided in a single forward pass that may revise the
    /// last non-transparent character once the current one is found to join it. Worked case for
    /// three dual-joining letters A, B, C: at index 0 A is Isolated. At 1, B joins back to A, so A
    /// becomes Initial and B Final. At 2, C joins B, and B (Final, dual-joining) becomes Medial
    /// while C is Final, giving Initial, Medial, Final.
    /// </summary>
    private CharContext[] ComputeContexts()
    {
        // One slot per source index. Slots of transparent characters are written once and never
        // revised, because previousIndex never points at them.
        var contexts = new CharContext[TextSource2.djze()];
        // previousType, previousContext and previousIndex describe the last non-transparent
        // character, while previousChar is always the immediately preceding code unit. Starting
        // from NonJoining means index 0 can never join backward.
        var previousType = JoiningType.NonJoining;
        var previousContext = CharContext.Isolated;
        int previousIndex = 0;
        var previousChar = TextSource2[0];
        for (int i = 0; i < TextSource2.djze(); i++)
        {
            var current = TextSource2[i];
            // When djzg(i) is true, this character is kept from joining its predecessor whatever
            // the joining types say.
            bool isBreak = TextSource2.djzg(i);
            var type = ArabicPresentationForms.GetJoiningType(current);
            // Both tests are needed for a join: joinsBackward asks whether this character connects
            // to the one before it, and previousJoinsForward asks whether the last non-transparent
            // character connects to the one after it.
            bool joinsBackward = type == JoiningType.RightJoining || type == JoiningType.DualJoining || type == JoiningType.JoinCausing;
            bool previousJoinsForward = previousType == JoiningType.LeftJoining || previousType == JoiningType.DualJoining || previousType == JoiningType.JoinCausing;
            // A zero-width non-joiner (U+200C) directly before the current character also blocks
            // the join. This is checked on previousChar, the raw preceding code unit, not on the
            // tracked letter.
            if (joinsBackward && previousJoinsForward && previousChar != '\u200c' && !isBreak)
            {
                // The earlier letter gains a forward connection: Isolated becomes Initial if it
                // can join forward, and a Final dual-joining letter becomes Medial. A JoinCausing
                // predecessor matches neither branch and keeps its context.
                if (previousContext == CharContext.Isolated && (previousType == JoiningType.DualJoining || previousType == JoiningType.LeftJoining))
                {
                    contexts[previousIndex] = CharContext.Initial;
                }
                else if (previousContext == CharContext.Final && previousType == JoiningType.DualJoining)
                {
                    contexts[previousIndex] = CharContext.Medial;
                }
                // A joined character always starts as Final. It becomes Medial later only if the
                // next letter joins it and it is dual-joining.
                contexts[i] = CharContext.Final;
                previousContext = CharContext.Final;
                previousType = type;
                previousIndex = i;
            }
            else if (type != JoiningType.Transparent)
            {
                // A non-transparent character that does not join starts a new run as Isolated and
                // becomes the reference letter for the next index.
                contexts[i] = CharContext.Isolated;
                previousContext = CharContext.Isolated;
                previousType = type;
                previousIndex = i;
            }
            else
            {
                // Transparent characters are marked Isolated but leave the previous-letter state
                // untouched, so a letter followed by them can still join the letter after them.
                contexts[i] = CharContext.Isolated;
            }
            // Updated for every character, transparent ones included, so the non-joiner test looks
            // exactly one code unit back.
            previousChar = current;
        }
        return contexts;
    }
    /// <summary>
    /// Writes each character's presentation form and merges U+0644 followed by U+0627, U+0622,
    /// U+0623 or U+0625 into one Unicode lam-alef presentation form. Only a Medial or Initial lam
    /// yields a ligature; a lam in Isolated or Final context is written alone, and so is the alef
    /// after it. Transparent characters between the lam and the alef do not prevent the merge.
    /// </summary>
    private void ApplyLamAlefLigatures(CharContext[] contexts)
    {
        var pendingLam = '\uffff';
        int lamIndex = 0;
        // Output position read through bzja() before anything is written for the lam. A later
        // ligature replaces output starting from here, so transparent characters written after the
        // lam fall inside that range.
        int lamOutputPosition = 0;
        for (int i = 0; i < TextSource2.djze(); i++)
        {
            var current = TextSource2[i];
            var type = ArabicPresentationForms.GetJoiningType(current);
            // A waiting lam is dropped by any non-transparent character other than the four alef
            // codes. A zero-width non-joiner drops it unconditionally, and transparent characters
            // keep it waiting.
            if ((pendingLam == '\u0644' && current != '\u0627' && current != '\u0622' && current != '\u0623' && current != '\u0625' && type != JoiningType.Transparent) || current == '\u200c')
            {
                pendingLam = '\uffff';
            }
            // Any lam restarts the state with its own index and output position, even if another
            // lam was already waiting.
            if (current == '\u0644')
            {
                pendingLam = current;
                lamIndex = i;
                lamOutputPosition = OutputBuffer.bzja();
            }
            // This block also runs for the lam itself. No switch case matches U+0644, so ligature
            // stays '\0' and the lam falls through to be written normally.
            if (pendingLam == '\u0644')
            {
                var ligature = '\0';
                // A Medial lam is already joined to its predecessor, so it gets the final lam-alef
                // forms U+FEFC, U+FEF6, U+FEF8 and U+FEFA.
                if (contexts[lamIndex] == CharContext.Medial)
                {
                    switch (current)
                    {
                        case '\u0627':
                            ligature = '\ufefc';
                            break;
                        case '\u0622':
                            ligature = '\ufef6';
                            break;
                        case '\u0623':
                            ligature = '\ufef8';
                            break;
                        case '\u0625':
                            ligature = '\ufefa';
                            break;
                    }
                }
                else if (contexts[lamIndex] == CharContext.Initial)
                {
                    switch (current)
                    {
                        case '\u0627':
                            ligature = '\ufefb';
                            break;
                        case '\u0622':
                            ligature = '\ufef5';
                            break;
                        case '\u0623':
                            ligature = '\ufef7';
                            break;
                        case '\u0625':
                            ligature = '\ufef9';
                            break;
                    }
                }
                // bxpo receives the ligature, the output position saved for the lam and the alef's
                // source index. continue skips writing the alef, and storing the ligature in
                // pendingLam stops a second alef from pairing with the same lam.
                if (ligature != '\0')
                {
                    bxpo(ligature, lamOutputPosition, i);
                    pendingLam = ligature;
                    continue;
                }
            }
            // Every character not absorbed into a ligature is written in the form its computed
            // context selects, tagged with its source index.
            var shaped = ArabicPresentationForms.GetPresentationForm(current, contexts[i]);
            OutputBuffer.bzja(shaped, i);
        }
        // Called once, after the loop has handled every source index.
        OutputBuffer.bzjb();
    }
    /// <summary>
    /// Greedy left-to-right matching against one static table. At each index it tries a
    /// two-character key (previous plus current). If that misses, the next index exists and djzg(i
    /// + 1) is false, it tries a three-character key (previous, current, next). A hit replaces
    /// output through bxpo; a miss writes the normal presentation form. A hit stores the ligature
    /// as the previous character without moving startPosition, so a later key naming that ligature
    /// code can replace it again, chaining ligatures.
    /// </summary>
    private void ApplyFontLigatures(CharContext[] contexts)
    {
        // alternateLigatures wins whenever addi() is true, even if addh() is also true; ligatures
        // is used only when addh() alone enabled this pass.
        CharTable table = fontMatch.addi() ? alternateLigatures : ligatures;
        bool pairMatched = false;
        var previousChar = '\uffff';
        // Output position at which the last character written without merging began; every match
        // replaces output from here.
        int startPosition = 0;
        var previousContext = CharContext.Initial;
        for (int i = 0; i < TextSource2.djze(); i++)
        {
            var current = TextSource2[i];
            // Two-character key made of the current character with its context and the preceding
            // character or ligature with its recorded context.
            int key = ArabicShaper.PackKey(contexts[i], current, previousContext, previousChar);
            bool matched = table.bere(key);
            // The three-character key is tried only after the two-character key missed, so a
            // two-character entry wins at the same position. If djzg(i + 1) is true, no lookup
            // spans into the next index.
            if (!TextSource2.djzg(i + 1) && !matched && i + 1 < TextSource2.djze())
            {
                // The next character and its context fill the first slot, the current character
                // the second, and the previous character the third. The static three-character
                // entry is written in the same last-letter-first order.
                key = ArabicShaper.PackKey(contexts[i + 1], TextSource2[i + 1], contexts[i], current, previousContext, previousChar);
                pairMatched = table.bere(key);
            }
            if (matched | pairMatched)
            {
                // key holds whichever lookup ran last. That is the two-character key whenever
                // matched is true, because the pair lookup only runs after a miss.
                var ligature = table[key];
                // Replaces output from startPosition, where the previous character's glyph was
                // written, through the current source index (or the next one when a three-character
                // entry matched) with the ligature.
                bxpo(ligature, startPosition, pairMatched ? i + 1 : i);
                // The ligature becomes the predecessor with Isolated context, so the next key
                // pairs with the ligature code. For example, a medial 1605 after an initial 1604
                // yields 0xF29D, and 62109 equals 0xF29D, so a following medial 1581 or 1580 can
                // then match the entries keyed on it.
                previousChar = ligature;
                previousContext = CharContext.Isolated;
                if (pairMatched)
                {
                    // After a three-character match the next character is already covered by the
                    // ligature, so the loop skips it. pairMatched is then cleared so the next
                    // index starts fresh.
                    i++;
                }
                pairMatched = false;
            }
            else
            {
                previousChar = current;
                previousContext = contexts[i];
                // Read before writing, so a match at the next index replaces this character's
                // glyph together with the next one.
                startPosition = OutputBuffer.bzja();
                // On a miss the character is written in its contextual form with its source index,
                // and it becomes the predecessor for the next key.
                var shaped = ArabicPresentationForms.GetPresentationForm(current, contexts[i]);
                OutputBuffer.bzja(shaped, i);
            }
        }
        // Called once after the loop, as in the lam-alef pass.
        OutputBuffer.bzjb();
    }
    /// <summary>
    /// Packs two characters and their contexts into one int. Bits 0–5 hold character minus 1568,
    /// the context starts at bit 6, bits 8–13 hold previousCharacter minus 1568, and
    /// previousContext starts at bit 14. The fields stay separate only for characters 1568 through
    /// 1631 and context values below 4. Example: (Final, 1605, Initial, 1576) gives 37 | (Final
    /// &lt;&lt; 6) | (8 &lt;&lt; 8), that is 37 | (Final &lt;&lt; 6) | 2048 | (Initial &lt;&lt;
    /// 14).
    /// </summary>
    private static int PackKey(CharContext context, int character, CharContext previousContext, int previousCharacter)
    {
        // Subtraction binds before the shift and the shift before |, so each field is offset, then
        // shifted, then combined.
        return character - 1568 | ((int)context << 6) | (previousCharacter - 1568 << 8) | ((int)previousContext << 14);
    }
    /// <summary>
    /// Adds a third character to the two-character key. beforeCharacter goes in without the 1568
    /// offset starting at bit 16, and beforeContext starts at bit 22. Lookups in ApplyFontLigatures
    /// and the static entry both use this same overload, so their keys agree.
    /// </summary>
    private static int PackKey(CharContext context, int character, CharContext previousContext, int previousCharacter, CharContext beforeContext, int beforeCharacter)
    {
        return ArabicShaper.PackKey(context, character, previousContext, previousCharacter) | beforeCharacter << 16 | (int)beforeContext << 22;
    }
    /// <summary>
    /// True only for a non-null font match that reports addi() or addh(); in every other case
    /// ShapeText uses the lam-alef pass.
    /// </summary>
    private bool UsesFontLigatures()
    {
        return fontMatch != null && (fontMatch.addi() || fontMatch.addh());
    }
    /// <summary>
    /// match is stored as given, possibly null; UsesFontLigatures is the only gate before
    /// ApplyFontLigatures dereferences it.
    /// </summary>
    internal ArabicShaper(ITextContext context, FontMatch match) : base(context)
    {
        fontMatch = match;
    }
    /// <summary>
    /// Runs once, before the type is first used, and fills both tables. Every key is built with the
    /// same PackKey overloads the lookups use, so new entries must keep the current-then-previous
    /// argument order.
    /// </summary>
    static ArabicShaper()
    {
        ligatures = new CharTable();
        alternateLigatures = new CharTable();
        // Two-character entries: the current character with its context, then the preceding
        // character with its context, mapped to the code written for that pair.
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1605, CharContext.Initial, 1576)] = '\uf202';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1605, CharContext.Initial, 1578)] = '\uf203';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1605, CharContext.Initial, 1579)] = '\uf204';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1605, CharContext.Initial, 1604)] = '\uf205';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1605, CharContext.Initial, 1606)] = '\uf206';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1580, CharContext.Initial, 1604)] = '\uf212';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1581, CharContext.Initial, 1604)] = '\uf213';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1582, CharContext.Initial, 1604)] = '\uf214';
        // Some pairs appear twice, once with a Medial and once with a Final current character, so
        // the same code is found whether or not the second letter joins onward.
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1585, CharContext.Medial, 1576)] = '\uf215';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1585, CharContext.Medial, 1576)] = '\uf215';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1585, CharContext.Medial, 1578)] = '\uf216';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1585, CharContext.Medial, 1578)] = '\uf216';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1585, CharContext.Medial, 1610)] = '\uf217';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1585, CharContext.Medial, 1610)] = '\uf217';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1587)] = '\uf218';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1588)] = '\uf219';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1607, CharContext.Initial, 1604)] = '\uf21a';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1610, CharContext.Medial, 1576)] = '\uf21d';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1610, CharContext.Medial, 1578)] = '\uf21e';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1610, CharContext.Medial, 1606)] = '\uf21f';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1580, CharContext.Initial, 1576)] = '\uf280';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1581, CharContext.Initial, 1576)] = '\uf281';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1582, CharContext.Initial, 1576)] = '\uf282';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1580, CharContext.Initial, 1578)] = '\uf283';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1581, CharContext.Initial, 1578)] = '\uf284';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1582, CharContext.Initial, 1578)] = '\uf285';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1580, CharContext.Initial, 1604)] = '\uf286';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1581, CharContext.Initial, 1604)] = '\uf287';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1582, CharContext.Initial, 1604)] = '\uf288';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1580, CharContext.Initial, 1605)] = '\uf289';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1581, CharContext.Initial, 1605)] = '\uf28a';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1582, CharContext.Initial, 1605)] = '\uf28b';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1580, CharContext.Initial, 1606)] = '\uf28c';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1581, CharContext.Initial, 1606)] = '\uf28d';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1582, CharContext.Initial, 1606)] = '\uf28e';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1580, CharContext.Initial, 1610)] = '\uf28f';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1581, CharContext.Initial, 1610)] = '\uf290';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1582, CharContext.Initial, 1610)] = '\uf291';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1606, CharContext.Medial, 1576)] = '\uf292';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1606, CharContext.Medial, 1578)] = '\uf293';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1606, CharContext.Medial, 1610)] = '\uf294';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1609, CharContext.Initial, 1604)] = '\uf295';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1576)] = '\uf296';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1578)] = '\uf297';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1606)] = '\uf298';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1610)] = '\uf299';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1580)] = '\uf29a';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1581)] = '\uf29b';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1582)] = '\uf29c';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1604)] = '\uf29d';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1605, CharContext.Initial, 1605)] = '\uf29e';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1610, CharContext.Initial, 1601)] = '\uf29f';
        // 1604 followed by 1575, 1571, 1570 or 1573: the second letter may be Medial or Final, and
        // an Initial 1604 gets a different code from a Medial 1604.
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1575, CharContext.Initial, 1604)] = '\uf2dc';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1575, CharContext.Initial, 1604)] = '\uf2dc';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1575, CharContext.Medial, 1604)] = '\uf2dd';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1575, CharContext.Medial, 1604)] = '\uf2dd';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1571, CharContext.Initial, 1604)] = '\uf2de';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1571, CharContext.Initial, 1604)] = '\uf2de';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1571, CharContext.Medial, 1604)] = '\uf2df';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1571, CharContext.Medial, 1604)] = '\uf2df';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1570, CharContext.Initial, 1604)] = '\uf2e0';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1570, CharContext.Initial, 1604)] = '\uf2e0';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1570, CharContext.Medial, 1604)] = '\uf2e1';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1570, CharContext.Medial, 1604)] = '\uf2e1';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1573, CharContext.Initial, 1604)] = '\uf2e2';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1573, CharContext.Initial, 1604)] = '\uf2e2';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1573, CharContext.Medial, 1604)] = '\uf2e3';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1573, CharContext.Medial, 1604)] = '\uf2e3';
        // Each of 1614, 1615, 1616, 1611, 1612 and 1613 followed by 1617 gets 16 entries, one per
        // combination of the two contexts, all mapping to the same code. These pairs therefore
        // match whatever the contexts.
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1614)] = '\uf2ec';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1615)] = '\uf2ed';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1616)] = '\uf2f0';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1611)] = '\uf2ee';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1612)] = '\uf2ef';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1613)] = '\uf2ff';
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1613)] = '\uf2ff';
        // The previous character here is 62109 (0xF29D) with Isolated context, which is how
        // ApplyFontLigatures records a ligature it just wrote. These keys therefore extend the
        // code stored for a medial 1605 after an initial 1604.
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1581, CharContext.Isolated, 62109)] = '\uf210';
        ligatures[ArabicShaper.PackKey(CharContext.Medial, 1580, CharContext.Isolated, 62109)] = '\uf211';
        // Only three-character entry: an Initial 1604, a Medial 1604, then a Final 1607. It is
        // reached by the pair attempt at the middle 1604, because ligatures holds no two-character
        // key with 1604 as the current character.
        ligatures[ArabicShaper.PackKey(CharContext.Final, 1607, CharContext.Medial, 1604, CharContext.Initial, 1604)] = '\uf201';
        // 1604 followed by 1575, 1571, 1570 or 1573, with the 1604 Initial or Medial and the
        // second letter Medial or Final.
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1575, CharContext.Initial, 1604)] = '\uf1bc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1575, CharContext.Medial, 1604)] = '\uf1bc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1575, CharContext.Initial, 1604)] = '\uf1bc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1575, CharContext.Medial, 1604)] = '\uf1bc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1575, CharContext.Initial, 1604)] = '\uf1bd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1575, CharContext.Medial, 1604)] = '\uf1bd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1575, CharContext.Initial, 1604)] = '\uf1bd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1575, CharContext.Medial, 1604)] = '\uf1bd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1571, CharContext.Initial, 1604)] = '\uf1be';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1571, CharContext.Medial, 1604)] = '\uf1be';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1571, CharContext.Initial, 1604)] = '\uf1be';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1571, CharContext.Medial, 1604)] = '\uf1be';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1571, CharContext.Initial, 1604)] = '\uf1bf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1571, CharContext.Medial, 1604)] = '\uf1bf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1571, CharContext.Initial, 1604)] = '\uf1bf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1571, CharContext.Medial, 1604)] = '\uf1bf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1570, CharContext.Initial, 1604)] = '\uf1c0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1570, CharContext.Medial, 1604)] = '\uf1c0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1570, CharContext.Initial, 1604)] = '\uf1c0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1570, CharContext.Medial, 1604)] = '\uf1c0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1570, CharContext.Initial, 1604)] = '\uf1c1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1570, CharContext.Medial, 1604)] = '\uf1c1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1570, CharContext.Initial, 1604)] = '\uf1c1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1570, CharContext.Medial, 1604)] = '\uf1c1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1573, CharContext.Initial, 1604)] = '\uf1c2';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1573, CharContext.Medial, 1604)] = '\uf1c2';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1573, CharContext.Initial, 1604)] = '\uf1c2';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1573, CharContext.Medial, 1604)] = '\uf1c2';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1573, CharContext.Initial, 1604)] = '\uf1c3';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1573, CharContext.Medial, 1604)] = '\uf1c3';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1573, CharContext.Initial, 1604)] = '\uf1c3';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1573, CharContext.Medial, 1604)] = '\uf1c3';
        // The same 16-combination entries for 1617 after 1614, 1615, 1616, 1611, 1612 and 1613 as
        // in ligatures, mapped to this table's own codes.
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1614)] = '\uf1cc';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1615)] = '\uf1cd';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1616)] = '\uf1d0';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1611)] = '\uf1ce';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1612)] = '\uf1cf';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Isolated, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Initial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Medial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Isolated, 1617, CharContext.Final, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Isolated, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Initial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Medial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Initial, 1617, CharContext.Final, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Isolated, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Initial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Medial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Medial, 1617, CharContext.Final, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Isolated, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Initial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Medial, 1613)] = '\uf1d1';
        alternateLigatures[ArabicShaper.PackKey(CharContext.Final, 1617, CharContext.Final, 1613)] = '\uf1d1';
    }
}
