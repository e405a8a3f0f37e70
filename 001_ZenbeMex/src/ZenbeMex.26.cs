/*
 * Turns document text into callback calls, mirrors paired brackets, pads and unpads cipher blocks,
 * and reads two kinds of record. TextRunEmitter walks a string one code point at a time and
 * buffers ordinary characters into runs. It ends a run at each control code point and at each
 * script-driven font or locale change, then hands the run and the break to an ILayoutCallback.
 * BracketMirror is a lookup from a character to its paired mirror. NibbleSealCipher wraps another
 * block writer and adds a padding layer around each block; RecordState reads a JSON-like record
 * and PacketHeader reads a fixed binary header.
 */
using System;

/// <summary>
/// Collects characters into runs and reports each run, and each special code point between runs, to
/// the callback in document order. The buffer, the current font, script, font name and locale, and
/// the per-script caches are instance state shared by every Append call, so one instance must not
/// be used by two callers at once.
/// </summary>
internal sealed class TextRunEmitter
{
    /// <summary>
    /// Passes false for substituteYen, so a backslash is never replaced by code point 165 on this
    /// path.
    /// </summary>
    internal TextRunEmitter(ILayoutCallback callback, ZenbeMex.Settings.CompatibilityOptions options, CompatibilityLevel splitFlags) : this(callback, options, splitFlags, false)
    {
    }
    internal TextRunEmitter(ILayoutCallback callback, ZenbeMex.Settings.CompatibilityOptions options, CompatibilityLevel splitFlags, bool substituteYen)
    {
        // Only the callback is checked here; compatibilityOptions is read only on the backslash
        // path and only after substituteYen is true, so null options fail only when substituteYen
        // is set.
        if (callback == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076664863));
        }

        this.callback = callback;
        compatibilityOptions = options;
        this.splitFlags = splitFlags;
        this.substituteYen = substituteYen;
    }

    /// <summary>
    /// Sends the inline's text with the inline's own font through the same splitting as any other
    /// text.
    /// </summary>
    internal void AppendInline(ZenbeMex.Inline inline)
    {
        AppendText(inline.GetText(), inline.Font);
    }

    /// <summary>
    /// Each call starts a fresh run: the caches and buffer are cleared, so nothing buffered by an
    /// earlier call can merge into this text. The closing Flush leaves the buffer empty again.
    /// </summary>
    internal void AppendText(string text, ZenbeMex.Font font)
    {
        // The caches belong to the previous font and must be dropped before the new font is
        // queried.
        ResetCache();
        ClearBuffer();
        this.font = font;
        // currentScript is not reset, so the first comparison uses the script left by the previous
        // call (Ascii on a new instance). When the split flag is off, the empty name stays fixed
        // and is never compared.
        currentFontName = (splitFlags & CompatibilityLevel.SplitOnFontChange) != 0 ? GetFontName(currentScript) : string.Empty;
        currentLocaleId = (splitFlags & CompatibilityLevel.SplitOnLocaleChange) != 0 ? GetLocaleId(currentScript) : -1;
        // The one enumerator is reused by setting new text, so no enumerator is allocated per
        // call.
        codePoints.SetText(text);
        foreach (int codePoint in codePoints)
        {
            // Each special code point first flushes pending text, so the callback receives the run
            // and then the break in the order they appear in the string.
            switch (codePoint)
            {
                case 13:
                    Flush();
                    callback.WriteSoftBreak(this.font);
                    break;
                case 11:
                    Flush();
                    callback.WriteLineBreak(this.font);
                    break;
                case 12:
                    Flush();
                    callback.WritePageBreak(this.font);
                    break;
                case 14:
                    Flush();
                    callback.WriteColumnBreak(this.font);
                    break;
                case 9:
                    Flush();
                    callback.WriteTab(this.font);
                    break;
                // Code points 160 and 8194 both end up in WriteNonBreakingSpace.
                case 160:
                    Flush();
                    callback.WriteNonBreakingSpace(this.font);
                    break;
                case 30:
                    Flush();
                    callback.WriteSeparator(this.font);
                    break;
                case 31:
                    Flush();
                    callback.WriteMarker(this.font);
                    break;
                case 173:
                    Flush();
                    callback.WriteRightToLeftMark(this.font);
                    break;
                case 8194:
                    Flush();
                    callback.WriteNonBreakingSpace(this.font);
                    break;
                // A space skips the script lookup, so it joins whatever run is open, never causes
                // a split and never changes currentScript.
                case 32:
                    AppendCodePoint(codePoint);
                    break;
                // When the callback reports support, the backslash becomes a field-start call;
                // otherwise it is an ordinary character.
                case 92:
                    if (callback.IsSupported())
                    {
                        Flush();
                        callback.WriteFieldStart(this.font);
                        break;
                    }

                    // All three conditions must hold for 165 to replace the backslash; the second
                    // is not evaluated unless substituteYen is true. The font's far-east locale is
                    // compared with 17 through ByteMask.SameByte.
                    bool useYen = substituteYen && compatibilityOptions.DoNotLeaveBackslashAlone && ByteMask.SameByte(this.font.LocaleIdFarEast, 17);
                    AppendCharacter(useYen ? 165 : codePoint);
                    break;
                case 8207:
                    Flush();
                    callback.WriteDirectionMark(this.font, true);
                    break;
                case 8206:
                    Flush();
                    callback.WriteDirectionMark(this.font, false);
                    break;
                // Code point 2 is dropped without flushing, so text on both sides of it stays in
                // one run.
                case 2:
                    break;
                default:
                    AppendCharacter(codePoint);
                    break;
            }
        }

        // Emits the last run; an empty buffer makes this a no-op.
        Flush();
    }

    /// <summary>
    /// Null names and -1 locale ids are the "not fetched" markers that GetFontName and GetLocaleId
    /// test.
    /// </summary>
    private void ResetCache()
    {
        asciiFontName = null;
        farEastFontName = null;
        otherFontName = null;
        complexFontName = null;
        asciiLocaleId = -1;
        otherLocaleId = -1;
        farEastLocaleId = -1;
        complexLocaleId = -1;
    }

    /// <summary>
    /// Asks the font once per script and keeps the answer until ResetCache. A name that
    /// StringHelper.IsValid rejects is not kept, so that script is queried again on every call.
    /// Unknown script values share the Other slot.
    /// </summary>
    private string GetFontName(ScriptKind script)
    {
        switch (script)
        {
            case ScriptKind.Ascii:
                if (!StringHelper.IsValid(asciiFontName))
                {
                    asciiFontName = font.GetScriptFontName(script);
                }

                return asciiFontName;
            case ScriptKind.ComplexScript:
                if (!StringHelper.IsValid(complexFontName))
                {
                    complexFontName = font.GetScriptFontName(script);
                }

                return complexFontName;
            case ScriptKind.FarEast:
                if (!StringHelper.IsValid(farEastFontName))
                {
                    farEastFontName = font.GetScriptFontName(script);
                }

                return farEastFontName;
            case ScriptKind.Other:
            default:
                if (!StringHelper.IsValid(otherFontName))
                {
                    otherFontName = font.GetScriptFontName(script);
                }

                return otherFontName;
        }
    }

    /// <summary>
    /// Same caching as GetFontName, with -1 as the empty marker; a font that returns -1 is asked
    /// again on every call.
    /// </summary>
    private int GetLocaleId(ScriptKind script)
    {
        switch (script)
        {
            case ScriptKind.Ascii:
                if (asciiLocaleId == -1)
                {
                    asciiLocaleId = font.GetScriptLocaleId(script);
                }

                return asciiLocaleId;
            case ScriptKind.ComplexScript:
                if (complexLocaleId == -1)
                {
                    complexLocaleId = font.GetScriptLocaleId(script);
                }

                return complexLocaleId;
            case ScriptKind.FarEast:
                if (farEastLocaleId == -1)
                {
                    farEastLocaleId = font.GetScriptLocaleId(script);
                }

                return farEastLocaleId;
            case ScriptKind.Other:
            default:
                if (otherLocaleId == -1)
                {
                    otherLocaleId = font.GetScriptLocaleId(script);
                }

                return otherLocaleId;
        }
    }

    /// <summary>
    /// Finds the character's script, then compares the font name and locale for that script with
    /// the current ones, but only for the enabled split flags. For example, with SplitOnFontChange
    /// on, "ab" buffered under Ascii and a third character whose script maps to a different font
    /// name: "ab" is flushed, then the third character starts a new run.
    /// </summary>
    private void AppendCharacter(int codePoint)
    {
        ScriptKind script = GetScript(codePoint);
        string fontName = currentFontName;
        bool fontChanged = false;
        if ((splitFlags & CompatibilityLevel.SplitOnFontChange) != 0)
        {
            fontName = GetFontName(script);
            fontChanged = fontName != currentFontName;
        }

        int localeId = currentLocaleId;
        bool localeChanged = false;
        if ((splitFlags & CompatibilityLevel.SplitOnLocaleChange) != 0)
        {
            localeId = GetLocaleId(script);
            localeChanged = !(localeId == currentLocaleId);
        }

        // The flush happens before the current values are updated, so the finished run is reported
        // with the script it was built under.
        if (fontChanged || localeChanged)
        {
            Flush();
        }

        currentScript = script;
        currentFontName = fontName;
        currentLocaleId = localeId;
        AppendCodePoint(codePoint);
    }

    /// <summary>
    /// The script depends on the current font as well as on the code point.
    /// </summary>
    private ScriptKind GetScript(int codePoint)
    {
        return DocumentHelpers.ResolveScriptOfFont(codePoint, font);
    }

    /// <summary>
    /// Sends nothing for an empty buffer, so back-to-back breaks produce no empty runs. The run is
    /// labeled with currentScript, the script of its last non-space character.
    /// </summary>
    private void Flush()
    {
        if (buffer.Length > 0)
        {
            callback.WriteText(font, buffer.ToString(), currentScript);
            ClearBuffer();
        }
    }

    /// <summary>
    /// Does the same as AppendFieldResult: only the field's result text is emitted.
    /// </summary>
    internal void AppendField(ZenbeMex.Fields.Field field)
    {
        EmitResultInlines(field);
    }

    /// <summary>
    /// Emits only the inline nodes of the field's result, skipping the code parts of nested fields.
    /// Trace for a nested field inside the result: FieldStart makes depth 1, its code is skipped,
    /// FieldSeparator makes depth 0, its result is emitted, and FieldEnd with a separator leaves
    /// depth at 0. A nested field with no separator is fully skipped, because its FieldEnd does the
    /// decrement. A null range emits nothing.
    /// </summary>
    private void EmitResultInlines(ZenbeMex.Fields.Field field)
    {
        NodeRange range = field.GetResultRange();
        if (range == null)
        {
            return;
        }

        int depth = 0;
        NodeEnumerator enumerator = new NodeEnumerator(range);
        try
        {
            while (enumerator.MoveNextNodeOrSkip(true))
            {
                ZenbeMex.Node node = enumerator.GetCurrentNode();
                switch (node.NodeType)
                {
                    case ZenbeMex.NodeType.FieldStart:
                        depth++;
                        break;
                    case ZenbeMex.NodeType.FieldSeparator:
                        depth--;
                        break;
                    case ZenbeMex.NodeType.FieldEnd:
                        if (!((ZenbeMex.Fields.FieldEnd)node).HasSeparator)
                        {
                            depth--;
                        }

                        break;
                    default:
                        // Non-inline nodes at depth 0 are passed over without any callback.
                        if (depth == 0)
                        {
                            ZenbeMex.Inline inline = node as ZenbeMex.Inline;
                            if (inline != null)
                            {
                                AppendInline(inline);
                            }
                        }

                        break;
                }
            }
        }
        finally
        {
            ((System.IDisposable)enumerator).Dispose();
        }
    }

    internal void AppendFieldResult(ZenbeMex.Fields.Field field)
    {
        EmitResultInlines(field);
    }

    /// <summary>
    /// Each run gets its own Font built from its properties and its own AppendText call, so runs
    /// are never merged and the caches are rebuilt for each run.
    /// </summary>
    internal void AppendFieldRuns(ZenbeMex.Fields.Field field)
    {
        foreach (ZenbeMex.Run run in FieldHelper.GetResultRuns(field))
        {
            ZenbeMex.Font runFont = ZenbeMex.Font.FromProperties((IPropertyStore)run.GetRunProperties(), run.Document);
            AppendText(run.Text, runFont);
        }
    }

    /// <summary>
    /// The encoding of the code point into the buffer is left to UnicodeHelper2.
    /// </summary>
    private void AppendCodePoint(int codePoint)
    {
        UnicodeHelper2.AppendCodePoint(buffer, codePoint);
    }

    private void ClearBuffer()
    {
        // Setting Length to 0 keeps the builder's capacity for the next run.
        buffer.Length = 0;
    }

    private readonly ILayoutCallback callback;

    /// <summary>
    /// Replaced on every AppendText; the caches, GetScript and every callback call read it.
    /// </summary>
    private ZenbeMex.Font font;

    /// <summary>
    /// Font name of the open run; stays empty when font splitting is off.
    /// </summary>
    private string currentFontName;

    /// <summary>
    /// Locale id of the open run; stays -1 when locale splitting is off.
    /// </summary>
    private int currentLocaleId;

    private readonly ZenbeMex.Settings.CompatibilityOptions compatibilityOptions;

    private readonly CompatibilityLevel splitFlags;

    private readonly bool substituteYen;

    /// <summary>
    /// Holds the open run; 2048 is only the starting capacity and the builder grows past it.
    /// </summary>
    private readonly System.Text.StringBuilder buffer = new System.Text.StringBuilder(2048);

    /// <summary>
    /// Script of the open run; it carries over from one AppendText call to the next.
    /// </summary>
    private ScriptKind currentScript = ScriptKind.Ascii;

    private readonly CodePointEnumerator codePoints = new CodePointEnumerator(string.Empty);

    /// <summary>
    /// The four name and four id fields below are per-script caches cleared by ResetCache; -1 and
    /// null mean "not fetched yet".
    /// </summary>
    private string asciiFontName;

    private string otherFontName;

    private string farEastFontName;

    private string complexFontName;

    private int asciiLocaleId = -1;

    private int otherLocaleId = -1;

    private int farEastLocaleId = -1;

    private int complexLocaleId = -1;
}

