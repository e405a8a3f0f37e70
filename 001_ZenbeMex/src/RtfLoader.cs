/*
 * Builds a Document from an RTF token stream. ImportNodes first applies compatibility defaults,
 * then checks that the stream opens with a group start followed by one expected control word. It
 * then reads tokens until the context stack is empty or end of file, and routes each group start,
 * group end, control word and text token to the handler of the frame on top of that stack. A group
 * start is held back (mIsGroupStartPending) until the next token shows whether it opens a known
 * destination or only a plain nested scope. Text bytes collect in mTextBuffer until flushed to the
 * current handler. After the loop, empty tables are removed, row widths are normalized, and
 * styles, theme and lists are fixed up.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Notes;
using ZenbeMex.Settings;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

internal sealed class RtfLoader : IStreamHolder
{
	private readonly ParserContext mContext;
	private readonly AnsiTextReader mReader;
	/// <summary>
	/// Set by '{' and cleared when the group is committed as a plain frame, started as a
	/// destination, or skipped.
	/// </summary>
	private bool mIsGroupStartPending;
	/// <summary>
	/// Set when the ignorable marker word follows a pending '{'. It is reset on every new '{'.
	/// </summary>
	private bool mIsIgnorableDestination;
	/// <summary>
	/// Toggled by IgnoreBegin/IgnoreEnd words. While true, frames are still pushed and popped but
	/// no handler method is called.
	/// </summary>
	private bool mIsSkipping;
	/// <summary>
	/// A control-word token holding backslash and asterisk. It is replayed to the new frame's
	/// handler when a committed group was flagged ignorable.
	/// </summary>
	private static readonly ByteBuffer3 IgnorableMarker;
	/// <summary>
	/// Collects single text bytes until a token ends a run or a flushing control word or group end
	/// arrives.
	/// </summary>
	private readonly ByteBuffer3 mTextBuffer = new ByteBuffer3(ReadMode.Text);

	internal RtfLoader(Stream stream, LoadOptions loadOptions, Document doc) :
		this(new AnsiTextReader(stream), doc, loadOptions)
	{
	}

	internal RtfLoader(string str, Document doc) :
		this(str, doc, new RtfLoadOptions())
	{
	}

	internal RtfLoader(string str, Document doc, LoadOptions loadOptions) :
		this(new AnsiTextReader(str), doc, loadOptions)
	{
	}

	private RtfLoader(AnsiTextReader reader, Document doc, LoadOptions loadOptions)
	{
		mReader = reader;
		mContext = new ParserContext(doc, loadOptions);
	}

	static RtfLoader()
	{
		IgnorableMarker = new ByteBuffer3(ReadMode.ControlWord);
		IgnorableMarker.Append((byte)'\\');
		IgnorableMarker.Append((byte)'*');
	}

	public void ImportNodes()
	{
		ApplyRtfCompatibilityDefaults(mContext.GetDocument());
		mReader.ReadToken();
		if (mReader.GetToken().GetMode() != ReadMode.GroupStart)
			throw new InvalidOperationException(StringTable2.Lookup(-2076633884));

		mReader.ReadToken();
		if (mReader.GetToken().GetMode() != ReadMode.ControlWord || mReader.GetToken().GetText() != StringTable2.Lookup(-2076621493))
			throw new InvalidOperationException(StringTable2.Lookup(-2076633884));

		DocumentWriter4.Reset();

		ElementHandler2 progress = new ElementHandler2(mContext.GetDocument(), mContext.GetLoadOptions());
		bool finished = false;
		while (GetStack().GetDepth() > 0 && !finished)
		{
			// Reset before every read, so a code page set by the previous token decodes the next
			// one.
			mReader.SetCodePage(GetContext().GetCodePage());
			mReader.ReadToken();
			progress.ReportProgress(mReader.GetPosition());

			switch (mReader.GetToken().GetMode())
			{
				case ReadMode.GroupStart:
					HandleGroupStart();
					break;
				case ReadMode.GroupEnd:
					HandleGroupEnd();
					break;
				case ReadMode.ControlWord:
					HandleControlWord(mReader.GetToken());
					break;
				case ReadMode.Text:
					HandleText(mReader.GetToken());
					break;
				// End of file stops the loop even if groups are still open.
				case ReadMode.EndOfFile:
					finished = true;
					break;
				default:
					throw new InvalidOperationException(StringTable2.Lookup(-2076633289));
			}
		}

		mContext.GetWriter().FinishBody();
		progress.ReportProgress(mReader.GetPosition(), true);

		// Tables without a first cell are removed before NormalizeTables runs, so row widths are
		// normalized only for tables that have content.
		RemoveEmptyTables(mContext.GetDocument());
		NormalizeTables(mContext.GetDocument());

		StyleCollection styles = mContext.GetDocument().Styles;
		// Base and linked style fixups run before the cleaner, and spacing is adjusted only on the
		// cleaned collection.
		styles.FixupBaseStyles();
		styles.FixupLinkedStyles();
		StyleCleaner2 cleaner = new StyleCleaner2(styles);
		cleaner.Clean();

		StyleSpacingAdjuster.AdjustAllParagraphStyles(mContext.GetDocument().Styles);

		if (mContext.GetDocument().GetTheme() == null)
			mContext.GetDocument().SetTheme(Theme.GetDefaultTheme().Clone());

		mContext.GetDocument().Lists.CalcLisTids();
		mContext.GetDocument().Lists.RemoveEmptyLists();
		mContext.GetDocument().Lists.HandleLists();
	}

	public bool IsFinished()
	{
		return false;
	}

	public Stream OutputStream()
	{
		return null;
	}

	/// <summary>
	/// Recurses through direct children only. It still reaches nested tables, because recursion
	/// continues inside each Table's own children.
	/// </summary>
	private static void NormalizeTables(Node node)
	{
		if (!node.IsComposite)
			return;

		if (node.NodeType == NodeType.Table)
			DocumentWriter4.NormalizeRowWidths((Table)node);

		foreach (Node child in ((CompositeNode)node).GetChildNodes(NodeType.Any, false))
			NormalizeTables(child);
	}

	/// <summary>
	/// For "{{", the first brace is committed as a plain nested frame when the second one arrives,
	/// and only the latest brace stays pending.
	/// </summary>
	private void HandleGroupStart()
	{
		if (mIsGroupStartPending)
			CommitGroupStart();

		mIsGroupStartPending = true;
		mIsIgnorableDestination = false;
	}

	private void HandleGroupEnd()
	{
		// Frames flagged ClosesWithParent have no brace of their own, so they are popped first.
		// The last CloseGroup pops the frame that belongs to this '}'.
		while (CurrentFrame().ClosesWithParent())
			CloseGroup();

		CloseGroup();
	}

	/// <summary>
	/// Commits a still-pending '{' first, so "{}" pushes and then pops a frame and the stack stays
	/// balanced. A handler-owning frame gets buffered text and then HandleEnd. A wrapping handler
	/// gets no flush, since it received text directly. A frame that owns no handler instead reports
	/// HandleChildEnd to the frame below it after the pop.
	/// </summary>
	private void CloseGroup()
	{
		if (mIsGroupStartPending)
			CommitGroupStart();

		bool ownsHandler = CurrentFrame().IsHandlerOwner();
		if (ownsHandler && !mIsSkipping)
		{
			if (!IsCurrentHandlerWrapping())
				FlushText();
			CurrentFrame().GetHandler().HandleEnd();
		}

		// When closing at depth 1 inside a table but outside any cell, the writer is asked to
		// close the table before the pop.
		if (GetStack().GetDepth() == 1 && mContext.GetTableTracker().IsInTable() && !mContext.GetTableTracker().IsInCell())
			mContext.GetWriter().TryCloseTable();

		GetStack().Pop();

		if (!ownsHandler && !mIsSkipping)
			CurrentFrame().GetHandler().HandleChildEnd();
	}

	private void HandleControlWord(ByteBuffer3 token)
	{
		if (token.GetText() == StringTable2.Lookup(-2076722781))
			FlushText();

		// The token directly follows '{', so it decides what kind of group this is.
		if (mIsGroupStartPending)
		{
			if (token.GetText() == StringTable2.Lookup(-2076621628) && CurrentFrame().GetControlWord().GetKind() != NodeKind4.None)
			{
				FlushPendingParagraph();
				return;
			}

			if (token.GetText() == StringTable2.Lookup(-2076803633))
			{
				// A second marker word while still pending commits the group and applies the token
				// as a command. A first one only sets the flag and waits for the next word.
				if (mIsIgnorableDestination)
				{
					CommitGroupStartAndApply(token);
					return;
				}
				mIsIgnorableDestination = true;
				return;
			}

			// The whole group for these names is read past without pushing a frame.
			if (IsSkippedDestination(token.GetText()))
			{
				FlushPendingParagraph();
				return;
			}

			HandleDestinationWord(token);
			return;
		}

		if (!mIsSkipping)
		{
			// Outside a pending group, a known destination word still opens a destination frame.
			// That frame owns its handler, so the handler gets HandleEnd when the frame closes.
			if (TryStartDestination(token))
			{
				CurrentFrame().SetHandlerOwner(true);
				return;
			}

			CurrentFrame().GetHandler().ApplyCommand(token);

			// After this one command, the picture handler is checked for an incomplete image.
			if (token.GetText() == StringTable2.Lookup(-2076633665))
				RecoverIncompleteImage();
		}
	}

	/// <summary>
	/// When a Picture frame's handler reports an incomplete image, every consecutive picture-kind
	/// frame is popped and counted, and that many groups are read past. For example, a Picture
	/// frame above a ShapePicture frame gives count 2, and SkipGroups(2) reads until two more '}'
	/// than '{' have been seen. A warning is then raised.
	/// </summary>
	private void RecoverIncompleteImage()
	{
		if (CurrentFrame().GetControlWord().GetKind() == NodeKind4.Picture && ((ImageShapeHandler)CurrentFrame().GetHandler()).IsIncomplete())
		{
			bool popping = true;
			int count = 0;
			while (popping)
			{
				NodeKind4 kind = CurrentFrame().GetControlWord().GetKind();
				if (kind == NodeKind4.NonShapePicture || kind == NodeKind4.ShapePicture || kind == NodeKind4.Picture)
				{
					count++;
					GetStack().Pop();
				}
				else
				{
					popping = false;
				}
			}

			SkipGroups(count);
			mContext.Warn(WarningType.UnexpectedContent, StringTable2.Lookup(-2076333601));
		}
	}

	/// <summary>
	/// Returns true both when the group was skipped by the text-only filter and when a frame with a
	/// handler was pushed. A known word whose frame has no handler is popped again and returns
	/// false. An ignore toggle word starts no handler but still counts as started.
	/// </summary>
	private bool TryStartDestination(ByteBuffer3 token)
	{
		bool started = false;
		ControlWord word = ControlWordTable.Find(token.GetText());
		if (TrySkipFilteredDestination(word))
			return true;

		if (word != null)
		{
			GetStack().Push(word);
			if (CurrentFrame().GetHandler() != null)
			{
				if (!HandleSkipToggle(word) && !mIsSkipping)
					CurrentFrame().GetHandler().HandleStart(token);

				mIsGroupStartPending = false;
				started = true;
			}
			else
			{
				GetStack().Pop();
			}
		}

		return started;
	}

	/// <summary>
	/// Applies only in text-only mode and only to known words. Listed kinds such as headers,
	/// footers, shapes, pictures, comments and objects have their whole group read past.
	/// </summary>
	private bool TrySkipFilteredDestination(ControlWord word)
	{
		bool skipped = false;
		if (GetContext().GetLoadOptions() != null && GetContext().GetLoadOptions().IsTextOnly() && word != null)
		{
			switch (word.GetKind())
			{
				case NodeKind4.Footnote:
				case NodeKind4.Annotation:
				case NodeKind4.Object:
				case NodeKind4.Header:
				case NodeKind4.HeaderLeft:
				case NodeKind4.HeaderRight:
				case NodeKind4.Shape:
				case NodeKind4.ShapeGroup:
				case NodeKind4.ShapeInstruction:
				case NodeKind4.ShapeResult:
				case NodeKind4.ShapeProperty:
				case NodeKind4.ShapePropertyName:
				case NodeKind4.ShapePropertyValue:
				case NodeKind4.ShapeText:
				case NodeKind4.DrawingObject:
				case NodeKind4.DrawingText:
				case NodeKind4.DrawingGroup:
				case NodeKind4.Frame:
				case NodeKind4.NonShapePicture:
				case NodeKind4.Comment:
				case NodeKind4.CommentAuthor:
				case NodeKind4.CommentDate:
				case NodeKind4.CommentReference:
				case NodeKind4.TextBox:
				case NodeKind4.ObjectData:
				case NodeKind4.ShapePicture:
				case NodeKind4.ObjectResult:
				case NodeKind4.Picture:
				case NodeKind4.Background:
				case NodeKind4.Info:
				case NodeKind4.MathObject:
				case NodeKind4.Footer:
				case NodeKind4.FooterLeft:
				case NodeKind4.FooterRight:
					FlushPendingParagraph();
					skipped = true;
					break;
			}
		}

		return skipped;
	}

	private void HandleText(ByteBuffer3 token)
	{
		// Committing first makes text after "{" go to the new nested frame.
		if (mIsGroupStartPending)
			CommitGroupStart();

		if (!mIsSkipping)
		{
			if (IsCurrentHandlerWrapping())
			{
				CurrentFrame().GetHandler().AppendText(token);
				return;
			}

			// Text tokens arrive one byte at a time and are flushed once a token ends a run.
			mTextBuffer.Append(token.GetByte());
			if (token.EndsRun())
				FlushText();
		}
	}

	/// <summary>
	/// True when the current handler is a FieldBoundaryHandler not yet separated and the new
	/// destination is not a field instruction, field result or form field.
	/// </summary>
	private bool EndsUnseparatedField(ControlWord word)
	{
		if (word == null)
			return false;

		FieldBoundaryHandler handler = CurrentFrame().GetHandler() as FieldBoundaryHandler;
		if (handler == null || word.GetKind() == NodeKind4.FieldInstruction || word.GetKind() == NodeKind4.FieldResult || word.GetKind() == NodeKind4.FormField)
			return false;

		return !handler.IsSeparated();
	}

	/// <summary>
	/// True when a footnote destination starts while the current handler's frame belongs to a
	/// different kind other than None.
	/// </summary>
	private bool ClosesForeignDestination(ControlWord word)
	{
		ControlWordHandler handler = CurrentFrame().GetHandler();
		if (word == null || handler == null)
			return false;

		return word.GetKind() == NodeKind4.Footnote &&
			handler.GetFrame().GetControlWord().GetKind() != NodeKind4.Footnote &&
			handler.GetFrame().GetControlWord().GetKind() != NodeKind4.None;
	}

	private void HandleDestinationWord(ByteBuffer3 token)
	{
		ControlWord word = ControlWordTable.Find(token.GetText());
		if (ClosesForeignDestination(word) || EndsUnseparatedField(word))
		{
			// The current frame is ended and popped, then the same token is handled again. The
			// group start is still pending, so the token re-enters the pending branch and may
			// close further frames.
			CurrentFrame().GetHandler().HandleEnd();
			GetStack().Pop();
			HandleControlWord(token);
			return;
		}

		if (word != null)
		{
			FlushText();
			if (!TryStartDestination(token))
				HandleUnknownDestination(token);
		}
		else
		{
			HandleUnknownDestination(token);
		}
	}

	/// <summary>
	/// Returns true when the word only toggled skipping, so the caller does not start a handler for
	/// it.
	/// </summary>
	private bool HandleSkipToggle(ControlWord word)
	{
		switch (word.GetKind())
		{
			case NodeKind4.IgnoreBegin:
				mIsSkipping = true;
				return true;
			case NodeKind4.IgnoreEnd:
				mIsSkipping = false;
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Treats the word as a command on a plain nested frame. If the token is terminal and the group
	/// was flagged ignorable, the rest of the group, including its '}', is read past. CloseGroup
	/// then pops the frame just pushed, since that brace will never reach HandleGroupEnd.
	/// </summary>
	private void HandleUnknownDestination(ByteBuffer3 token)
	{
		CommitGroupStartAndApply(token);
		if (token.IsTerminal() && mIsIgnorableDestination)
		{
			FlushPendingParagraph();
			CloseGroup();
		}
	}

	private void CommitGroupStartAndApply(ByteBuffer3 token)
	{
		CommitGroupStart();
		if (!mIsSkipping)
			CurrentFrame().GetHandler().ApplyCommand(token);
	}

	private void CommitGroupStart()
	{
		// The parent handler learns of the nested group before the new frame exists.
		if (!mIsSkipping)
			CurrentFrame().GetHandler().OnNestedGroup();

		GetStack().Push(null);

		// A mark on GetCurrentChild's flags is copied to the new current frame, whose attribute is
		// then set to true.
		if (GetStack().GetCurrentChild().GetFlags().IsMarked())
		{
			GetStack().GetCurrent().GetFlags().Mark();
			GetStack().GetCurrent().GetAttributes().SetValue(BoolValueWrapper.True);
		}

		if (mIsIgnorableDestination && !mIsSkipping)
			CurrentFrame().GetHandler().ApplyCommand(IgnorableMarker);

		mIsGroupStartPending = false;
	}

	/// <summary>
	/// Reads past the rest of the current group, through its closing brace.
	/// </summary>
	internal void FlushPendingParagraph()
	{
		SkipGroups(1);
	}

	/// <summary>
	/// Counts braces from the given depth down to zero. Starting at 1 with "{ a } }", '{' raises it
	/// to 2, the first '}' brings it to 1 and the second to 0. Any other token mode, such as end of
	/// file, throws. Text-only mode hands the skipping to the reader. In both cases the pending
	/// group is cleared, since it was consumed without a frame.
	/// </summary>
	internal void SkipGroups(int depth)
	{
		if (GetContext().GetLoadOptions() != null && GetContext().GetLoadOptions().IsTextOnly())
		{
			mReader.SkipGroups(depth);
		}
		else
		{
			while (depth > 0)
			{
				mReader.ReadToken();
				switch (mReader.GetToken().GetMode())
				{
					case ReadMode.GroupStart:
						depth++;
						break;
					case ReadMode.GroupEnd:
						depth--;
						break;
					case ReadMode.ControlWord:
					case ReadMode.Text:
						break;
					default:
						throw new InvalidOperationException(StringTable2.Lookup(-2076633251));
				}
			}
		}

		mIsGroupStartPending = false;
	}

	private void ResetTextBuffer()
	{
		mTextBuffer.Reset(ReadMode.Text);
	}

	/// <summary>
	/// An empty buffer is never passed on. The same buffer object is reset right after the call and
	/// reused.
	/// </summary>
	private void FlushText()
	{
		if (mTextBuffer.GetLength() > 0)
		{
			CurrentFrame().GetHandler().AppendText(mTextBuffer);
			ResetTextBuffer();
		}
	}

	private static bool IsSkippedDestination(string name)
	{
		// A null name returns false.
		return name != null &&
			(name == StringTable2.Lookup(-2076633168) ||
			name == StringTable2.Lookup(-2076633183) ||
			name == StringTable2.Lookup(-2076633220) ||
			name == StringTable2.Lookup(-2076633234) ||
			name == StringTable2.Lookup(-2076633186) ||
			name == StringTable2.Lookup(-2076633204) ||
			name == StringTable2.Lookup(-2076633134));
	}

	private static void RemoveEmptyTables(CompositeNode node)
	{
		// Searches the whole tree. A table is removed when it has no rows or its first row has no
		// cell.
		foreach (Table table in node.GetChildNodes(NodeType.Table, true))
		{
			if (table.FirstRow == null || table.FirstRow.GetFirstCell() == null)
				table.Remove();
		}
	}

	/// <summary>
	/// Runs before the first token is read and sets the document's settings and compatibility
	/// options for RTF-origin content.
	/// </summary>
	private static void ApplyRtfCompatibilityDefaults(Document doc)
	{
		DocumentSettingsState state = doc.GetSettingsState();
		state.UseWordPerfectStyles = true;
		state.IsRtfOrigin = true;
		state.ForceRtlUserDefined = true;
		state.UseLegacyDefaults = true;
		state.HasCustomLayout = false;
		state.ShapeOptions.SetFootnotePosition(FootnotePosition.BottomOfPage);
		state.CharacterSpacing = JustificationMode.Compress;

		CompatibilityOptions options = state.CompatibilityOptions;
		options.AlignTablesRowByRow = true;
		options.AllowSpaceOfSameStyleInTable = true;
		options.GrowAutofit = true;
		options.LayoutTableRowsApart = true;
		options.BalanceSingleByteDoubleByteWidth = true;
		options.DoNotWrapTextWithPunct = true;
		options.DoNotBreakWrappedTables = true;
		options.DoNotUseEastAsianBreakRules = true;
		options.DoNotUseHTMLParagraphAutoSpacing = true;
		options.ForgetLastTabAlignment = true;
		options.ShapeLayoutLikeWW8 = true;
		options.FootnoteLayoutLikeWW8 = true;
		options.LayoutRawTableWidth = true;
		options.SelectFldWithFirstOrLastChar = true;
		options.UseWord2002TableStyleRules = true;
		options.UseWord97LineBreakRules = true;
		options.DoNotLeaveBackslashAlone = true;
		options.DoNotExpandShiftReturn = true;
		options.DoNotSnapToGridInCell = true;
		options.SpaceForUL = true;
		options.AdjustLineHeightInTable = true;
		options.UlTrailSpace = true;
		options.UICompat97To2003 = true;
		options.SplitPgBreakAndParaMark = true;
		options.DoNotUseIndentAsNumberingTabStop = true;
		options.UseAnsiKerningPairs = true;
		options.UseNormalStyleForList = true;
		options.UseAltKinsokuLineBreakRules = true;
		options.DoNotSuppressIndentation = true;
		options.DoNotAutofitConstrainedTables = true;
		options.AutofitToFirstFixedWidthCell = true;
		options.UnderlineTabInNumList = true;
		options.DisplayHangulFixedWidth = true;
		options.DoNotVertAlignCellWithSp = true;
		options.DoNotBreakConstrainedForcedTable = true;
		options.DoNotVertAlignInTxbx = true;
		options.CachedColBalance = true;
		options.UseFELayout = true;
	}

	private bool IsCurrentHandlerWrapping()
	{
		return CurrentFrame().GetHandler().IsWrapping();
	}

	/// <summary>
	/// The top frame of the context stack. Most handler calls in this class go through it.
	/// </summary>
	private ScopeFrame CurrentFrame()
	{
		return GetStack().GetCurrent();
	}

	private ContextStack GetStack()
	{
		return mContext.GetContextStack();
	}

	internal ParserContext GetContext()
	{
		return mContext;
	}
}
