/*
 * Splits a field's code into successive arguments, returns each one as text or as a range, and
 * also offers static byte and string encoding helpers. FieldResultReader walks the tokens of an
 * IFieldContext, stepping with chunks.IsNested() until chunks.IsLocked() is true. Each Scan call
 * gathers one argument into a result buffer or a switch buffer. Whitespace ends an unquoted
 * argument, a delimiter character opens or closes a quoted one, and a backslash begins a switch
 * that can end the argument as soon as the field parser recognises it. Quote, nested-field and
 * finished flags carry over between Scan calls, so calls on one reader depend on their order.
 * CompressionHelper routes every call through one shared IStreamEncoder instance.
 */
using System;

/// <summary>
/// The reader owns its token source, and Dispose disposes chunks when it implements IDisposable.
/// GetResultText, GetResultRangeValue and the Read methods report on the argument found by the most
/// recent Scan.
/// </summary>
internal sealed class FieldResultReader : IDisposable
{
    /// <summary>
    /// Reader over a field's code. Quote changes are reported to field.ffdn() as the switcher
    /// handler, and pFieldParser decides which switches end an argument.
    /// </summary>
    internal FieldResultReader(ZenbeMex.Fields.Field field, IFieldKind pFieldParser): this(new FieldResultReader2(field, pAllowDepth1Delimiters: true), field.ffdn(), pFieldParser)
    {
    }

    /// <summary>
    /// Reader over plain field code text. No switcher handler is set, so opening or closing a quote
    /// notifies nothing.
    /// </summary>
    internal FieldResultReader(string pFieldCode, IFieldKind pFieldParser): this(new StringCharReader(pFieldCode, pAllowDepth1Delimiters: true), null, pFieldParser)
    {
    }

    /// <summary>
    /// When pParentElement.dnod() holds, the reader starts in nested-field mode. Whitespace, breaks
    /// and backslashes are then kept as text until a NestedFieldEnd token clears that mode.
    /// </summary>
    private FieldResultReader(Selection pParentElement): this(new FieldResultReader2(pParentElement, pAllowDepth1Delimiters: true))
    {
        if (pParentElement.dnod())
        {
            inNestedField = true;
            hasContent = true;
        }
    }

    /// <summary>
    /// Reader over the tokens between a field start and a given field end, used by
    /// ExtractFieldResult.
    /// </summary>
    private FieldResultReader(ZenbeMex.Fields.FieldStart pFieldStart, ZenbeMex.Fields.FieldChar pFieldEnd): this(new FieldResultReader2(pFieldStart, pFieldEnd, pAllowDepth1Delimiters: true))
    {
    }

    /// <summary>
    /// Readers built this way have no switcher handler and no field parser, so IsKnownSwitch is
    /// false for them. Their position values start at 1024 instead of -1 until CapturePosition
    /// runs.
    /// </summary>
    private FieldResultReader(IFieldContext pChunks): this(pChunks, null, null)
    {
        SetDepth(1024);
        SetSavedPosition(1024);
        SetMarkerOffset(1024);
    }

    /// <summary>
    /// Every constructor ends here, setting the position values to -1 until the first
    /// CapturePosition replaces them.
    /// </summary>
    private FieldResultReader(IFieldContext pChunks, FieldUpdater pSwitcherHandler, IFieldKind pFieldParser)
    {
        SetMarkerOffset(-1);
        SetSavedPosition(-1);
        SetDepth(-1);
        this.chunks = pChunks;
        this.switcherHandler = pSwitcherHandler;
        this.fieldParser = pFieldParser;
    }

    public void Dispose()
    {
        (this.chunks as IDisposable)?.Dispose();
    }

    /// <summary>
    /// Reads only the first argument. With isExtractingResult set, any inline node ends the scan,
    /// and the walk is not stepped past the token that ended it. An empty string comes back when
    /// nothing was found.
    /// </summary>
    internal static string ExtractFieldResult(ZenbeMex.Fields.FieldStart fieldStart, ZenbeMex.Fields.FieldChar fieldEnd)
    {
        using (FieldResultReader reader = new FieldResultReader(fieldStart, fieldEnd))
        {
            reader.isExtractingResult = true;
            return reader.Scan(pAllowPushBack: false, pRetain: false, pSwitcherOnly: false) ? reader.GetResultText() : string.Empty;
        }
    }