/// <summary>
/// Holds only a static lookup; the protected constructor lets the type be derived from but not
/// created directly.
/// </summary>
internal abstract class BracketMirror
{
    protected BracketMirror()
    {
    }

    /// <summary>
    /// Returns the partner of a paired character, such as ')' for '(' and '(' for ')'. Lookup is by
    /// exact char, so only characters that fit in one UTF-16 unit can be matched.
    /// </summary>
    public static char MirrorBracket(char ch)
    {
        switch (ch)
        {
            case '(': return ')';
            case ')': return '(';
            case '<': return '>';
            case '>': return '<';
            case '[': return ']';
            case ']': return '[';
            case '{': return '}';
            case '}': return '{';
            case '«': return '»';
            case '»': return '«';
            case '༺': return '༻';
            case '༻': return '༺';
            case '༼': return '༽';
            case '༽': return '༼';
            case '᚛': return '᚜';
            case '᚜': return '᚛';
            case '‹': return '›';
            case '›': return '‹';
            case '⁅': return '⁆';
            case '⁆': return '⁅';
            case '⁽': return '⁾';
            case '⁾': return '⁽';
            case '₍': return '₎';
            case '₎': return '₍';
            case '∈': return '∋';
            case '∉': return '∌';
            case '∊': return '∍';
            case '∋': return '∈';
            case '∌': return '∉';
            case '∍': return '∊';
            case '∕': return '⧵';
            case '∼': return '∽';
            case '∽': return '∼';
            case '≃': return '⋍';
            case '≒': return '≓';
            case '≓': return '≒';
            case '≔': return '≕';
            case '≕': return '≔';
            case '≤': return '≥';
            case '≥': return '≤';
            case '≦': return '≧';
            case '≧': return '≦';
            case '≨': return '≩';
            case '≩': return '≨';
            case '≪': return '≫';
            case '≫': return '≪';
            case '≮': return '≯';
            case '≯': return '≮';
            case '≰': return '≱';
            case '≱': return '≰';
            case '≲': return '≳';
            case '≳': return '≲';
            case '≴': return '≵';
            case '≵': return '≴';
            case '≶': return '≷';
            case '≷': return '≶';
            case '≸': return '≹';
            case '≹': return '≸';
            case '≺': return '≻';
            case '≻': return '≺';
            case '≼': return '≽';
            case '≽': return '≼';
            case '≾': return '≿';
            case '≿': return '≾';
            case '⊀': return '⊁';
            case '⊁': return '⊀';
            case '⊂': return '⊃';
            case '⊃': return '⊂';
            case '⊄': return '⊅';
            case '⊅': return '⊄';
            case '⊆': return '⊇';
            case '⊇': return '⊆';
            case '⊈': return '⊉';
            case '⊉': return '⊈';
            case '⊊': return '⊋';
            case '⊋': return '⊊';
            case '⊏': return '⊐';
            case '⊐': return '⊏';
            case '⊑': return '⊒';
            case '⊒': return '⊑';
            case '⊘': return '⦸';
            case '⊢': return '⊣';
            case '⊣': return '⊢';
            case '⊦': return '⫞';
            case '⊨': return '⫤';
            case '⊩': return '⫣';
            case '⊫': return '⫥';
            case '⊰': return '⊱';
            case '⊱': return '⊰';
            case '⊲': return '⊳';
            case '⊳': return '⊲';
            case '⊴': return '⊵';
            case '⊵': return '⊴';
            case '⊶': return '⊷';
            case '⊷': return '⊶';
            case '⋉': return '⋊';
            case '⋊': return '⋉';
            case '⋋': return '⋌';
            case '⋌': return '⋋';
            case '⋍': return '≃';
            case '⋐': return '⋑';
            case '⋑': return '⋐';
            case '⋖': return '⋗';
            case '⋗': return '⋖';
            case '⋘': return '⋙';
            case '⋙': return '⋘';
            case '⋚': return '⋛';
            case '⋛': return '⋚';
            case '⋜': return '⋝';
            case '⋝': return '⋜';
            case '⋞': return '⋟';
            case '⋟': return '⋞';
            case '⋠': return '⋡';
            case '⋡': return '⋠';
            case '⋢': return '⋣';
            case '⋣': return '⋢';
            case '⋤': return '⋥';
            case '⋥': return '⋤';
            case '⋦': return '⋧';
            case '⋧': return '⋦';
            case '⋨': return '⋩';
            case '⋩': return '⋨';
            case '⋪': return '⋫';
            case '⋫': return '⋪';
            case '⋬': return '⋭';
            case '⋭': return '⋬';
            case '⋰': return '⋱';
            case '⋱': return '⋰';
            case '⋲': return '⋺';
            case '⋳': return '⋻';
            case '⋴': return '⋼';
            case '⋶': return '⋽';
            case '⋷': return '⋾';
            case '⋺': return '⋲';
            case '⋻': return '⋳';
            case '⋼': return '⋴';
            case '⋽': return '⋶';
            case '⋾': return '⋷';
            case '⌈': return '⌉';
            case '⌉': return '⌈';
            case '⌊': return '⌋';
            case '⌋': return '⌊';
            case '〈': return '〉';
            case '〉': return '〈';
            case '❨': return '❩';
            case '❩': return '❨';
            case '❪': return '❫';
            case '❫': return '❪';
            case '❬': return '❭';
            case '❭': return '❬';
            case '❮': return '❯';
            case '❯': return '❮';
            case '❰': return '❱';
            case '❱': return '❰';
            case '❲': return '❳';
            case '❳': return '❲';
            case '❴': return '❵';
            case '❵': return '❴';
            case '⟃': return '⟄';
            case '⟄': return '⟃';
            case '⟅': return '⟆';
            case '⟆': return '⟅';
            case '⟈': return '⟉';
            case '⟉': return '⟈';
            case '⟕': return '⟖';
            case '⟖': return '⟕';
            case '⟝': return '⟞';
            case '⟞': return '⟝';
            case '⟢': return '⟣';
            case '⟣': return '⟢';
            case '⟤': return '⟥';
            case '⟥': return '⟤';
            case '⟦': return '⟧';
            case '⟧': return '⟦';
            case '⟨': return '⟩';
            case '⟩': return '⟨';
            case '⟪': return '⟫';
            case '⟫': return '⟪';
            case '⟬': return '⟭';
            case '⟭': return '⟬';
            case '⟮': return '⟯';
            case '⟯': return '⟮';
            case '⦃': return '⦄';
            case '⦄': return '⦃';
            case '⦅': return '⦆';
            case '⦆': return '⦅';
            case '⦇': return '⦈';
            case '⦈': return '⦇';
            case '⦉': return '⦊';
            case '⦊': return '⦉';
            case '⦋': return '⦌';
            case '⦌': return '⦋';
            case '⦍': return '⦐';
            case '⦎': return '⦏';
            case '⦏': return '⦎';
            case '⦐': return '⦍';
            case '⦑': return '⦒';
            case '⦒': return '⦑';
            case '⦓': return '⦔';
            case '⦔': return '⦓';
            case '⦕': return '⦖';
            case '⦖': return '⦕';
            case '⦗': return '⦘';
            case '⦘': return '⦗';
            case '⦸': return '⊘';
            case '⧀': return '⧁';
            case '⧁': return '⧀';
            case '⧄': return '⧅';
            case '⧅': return '⧄';
            case '⧏': return '⧐';
            case '⧐': return '⧏';
            case '⧑': return '⧒';
            case '⧒': return '⧑';
            case '⧔': return '⧕';
            case '⧕': return '⧔';
            case '⧘': return '⧙';
            case '⧙': return '⧘';
            case '⧚': return '⧛';
            case '⧛': return '⧚';
            case '⧵': return '∕';
            case '⧸': return '⧹';
            case '⧹': return '⧸';
            case '⧼': return '⧽';
            case '⧽': return '⧼';
            case '⨫': return '⨬';
            case '⨬': return '⨫';
            case '⨭': return '⨮';
            case '⨮': return '⨭';
            case '⨴': return '⨵';
            case '⨵': return '⨴';
            case '⨼': return '⨽';
            case '⨽': return '⨼';
            case '⩤': return '⩥';
            case '⩥': return '⩤';
            case '⩹': return '⩺';
            case '⩺': return '⩹';
            case '⩽': return '⩾';
            case '⩾': return '⩽';
            case '⩿': return '⪀';
            case '⪀': return '⩿';
            case '⪁': return '⪂';
            case '⪂': return '⪁';
            case '⪃': return '⪄';
            case '⪄': return '⪃';
            case '⪋': return '⪌';
            case '⪌': return '⪋';
            case '⪑': return '⪒';
            case '⪒': return '⪑';
            case '⪓': return '⪔';
            case '⪔': return '⪓';
            case '⪕': return '⪖';
            case '⪖': return '⪕';
            case '⪗': return '⪘';
            case '⪘': return '⪗';
            case '⪙': return '⪚';
            case '⪚': return '⪙';
            case '⪛': return '⪜';
            case '⪜': return '⪛';
            case '⪡': return '⪢';
            case '⪢': return '⪡';
            case '⪦': return '⪧';
            case '⪧': return '⪦';
            case '⪨': return '⪩';
            case '⪩': return '⪨';
            case '⪪': return '⪫';
            case '⪫': return '⪪';
            case '⪬': return '⪭';
            case '⪭': return '⪬';
            case '⪯': return '⪰';
            case '⪰': return '⪯';
            case '⪳': return '⪴';
            case '⪴': return '⪳';
            case '⪻': return '⪼';
            case '⪼': return '⪻';
            case '⪽': return '⪾';
            case '⪾': return '⪽';
            case '⪿': return '⫀';
            case '⫀': return '⪿';
            case '⫁': return '⫂';
            case '⫂': return '⫁';
            case '⫃': return '⫄';
            case '⫄': return '⫃';
            case '⫅': return '⫆';
            case '⫆': return '⫅';
            case '⫍': return '⫎';
            case '⫎': return '⫍';
            case '⫏': return '⫐';
            case '⫐': return '⫏';
            case '⫑': return '⫒';
            case '⫒': return '⫑';
            case '⫓': return '⫔';
            case '⫔': return '⫓';
            case '⫕': return '⫖';
            case '⫖': return '⫕';
            case '⫞': return '⊦';
            case '⫣': return '⊩';
            case '⫤': return '⊨';
            case '⫥': return '⊫';
            case '⫬': return '⫭';
            case '⫭': return '⫬';
            case '⫷': return '⫸';
            case '⫸': return '⫷';
            case '⫹': return '⫺';
            case '⫺': return '⫹';
            case '⸂': return '⸃';
            case '⸃': return '⸂';
            case '⸄': return '⸅';
            case '⸅': return '⸄';
            case '⸉': return '⸊';
            case '⸊': return '⸉';
            case '⸌': return '⸍';
            case '⸍': return '⸌';
            case '⸜': return '⸝';
            case '⸝': return '⸜';
            case '⸠': return '⸡';
            case '⸡': return '⸠';
            case '⸢': return '⸣';
            case '⸣': return '⸢';
            case '⸤': return '⸥';
            case '⸥': return '⸤';
            case '⸦': return '⸧';
            case '⸧': return '⸦';
            case '⸨': return '⸩';
            case '⸩': return '⸨';
            case '\u3008': return '\u3009';
            case '\u3009': return '\u3008';
            case '《': return '》';
            case '》': return '《';
            case '「': return '」';
            case '」': return '「';
            case '『': return '』';
            case '』': return '『';
            case '【': return '】';
            case '】': return '【';
            case '〔': return '〕';
            case '〕': return '〔';
            case '〖': return '〗';
            case '〗': return '〖';
            case '〘': return '〙';
            case '〙': return '〘';
            case '〚': return '〛';
            case '〛': return '〚';
            case '﹙': return '﹚';
            case '﹚': return '﹙';
            case '﹛': return '﹜';
            case '﹜': return '﹛';
            case '﹝': return '﹞';
            case '﹞': return '﹝';
            case '﹤': return '﹥';
            case '﹥': return '﹤';
            case '（': return '）';
            case '）': return '（';
            case '＜': return '＞';
            case '＞': return '＜';
            case '［': return '］';
            case '］': return '［';
            case '｛': return '｝';
            case '｝': return '｛';
            case '｟': return '｠';
            case '｠': return '｟';
            case '｢': return '｣';
            case '｣': return '｢';
            // Any character not listed comes back unchanged.
            default: return ch;
        }
    }
}

