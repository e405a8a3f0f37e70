/*
 * Builds a Document from an RTF token stream. ReadDocument first checks that the stream opens with
 * a group start followed by a fixed keyword. It then dispatches each token, while a group stack
 * held in the context tracks the current builder and its result object. Opening a group is
 * deferred through atGroupStart until the next token arrives, so that a destination keyword can
 * take over the new group rather than a plain frame being pushed. A skipping flag, toggled by two
 * keyword codes, stops output to results. After the loop, tables, styles, the theme and lists are
 * post-processed in a fixed order.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.XAttr;

internal sealed class RtfDocumentReader : RtfParserBase
{
	private readonly RtfReaderContext context;

	private readonly RtfTokenizer tokenizer;

	/// <summary>
	/// True between a group-start token and the point where that group is either taken by a
	/// destination or flushed as a plain frame.
	/// </summary>
	private bool atGroupStart;

	/// <summary>
	/// Set by the marker keyword at a group start. Later keywords in that group are applied after
	/// the stored marker token.
	/// </summary>
	private bool ignorableDestination;

	/// <summary>
	/// While true, tokens are still read, but no Begin, Apply, AddText, End or Resume reaches a
	/// result.
	/// </summary>
	private bool skipping;

	private static readonly KeywordToken ignorableMarker;

	internal RtfDocumentReader(Stream stream, LoadOptions loadOptions, Document document) : this(new RtfTokenizer(stream), document, loadOptions)
	{
	}

	internal RtfDocumentReader(string fileName, Document document) : this(fileName, document, new RtfLoadOptions())
	{
	}

	internal RtfDocumentReader(string fileName, Document document, LoadOptions loadOptions) : this(new RtfTokenizer(fileName), document, loadOptions)
	{
	}

	/// <summary>
	/// Collects text token values until a token ends the text, a text-ending keyword arrives, or a
	/// group closes. It is then handed to the current result as one token.
	/// </summary>
	private readonly KeywordToken textBuffer = new KeywordToken(RtfTokenType.Text);

	private RtfDocumentReader(RtfTokenizer tokenizer, Document document, LoadOptions loadOptions)
	{
		this.tokenizer = tokenizer;
		context = new RtfReaderContext(document, loadOptions);
	}

	/// <summary>
	/// The RTF defaults are set on the document before any token is read. The loop runs until the
	/// group stack empties or the tokenizer reports end of file. The code page is reapplied before
	/// every read, so text is decoded with whatever code page the current group resolves to.
	/// </summary>
	public void ReadDocument()
	{
		ApplyRtfDefaults(context.GetDocument());
		tokenizer.ReadNext();
		if (tokenizer.GetToken().GetTokenType() != RtfTokenType.GroupStart)
		{
			throw new InvalidOperationException(StringTable.GetString(1247293138));
		}
		tokenizer.ReadNext();
		if (tokenizer.GetToken().GetTokenType() != RtfTokenType.Keyword || tokenizer.GetToken().GetKeyword() != StringTable.GetString(1247303809))
		{
			throw new InvalidOperationException(StringTable.GetString(1247293138));
		}
		TableHelper.Prepare();
		ContentSink sink = new ContentSink(context.GetDocument(), context.GetLoadOptions());
		bool finished = false;
		while (GroupStack().GetCount() > 0 && !finished)
		{
			tokenizer.SetCodePage(Context().ResolveCodePage());
			tokenizer.ReadNext();
			sink.ReportProgress(tokenizer.GetPosition());
			switch (tokenizer.GetToken().GetTokenType())
			{
			case RtfTokenType.GroupStart:
				StartGroup();
				break;
			case RtfTokenType.GroupEnd:
				EndGroup();
				break;
			case RtfTokenType.Keyword:
				ProcessKeyword(tokenizer.GetToken());
				break;
			case RtfTokenType.Text:
				ProcessText(tokenizer.GetToken());
				break;
			case RtfTokenType.EndOfFile:
				finished = true;
				break;
			default:
				throw new InvalidOperationException(StringTable.GetString(1247293101));
			}
		}
		// The handler finishes before post-processing. Empty tables are removed before FixTables,
		// so Normalize only sees tables with a first row and a first cell. Style links and base
		// styles are fixed up before the resolver and the cleaner run.
		context.GetHandler().Finish();
		sink.ReportProgress(tokenizer.GetPosition(), true);
		RemoveEmptyTables(context.GetDocument());
		FixTables(context.GetDocument());
		ZenbeMex.StyleCollection styles = context.GetDocument().Styles;
		styles.ResolveLinks();
		styles.FixBaseStyles();
		StyleResolver resolver = new StyleResolver(styles);
		resolver.Resolve();
		StyleCleaner.Clean(context.GetDocument().Styles);
		if (context.GetDocument().GetTheme() == null)
		{
			// When no theme was read, the document gets a clone of the default theme.
			context.GetDocument().SetTheme(ZenbeMex.Themes.Theme.GetDefault().Clone());
		}
		context.GetDocument().Lists.ValidateLists();
		context.GetDocument().Lists.RemoveUnusedLists();
		context.GetDocument().Lists.UpdateListDefinitions();
	}

	public bool IsLocked()
	{
		return false;
	}

	public Stream GetBackingStream()
	{
		return null;
	}

	/// <summary>
	/// Walks the tree depth first. A table is normalized and then its own children are visited, so
	/// nested tables are normalized too.
	/// </summary>
	private static void FixTables(ZenbeMex.Node node)
	{
		if (!node.IsComposite)
		{
			return;
		}
		if (node.NodeType == NodeType.Table)
		{
			TableHelper.Normalize((ZenbeMex.Tables.Table)node);
		}
		foreach (ZenbeMex.Node child in ((ZenbeMex.CompositeNode)node).GetChildNodes(NodeType.Any, false))
		{
			FixTables(child);
		}
	}

	/// <summary>
	/// On a second group start with no token in between, the first pending group is pushed as a
	/// plain frame before the new one is marked.
	/// </summary>
	private void StartGroup()
	{
		if (atGroupStart)
		{
			FlushGroupStart();
		}
		atGroupStart = true;
		ignorableDestination = false;
	}

	/// <summary>
	/// Closes any implicit groups above the current frame before the explicit one. With two
	/// implicit frames on top, one closing brace pops three frames.
	/// </summary>
	private void EndGroup()
	{
		while (CurrentBuilder().HasImplicitGroup())
		{
			CloseGroup();
		}
		CloseGroup();
	}

	/// <summary>
	/// Text is flushed and End is called only when the frame owns its result. A frame that did not
	/// own it lets the parent's result Resume after the pop.
	/// </summary>
	private void CloseGroup()
	{
		if (atGroupStart)
		{
			FlushGroupStart();
		}
		bool ownsResult = CurrentBuilder().OwnsResult();
		if (ownsResult && !skipping)
		{
			if (!AcceptsRawText())
			{
				FlushText();
			}
			CurrentBuilder().GetResult().End();
		}
		// At the outermost level, a list that is still pending and not yet closed is closed before
		// its frame is popped.
		if (GroupStack().GetCount() == 1 && context.GetListStyles().HasPendingList() && !context.GetListStyles().IsListClosed())
		{
			context.GetHandler().ClosePendingList();
		}
		GroupStack().Pop();
		if (!ownsResult && !skipping)
		{
			CurrentBuilder().GetResult().Resume();
		}
	}

	/// <summary>
	/// At a group start there are four outcomes for the keyword. It can skip the whole group, mark
	/// the group with the marker keyword, skip a destination listed in IsSkippedDestination, or go
	/// to ProcessGroupKeyword. Outside a group start, a keyword either opens a destination or is
	/// applied to the current result.
	/// </summary>
	private void ProcessKeyword(KeywordToken token)
	{
		if (token.GetKeyword() == StringTable.GetString(1247189112))
		{
			FlushText();
		}
		if (atGroupStart)
		{
			if (token.GetKeyword() == StringTable.GetString(1247305458) && CurrentBuilder().GetItem().GetCode() != KeywordCode.None)
			{
				SkipOneGroup();
			}
			else if (token.GetKeyword() == StringTable.GetString(1247237103))
			{
				// A second marker keyword in the same group is applied as an ordinary keyword.
				if (ignorableDestination)
				{
					FlushAndApply(token);
				}
				else
				{
					ignorableDestination = true;
				}
			}
			else if (IsSkippedDestination(token.GetKeyword()))
			{
				SkipOneGroup();
			}
			else
			{
				ProcessGroupKeyword(token);
			}
		}
		else if (!skipping)
		{
			if (TryEnterDestination(token))
			{
				// The new frame owns its result, so CloseGroup will call End on it.
				CurrentBuilder().SetOwnsResult(true);
				return;
			}
			CurrentBuilder().GetResult().Apply(token);
			if (token.GetKeyword() == StringTable.GetString(1247291445))
			{
				SkipNestedGroups();
			}
		}
	}

	/// <summary>
	/// Runs only when the current frame is a nested Destination103 result. It pops consecutive
	/// frames coded 71, 100 or 103 and then skips that many groups in the token stream. For
	/// example, with 103 and then 100 on top, two frames are popped and two groups are skipped, and
	/// a warning is raised.
	/// </summary>
	private void SkipNestedGroups()
	{
		if (CurrentBuilder().GetItem().GetCode() == KeywordCode.Destination103 && ((ShapeResult)CurrentBuilder().GetResult()).IsNested())
		{
			bool popping = true;
			int count = 0;
			while (popping)
			{
				switch (CurrentBuilder().GetItem().GetCode())
				{
				case KeywordCode.Destination71:
				case KeywordCode.Destination100:
				case KeywordCode.Destination103:
					count++;
					GroupStack().Pop();
					break;
				default:
					popping = false;
					break;
				}
			}
			SkipGroups(count);
			context.RaiseWarning(WarningType.UnexpectedContent, StringTable.GetString(1247579883));
		}
	}

	/// <summary>
	/// Returns true when the keyword was consumed, either by skipping an unsupported group or by
	/// pushing a new frame. When the pushed frame has no result, it is popped again and false is
	/// returned.
	/// </summary>
	private bool TryEnterDestination(KeywordToken token)
	{
		bool result = false;
		NodeItem item = KeywordLookup.Find(token.GetKeyword());
		if (TrySkipUnsupported(item))
		{
			return true;
		}
		if (item != null)
		{
			GroupStack().Push(item);
			if (CurrentBuilder().GetResult() != null)
			{
				// Skip-marker codes only flip the skipping flag. They never call Begin.
				if (!ToggleSkipping(item) && !skipping)
				{
					CurrentBuilder().GetResult().Begin(token);
				}
				atGroupStart = false;
				result = true;
			}
			else
			{
				GroupStack().Pop();
			}
		}
		return result;
	}

	/// <summary>
	/// Skips the whole group only when the load options ask to skip unsupported content and the
	/// keyword maps to one of the listed codes.
	/// </summary>
	private bool TrySkipUnsupported(NodeItem item)
	{
		bool result = false;
		if (Context().GetLoadOptions() != null && Context().GetLoadOptions().SkipsUnsupported() && item != null)
		{
			switch (item.GetCode())
			{
			case KeywordCode.Destination1:
			case KeywordCode.Destination18:
			case KeywordCode.Destination28:
			case KeywordCode.Destination52:
			case KeywordCode.Destination53:
			case KeywordCode.Destination54:
			case KeywordCode.Destination59:
			case KeywordCode.Destination60:
			case KeywordCode.Destination61:
			case KeywordCode.Destination62:
			case KeywordCode.Destination63:
			case KeywordCode.Destination64:
			case KeywordCode.Destination65:
			case KeywordCode.Destination66:
			case KeywordCode.Destination67:
			case KeywordCode.Destination68:
			case KeywordCode.Destination69:
			case KeywordCode.Destination70:
			case KeywordCode.Destination71:
			case KeywordCode.Destination89:
			case KeywordCode.Destination90:
			case KeywordCode.Destination91:
			case KeywordCode.Destination92:
			case KeywordCode.Destination95:
			case KeywordCode.Destination99:
			case KeywordCode.Destination100:
			case KeywordCode.Destination101:
			case KeywordCode.Destination103:
			case KeywordCode.Destination105:
			case KeywordCode.Destination116:
			case KeywordCode.Destination231:
			case KeywordCode.Destination256:
			case KeywordCode.Destination257:
			case KeywordCode.Destination258:
				SkipOneGroup();
				result = true;
				break;
			}
		}
		return result;
	}

	private void ProcessText(KeywordToken token)
	{
		if (atGroupStart)
		{
			FlushGroupStart();
		}
		if (!skipping)
		{
			// A result that takes raw text receives each token directly, which bypasses the
			// buffer.
			if (AcceptsRawText())
			{
				CurrentBuilder().GetResult().AddText(token);
				return;
			}
			textBuffer.Append(token.GetValue());
			if (token.EndsText())
			{
				FlushText();
			}
		}
	}

	/// <summary>
	/// True only when the current result is a field that no longer accepts keywords and the item is
	/// not one of the codes 40, 41 or 42.
	/// </summary>
	private bool ShouldCloseForKeyword(NodeItem item)
	{
		if (item == null)
		{
			return false;
		}
		FieldResult fieldResult = CurrentBuilder().GetResult() as FieldResult;
		if (fieldResult == null || item.GetCode() == KeywordCode.Destination40 || item.GetCode() == KeywordCode.Destination41 || item.GetCode() == KeywordCode.Destination42)
		{
			return false;
		}
		return !fieldResult.AcceptsKeywords();
	}

	/// <summary>
	/// True when a Destination1 keyword arrives while the current result's owner is some other
	/// destination, not None.
	/// </summary>
	private bool IsNestedRestart(NodeItem item)
	{
		NodeResult result = CurrentBuilder().GetResult();
		if (item == null || result == null)
		{
			return false;
		}
		return item.GetCode() == KeywordCode.Destination1 && (result.GetOwner().GetItem().GetCode() != KeywordCode.Destination1 && result.GetOwner().GetItem().GetCode() != KeywordCode.None);
	}

	private void ProcessGroupKeyword(KeywordToken token)
	{
		NodeItem item = KeywordLookup.Find(token.GetKeyword());
		if (IsNestedRestart(item) || ShouldCloseForKeyword(item))
		{
			// The current destination is ended and popped, and the keyword is run again.
			// atGroupStart is still set, so it goes back through the group-start branch against
			// the parent frame.
			CurrentBuilder().GetResult().End();
			GroupStack().Pop();
			ProcessKeyword(token);
			return;
		}
		if (item != null)
		{
			FlushText();
			if (!TryEnterDestination(token))
			{
				HandleUnknownKeyword(token);
			}
		}
		else
		{
			HandleUnknownKeyword(token);
		}
	}

	/// <summary>
	/// Returns true only for the two skip markers, after setting or clearing skipping.
	/// </summary>
	private bool ToggleSkipping(NodeItem item)
	{
		switch (item.GetCode())
		{
		case KeywordCode.SkipStart:
			skipping = true;
			return true;
		case KeywordCode.SkipEnd:
			skipping = false;
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// The keyword is applied in a new plain frame. If it can start a destination and the group was
	/// marked, the rest of the group is skipped and that frame is popped.
	/// </summary>
	private void HandleUnknownKeyword(KeywordToken token)
	{
		FlushAndApply(token);
		if (token.CanStartDestination() && ignorableDestination)
		{
			SkipOneGroup();
			CloseGroup();
		}
	}

	private void FlushAndApply(KeywordToken token)
	{
		FlushGroupStart();
		if (!skipping)
		{
			CurrentBuilder().GetResult().Apply(token);
		}
	}

	/// <summary>
	/// The new frame's formatting is reset and flagged as changed whenever the parent's formatting
	/// was changed. When the group was marked, the stored marker token is applied first.
	/// </summary>
	private void FlushGroupStart()
	{
		if (!skipping)
		{
			CurrentBuilder().GetResult().OnGroupStart();
		}
		GroupStack().Push(null);
		if (GroupStack().GetParent().GetFormatting().IsChanged())
		{
			GroupStack().GetCurrent().GetFormatting().Reset();
			GroupStack().GetCurrent().GetRunProperties().SetFlag(ExportFlag.Changed);
		}
		if (ignorableDestination && !skipping)
		{
			CurrentBuilder().GetResult().Apply(ignorableMarker);
		}
		atGroupStart = false;
	}

	internal void SkipOneGroup()
	{
		SkipGroups(1);
	}

	/// <summary>
	/// Without the skip option, tokens are counted until depth reaches zero. For example, depth 1
	/// with the tokens "{", "}", "}" rises to 2 and then falls to 1 and to 0. Any token other than
	/// a group start, group end, keyword or text throws, and end of file is one such token.
	/// </summary>
	internal void SkipGroups(int depth)
	{
		if (Context().GetLoadOptions() != null && Context().GetLoadOptions().SkipsUnsupported())
		{
			tokenizer.SkipGroups(depth);
		}
		else
		{
			while (depth > 0)
			{
				tokenizer.ReadNext();
				switch (tokenizer.GetToken().GetTokenType())
				{
				case RtfTokenType.GroupStart:
					depth++;
					break;
				case RtfTokenType.GroupEnd:
					depth--;
					break;
				default:
					throw new InvalidOperationException(StringTable.GetString(1247293067));
				case RtfTokenType.Keyword:
				case RtfTokenType.Text:
					break;
				}
			}
		}
		atGroupStart = false;
	}

	private void ResetTextBuffer()
	{
		textBuffer.Reset(RtfTokenType.Text);
	}

	private void FlushText()
	{
		if (textBuffer.GetLength() > 0)
		{
			CurrentBuilder().GetResult().AddText(textBuffer);
			ResetTextBuffer();
		}
	}

	/// <summary>
	/// Checks the length first and then compares only against the candidates of that length. A null
	/// keyword is never skipped.
	/// </summary>
	private static bool IsSkippedDestination(string keyword)
	{
		if (keyword == null)
		{
			return false;
		}
		switch (keyword.Length)
		{
		case 8:
			return keyword == StringTable.GetString(1247292959) || keyword == StringTable.GetString(1247292974);
		case 7:
			return keyword == StringTable.GetString(1247293034);
		case 9:
			return keyword == StringTable.GetString(1247293028);
		case 11:
			return keyword == StringTable.GetString(1247293012);
		case 13:
			return keyword == StringTable.GetString(1247292986);
		case 10:
			return keyword == StringTable.GetString(1247292936);
		default:
			return false;
		}
	}

	/// <summary>
	/// Searches all descendants. A table is removed when it has no first row, or when its first row
	/// has no first cell.
	/// </summary>
	private static void RemoveEmptyTables(ZenbeMex.CompositeNode node)
	{
		foreach (ZenbeMex.Tables.Table table in node.GetChildNodes(NodeType.Table, true))
		{
			if (table.FirstRow == null || table.FirstRow.GetFirstCellNode() == null)
			{
				table.Remove();
			}
		}
	}

	/// <summary>
	/// Sets a fixed group of document flags and compatibility options for RTF input, including
	/// footnotes at the bottom of the page and compressed justification.
	/// </summary>
	private static void ApplyRtfDefaults(Document document)
	{
		DocumentFlags flags = document.GetFlags();
		flags.RtfDefaults = true;
		flags.RtfSpacing = true;
		flags.RtfTabs = true;
		flags.RtfWidowControl = true;
		flags.AutoHyphenation = false;
		flags.FootnoteOptions.SetPosition(ZenbeMex.Notes.FootnotePosition.BottomOfPage);
		flags.JustificationMode = ZenbeMex.Settings.JustificationMode.Compress;
		ZenbeMex.Settings.CompatibilityOptions compatibility = flags.CompatibilityOptions;
		compatibility.AlignTablesRowByRow = true;
		compatibility.AllowSpaceOfSameStyleInTable = true;
		compatibility.GrowAutofit = true;
		compatibility.LayoutTableRowsApart = true;
		compatibility.BalanceSingleByteDoubleByteWidth = true;
		compatibility.DoNotWrapTextWithPunct = true;
		compatibility.DoNotBreakWrappedTables = true;
		compatibility.DoNotUseEastAsianBreakRules = true;
		compatibility.DoNotUseHTMLParagraphAutoSpacing = true;
		compatibility.ForgetLastTabAlignment = true;
		compatibility.ShapeLayoutLikeWW8 = true;
		compatibility.FootnoteLayoutLikeWW8 = true;
		compatibility.LayoutRawTableWidth = true;
		compatibility.SelectFldWithFirstOrLastChar = true;
		compatibility.UseWord2002TableStyleRules = true;
		compatibility.UseWord97LineBreakRules = true;
		compatibility.DoNotLeaveBackslashAlone = true;
		compatibility.DoNotExpandShiftReturn = true;
		compatibility.DoNotSnapToGridInCell = true;
		compatibility.SpaceForUL = true;
		compatibility.AdjustLineHeightInTable = true;
		compatibility.UlTrailSpace = true;
		compatibility.UICompat97To2003 = true;
		compatibility.SplitPgBreakAndParaMark = true;
		compatibility.DoNotUseIndentAsNumberingTabStop = true;
		compatibility.UseAnsiKerningPairs = true;
		compatibility.UseNormalStyleForList = true;
		compatibility.UseAltKinsokuLineBreakRules = true;
		compatibility.DoNotSuppressIndentation = true;
		compatibility.DoNotAutofitConstrainedTables = true;
		compatibility.AutofitToFirstFixedWidthCell = true;
		compatibility.UnderlineTabInNumList = true;
		compatibility.DisplayHangulFixedWidth = true;
		compatibility.DoNotVertAlignCellWithSp = true;
		compatibility.DoNotBreakConstrainedForcedTable = true;
		compatibility.DoNotVertAlignInTxbx = true;
		compatibility.CachedColBalance = true;
		compatibility.UseFELayout = true;
	}

	private bool AcceptsRawText()
	{
		return CurrentBuilder().GetResult().AcceptsRawText();
	}

	private CurrentNodeBuilder CurrentBuilder()
	{
		return GroupStack().GetCurrent();
	}

	private ReaderStack GroupStack()
	{
		return context.GetGroupStack();
	}

	internal RtfReaderContext Context()
	{
		return context;
	}

	/// <summary>
	/// Builds the marker token once from two appended character values.
	/// </summary>
	static RtfDocumentReader()
	{
		ignorableMarker = new KeywordToken(RtfTokenType.Keyword);
		ignorableMarker.Append(92);
		ignorableMarker.Append(42);
	}
}