    /// <summary>
    /// True when the selection's index in field.ffdi().bmbk() equals
    /// FieldRules.GetEquationResultCode for the field type. It is false when field.ffdj() fails or
    /// the selection is not in that list. The result selects the single-pass mode of Scan.
    /// </summary>
    private static bool IsEquationResultArgument(Selection selection)
    {
        ZenbeMex.Fields.Field field = selection.dnof();
        if (!field.ffdj())
            return false;
        int index = field.ffdi().bmbk().IndexOf(selection);
        if (index == -1)
            return false;
        else
            return index == FieldRules.GetEquationResultCode(field.Type);
    }

    /// <summary>
    /// Works like IsEquationResultArgument, but the index is checked with
    /// FieldRules.IsTopLevelEntry. The result is passed as pSwitcherOnly, which turns on the
    /// CharEscaper check for delimiters.
    /// </summary>
    private static bool IsTopLevelEntryArgument(Selection selection)
    {
        ZenbeMex.Fields.Field field = selection.dnof();
        if (!field.ffdj())
            return false;
        int index = field.ffdi().bmbk().IndexOf(selection);
        if (index == -1)
            return false;
        else
            return FieldRules.IsTopLevelEntry(field.Type, index);
    }

    /// <summary>
    /// The selection must yield exactly one argument. The result is empty text when the first scan
    /// finds none, and InvalidOperationException is thrown when a second scan, made without either
    /// flag, finds another.
    /// </summary>
    internal static string GetFieldResult(Selection selection)
    {
        using (FieldResultReader reader = new FieldResultReader(selection))
        {
            if (!reader.ScanWithFlags(IsEquationResultArgument(selection), IsTopLevelEntryArgument(selection)))
                return string.Empty;
            string result = reader.GetResultText();
            if (reader.ScanWithFlags(false, false))
                throw new System.InvalidOperationException();
            return result;
        }
    }

    /// <summary>
    /// Follows the same contract as GetFieldResult but returns the range form, or TextContent.bqwy
    /// when no argument is found.
    /// </summary>
    internal static TextContent GetFieldResultRange(Selection selection)
    {
        using (FieldResultReader reader = new FieldResultReader(selection))
        {
            if (!reader.ScanWithFlags(IsEquationResultArgument(selection), IsTopLevelEntryArgument(selection)))
                return TextContent.bqwy;
            TextContent result = reader.GetResultRangeValue();
            if (reader.ScanWithFlags(false, false))
                throw new System.InvalidOperationException();
            return result;
        }
    }

    internal static bool IsDelimiterChar(char ch)
    {
        return StringHelper.dwli(ch);
    }

    /// <summary>
    /// text[0] is read only when StringHelper.dwlf(text) is true, and only that first character is
    /// tested.
    /// </summary>
    internal static bool IsDelimiterString(string text)
    {
        return StringHelper.dwlf(text) && IsDelimiterChar(text[0]);
    }

    /// <summary>
    /// Setting pRetain keeps a backslash outside quotes and nested fields from starting a switch.
    /// </summary>
    internal bool ScanNested(bool pRetain)
    {
        return this.Scan(pAllowPushBack: false, pRetain: pRetain, pSwitcherOnly: false);
    }

    internal bool ScanWithFlags(bool pAllowPushBack, bool pSwitcherOnly)
    {
        return this.Scan(pAllowPushBack, pRetain: false, pSwitcherOnly: pSwitcherOnly);
    }