/// <summary>
/// Decorates another IStreamWriter2: it pads each block before the inner writer processes it and
/// strips the padding after the inner writer decodes. Initialize must run before Process, because
/// the modulus, bit size and direction come from it.
/// </summary>
internal sealed class NibbleSealCipher : IStreamWriter2
{
    public NibbleSealCipher(IStreamWriter2 inner)
    {
        this.inner = inner;
    }

    /// <summary>
    /// The inner writer's name with a fixed suffix from StringTable2 appended.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string Name()
    {
        return inner.Name() + StringTable2.Lookup(-2078002608);
    }

    public IStreamWriter2 GetInner()
    {
        return inner;
    }

    /// <summary>
    /// The inner writer receives the original parameters first. The unwrapped value must be a
    /// KeyParameters2, otherwise the cast throws. Its modulus bit length sets every block size
    /// below.
    /// </summary>
    public void Initialize(bool forEncryption, ICipherParameters parameters)
    {
        inner.Initialize(forEncryption, parameters);
        parameters = ByteDecoder.Unwrap(parameters);
        KeyParameters2 key = (KeyParameters2)parameters;
        modulus = key.GetModulus();
        bitSize = modulus.GetBitLength();
        this.forEncryption = forEncryption;
    }

    /// <summary>
    /// When encoding, only half the inner block, rounded up, is message, because each message byte
    /// becomes two padded bytes: 128 gives 64 and 127 gives 64.
    /// </summary>
    public int GetInputSize()
    {
        int size = inner.GetInputSize();
        if (forEncryption)
        {
            return (size + 1) / 2;
        }

        return size;
    }

