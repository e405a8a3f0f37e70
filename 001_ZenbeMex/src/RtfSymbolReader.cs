/*
 * Reads RTF through the base tokenizer and post-processes each entry it yields. After the base
 * reads an entry, control-word entries are matched against a fixed set of keywords and, on a
 * match, get one character appended to the current buffer, while text entries are decoded with the
 * encoding of the active code page. The code page starts at 1252 and can be changed with
 * SetCodePage between reads; a change applies only to text entries read afterwards. Keywords that
 * match nothing, and entries of any other kind, are left as the base produced them.
 */
using System.IO;
using System.Text;

/// <summary>
/// Reads RTF and turns control symbols into characters.
/// </summary>
internal class RtfSymbolReader : StreamTokenizer
{
    /// <summary>
    /// The code page number the encoding field was created from; it stays 0 until the constructor's
    /// SetCodePage call, so that first call sees a different page and fetches an encoding.
    /// </summary>
    private int codePage;

    /// <summary>
    /// Used by ReadEntry to decode text entries; null until the constructor runs SetCodePage.
    /// </summary>
    private System.Text.Encoding encoding;

    /// <summary>
    /// Initializes a new instance of the <see cref="RtfSymbolReader"/> class.
    /// </summary>
    /// <param name="d">The source stream.</param>
    internal RtfSymbolReader(Stream d)
        : base(d)
    {
        // Sets up the encoding before any entry can be read, so text entries have an encoding from
        // the first read.
        SetCodePage(1252);
    }

    /// <summary>
    /// Switches the reader to use an encoding that corresponds to the value passed in the <paramref name="d"/> parameter.
    /// </summary>
    internal void SetCodePage(int d)
    {
        // A page of 0 is treated as the default 1252, so SetCodePage(0) and SetCodePage(1252) have
        // the same effect.
        if (d == 0)
        {
            d = 1252;
        }

        // Skipping an unchanged page avoids looking up the encoding again; for example, passing
        // 1252 twice in a row fetches it only once.
        if (d != codePage)
        {
            // The encoding is assigned before the number, so if GetEncoding throws for an unknown
            // or unavailable page, both fields keep their earlier values and the reader goes on
            // with the old encoding.
            encoding = Encoding.GetEncoding(d);
            codePage = d;
        }
    }

    /// <summary>
    /// Reads the next entry and converts control words and text.
    /// </summary>
    internal override void ReadEntry()
    {
        // The base must read first; the kind and buffer checked below belong to the entry it just
        // produced.
        base.ReadEntry();

        ReadMode mode = base.CurrentBuffer().GetKind();

        switch (mode)
        {
            // Only these two kinds are touched; any other kind of entry passes through unchanged.
            case ReadMode.ControlWord:
                ConvertSymbol();
                break;
            // Decoding uses the encoding current at this moment, so a SetCodePage call affects
            // only text entries read after it.
            case ReadMode.Text:
                base.CurrentBuffer().Decode(encoding);
                break;
        }
    }