    /// <summary>
    /// Returns true when an argument was collected; its value is then read through GetActiveBuffer.
    /// A switch held back by the previous call is returned first. After that, both buffers are
    /// reset and the token the previous call stopped on is looked at again, because some ending
    /// paths do not step past it.
    /// </summary>
    private bool Scan(bool pAllowPushBack, bool pRetain, bool pSwitcherOnly)
    {
        // The pending-separator flag reports only a quote opened during this call.
        this.SetIsPendingSeparator(false);
        this.scanningLeadingSwitch = false;
        this.retain = pRetain;
        if (this.isFinished)
            return false;
        // A recognised switch that followed text in the previous call is returned now as its own
        // argument (see AppendAndCheckSwitch).
        if (!this.IsResultActive() && this.switchBuffer.djgr())
        {
            this.SetResultActive(true);
            return true;
        }
        // Both buffers are reset with djgk() and the result flag cleared before a new argument is
        // gathered.
        this.resultBuffer.djgk();
        this.switchBuffer.djgk();
        this.hasContent = false;
        this.SetResultActive(false);
        bool wasEscape = false;
        // If the previous call ended inside quotes, the token it stopped on belongs to the quoted
        // text and is added before scanning goes on.
        if (this.inQuotes)
            this.AppendCurrent();
        // In single-pass mode, ScanLeadingSwitch either returns a recognised leading switch as the
        // argument or consumes every remaining token, after which the reader is marked finished.
        if (pAllowPushBack)
        {
            if (this.ScanLeadingSwitch())
                return true;
            this.isFinished = true;
            return this.resultBuffer.djgr();
        }
        // Each pass handles one token, and the IsNested() call at the end of the pass steps to the
        // next one.
        while (!this.chunks.IsLocked())
        {
            // Text tokens for which HasResult() is true are passed over unprocessed.
            if (!this.IsSkippedText())
            {
                if (this.ProcessSpecialToken())
                {
                    this.FlushSwitch();
                    this.CloseSegment();
                    // When a field result is being extracted, the ending token is left current.
                    if (!this.isExtractingResult)
                        this.chunks.IsNested();
                    return true;
                }
                if (this.chunks.Kind() == WalkToken.Text)
                {
                    if (this.ProcessCharacter(pWasWhiteSpace: wasEscape, pSwitcherOnly: pSwitcherOnly))
                        return true;
                    // The flag passed to ProcessCharacter is true only for the character right
                    // after an unescaped backslash outside a nested field. In \\x the second
                    // backslash is flagged and kept as text, and x is not flagged because an
                    // escaped backslash clears the flag.
                    wasEscape = (!this.inNestedField && !wasEscape) && this.chunks.Separator() == '\\';
                }
                else this.AppendSpecialToken();
            }
            this.chunks.IsNested();
        }
        // At the end of the tokens, the last segment is closed and the reader marked finished, so
        // every later Scan returns false.
        this.CloseSegment();
        this.isFinished = true;
        this.FlushSwitch();
        return this.resultBuffer.djgr();
    }

    /// <summary>
    /// Reads the whole remainder as one argument. Whitespace before the first non-whitespace token
    /// is dropped. Whitespace after it is held in pendingWhiteSpace and added only when a further
    /// non-whitespace token arrives. Only a backslash as the first non-whitespace token starts a
    /// switch, and the method returns true only when that switch is recognised.
    /// </summary>
    private bool ScanLeadingSwitch()
    {
        // Makes FlushSwitch skip switchBuffer.djgl() for the rest of this Scan call.
        this.scanningLeadingSwitch = true;
        bool isFirst = true;
        bool hasText = false;
        pix pendingWhiteSpace = new pix();
        while (!this.chunks.IsLocked())
        {
            if (!this.IsSkippedText())
            {
                if (this.chunks.Kind() == WalkToken.Text && char.IsWhiteSpace(this.chunks.Separator()))
                {
                    if (hasText)
                        pendingWhiteSpace.djgk(this.chunks);
                }
                else
                {
                    hasText = true;
                    if (isFirst && this.chunks.Kind() == WalkToken.Text && this.chunks.Separator() == '\\')
                        this.StartSwitch();
                    else
                    {
                        // Held whitespace goes into the buffer that AppendCurrent is about to use.
                        if (pendingWhiteSpace.djgr())
                            (this.switchBuffer.djgr() ? this.switchBuffer : this.resultBuffer).djgk(pendingWhiteSpace);
                        if (this.AppendAndCheckSwitch())
                            return true;
                    }
                    isFirst = false;
                }
            }
            this.chunks.IsNested();
        }
        this.CloseSegment();
        return false;
    }