    /// <summary>
    /// Mirrors GetInputSize: when decoding, the output is half the inner block, rounded up.
    /// </summary>
    public int GetOutputSize()
    {
        int size = inner.GetOutputSize();
        if (forEncryption)
        {
            return size;
        }

        return (size + 1) / 2;
    }

    /// <summary>
    /// The unsigned comparison rejects negatives as well as values above 7, so the code stays in
    /// 0..7.
    /// </summary>
    public void SetTrailerCode(int code)
    {
        if ((uint)code > 7u)
        {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2078002568));
        }

        trailerCode = code;
    }

    public int GetTrailerCode()
    {
        return trailerCode;
    }

    /// <summary>
    /// The direction chosen in Initialize decides which path every call takes.
    /// </summary>
    public byte[] Process(byte[] input, int offset, int length)
    {
        if (!forEncryption)
        {
            return DecodeBlock(input, offset, length);
        }

        return EncodeBlock(input, offset, length);
    }

    /// <summary>
    /// For a 1024-bit modulus: block is (1024+7)/8 = 128 bytes and halfSize is (1024+13)/16 = 64.
    /// The message is laid into the right half, expanded into byte pairs, marked and framed, and
    /// the result is passed to the inner writer.
    /// </summary>
    private byte[] EncodeBlock(byte[] input, int offset, int length)
    {
        byte[] block = new byte[(bitSize + 7) / 8];
        int halfSize = (bitSize + 13) / 16;
        int position = 0;
        // Stored as code plus one (1..8), so the marker XOR is never zero and decoding can find
        // it.
        int trailer = trailerCode + 1;

        int count = length;
        // Fills the right half from its end, repeating the input leftward. With length 20 and
        // halfSize 64, copies land at 108, 88 and 68; then position 60 exceeds 44, so the last 4
        // input bytes go to 64..67. Input longer than halfSize has only its last halfSize bytes
        // copied.
        while (position < halfSize)
        {
            if (position > halfSize - count)
            {
                System.Array.Copy(input, offset + count - (halfSize - position), block, block.Length - halfSize, halfSize - position);
            }
            else
            {
                System.Array.Copy(input, offset, block, block.Length - (position + count), count);
            }

            position += count;
        }

        // Each right-half byte becomes a pair: a substituted byte, then the byte itself. For
        // 128/64 the source index 64+index/2 stays at or ahead of index+1, so each source byte is
        // read before the pair writes reach it.
        for (int index = block.Length - 2 * halfSize; index != block.Length; index += 2)
        {
            byte value = block[block.Length - halfSize + index / 2];
            block[index] = (byte)(Shadows[value >> 4] << 4 | Shadows[value & 15]);
            block[index + 1] = value;
        }

        // Marks where the message begins: with length 20 in a 128-byte block, byte 88 is XORed
        // with the trailer.
        block[block.Length - 2 * count] ^= (byte)trailer;
        // The last byte is shifted up one nibble and its low nibble is set to 6, which DecodeBlock
        // checks first.
        block[block.Length - 1] = (byte)(block[block.Length - 1] << 4 | 6);
        // Fits the block to the modulus length. For 1024 bits, 1023%8 is 7, so shift is 1: the top
        // bit of byte 0 is cleared and the next bit is set.
        int shift = 8 - (bitSize - 1) % 8;
        int start = 0;
        if (shift != 8)
        {
            block[0] &= (byte)(255 >> shift);
            block[0] |= (byte)(128 >> shift);
        }
        else
        {
            // When the bit size is one more than a multiple of 8, shift is 8: the leading byte is
            // zeroed and skipped, and the top bit of byte 1 is set.
            block[0] = 0;
            block[1] |= 128;
            start = 1;
        }

        return inner.Process(block, start, block.Length - start);
    }

    /// <summary>
    /// Reverses EncodeBlock and recovers the trailer code into trailerCode.
    /// </summary>
    private byte[] DecodeBlock(byte[] input, int offset, int length)
    {
        byte[] block = inner.Process(input, offset, length);
        int index;
        int boundary;
        BigNumber value;
        BigNumber result;
        byte[] output;
        int trailer = 1;
        int halfSize = (bitSize + 13) / 16;
        value = new BigNumber(1, block);
        // Either the value or the modulus minus it must end in nibble 6; if neither does, the
        // block is rejected.
        if ((value.GetIntValue() & 15) == 6)
        {
            result = value;
        }
        else
        {
            result = modulus.Subtract(value);
            if ((result.GetIntValue() & 15) != 6)
            {
                throw new CipherException2(StringTable2.Lookup(-2078002571));
            }
        }

        // The byte form is checked again, and a last byte without nibble 6 throws.
        block = result.ToUnsignedByteArray();
        if ((block[block.Length - 1] & 15) != 6)
        {
            throw new CipherException2(StringTable2.Lookup(-2078002525));
        }

        // Rebuilds the last byte: its high nibble moves down, and the high nibble comes from
        // InverseShadows applied to the high nibble of the byte before it.
        block[block.Length - 1] = (byte)(block[block.Length - 1] >> 4 | InverseShadows[block[block.Length - 2] >> 4] << 4);
        // Byte 0 is recomputed from byte 1 so that its pair matches again after the framing bits
        // were set.
        block[0] = (byte)(Shadows[block[1] >> 4] << 4 | Shadows[block[1] & 15]);
        bool boundaryFound = false;
        boundary = 0;
        // Walks the pairs from the end. A pair whose substituted value differs from its partner
        // marks the message start, and the difference is the trailer. A second differing pair
        // throws. If none differ, the boundary stays 0 and the trailer stays 1.
        for (index = block.Length - 1; index >= block.Length - 2 * halfSize; index -= 2)
        {
            int difference = (Shadows[block[index] >> 4] << 4 | Shadows[block[index] & 15]) ^ block[index - 1];
            if (difference != 0)
            {
                if (boundaryFound)
                {
                    throw new CipherException2(StringTable2.Lookup(-2078002489));
                }

                boundaryFound = true;
                trailer = difference;
                boundary = index - 1;
            }
        }

        block[boundary] = 0;
        // The message is every second byte after the boundary: boundary 88 in a 128-byte block
        // gives (128-88)/2 = 20 bytes taken from 89, 91, ..., 127, matching the encoding example.
        output = new byte[(block.Length - boundary) / 2];

        for (int position = 0; position < output.Length; position++)
        {
            output[position] = block[2 * position + boundary + 1];
        }

        // Undoes the plus one from encoding, so the trailer code read back is in the 0..7 range
        // that SetTrailerCode accepts.
        trailerCode = trailer - 1;
        return output;
    }

    private readonly IStreamWriter2 inner;

    private bool forEncryption;

    /// <summary>
    /// Bit length of the modulus; sets block size, halfSize and the framing shift.
    /// </summary>
    private int bitSize;

    /// <summary>
    /// Set by SetTrailerCode before encoding and overwritten by each decode.
    /// </summary>
    private int trailerCode;

    private BigNumber modulus;

    /// <summary>
    /// Nibble substitution table indexed by 0..15, applied to the high and low nibble separately.
    /// </summary>
    private static readonly byte[] Shadows = new byte[] { 14, 3, 5, 8, 9, 4, 2, 15, 0, 13, 11, 6, 7, 10, 12, 1 };

    private static readonly byte[] InverseShadows = new byte[] { 8, 15, 6, 1, 5, 2, 11, 12, 3, 4, 13, 10, 14, 9, 0, 7 };
}

