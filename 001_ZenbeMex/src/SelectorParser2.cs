/*
 * Tokenizes and parses template tags delimited by "<<" and ">>" from the base reader. It either
 * passes each finished tag to the handler or, when it reaches the caret, returns completion
 * suggestions. Process calls ParseTag repeatedly; ParseTag pulls tokens through ShouldProcessToken
 * and ReadNextToken and feeds them to a TagStateMachine. ApplySwitch records switch values in
 * per-tag fields, and at ">>" ProcessTag dispatches by tag kind to a Process method that turns the
 * start and end markers into nodes and calls the handler. At the caret, parsing either stops with
 * a result list in mResult or, in scan mode, drops the current tag and resumes; Reset clears the
 * per-tag fields after each tag.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Tokenizer and parser for template tags.
/// </summary>
internal sealed class SelectorParser2 : TemplateParserBase
{
    /// <summary>
    /// Drives tag recognition. Each tag is started, advanced once per token and completed here, and
    /// the machine also supplies completion candidates.
    /// </summary>
    private readonly TagStateMachine mStateMachine;
    /// <summary>
    /// Snapshot of mStateMachine, taken at each tag start in normal mode with KeepState; Initialize
    /// copies it back.
    /// </summary>
    private readonly TagStateMachine mSavedStateMachine;
    private TokenType mTokenType;
    private string mTokenText;
    /// <summary>
    /// Set by CheckCaret when the caret falls inside the token being read, which marks that token
    /// as partial.
    /// </summary>
    private bool mCaretInToken;
    /// <summary>
    /// Set when the caret is reached while skipping whitespace before a token.
    /// </summary>
    private bool mCaretAfterWhitespace;
    /// <summary>
    /// Set after a scan-mode stop so that the next ReadNextToken does not stop again at the caret
    /// it resumes from.
    /// </summary>
    private bool mResumed;
    /// <summary>
    /// First state the machine produces for this tag. It stays null until then, and that null
    /// decides between tag-name and path suggestions.
    /// </summary>
    private TagInfo mCurrentTag;
    private bool mIsClosingTag;
    private bool mHasExclamation;
    /// <summary>
    /// Trimmed text of a '#' comment that closes the tag; it is passed on to the handler calls.
    /// </summary>
    private string mComment;
    /// <summary>
    /// Reader markers for the tag's "&lt;&lt;" and "&gt;&gt;". GetNode reads from both, so it needs
    /// a finished tag and must run before Reset clears them.
    /// </summary>
    private TagMarker mStartMarker;
    private TagMarker mEndMarker;
    /// <summary>
    /// State captured when a block tag is recognized; ProcessBlockTag restores it for an opening
    /// tag that carries the opening option.
    /// </summary>
    private object mSavedState;
    /// <summary>
    /// Through mLiteralNode, these are switch values gathered by ApplySwitch while the tag is
    /// parsed and read by the Process methods. Reset returns each one to null, false, None or
    /// Default.
    /// </summary>
    private TypeNode mTypeNode;
    private ConstantNode mConstantNode;
    private IBindingDetails mExpression;
    private IBindingDetails mSecondExpression;
    private string mFormat;
    private CallNode mCallNode;
    private ArgumentList mArgumentList;
    private bool mExpressionOption;
    private bool mClosingOption;
    private bool mOpeningOption;
    private MemberRef mMemberRef;
    private bool mFirstOption;
    private bool mSecondOption;
    private bool mThirdOption;
    private bool mFourthOption;
    private LiteralNode mLiteralNode;
    /// <summary>
    /// True between a reader-marked "&lt;&lt;" and "&gt;&gt;". It selects the in-tag path of
    /// ReadNextToken and makes PeekChar reject char.MaxValue.
    /// </summary>
    private bool mInsideTag;
    /// <summary>
    /// Reader container that was current when an items tag was processed. MoveNext closes the items
    /// block once the reader leaves this container or the input ends.
    /// </summary>
    private object mLastContainer;
    /// <summary>
    /// Null while parsing continues. Any list, even an empty one, ends the loop in Process and is
    /// what GetResultList returns.
    /// </summary>
    private List<ResultEntry> mResult;

    internal SelectorParser2()
    {
        mStateMachine = new TagStateMachine(TagDefinitions.Default, this);
        mSavedStateMachine = new TagStateMachine(TagDefinitions.Default, this);

        // Puts all per-tag fields into their initial state before the first tag.
        Reset();
    }

    protected override void Process()
    {
        // Steps onto the first character. A caret right there yields an empty result at once;
        // otherwise tags are parsed until the input ends or a result list is set.
        if (!MoveNext())
            return;

        if (IsAtCaret())
        {
            SetEmptyResult();
            return;
        }

        while (!IsAtEnd() && mResult == null)
            ParseTag();
    }

    #region Tag parsing

    /// <summary>
    /// Parses one tag: the opening token, an optional '!', an optional '/', then tokens fed to the
    /// state machine until "&gt;&gt;", then dispatch and reset. An early return leaves the tag
    /// unfinished, because the input ended, a result was set or a scan-mode stop happened.
    /// </summary>
    private void ParseTag()
    {
        // Reads up to the next "<<" with no caret check and no throw, so text after the last tag
        // ends parsing quietly.
        if (!ShouldProcessToken(false, false, false))
            return;

        // The snapshot is taken after "<<" is read and before the machine starts this tag.
        if (GetMode() == ParseMode.Normal && HasOption(ParserOptions.KeepState))
            mSavedStateMachine.CopyFrom(mStateMachine);

        // From here on, the end of input inside a tag throws, and a caret before a token triggers
        // suggestions or a scan stop.
        if (!ShouldProcessToken(true, false, true))
            return;

        mHasExclamation = mTokenType == TokenType.Exclamation;
        if (mHasExclamation && !ShouldProcessToken(true, false, true))
            return;

        // A '!' may come before the tag name but not before a closing '/'; "<<!/" is rejected by
        // EnsureNoExclamation.
        mIsClosingTag = mTokenType == TokenType.Slash;
        if (mIsClosingTag)
        {
            EnsureNoExclamation();
            if (!ShouldProcessToken(true, false, true))
                return;
        }

        bool isScanning = GetMode() == ParseMode.Scan;
        // A first token that cannot start any tag is reported as an unexpected token.
        if (!mStateMachine.Start(mTokenType, mTokenText, mIsClosingTag, isScanning))
            throw CreateUnexpectedTokenError();

        while (true)
        {
            // mCurrentTag keeps only the first state. Later states can set switch fields, but they
            // do not change the kind that ProcessTag dispatches on.
            bool isFirst = mCurrentTag == null;
            if (isFirst)
                mCurrentTag = mStateMachine.GetCurrent();

            // An error flagged by the machine is raised before any switch value from this state is
            // recorded.
            if (mStateMachine.GetError() != TagFlag.None)
                throw new ConfigurationException(FlagMapper.FormatDescription(mStateMachine.GetCurrent(), mStateMachine.GetError()));

            if (isFirst)
                OnTagRecognized();

            // Runs for every state, including the first, while mTokenText still holds the token
            // the machine has just accepted.
            ApplySwitch();

            // resetMachine is true here because the machine is in the middle of a tag, and a
            // scan-mode stop must reset it.
            if (!ShouldProcessToken(true, true, true))
                return;

            if (mTokenType == TokenType.TagEnd)
                break;

            if (!mStateMachine.Advance(mTokenType, mTokenText))
                throw CreateUnexpectedTokenError();
        }

        // If Complete refuses the tag, the error names the ">>" token that was just read.
        if (!mStateMachine.Complete())
            throw CreateUnexpectedTokenError();

        ProcessTag();
        // Clears only the per-tag fields. The token state, mInsideTag, mLastContainer, mResult and
        // both state machines carry over to the next tag.
        Reset();
    }

    private void OnTagRecognized()
    {
        // Called once per tag, for the first state only. Only block tags capture state, and
        // SaveStateIfNeeded limits that to normal mode with KeepState.
        if (mCurrentTag.GetKind() == TagKind.BlockTag)
            SaveStateIfNeeded();
    }

    private void SaveStateIfNeeded()
    {
        if (GetMode() == ParseMode.Normal && HasOption(ParserOptions.KeepState))
            mSavedState = CaptureState();
    }

    private void ApplySwitch()
    {
        // Maps the current state's kind to the field it sets; any kind not listed leaves every
        // field unchanged. A later state of the same kind overwrites the earlier value, so the
        // last switch given wins.
        switch (mStateMachine.GetCurrent().GetKind())
        {
            case TagKind.TypeSwitch:
                mTypeNode = ParseTypeNode();
                break;
            case TagKind.ConstantSwitch:
                mConstantNode = ParseConstant();
                break;
            case TagKind.Expression:
                mExpression = ParseExpression();
                break;
            case TagKind.SecondExpressionSwitch:
                mSecondExpression = ParseExpression();
                break;
            case TagKind.FormatSwitch:
                // The format switch keeps the raw token text and does not parse it.
                mFormat = mTokenText;
                break;
            case TagKind.CallStandard:
                mCallNode = CallNode.Standard;
                break;
            case TagKind.CallExtended:
                mCallNode = CallNode.Extended;
                break;
            case TagKind.CallCompact:
                mCallNode = CallNode.Compact;
                break;
            case TagKind.CallShort:
                mCallNode = CallNode.Short;
                break;
            case TagKind.CallFull:
                mCallNode = CallNode.Full;
                break;
            case TagKind.CallLong:
                mCallNode = CallNode.Long;
                break;
            case TagKind.CallCustom:
                mCallNode = CallNode.Custom;
                break;
            case TagKind.CallSpecial:
                mCallNode = CallNode.Special;
                break;
            case TagKind.CallAuto:
                mCallNode = CallNode.Auto;
                break;
            case TagKind.ArgumentsThird:
                mArgumentList = ArgumentList.Third;
                break;
            case TagKind.ArgumentsFourth:
                mArgumentList = ArgumentList.Fourth;
                break;
            case TagKind.ArgumentsSecond:
                mArgumentList = ArgumentList.Second;
                break;
            case TagKind.ArgumentsFirst:
                mArgumentList = ArgumentList.First;
                break;
            case TagKind.ExpressionOptionSwitch:
                mExpressionOption = true;
                break;
            case TagKind.ClosingOptionSwitch:
                mClosingOption = true;
                break;
            case TagKind.OpeningOptionSwitch:
                mOpeningOption = true;
                break;
            case TagKind.MemberStartSwitch:
                mMemberRef = MemberRef.Start;
                break;
            case TagKind.MemberEndSwitch:
                mMemberRef = MemberRef.End;
                break;
            case TagKind.FirstOptionSwitch:
                mFirstOption = true;
                break;
            case TagKind.SecondOptionSwitch:
                mSecondOption = true;
                break;
            case TagKind.ThirdOptionSwitch:
                mThirdOption = true;
                break;
            case TagKind.FourthOptionSwitch:
                mFourthOption = true;
                break;
            case TagKind.LiteralFirstSwitch:
                mLiteralNode = LiteralNode.First;
                break;
            case TagKind.LiteralSecondSwitch:
                mLiteralNode = LiteralNode.Second;
                break;
            case TagKind.LiteralThirdSwitch:
                mLiteralNode = LiteralNode.Third;
                break;
            case TagKind.LiteralFourthSwitch:
                mLiteralNode = LiteralNode.Fourth;
                break;
            case TagKind.LiteralFifthSwitch:
                mLiteralNode = LiteralNode.Fifth;
                break;
        }
    }

    private void ProcessTag()
    {
        // Dispatches on the first recognized kind. LiteralTag and ExpressionTag share
        // ProcessValueTag with the default value tags but create their node from a different
        // source; any kind not listed does nothing.
        switch (mCurrentTag.GetKind())
        {
            case TagKind.Expression:
            case TagKind.ConstantTag:
            case TagKind.OptionsTag:
            case TagKind.SingleOptionTag:
            case TagKind.DualExpressionTag:
            case TagKind.MemberTag:
            case TagKind.EmptyTagFirst:
            case TagKind.EmptyTagSecond:
            case TagKind.DualExpressionTagAlternate:
                ProcessDefaultTag();
                break;
            case TagKind.BlockTag:
                ProcessBlockTag();
                break;
            case TagKind.PairTag:
                ProcessPairTag();
                break;
            case TagKind.RangeTag:
            case TagKind.RangeTagAlternate:
                ProcessRangeTag();
                break;
            case TagKind.LiteralTag:
                ProcessValueTag(NodeSource2.Literal);
                break;
            case TagKind.ItemsTag:
                ProcessItemsTag();
                break;
            case TagKind.FirstLevelTag:
                // The three level tags differ only in the index, 0, 1 or 2, that is passed to the
                // handler.
                ProcessLevelTag(0);
                break;
            case TagKind.SecondLevelTag:
                ProcessLevelTag(1);
                break;
            case TagKind.ThirdLevelTag:
                ProcessLevelTag(2);
                break;
            case TagKind.LevelFlagsTag:
                ProcessLevelFlagsTag();
                break;
            case TagKind.IndexTagFirst:
            case TagKind.IndexTagSecond:
            case TagKind.IndexTagThird:
            case TagKind.IndexTagFourth:
                ProcessIndexTag();
                break;
            case TagKind.SpanTagFirst:
            case TagKind.SpanTagSecond:
            case TagKind.SpanTagThird:
                ProcessSpanTag();
                break;
            case TagKind.ExpressionTag:
                ProcessValueTag(NodeSource2.Expression);
                break;
        }
    }

    private void ProcessBlockTag()
    {
        // An opening block tag sends the type switch and flags. With the opening option in normal
        // mode, the state captured at recognition is restored and committed before the node is
        // created.
        if (!mIsClosingTag)
        {
            if (mOpeningOption && GetMode() == ParseMode.Normal)
            {
                RestoreState(mSavedState);
                CommitState();
            }

            object node = GetTagNode();
            GetHandler().Apply(node, mTypeNode, mOpeningOption, mHasExclamation, mComment);
            return;
        }

        // A closing block tag flushes pending output before its node is created.
        FlushPending();
        // GetTagNode yields a start/end segment in scan mode and a single node in normal mode.
        object closingNode = GetTagNode();
        GetHandler().Apply(closingNode, mClosingOption, mComment);
    }

    private void ProcessPairTag()
    {
        // An opening pair tag makes two handler calls on the same node, first with the option flag
        // and then with the expression. Unlike block tags, no saved state is restored before
        // CommitState.
        if (!mIsClosingTag)
        {
            if (mOpeningOption && GetMode() == ParseMode.Normal)
                CommitState();

            object node = GetTagNode();
            GetHandler().Apply(node, mOpeningOption, mHasExclamation, mComment);
            GetHandler().Apply(node, mExpression, mHasExclamation, mComment);
            return;
        }

        // A closing pair tag makes two ApplyEnd calls on the closing node.
        object closingNode = GetTagNode();
        GetHandler().ApplyEnd(closingNode, mClosingOption, false, mComment);
        GetHandler().ApplyEnd(closingNode, mClosingOption, mComment);
    }

    private void ProcessRangeTag()
    {
        // Range tags refuse '!'.
        EnsureNoExclamation();
        // Always built as a segment. In scan mode both handler calls receive the whole segment; in
        // normal mode ApplyEnd gets the start node and Apply gets the end node.
        BlendSegment segment = (BlendSegment)GetNode(NodeSource2.Default, true);
        bool isScanning = GetMode() == ParseMode.Scan;
        GetHandler().ApplyEnd(isScanning ? segment : segment.GetStart(), false, true, mComment);
        // ApplyExtra() is evaluated first and its result is passed as the flag argument of this
        // Apply.
        GetHandler().Apply(isScanning ? segment : segment.GetEnd(), mExpression, GetHandler().ApplyExtra(), mComment);
    }

    private void ProcessItemsTag()
    {
        // The handler receives the holder, type switch, item source, item count and expand flag.
        DualValueHolder holder = CreateHolder(NodeSource2.Items);
        int count = GetReader().GetItemCount();
        bool expand = HasOption(ParserOptions.ExpandItems);
        GetHandler().Apply(holder, mTypeNode, GetReader().GetItemSource(), count, expand);
        // With ExpandItems the handler also gets one Apply per index; for example, a count of 3
        // gives calls for 0, 1 and 2.
        if (expand)
        {
            for (int i = 0; i < count; i++)
                GetHandler().Apply(i, false, false, false);
        }

        // Recording the container lets MoveNext close this items block once the reader moves out
        // of it.
        mLastContainer = GetReader().GetContainer();
    }

    private void ProcessLevelTag(int index)
    {
        // With UseLevel the reader's current level is passed along; without it, only the
        // expression and index are passed.
        if (HasOption(ParserOptions.UseLevel))
        {
            int level = GetReader().GetLevel();
            GetHandler().Apply(level, mExpression, index);
        }
        else
        {
            GetHandler().Apply(mExpression, index);
        }

        // The result is discarded. In normal mode the call still selects the tag's range and
        // creates a node from the None source.
        GetNode(NodeSource2.None);
    }

    private void ProcessLevelFlagsTag()
    {
        int level = GetReader().GetLevel();
        GetHandler().Apply(level, mExpression);
        // The three flag arguments are read from the parser options, not from switches in the tag.
        GetHandler().Apply(level, HasOption(ParserOptions.FirstFlag), HasOption(ParserOptions.SecondFlag), HasOption(ParserOptions.ThirdFlag));
        GetNode(NodeSource2.None);
    }

    private void ProcessIndexTag()
    {
        // Each of the four index kinds calls a different handler method with the reader level and
        // the expression. ProcessTag calls this only for those four kinds, so the default branch
        // does not run from there.
        int level = GetReader().GetLevel();
        switch (mCurrentTag.GetKind())
        {
            case TagKind.IndexTagFirst:
                GetHandler().ApplyLast(level, mExpression);
                break;
            case TagKind.IndexTagSecond:
                GetHandler().ApplyExtra(level, mExpression);
                break;
            case TagKind.IndexTagThird:
                GetHandler().ApplyEnd(level, mExpression);
                break;
            case TagKind.IndexTagFourth:
                GetHandler().ApplyNext(level, mExpression);
                break;
            default:
                throw new InvalidOperationException();
        }

        GetNode(NodeSource2.None);
    }

    private void ProcessDefaultTag()
    {
        ProcessValueTag(NodeSource2.Default);
    }

    private void ProcessValueTag(NodeSource2 source)
    {
        // Creates a holder from the given source, carrying the '!' flag. The handler overload is
        // then picked by tag kind, and each kind passes only the switch fields it uses.
        DualValueHolder holder = CreateHolder(source);
        switch (mCurrentTag.GetKind())
        {
            case TagKind.Expression:
                GetHandler().Apply(holder, mExpression, mFormat, mCallNode, mArgumentList, mExpressionOption);
                return;
            case TagKind.ConstantTag:
                GetHandler().Apply(holder, mConstantNode);
                return;
            case TagKind.LiteralTag:
                GetHandler().Apply(holder, mExpression, mLiteralNode);
                return;
            case TagKind.OptionsTag:
                GetHandler().Apply(holder, mExpression, mFirstOption, mSecondOption, mThirdOption, mFourthOption);
                return;
            case TagKind.SingleOptionTag:
                GetHandler().Apply(holder, mExpression, mSecondOption);
                return;
            case TagKind.DualExpressionTag:
                GetHandler().Apply(holder, mExpression, mSecondExpression);
                return;
            case TagKind.MemberTag:
                GetHandler().Apply(holder, mMemberRef, mExpression);
                return;
            case TagKind.EmptyTagFirst:
                GetHandler().Apply(holder);
                return;
            case TagKind.EmptyTagSecond:
                GetHandler().ApplyEnd(holder);
                return;
            case TagKind.ExpressionTag:
                GetHandler().Apply(holder, mExpression);
                return;
            case TagKind.DualExpressionTagAlternate:
                GetHandler().ApplyEnd(holder, mExpression, mSecondExpression);
                return;
            default:
                throw new InvalidOperationException();
        }
    }

    private void ProcessSpanTag()
    {
        // Opening span tags send the expression and the '!' flag; closing ones send false and the
        // comment. The handler method depends on kind and direction: First calls ApplyEnd then
        // ApplyNext, Second calls ApplyNext then ApplyLast, Third calls ApplyLast then ApplyExtra.
        object node = GetNode(NodeSource2.Default);
        if (!mIsClosingTag)
        {
            bool hasExclamation = mHasExclamation;
            switch (mCurrentTag.GetKind())
            {
                case TagKind.SpanTagFirst:
                    GetHandler().ApplyEnd(node, mExpression, hasExclamation, mComment);
                    return;
                case TagKind.SpanTagSecond:
                    GetHandler().ApplyNext(node, mExpression, hasExclamation, mComment);
                    return;
                case TagKind.SpanTagThird:
                    GetHandler().ApplyLast(node, mExpression, hasExclamation, mComment);
                    return;
                default:
                    throw new InvalidOperationException();
            }
        }

        switch (mCurrentTag.GetKind())
        {
            case TagKind.SpanTagFirst:
                GetHandler().ApplyNext(node, false, mComment);
                return;
            case TagKind.SpanTagSecond:
                GetHandler().ApplyLast(node, false, mComment);
                return;
            case TagKind.SpanTagThird:
                GetHandler().ApplyExtra(node, false, mComment);
                return;
            default:
                throw new InvalidOperationException();
        }
    }

    private void Reset()
    {
        // Clears only per-tag data. mTokenType, mTokenText, mInsideTag, mResumed, mLastContainer,
        // mResult and both state machines are left untouched.
        mCurrentTag = null;
        mHasExclamation = false;
        mIsClosingTag = false;
        mComment = null;
        mSavedState = null;
        mTypeNode = null;
        mConstantNode = null;
        mExpression = null;
        mSecondExpression = null;
        mFormat = null;
        mCallNode = CallNode.None;
        mArgumentList = ArgumentList.None;
        mExpressionOption = false;
        mClosingOption = false;
        mOpeningOption = false;
        mMemberRef = MemberRef.Default;
        mFirstOption = false;
        mSecondOption = false;
        mThirdOption = false;
        mFourthOption = false;
        mLiteralNode = LiteralNode.None;
        mStartMarker = null;
        mEndMarker = null;
    }

    private void EnsureNoExclamation()
    {
        // The message names the current tag when DescribeCurrentTag has a description for it.
        if (mHasExclamation)
            throw new ConfigurationException(string.Format(StringTable.GetString(1247186805), DescribeCurrentTag()));
    }

    #endregion

    #region Tokens

    /// <summary>
    /// Reads the next token and returns true when the caller should process it. False means stop
    /// this tag: the input ended, a result was set or a scan-mode stop happened. checkCaret handles
    /// a caret that sits before the token, resetMachine resets the machine on a scan stop, and
    /// throwOnEnd turns the end of input into an error.
    /// </summary>
    private bool ShouldProcessToken(bool checkCaret, bool resetMachine, bool throwOnEnd)
    {
        // The caret is already reached before reading, which leads to suggestions in normal mode
        // and a stop in scan mode.
        if (checkCaret && IsAtCaret())
        {
            if (StopIfScanning(resetMachine))
                return false;

            return SetSuggestions();
        }

        FontFlagValue result = ReadNextToken();
        if (result == FontFlagValue.None)
        {
            if (throwOnEnd)
                throw CreateUnexpectedEndError();

            return false;
        }

        // Common case: the token was read away from the caret.
        if (!IsAtCaret() && !mCaretInToken)
            return true;

        // A Caret result without whitespace comes from the scan outside any tag, so there is
        // nothing to suggest.
        if (result == FontFlagValue.Caret && !mCaretAfterWhitespace)
            return SetEmptyResult();

        // A caret inside a partial token other than an identifier, such as a string or a comment,
        // gives an empty result.
        if (mCaretInToken && mTokenType != TokenType.Identifier)
            return SetEmptyResult();

        // A caret right after ">>" offers nothing, and the finished tag is not processed.
        if (result == FontFlagValue.Token && mTokenType == TokenType.TagEnd)
            return SetEmptyResult();

        if (StopIfScanning(resetMachine))
            return false;

        // A whole token that ends exactly at the caret is processed. The next call, made with
        // checkCaret, then reports what may follow it.
        if (IsAtCaret() && !mCaretInToken && !mCaretAfterWhitespace)
            return true;

        // What remains is a caret after whitespace or inside an identifier, whose text becomes the
        // typed prefix.
        return SetSuggestions();
    }

    private bool StopIfScanning(bool resetMachine)
    {
        // In scan mode the caret does not end parsing. The tag is dropped, reading goes back to
        // outside-tag scanning, and mResumed stops the next read from stopping at the same caret.
        // In normal mode this returns false so the caller produces suggestions.
        if (GetMode() != ParseMode.Scan)
            return false;

        mInsideTag = false;
        mResumed = true;
        if (resetMachine)
            mStateMachine.Reset();

        Reset();
        return true;
    }

    private bool SetSuggestions()
    {
        // Before the first state is known, tag names are offered; after it, the paths that can
        // continue the current tag.
        return SetResult(mCurrentTag == null ? GetTagSuggestions() : GetPathSuggestions());
    }

    private bool SetEmptyResult()
    {
        return SetResult(new List<ResultEntry>(0));
    }

    private bool SetResult(List<ResultEntry> result)
    {
        // Always returns false, so callers can return it directly to mean stop.
        mResult = result;
        return false;
    }

    private FontFlagValue ReadNextToken()
    {
        // Outside a tag, this scans forward for a marked "<<" and returns Caret if it passes the
        // caret first. Inside a tag, it skips whitespace and tries each token form in turn, ending
        // with a one-character Other token. It returns None only at the end of input.
        mCaretInToken = false;
        mCaretAfterWhitespace = false;

        if (!mInsideTag)
        {
            while (!IsAtEnd())
            {
                bool resumed = mResumed;
                mResumed = false;

                // A "<<" that the reader does not mark comes back as Other and is skipped, unless
                // the caret lies inside it.
                if (TryReadTagStart() && (mCaretInToken || mTokenType == TokenType.TagStart))
                    return FontFlagValue.Token;

                // Right after a resume the current position is not tested, so the scan first moves
                // past the caret it stopped at.
                if (!resumed && IsAtCaret() || MoveNext() && IsAtCaret())
                    return FontFlagValue.Caret;
            }
        }

        while (!IsAtEnd() && char.IsWhiteSpace(PeekChar()))
        {
            if (MoveNext() && IsAtCaret())
            {
                mCaretAfterWhitespace = true;
                return FontFlagValue.Caret;
            }
        }

        if (IsAtEnd())
            return FontFlagValue.None;

        // '>' is tried first, so ">>" closes the tag before any other reader can see it.
        if (TryReadTagEnd())
            return FontFlagValue.Token;

        if (TryReadSingle('[', TokenType.OpenBracket))
            return FontFlagValue.Token;

        if (TryReadSingle(':', TokenType.Colon))
            return FontFlagValue.Token;

        if (TryReadSingle('-', TokenType.Dash))
            return FontFlagValue.Token;

        if (TryReadSingle('!', TokenType.Exclamation))
            return FontFlagValue.Token;

        if (TryReadSlash())
            return FontFlagValue.Token;

        if (TryReadComment())
            return FontFlagValue.Token;

        if (TryReadString())
            return FontFlagValue.Token;

        if (TryReadIdentifier())
            return FontFlagValue.Token;

        // Fallback: any other character becomes a one-character Other token.
        char c = PeekChar();
        MoveNext();
        SetToken(TokenType.Other, c.ToString());
        return FontFlagValue.Token;
    }

    private bool TryReadTagStart()
    {
        // Consumes '<' and, when a second '<' follows away from the caret, the pair as well. A
        // reader marker makes the pair a TagStart and enters tag mode; without a marker it is an
        // Other token. A lone '<', or a caret between the two, gives an Other token with fixed
        // text. The method returns true whenever '<' was seen.
        if (PeekChar() != '<')
            return false;

        TagMarker marker = GetReader().MarkTagStart();
        if (MoveNext() && PeekChar() == '<' && !CheckCaret())
        {
            if (marker != null)
                mInsideTag = true;

            MoveNext();
            SetToken(marker != null ? TokenType.TagStart : TokenType.Other, GetTokenText(TokenType.TagStart));
            mStartMarker = marker;
        }
        else
        {
            SetToken(TokenType.Other, StringTable.GetString(1247145165));
        }

        return true;
    }

    private bool TryReadTagEnd()
    {
        // Same shape as TryReadTagStart, but the reader marker is requested only after both '>'
        // characters are confirmed, and tag mode ends only if a marker exists.
        if (PeekChar() != '>')
            return false;

        if (MoveNext() && PeekChar() == '>' && !CheckCaret())
        {
            TagMarker marker = GetReader().MarkTagEnd();
            if (marker != null)
                mInsideTag = false;

            MoveNext();
            SetToken(marker != null ? TokenType.TagEnd : TokenType.Other, GetTokenText(TokenType.TagEnd));
            mEndMarker = marker;
        }
        else
        {
            SetToken(TokenType.Other, StringTable.GetString(1247037665));
        }

        return true;
    }

    private bool TryReadSlash()
    {
        // A single '/' becomes the Slash token of a closing tag. "//" instead skips everything up
        // to the next ">>" and returns that TagEnd, so the rest of the tag is ignored. Reaching
        // the end first throws, while a caret inside ends with a Slash token flagged as partial.
        if (PeekChar() != '/')
            return false;

        if (MoveNext() && PeekChar() == '/' && !CheckCaret())
        {
            while (MoveNext() && !CheckCaret())
            {
                if (TryReadTagEnd() && (mCaretInToken || mTokenType == TokenType.TagEnd))
                    return true;

                if (CheckCaret())
                    break;
            }

            if (!mCaretInToken)
                throw CreateUnexpectedEndError();
        }

        SetToken(TokenType.Slash);
        return true;
    }

    private bool TryReadComment()
    {
        // '#' starts a comment that runs to the closing ">>". Its trimmed text goes to mComment,
        // and the call returns with the TagEnd token already read, so the comment also ends the
        // tag; for example, "#note >>" stores "note". A caret inside returns early, and reaching
        // the end of input first throws.
        if (PeekChar() != '#')
            return false;

        StringBuilder builder = new StringBuilder();
        while (MoveNext() && !CheckCaret())
        {
            if (TryReadTagEnd() || TryReadSlash())
            {
                if (mCaretInToken)
                    return true;

                if (mTokenType == TokenType.TagEnd)
                {
                    mComment = builder.ToString().Trim();
                    return true;
                }

                if (CheckCaret())
                    return true;

                // A lone '>' or '/' inside the comment is kept through its token text, and then
                // the character now under the reader is appended as well.
                builder.Append(mTokenText);
            }

            builder.Append(PeekChar());
        }

        if (!mCaretInToken)
            throw CreateUnexpectedEndError();

        // With the caret inside, the partial comment becomes an Other token with fixed text.
        SetToken(TokenType.Other, StringTable.GetString(1247086518));
        return true;
    }

    private bool TryReadSingle(char c, TokenType type)
    {
        if (PeekChar() != c)
            return false;

        MoveNext();
        SetToken(type);
        return true;
    }

    private bool TryReadString()
    {
        // Reads a double-quoted literal, and the token text leaves out the quotes. A backslash
        // before a quote yields the quote alone; before any other character both are kept, so
        // "a\"b\c" reads as a"b\c. A caret inside gives a fixed Other token, and the end of input
        // before the closing quote throws.
        if (PeekChar() != '"')
            return false;

        StringBuilder builder = new StringBuilder();
        while (MoveNext() && !CheckCaret())
        {
            char c = PeekChar();
            if (c == '"')
            {
                MoveNext();
                SetToken(TokenType.StringLiteral, builder.ToString());
                return true;
            }

            if (c == '\\')
            {
                if (MoveNext() && !CheckCaret())
                {
                    if (PeekChar() != '"')
                        builder.Append('\\');

                    builder.Append(PeekChar());
                }
            }
            else
            {
                builder.Append(PeekChar());
            }

            if (mCaretInToken)
                break;
        }

        if (!mCaretInToken)
            throw CreateUnexpectedEndError();

        SetToken(TokenType.Other, StringTable.GetString(1247037905));
        return true;
    }

    private bool TryReadIdentifier()
    {
        // Collects identifier characters until it meets a non-identifier character or the caret.
        // Stopping at the caret leaves a partial identifier, which is used as the completion
        // prefix. An identifier that runs to the end of input throws the unexpected-end error.
        if (!StringHelper.IsIdentifierStart(PeekChar()))
            return false;

        StringBuilder builder = new StringBuilder();
        do
        {
            builder.Append(PeekChar());
        }
        while (MoveNext() && !CheckCaret() && StringHelper.IsIdentifierPart(PeekChar()));

        if (IsAtEnd())
            throw CreateUnexpectedEndError();

        SetToken(TokenType.Identifier, builder.ToString());
        return true;
    }

    private bool CheckCaret()
    {
        // A caret test that also marks the current token as partial. The token readers use it
        // wherever the caret may split a token; IsAtCaret alone leaves the flag untouched.
        if (!IsAtCaret())
            return false;

        mCaretInToken = true;
        return true;
    }

    private void SetToken(TokenType type)
    {
        SetToken(type, GetTokenText(type));
    }

    private void SetToken(TokenType type, string text)
    {
        mTokenType = type;
        mTokenText = text;
    }

    private bool MoveNext()
    {
        // Advances the base reader. While building, it closes an open items block once the reader
        // is in a different container or the input ends: pending output is flushed, the handler's
        // no-argument Apply is called, and the container is cleared so this happens once.
        bool hasMore = Advance();
        if (IsBuilding())
        {
            if (mLastContainer != null && (!hasMore || mLastContainer != GetReader().GetContainer()))
            {
                FlushPending();
                GetHandler().Apply();
                mLastContainer = null;
            }
        }

        return hasMore;
    }

    private char PeekChar()
    {
        char c = GetReader().PeekChar();
        // Inside a tag, char.MaxValue from the reader raises a ConfigurationException unless the
        // reader is at the caret.
        if (mInsideTag && c == char.MaxValue && !IsAtCaret())
            throw new ConfigurationException(StringTable.GetString(1247186356));

        return c;
    }

    #endregion

    #region Nodes

    private DualValueHolder CreateHolder(NodeSource2 source)
    {
        // Wraps the node created from the source together with the '!' flag.
        return DualValueHolder.CreateSame(GetNode(source), mHasExclamation);
    }

    private object GetTagNode()
    {
        // Scan mode asks for a segment; normal mode asks for a single node.
        return GetNode(NodeSource2.Default, GetMode() == ParseMode.Scan);
    }

    private object GetNode(NodeSource2 source)
    {
        return GetNode(source, false);
    }

    private object GetNode(NodeSource2 source, bool asSegment)
    {
        // Needs both markers, so it is valid only after ">>" has been read and before Reset runs.
        // Scan mode returns the markers' raw nodes: the start node, or a segment of both. Normal
        // mode first selects the range between them and then builds nodes through the factory, one
        // from each marker when a segment is wanted.
        object startNode = mStartMarker.GetNode();
        object endNode = mEndMarker.GetNode();
        if (GetMode() == ParseMode.Scan)
        {
            if (!asSegment)
                return startNode;

            return new BlendSegment(startNode, endNode);
        }

        SelectRange(startNode, endNode);
        object node = GetNodeFactory().Create(source, startNode);
        if (!asSegment)
            return node;

        return new BlendSegment(node, GetNodeFactory().Create(source, endNode));
    }

    #endregion

    #region Messages

    private ConfigurationException CreateUnexpectedTokenError()
    {
        return CreateUnexpectedTokenError(mTokenType, mTokenText);
    }

    private static ConfigurationException CreateUnexpectedTokenError(TokenType type, string text)
    {
        // The message is the token description followed by a fixed suffix from the string table.
        return new ConfigurationException(DescribeToken(text, type) + StringTable.GetString(1247186714));
    }

    private static string DescribeToken(string text, TokenType type)
    {
        // The single-character kinds show only the first character of their text, so an Other
        // token holding several characters is cut to one. Identifiers and string literals show
        // their full text, and any type not listed throws.
        switch (type)
        {
            case TokenType.Other:
            case TokenType.OpenBracket:
            case TokenType.Colon:
            case TokenType.Dash:
            case TokenType.Slash:
            case TokenType.Exclamation:
                return string.Format(StringTable.GetString(1247186700), text[0]);
            case TokenType.TagStart:
                return StringTable.GetString(1247186678);
            case TokenType.TagEnd:
                return StringTable.GetString(1247186662);
            case TokenType.StringLiteral:
                return string.Format(StringTable.GetString(1247186640), text);
            case TokenType.Identifier:
                return string.Format(StringTable.GetString(1247186621), text);
            default:
                throw new InvalidOperationException();
        }
    }

    private static ConfigurationException CreateUnexpectedEndError()
    {
        return new ConfigurationException(StringTable.GetString(1247186595));
    }

    protected override string FormatPair(string first, string second)
    {
        return string.Format(StringTable.GetString(1247186561), Quote(first), Quote(second));
    }

    private static string Quote(string value)
    {
        // A null value gets its own fixed text instead of a formatted empty value.
        if (value == null)
            return StringTable.GetString(1247186474);

        return string.Format(StringTable.GetString(1247186458), value);
    }

    protected override string FormatTyped(string message, Type type)
    {
        // Puts a description in front of the message: the quoted type description from the state
        // machine when a type is given, or else the current tag. When neither exists, the message
        // is returned as it is.
        string description;
        if (type != null)
        {
            description = Quote(mStateMachine.DescribeType(type));
        }
        else
        {
            description = DescribeCurrentTag();
            if (description == null)
                return message;
        }

        return string.Format(StringTable.GetString(1247186454), description, message);
    }

    private string DescribeCurrentTag()
    {
        // Returns null only while no tag has been recognized in an opening tag. A closing tag with
        // no state yet and the Expression kind get fixed texts; every other tag is described by
        // name.
        if (mCurrentTag == null)
        {
            if (!mIsClosingTag)
                return null;

            return StringTable.GetString(1247186420);
        }

        if (mCurrentTag.GetKind() == TagKind.Expression)
            return StringTable.GetString(1247186394);

        return DescribeTag(mCurrentTag);
    }

    private static string DescribeTag(TagInfo tag)
    {
        return string.Format(StringTable.GetString(1247186381), tag.GetName());
    }

    #endregion

    #region Suggestions

    private List<ResultEntry> GetTagSuggestions()
    {
        // Gets the tag-name candidates for the typed prefix and the closing flag. Preferred tags
        // stay in place but count toward the front block, and tags with a complex flag are moved
        // up to just after it; for example, [P, X, C] with P preferred and C complex becomes [P,
        // C, X].
        List<TagInfo> tags = mStateMachine.GetCandidates(GetTypedPrefix(), mIsClosingTag);
        int insertIndex = 0;
        for (int i = 0; i < tags.Count; i++)
        {
            TagInfo tag = tags[i];
            if (tag.IsPreferred())
            {
                insertIndex++;
            }
            else if (FlagMapper.IsComplexFlag(tag.GetFlag(true)))
            {
                // Removing at i and inserting at insertIndex, which is never after i, shifts only
                // earlier items, so the next index still points to an unvisited tag.
                if (i != insertIndex)
                {
                    tags.RemoveAt(i);
                    tags.Insert(insertIndex, tag);
                }

                insertIndex++;
            }
        }

        List<ResultEntry> result = new List<ResultEntry>(tags.Count);
        foreach (TagInfo tag in tags)
            AddSuggestion(result, GetSuggestionText(tag), tag.GetTokenType());

        return result;
    }

    private List<ResultEntry> GetPathSuggestions()
    {
        // Gets the continuation paths for the typed prefix. Paths whose last tag has a complex
        // flag are moved to the front in their original order, so [a, b*, c, d*] becomes [b*, d*,
        // a, c]. Each path becomes one suggestion: the texts of its tags joined together, typed by
        // its last tag.
        List<List<TagInfo>> paths = mStateMachine.GetCandidatePaths(GetTypedPrefix());
        int insertIndex = 0;
        for (int i = 0; i < paths.Count; i++)
        {
            List<TagInfo> path = paths[i];
            if (FlagMapper.IsComplexFlag(path[path.Count - 1].GetFlag(true)))
            {
                if (i != insertIndex)
                {
                    paths.RemoveAt(i);
                    paths.Insert(insertIndex, path);
                }

                insertIndex++;
            }
        }

        List<ResultEntry> result = new List<ResultEntry>(paths.Count);
        StringBuilder builder = null;
        foreach (List<TagInfo> path in paths)
        {
            string text;
            if (path.Count == 1)
            {
                text = GetSuggestionText(path[0]);
            }
            else
            {
                // One builder is created lazily and cleared after each multi-tag path.
                if (builder == null)
                    builder = new StringBuilder();

                foreach (TagInfo tag in path)
                    builder.Append(GetSuggestionText(tag));

                text = builder.ToString();
                builder.Length = 0;
            }

            AddSuggestion(result, text, path[path.Count - 1].GetTokenType());
        }

        return result;
    }

    private void AddSuggestion(List<ResultEntry> result, string text, TokenType type)
    {
        // prefixOffset is minus the length of the typed prefix, for example -2 after typing "ab",
        // and 0 with no prefix. caretOffset is -1 for bracket and string suggestions and 0
        // otherwise; the text is passed twice.
        int prefixOffset = 0;
        string prefix = GetTypedPrefix();
        if (prefix != null)
            prefixOffset = -prefix.Length;

        int caretOffset = 0;
        if (type == TokenType.OpenBracket || type == TokenType.StringLiteral)
            caretOffset = -1;

        result.Add(new ResultEntry(EntryKind.Text, text, text, prefixOffset, caretOffset));
    }

    private string GetTypedPrefix()
    {
        // Only an identifier cut by the caret counts as a typed prefix; every other case gives
        // null.
        if (!mCaretInToken || mTokenType != TokenType.Identifier)
            return null;

        return mTokenText;
    }

    private string GetSuggestionText(TagInfo tag)
    {
        // Brackets and strings use fixed suggestion texts, identifiers use the tag name, and other
        // kinds use their token text.
        switch (tag.GetTokenType())
        {
            case TokenType.OpenBracket:
                return StringTable.GetString(1247081004);
            case TokenType.StringLiteral:
                return StringTable.GetString(1247186365);
            case TokenType.Identifier:
                return GetIdentifierText(tag);
            default:
                return GetTokenText(tag.GetTokenType());
        }
    }

    private string GetIdentifierText(TagInfo tag)
    {
        string text = tag.GetName();
        // In an opening tag, names that need a prefix get the slash text in front. In a closing
        // tag the Slash token has already been read, so nothing is added.
        if (!mIsClosingTag && tag.NeedsPrefix())
            text = GetTokenText(TokenType.Slash) + text;

        return text;
    }

    private static string GetTokenText(TokenType type)
    {
        // Handles only the token kinds with fixed text; Identifier, StringLiteral and Other throw.
        switch (type)
        {
            case TokenType.OpenBracket:
                return StringTable.GetString(1247211564);
            case TokenType.Colon:
                return StringTable.GetString(1247032332);
            case TokenType.Dash:
                return StringTable.GetString(1247037317);
            case TokenType.Slash:
                return StringTable.GetString(1247108831);
            case TokenType.Exclamation:
                return StringTable.GetString(1247195661);
            case TokenType.TagStart:
                return StringTable.GetString(1247145601);
            case TokenType.TagEnd:
                return StringTable.GetString(1247145297);
            default:
                throw new InvalidOperationException();
        }
    }

    #endregion

    protected override void Initialize()
    {
        // Restores the machine from mSavedStateMachine, the snapshot last taken at a tag start in
        // normal mode with KeepState.
        mStateMachine.CopyFrom(mSavedStateMachine);
    }

    protected override char Terminator => ']';

    protected override List<ResultEntry> GetResultList()
    {
        return mResult;
    }
}