    /// <summary>
    /// Checks if the current symbol has an alternative representation in RTF.
    /// </summary>
    private void ConvertSymbol()
    {
        // A control-word entry may carry no keyword; in that case nothing is appended.
        string keyword = this.CurrentBuffer().GetKeyword();

        if (keyword != null)
        {
            int length = keyword.Length;

            // Dispatches first on length and then on one character of the keyword, so each full
            // string comparison below runs only against the few keywords sharing that length and
            // character. A length with no case here, such as 3, leaves the buffer unchanged.
            switch (length)
            {
                // For two-character keywords the second character selects the candidate; an
                // unlisted second character, or a failed full comparison, returns without
                // appending.
                case 2:
                    switch (keyword[1])
                    {
                        case 'u':
                            if (keyword == "" + StringTable2.Lookup(-2076744321) + "")
                            {
                                // The numeric parameter is cast straight to a char, which in the
                                // default unchecked context keeps only its low 16 bits: a
                                // parameter of -4064 becomes U+F020 (65536 - 4064 = 61472). It
                                // appends directly instead of through Emit, with the same result.
                                this.CurrentBuffer().Append((char)this.CurrentBuffer().GetParameter());
                                return;
                            }

                            return;
                        case '~':
                            if (keyword == "" + StringTable2.Lookup(-2076648346) + "")
                            {
                                // Appends a non-breaking space, U+00A0.
                                Emit('\u00A0');
                                return;
                            }

                            return;
                        case '-':
                            if (keyword == "" + StringTable2.Lookup(-2076875363) + "")
                            {
                                Emit('\u001f');
                                return;
                            }

                            return;
                        case '_':
                            if (keyword == "" + StringTable2.Lookup(-2076249340) + "")
                            {
                                Emit('\u001e');
                                return;
                            }

                            return;
                        case '\\':
                            if (keyword == "" + StringTable2.Lookup(-2076896326) + "")
                            {
                                Emit('\\');
                                return;
                            }

                            return;
                        case '{':
                            if (keyword == "" + StringTable2.Lookup(-2076249293) + "")
                            {
                                Emit('{');
                                return;
                            }

                            return;
                        case '}':
                            if (keyword == "" + StringTable2.Lookup(-2076249302) + "")
                            {
                                Emit('}');
                                return;
                            }

                            return;
                        case ':':
                            if (keyword == "" + StringTable2.Lookup(-2076613828) + "")
                            {
                                Emit('\\');
                                // Besides appending a backslash, this match also changes the
                                // buffer's kind to the looked-up value; it is the only branch here
                                // that alters the kind, so later code sees this entry differently
                                // from the plain backslash cases.
                                this.CurrentBuffer().SetKind("" + StringTable2.Lookup(-2076895508) + "");
                                return;
                            }

                            return;
                        case '|':
                            if (keyword == "" + StringTable2.Lookup(-2076648291) + "")
                            {
                                Emit('\\');
                                return;
                            }

                            return;
                    }

                    return;
                // Four-character keywords are told apart by their second character and emit a tab
                // or U+FEFF.
                case 4:
                    switch (keyword[1])
                    {
                        case 't':
                            if (keyword == "" + StringTable2.Lookup(-2076647650) + "")
                            {
                                Emit('\t');
                                return;
                            }

                            return;
                        case 'z':
                            if (keyword == "" + StringTable2.Lookup(-2076647669) + "")
                            {
                                Emit('\ufeff');
                                return;
                            }

                            return;
                    }

                    return;
                case 5:
                    switch (keyword[1])
                    {
                        case 'p':
                            if (keyword == "" + StringTable2.Lookup(-2076648300) + "")
                            {
                                Emit('\f');
                                return;
                            }

                            return;
                        case 'l':
                            if (keyword == "" + StringTable2.Lookup(-2076648320) + "")
                            {
                                Emit('\v');
                                return;
                            }

                            return;
                        case 'z':
                            if (keyword == "" + StringTable2.Lookup(-2076648260) + "")
                            {
                                Emit('\u200c');
                                return;
                            }

                            // Two keywords share length 5 and second character z, so both are
                            // compared in turn; they give U+200C and U+200B respectively.
                            if (keyword == "" + StringTable2.Lookup(-2076648280) + "")
                            {
                                Emit('\u200b');
                                return;
                            }

                            return;
                    }

                    return;
                case 6:
                    // Six-character keywords are told apart by their fourth character (index 3)
                    // rather than the second, which the other lengths use.
                    switch (keyword[3])
                    {
                        case 'n':
                            if (keyword == "" + StringTable2.Lookup(-2076647501) + "")
                            {
                                Emit('\u200d');
                                return;
                            }

                            return;
                        case 'f':
                            if (keyword == "" + StringTable2.Lookup(-2076647506) + "")
                            {
                                Emit('\u0002');
                                return;
                            }

                            return;
                        case 'a':
                            if (keyword == "" + StringTable2.Lookup(-2076647463) + "")
                            {
                                Emit('\u0005');
                                return;
                            }

                            return;
                    }

                    return;
                case 7:
                    switch (keyword[1])
                    {
                        case 'c':
                            if (keyword == "" + StringTable2.Lookup(-2076648284) + "")
                            {
                                Emit('\u000e');
                                return;
                            }

                            return;
                        // Two seven-character keywords share second character e and are compared
                        // in turn, giving an em dash and an en dash respectively.
                        case 'e':
                            if (keyword == "" + StringTable2.Lookup(-2076648234) + "")
                            {
                                Emit('—');
                                return;
                            }

                            if (keyword == "" + StringTable2.Lookup(-2076648256) + "")
                            {
                                Emit('–');
                                return;
                            }

                            return;
                        case 'b':
                            if (keyword == "" + StringTable2.Lookup(-2076260804) + "")
                            {
                                Emit('•');
                                return;
                            }

                            return;
                        case 'l':
                            if (keyword == "" + StringTable2.Lookup(-2076648206) + "")
                            {
                                Emit('‘');
                                return;
                            }

                            return;
                        case 'r':
                            if (keyword == "" + StringTable2.Lookup(-2076648212) + "")
                            {
                                Emit('’');
                                return;
                            }

                            return;
                    }

                    return;
                case 8:
                    switch (keyword[1])
                    {
                        case 'e':
                            if (keyword == "" + StringTable2.Lookup(-2076647680) + "")
                            {
                                Emit('\u2003');
                                // From here down the branches use break instead of return; since
                                // nothing follows the outer switch, the effect is the same and the
                                // method ends after at most one append.
                                break;
                            }

                            if (keyword == "" + StringTable2.Lookup(-2076647631) + "")
                            {
                                Emit('\u2002');
                                break;
                            }

                            break;
                        case 'q':
                            if (keyword == "" + StringTable2.Lookup(-2076647646) + "")
                            {
                                Emit('\u2005');
                                break;
                            }

                            break;
                        case 'l':
                            if (keyword == "" + StringTable2.Lookup(-2076647597) + "")
                            {
                                Emit('\u200e');
                                break;
                            }

                            break;
                        case 'r':
                            if (keyword == "" + StringTable2.Lookup(-2076647604) + "")
                            {
                                Emit('\u200f');
                                break;
                            }

                            break;
                        case 's':
                            if (keyword == "" + StringTable2.Lookup(-2076647555) + "")
                            {
                                // Emits a form feed, the same character as one of the
                                // five-character keywords, so two different keywords produce
                                // identical output.
                                Emit('\f');
                                break;
                            }

                            break;
                    }

                    break;
                case 10:
                    switch (keyword[1])
                    {
                        case 'l':
                            if (keyword == "" + StringTable2.Lookup(-2076647570) + "")
                            {
                                // Ten-character keywords give left and right double quotation
                                // marks or the control character U+0004.
                                Emit('“');
                                break;
                            }

                            break;
                        case 'r':
                            if (keyword == "" + StringTable2.Lookup(-2076647523) + "")
                            {
                                Emit('”');
                                break;
                            }

                            break;
                        case 'c':
                            if (keyword == "" + StringTable2.Lookup(-2076647540) + "")
                            {
                                Emit('\u0004');
                                break;
                            }

                            break;
                    }

                    break;
                // Nine-character keywords have a single candidate, so it is compared directly
                // without a character switch.
                case 9:
                    if (keyword == "" + StringTable2.Lookup(-2076647468) + "")
                    {
                        Emit('\u0003');
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Outputs a character to the RTF char stream.
    /// </summary>
    /// <param name="d">Character to output.</param>
    private void Emit(char d)
    {
        // The character is appended to the current entry's buffer, the same buffer ReadEntry just
        // inspected, so the result travels with that entry to whatever reads it next.
        this.CurrentBuffer().Append(d);
    }
}