/// <summary>
/// Holds the optional fields of one record read from a JsonReader. Fields never read stay null,
/// int.MinValue or NaN, and IsEmpty and HasValueFor rely on those markers.
/// </summary>
internal sealed class RecordState
{
    public RecordState()
    {
    }

    /// <summary>
    /// Reads name and value pairs until the names run out, an unknown name appears, or a name
    /// repeats one already filled. In the last two cases the reader is rewound so the caller can
    /// read that name again, for example as the start of the next record.
    /// </summary>
    internal static RecordState Read(JsonReader reader)
    {
        RecordState state = new RecordState();
        string name = reader.ReadString();
        while (name != null)
        {
            if (name == StringTable2.Lookup(-2076937128))
            {
                state.SetAnchor(AnchorData.Read(reader));
            }
            else if (name == StringTable2.Lookup(-2076743312))
            {
                state.kindName = reader.ReadStringField();
            }
            else if (name == StringTable2.Lookup(-2076743323))
            {
                state.SetItems(new System.Collections.Generic.List<ItemRecord3>());
                // Items are read until ItemRecord3 reports an end item; the end item is not added.
                for (ItemRecord3 item = ItemRecord3.Read(reader); !item.IsEnd(); item = ItemRecord3.Read(reader))
                {
                    state.GetItems().Add(item);
                }
            }
            else if (name == StringTable2.Lookup(-2076743287))
            {
                state.SetFrame(FrameRecord.Read(reader));
            }
            else if (name == StringTable2.Lookup(-2076743246))
            {
                state.intValue = reader.ReadIntField();
            }
            else if (name == StringTable2.Lookup(-2076743263))
            {
                state.doubleValue = reader.ReadDoubleField();
            }
            else if (name == StringTable2.Lookup(-2076743209))
            {
                state.SetBounds(ItemTableReader.ReadFrom(reader));
            }
            else if (name == StringTable2.Lookup(-2076872711))
            {
                state.secondIntValue = reader.ReadIntField();
            }
            else
            {
                // An unrecognized name is left for the caller.
                reader.Rewind();
                return state;
            }

            name = reader.ReadString();
            // A repeated field ends this record instead of overwriting the first value.
            if (state.HasValueFor(name))
            {
                reader.Rewind();
                return state;
            }
        }

        return state;
    }