    /// <summary>
    /// Decides, for a non-text token, whether the current argument ends here. Special tokens are
    /// appended in passing, and nested-field markers toggle inNestedField. Any other token kind
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private bool ProcessSpecialToken()
    {
        switch (this.chunks.Kind())
        {
            case WalkToken.Text:
                return false;
            case WalkToken.Special:
            {
                this.AppendCurrent();
                return false;
            }
            case WalkToken.ParagraphBreak:
                // Breaks are ignored when HasResult() is true; otherwise ProcessBreak handles
                // them. Paragraph breaks carry the properties of the preceding sibling paragraph,
                // and section breaks carry none.
                return !this.chunks.HasResult() && this.ProcessBreak('\r', GetPreviousParagraphProperties(this.chunks.Node()));
            case WalkToken.SectionBreak:
                return !this.chunks.HasResult() && this.ProcessBreak('\f', null);
            case WalkToken.InlineNode:
                // An inline node always ends the scan while a result is being extracted. Otherwise
                // it ends an unquoted argument that already has content; in the other cases
                // AppendSpecialToken appends it.
                return this.isExtractingResult || (this.hasContent && !this.inQuotes);
            case WalkToken.NestedFieldEnd:
            {
                this.inNestedField = false;
                // A nested field end inside quotes does not end the argument.
                return !this.inQuotes;
            }
            case WalkToken.NestedFieldStart:
            {
                this.inNestedField = true;
                return false;
            }
        }
        throw new System.ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Returns null when node is null or its previous sibling is not a paragraph.
    /// </summary>
    private static PropertyBag4 GetPreviousParagraphProperties(ZenbeMex.Node node)
    {
        if (node == null)
            return null;
        ZenbeMex.Paragraph previousParagraph = node.PreviousSibling as ZenbeMex.Paragraph;
        if (previousParagraph == null)
            return null;
        return previousParagraph.fhlv();
    }

    /// <summary>
    /// The switch buffer is flushed into the result buffer first. Nested-field markers are then
    /// appended as tokens, inline nodes go through AppendNode, and other kinds add nothing here.
    /// </summary>
    private void AppendSpecialToken()
    {
        this.FlushSwitch();
        switch (this.chunks.Kind())
        {
            case WalkToken.NestedFieldStart:
            case WalkToken.NestedFieldEnd:
            {
                this.AppendCurrent();
                return;
            }
            case WalkToken.InlineNode:
            {
                this.AppendNode();
                return;
            }
        }
    }

    /// <summary>
    /// Handles one text character, testing in a fixed order: whitespace, then delimiter, then
    /// backslash, then anything else. A true result ends the current argument.
    /// </summary>
    private bool ProcessCharacter(bool pWasWhiteSpace, bool pSwitcherOnly)
    {
        // CapturePosition has an effect only once per reader.
        this.CapturePosition();
        char ch = this.chunks.Separator();
        if (char.IsWhiteSpace(ch))
            return this.ProcessWhiteSpace();
        if (this.IsDelimiter(ch, pSwitcherOnly))
            return this.ProcessDelimiter(pWasWhiteSpace);
        if (ch == '\\')
        {
            this.ProcessBackslash(pWasWhiteSpace);
            return false;
        }
        return this.AppendAndCheckSwitch();
    }

    /// <summary>
    /// When checkCode is true, a delimiter character does not count as one if the token's code
    /// satisfies CharEscaper.eqtx. A null or empty code never does.
    /// </summary>
    private bool IsDelimiter(char ch, bool checkCode)
    {
        if (!IsDelimiterChar(ch))
            return false;
        if (!checkCode)
            return true;
        return !IsEscapedCode();
    }

    private bool IsEscapedCode()
    {
        string code = this.chunks.Code();
        return !string.IsNullOrEmpty(code) && CharEscaper.eqtx(code);
    }

    /// <summary>
    /// Records StartIndex, EndIndex, Depth, IsDirty and the inline node of the first text character
    /// the reader meets. positionCaptured is never cleared, so later characters leave these values
    /// as they are.
    /// </summary>
    private void CapturePosition()
    {
        if (this.positionCaptured)
            return;
        this.SetDepth(this.chunks.StartIndex());
        this.SetSavedPosition(this.chunks.EndIndex());
        this.SetMarkerOffset(this.chunks.Depth());
        this.SetIsNestedResult(this.chunks.IsDirty());
        this.SetCurrentInline(this.chunks.Node() as ZenbeMex.Inline);
        this.positionCaptured = true;
    }

    /// <summary>
    /// Inside quotes or a nested field, whitespace is kept, and before any content it is skipped.
    /// Otherwise it ends the argument without being stepped past, and the next Scan skips it as
    /// leading whitespace.
    /// </summary>
    private bool ProcessWhiteSpace()
    {
        if (this.IsLiteralMode())
        {
            this.AppendCurrent();
            return false;
        }
        if (!this.hasContent)
            return false;
        this.FlushSwitch();
        this.CloseSegment();
        return true;
    }

    /// <summary>
    /// A delimiter seen in a different scope from the one that opened the quote is ignored and not
    /// appended.
    /// </summary>
    private bool ProcessDelimiter(bool pWasWhiteSpace)
    {
        if (this.IsQuoteScopeChanged())
            return false;
        this.FlushSwitch();
        // Once content is collected, an unescaped delimiter outside a nested field ends the
        // argument. Inside quotes it is appended as the closing delimiter and stepped past. After
        // unquoted text it stays current, so the next Scan opens a quote with it. For abc, a
        // delimiter, x and a delimiter, the first call returns abc and the second returns the
        // delimited x.
        if (this.hasContent)
        {
            if (!pWasWhiteSpace && !this.inNestedField)
            {
                if (this.inQuotes)
                {
                    this.AppendCurrent();
                    this.EndQuote();
                    this.AdvanceAndClose();
                }
                else
                    this.CloseSegment();
                return true;
            }
            else
                this.AppendCurrent();
        }
        else
        {
            // With no content yet, the delimiter is kept and opens a quote.
            this.AppendCurrent();
            this.BeginQuote();
        }
        return false;
    }

    /// <summary>
    /// An unescaped backslash outside quotes and nested fields, when not retaining, closes any text
    /// already collected and starts a switch. An unescaped one inside a nested field is kept. Any
    /// other unescaped backslash is not appended; its only effect is the flag Scan sets for the
    /// next character. An escaped backslash is kept as text.
    /// </summary>
    private void ProcessBackslash(bool pWasWhiteSpace)
    {
        this.FlushSwitch();
        if (!pWasWhiteSpace)
        {
            if (!this.IsLiteralMode() && !this.retain)
            {
                if (this.resultBuffer.djgr())
                    this.CloseSegment();
                this.StartSwitch();
                return;
            }
            if (this.inNestedField)
            {
                this.AppendCurrent();
                return;
            }
        }
        else
            this.AppendCurrent();
    }

    /// <summary>
    /// Adds the current character and checks any switch being collected. If djgq() is 3 or less and
    /// fieldParser recognises the lowercased switch, the argument ends at once and the character is
    /// stepped past. If djgq() is larger, the switch buffer is flushed into the result buffer.
    /// </summary>
    private bool AppendAndCheckSwitch()
    {
        this.AppendCurrent();
        if (!this.switchBuffer.djgr())
            return false;
        if (this.switchBuffer.djgq() <= 3)
        {
            if (this.IsKnownSwitch())
            {
                // If text came before the switch in this argument, the result flag stays off, so
                // this call returns that text and the next Scan returns the switch. For abc\x,
                // where \x passes both checks, the calls give abc and then \x.
                this.SetResultActive(!this.resultBuffer.djgr());
                this.AdvanceAndClose();
                return true;
            }
        }
        else
            this.FlushSwitch();
        return false;
    }

    /// <summary>
    /// Inside quotes or a nested field, the break character goes into the result buffer with its
    /// properties and scanning continues. Otherwise the break ends the argument only when content
    /// was collected.
    /// </summary>
    private bool ProcessBreak(char breakChar, PropertyBag4 properties)
    {
        if (this.IsLiteralMode())
        {
            this.resultBuffer.djgk(breakChar, properties);
            return false;
        }
        return this.hasContent;
    }

    /// <summary>
    /// Inline nodes go to the switch buffer while it reports djgr() and otherwise to the result
    /// buffer. Unlike AppendCurrent, this does not set hasContent.
    /// </summary>
    private void AppendNode()
    {
        (!this.switchBuffer.djgr() ? this.resultBuffer : this.switchBuffer).djgl(this.chunks);
    }

    /// <summary>
    /// Setting hasContent makes later whitespace, breaks and inline nodes able to end the argument.
    /// </summary>
    private void AppendCurrent()
    {
        (!this.switchBuffer.djgr() ? this.resultBuffer : this.switchBuffer).djgk(this.chunks);
        this.hasContent = true;
    }

    /// <summary>
    /// Steps past the current token before closing, so the next Scan does not see it again.
    /// </summary>
    private void AdvanceAndClose()
    {
        this.chunks.IsNested();
        this.CloseSegment();
    }

    private void CloseSegment()
    {
        (!this.switchBuffer.djgr() ? this.resultBuffer : this.switchBuffer).djgm(this.chunks);
    }

    /// <summary>
    /// Resets the switch buffer and seeds it with the current backslash token.
    /// </summary>
    private void StartSwitch()
    {
        this.switchBuffer.djgk();
        this.switchBuffer.djgk(this.chunks);
        this.hasContent = true;
    }

    /// <summary>
    /// Appends the switch buffer to the result buffer. The djgl() call is skipped while
    /// ScanLeadingSwitch runs.
    /// </summary>
    private void FlushSwitch()
    {
        if (!this.scanningLeadingSwitch)
            this.switchBuffer.djgl();
        this.resultBuffer.djgk(this.switchBuffer);
    }

    /// <summary>
    /// Stores the scope the quote opened in for IsQuoteScopeChanged, and tells the switcher
    /// handler, if there is one, that a quote is open.
    /// </summary>
    private void BeginQuote()
    {
        this.SetIsPendingSeparator(true);
        this.inQuotes = true;
        if (this.switcherHandler != null)
            this.switcherHandler.cguy(pValue: true);
        this.quoteScope = this.chunks.Scope();
    }

    private void EndQuote()
    {
        this.inQuotes = false;
        if (this.switcherHandler != null)
            this.switcherHandler.cguy(pValue: false);
        this.quoteScope = null;
    }

    /// <summary>
    /// Compares NodeFilter2.ehsd of the quote's opening scope node with that of the current scope
    /// node. The result is false when no quote is open.
    /// </summary>
    private bool IsQuoteScopeChanged()
    {
        if (this.quoteScope == null)
            return false;
        if (NodeFilter2.ehsd(this.quoteScope.GetNode()) == NodeFilter2.ehsd(this.chunks.Scope().GetNode()))
            return false;
        return true;
    }

    /// <summary>
    /// Both Read methods use the buffer chosen by GetActiveBuffer for the last Scan.
    /// </summary>
    internal NodeRange ReadResultStart()
    {
        return this.GetActiveBuffer().djgm();
    }

    internal NodeRange ReadResultEnd()
    {
        return this.GetActiveBuffer().djgn();
    }

    private bool IsSkippedText()
    {
        return this.chunks.Kind() == WalkToken.Text && this.chunks.HasResult();
    }

    private bool IsLiteralMode()
    {
        return this.inQuotes || this.inNestedField;
    }

    /// <summary>
    /// A null fieldParser means no switch is ever recognised. The switch text is lowercased with
    /// the invariant culture before lookup, and any non-default kgh counts as a match.
    /// </summary>
    private bool IsKnownSwitch()
    {
        return this.fieldParser != null && this.fieldParser.bmbj(this.switchBuffer.djgo().ToLowerInvariant()) != default(kgh);
    }

    /// <summary>
    /// The switch buffer is used only when the last Scan returned a switch as its own argument.
    /// </summary>
    private pix GetActiveBuffer()
    {
        return this.IsResultActive() ? this.switchBuffer : this.resultBuffer;
    }

    internal string GetResultText()
    {
        return this.GetActiveBuffer().djgo();
    }

    internal TextContent GetResultRangeValue()
    {
        return this.GetActiveBuffer().djgp();
    }

    internal bool IsResultActive()
    {
        return this.isResultActive;
    }

    private void SetResultActive(bool value)
    {
        this.isResultActive = value;
    }

    /// <summary>
    /// CapturePosition sets these values from the first text character read. Until then they hold
    /// -1, or 1024 for readers built from a Selection or from a field start and end.
    /// </summary>
    internal int GetDepth()
    {
        return this.depth;
    }

    private void SetDepth(int value)
    {
        this.depth = value;
    }

    internal int GetSavedPosition()
    {
        return this.savedPosition;
    }

    private void SetSavedPosition(int value)
    {
        this.savedPosition = value;
    }

    internal int GetMarkerOffset()
    {
        return this.markerOffset;
    }

    private void SetMarkerOffset(int value)
    {
        this.markerOffset = value;
    }

    internal bool GetIsNestedResult()
    {
        return this.isNestedResult;
    }

    private void SetIsNestedResult(bool value)
    {
        this.isNestedResult = value;
    }

    internal ZenbeMex.Inline GetCurrentInline()
    {
        return this.currentInline;
    }

    private void SetCurrentInline(ZenbeMex.Inline value)
    {
        this.currentInline = value;
    }

    /// <summary>
    /// True only after a Scan call that opened a quote, until the next Scan clears it.
    /// </summary>
    internal bool GetIsPendingSeparator()
    {
        return this.isPendingSeparator;
    }

    private void SetIsPendingSeparator(bool value)
    {
        this.isPendingSeparator = value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isResultActive;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int depth;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int savedPosition;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int markerOffset;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isNestedResult;

    /// <summary>
    /// Owned by the reader and disposed with it when it implements IDisposable.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IFieldContext chunks;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IFieldKind fieldParser;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.Inline currentInline;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isPendingSeparator;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly pix resultBuffer = new pix();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly pix switchBuffer = new pix();

    /// <summary>
    /// Null except for readers built from a Field.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly FieldUpdater switcherHandler;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool scanningLeadingSwitch;

    /// <summary>
    /// Set once anything is appended for the current argument and cleared at the start of each
    /// Scan.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool hasContent;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isExtractingResult;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool inQuotes;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NodeCursor quoteScope;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool inNestedField;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool retain;

    /// <summary>
    /// Once set, every Scan returns false.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isFinished;

    /// <summary>
    /// Never reset, so CapturePosition records only the first character.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool positionCaptured;
}

/// <summary>
/// Static wrappers over the shared encoder. The array forms write into a new MemoryStream and
/// return its bytes. The stream forms write to the caller's stream and return the encoder's int
/// result.
/// </summary>
internal sealed class CompressionHelper {
    public CompressionHelper() {
    }
    public static byte[] Compress(byte[] data) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        try {
            encoder.WriteBytes(data, 0, data.Length, stream);
        } catch (System.IO.IOException ex) {
            // An IOException is rewrapped in a plain Exception whose message is a StringTable
            // entry followed by the original message, with the original kept as the inner
            // exception. Other exceptions pass through unchanged.
            throw new System.Exception(StringTable.cgza(1246204341) + ex.Message, ex);
        }
        return stream.ToArray();
    }
    /// <summary>
    /// Exceptions from the encoder reach the caller unwrapped in the stream forms.
    /// </summary>
    public static int CompressToStream(byte[] data, System.IO.Stream stream) {
        return encoder.WriteBytes(data, 0, data.Length, stream);
    }
    public static byte[] Decompress(byte[] data) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        try {
            encoder.FlushBytes(data, 0, data.Length, stream);
        } catch (System.IO.IOException ex) {
            throw new System.Exception(StringTable.cgza(1246204283) + ex.Message, ex);
        }
        return stream.ToArray();
    }
    public static int DecompressToStream(byte[] data, System.IO.Stream stream) {
        return encoder.FlushBytes(data, 0, data.Length, stream);
    }
    public static byte[] CompressString(string text) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        try {
            encoder.WriteString(text, stream);
        } catch (System.IO.IOException ex) {
            throw new System.Exception(StringTable.cgza(1246204283) + ex.Message, ex);
        }
        return stream.ToArray();
    }
    public static int CompressStringToStream(string text, System.IO.Stream stream) {
        return encoder.WriteString(text, stream);
    }
    /// <summary>
    /// One encoder instance serves every call made through this class.
    /// </summary>
    private static readonly IStreamEncoder encoder = new vyy();
}