    /// <summary>
    /// True only when the named field already holds a value; null and unknown names give false.
    /// </summary>
    private bool HasValueFor(string name)
    {
        if (name == null)
        {
            return false;
        }

        if (name == StringTable2.Lookup(-2076937128))
        {
            return GetAnchor() != null;
        }

        if (name == StringTable2.Lookup(-2076743312))
        {
            return kindName != null;
        }

        if (name == StringTable2.Lookup(-2076743323))
        {
            return GetItems() != null;
        }

        if (name == StringTable2.Lookup(-2076743287))
        {
            return GetFrame() != null;
        }

        if (name == StringTable2.Lookup(-2076743246))
        {
            return !(intValue == int.MinValue);
        }

        if (name == StringTable2.Lookup(-2076743263))
        {
            return !double.IsNaN(doubleValue);
        }

        if (name == StringTable2.Lookup(-2076743209))
        {
            return GetBounds() != null;
        }

        if (name == StringTable2.Lookup(-2076872711))
        {
            return !(secondIntValue == int.MinValue);
        }

        return false;
    }

    /// <summary>
    /// Maps the stored kind text to ElementKind2; null or unmatched text gives Unknown.
    /// </summary>
    private static ElementKind2 ParseKind(string name)
    {
        if (name == null)
        {
            return ElementKind2.Unknown;
        }

        if (name == StringTable2.Lookup(-2076743174))
        {
            return ElementKind2.CompositeGroup;
        }

        if (name == StringTable2.Lookup(-2076743654))
        {
            return ElementKind2.Text;
        }

        if (name == StringTable2.Lookup(-2076743668))
        {
            return ElementKind2.Media;
        }

        if (name == StringTable2.Lookup(-2076743646))
        {
            return ElementKind2.Shape;
        }

        if (name == StringTable2.Lookup(-2076743629))
        {
            return ElementKind2.Reference;
        }

        if (name == StringTable2.Lookup(-2076743587))
        {
            return ElementKind2.Position;
        }

        if (name == StringTable2.Lookup(-2076743602))
        {
            return ElementKind2.Container;
        }

        if (name == StringTable2.Lookup(-2076743554))
        {
            return ElementKind2.Relationship;
        }

        if (name == StringTable2.Lookup(-2076743657))
        {
            return ElementKind2.Path;
        }

        if (name == StringTable2.Lookup(-2076743579))
        {
            return ElementKind2.Collection;
        }

        return ElementKind2.Unknown;
    }

    /// <summary>
    /// True when no field was read, judged by the same null, int.MinValue and NaN markers.
    /// </summary>
    internal bool IsEmpty()
    {
        return GetAnchor() == null && kindName == null && GetItems() == null && GetFrame() == null && intValue == int.MinValue && double.IsNaN(doubleValue) && GetBounds() == null && secondIntValue == int.MinValue;
    }

    internal AnchorData GetAnchor()
    {
        return anchor;
    }

    private void SetAnchor(AnchorData value)
    {
        anchor = value;
    }

    /// <summary>
    /// The kind is kept as text and parsed on every call.
    /// </summary>
    internal ElementKind2 GetKind()
    {
        return ParseKind(kindName);
    }

    internal System.Collections.Generic.List<ItemRecord3> GetItems()
    {
        return items;
    }

    internal void SetItems(System.Collections.Generic.List<ItemRecord3> value)
    {
        items = value;
    }

    internal FrameRecord GetFrame()
    {
        return frame;
    }

    internal void SetFrame(FrameRecord value)
    {
        frame = value;
    }

    internal int GetIntValue()
    {
        return intValue;
    }

    internal double GetDoubleValue()
    {
        return doubleValue;
    }

    internal ItemTableReader GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(ItemTableReader value)
    {
        bounds = value;
    }

    internal int GetSecondIntValue()
    {
        return secondIntValue;
    }

    private AnchorData anchor;

    private System.Collections.Generic.List<ItemRecord3> items;

    private FrameRecord frame;

    private ItemTableReader bounds;

    private string kindName;

    /// <summary>
    /// int.MinValue and NaN mean "not read", so a stored value equal to one of them counts as
    /// absent.
    /// </summary>
    private int intValue = int.MinValue;

    private double doubleValue = double.NaN;

    private int secondIntValue = int.MinValue;
}

/// <summary>
/// Fixed binary header: two shorts and two uints, 12 bytes in total, read and written in the same
/// field order.
/// </summary>
internal sealed class PacketHeader : IBinarySerializable
{
    internal PacketHeader()
    {
    }

    /// <summary>
    /// Field order here must match WriteTo, or the bytes are read into the wrong fields.
    /// </summary>
    internal PacketHeader(System.IO.BinaryReader reader)
    {
        kind = reader.ReadInt16();
        length = reader.ReadUInt32();
        flags = reader.ReadInt16();
        offset = reader.ReadUInt32();
    }

    /// <summary>
    /// The payload is not written, so a header read back from these bytes has a null payload.
    /// </summary>
    void IBinarySerializable.WriteTo(System.IO.BinaryWriter writer)
    {
        writer.Write(kind);
        writer.Write(length);
        writer.Write(flags);
        writer.Write(offset);
    }

    internal short kind;

    internal uint length;

    internal short flags;

    internal uint offset;

    /// <summary>
    /// Not part of the binary form; set separately from the header bytes.
    /// </summary>
    internal PayloadBlob payload;
}
