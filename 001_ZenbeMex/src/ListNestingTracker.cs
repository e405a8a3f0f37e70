/*
 * Tracks nested lists during import, turning list, list-item and paragraph start and end events
 * into list definitions and lists registered with the revision tracker, and into list format on
 * the builder's current paragraph. Nesting depth rises on each list start and falls on each list
 * end, and the level used is depth modulo 9. Each new or derived list state is pushed on a stack,
 * and end events pop entries whose depth and scope match. Start and end calls must therefore pair
 * up for the current list to stay right.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using System.Collections.Generic;

internal sealed class ListNestingTracker
{
	private ListState currentList;

	private int level;

	private readonly DocumentBuilder builder;

	private readonly ImportContext context;

	private readonly ListRevisionTracker tracker;

	private readonly Stack<ListState> listStack;

	private int depth;

	internal ListNestingTracker(DocumentBuilder builder, ListRevisionTracker tracker, ImportContext context)
	{
		this.builder = builder;
		this.tracker = tracker;
		this.context = context;
		listStack = new Stack<ListState>();
		SetCurrentList((ListState)null);
		// Starting at -1 makes the first list start reach depth 0 and level 0.
		this.SetDepth(-1);
	}

	internal void OnList(IEditableNameTree field, PropertyBag2 properties, bool isStart)
	{
		if (!isStart)
		{
			// Lists pushed for this block at the current depth are popped before the depth drops,
			// since PopLists matches on depth.
			this.PopLists(ListScope.Block);
			int value = GetDepth();
			this.SetDepth(value - 1);
		}
		else
		{
			int value2 = GetDepth();
			this.SetDepth(value2 + 1);
			// Switches from the properties take precedence; the field value is parsed only when
			// they are not flagged.
			FieldSwitchState state = FieldSwitchState.ParseFieldCode(properties);
			if (!state.IsFlagged())
			{
				state = FieldSwitchState.ParseFieldValue(field);
			}

			// Only an outermost-level list creates a fresh list state. All 9 level codes are
			// filled either from the flagged switch or, level by level, from the field.
			if (GetLevel() == 0)
			{
				ListState list = ListState.Create(GetDocument(), context, GetDepth());
				for (int i = 0; i < 9; i++)
				{
					FieldSwitchState levelState = (!state.IsFlagged()) ? FieldSwitchState.FromFieldWithIndex(field, i) : state;
					list.SetLevelCode(i, levelState);
				}
				tracker.AddItem(list.GetDefinition());
				list.GetList().SetMultiLevelKind(list.GetDefinition().GetMultiLevelKind());
				tracker.AddElement(list.GetList());
				this.PushList(list);
			}
			if (!state.IsFlagged())
			{
				state = FieldSwitchState.FromFieldWithIndex(field, GetLevel());
			}
			ListStartOptions options = ListStartOptions.FromField(field);
			// A level not yet defined on the current list is defined and the event ends; otherwise
			// the new switches and options may call for a derived list.
			if (!GetCurrentList().HasLevel(GetLevel()))
			{
				GetCurrentList().DefineLevel(GetLevel(), state, options);
				return;
			}
			ListChangeKind change = this.DetermineChange(state, options);
			// For a new list with no flagged switches, the level's existing code is kept.
			if (change == ListChangeKind.NewList && !state.IsFlagged())
			{
				state = GetCurrentList().GetLevelCode(GetLevel());
			}
			this.ApplyChange(change, ListScope.Block, state, options);
		}
	}

	internal void OnParagraph(PropertyBag2 properties, bool isStart)
	{
		if (!isStart)
		{
			this.PopLists(ListScope.Item);
		}
		else
		{
			this.ApplyParagraphCode(properties);
		}
	}

	internal void OnListItem(IEditableNameTree field, PropertyBag2 properties, bool isStart)
	{
		if (!isStart)
		{
			// Spacing is applied while the item's list is still current, before PopLists may
			// change it.
			ListLevel listLevel = GetCurrentList().GetDefinition().GetLevelList().GetLevels()[GetLevel()];
			ApplyListSpacing(builder.CurrentParagraph.GetParagraphFormat(), GetCurrentList().GetList().GetMultiLevelKind() == MultiLevelKind.Hybrid, listLevel.GetParagraphFormat());
			this.PopLists(ListScope.Item);
		}
		else
		{
			this.ApplyParagraphCode(properties);
			FieldSwitchState state = FieldSwitchState.ParseFieldValue(field);
			if (!state.IsFlagged())
			{
				state = FieldSwitchState.FromNestedField(field, GetLevel());
			}
			ListStartOptions options = ListStartOptions.FromNestedField(field);
			ListChangeKind change = this.DetermineChange(state, options);
			this.ApplyChange(change, GetCurrentList().GetScope(), state, options);
			// Maps the paragraph's list format to the current list's definition id, list id and
			// level, then points the paragraph at that list and level.
			ListMapping mapping = new ListMapping(GetCurrentList().GetList().GetDefinitionId(), GetCurrentList().GetList().GetListId(), builder.CurrentParagraph.ListFormat, GetLevel());
			tracker.AddMapping(mapping);
			builder.CurrentParagraph.ListFormat.SetListId(GetCurrentList().GetList().GetListId());
			builder.CurrentParagraph.ListFormat.ListLevelNumber = GetLevel();
		}
	}

	private void ApplyParagraphCode(PropertyBag2 properties)
	{
		FieldSwitchState state = FieldSwitchState.ParseFieldCode(properties);
		// Paragraph-level switches come with empty start options, so they can never produce
		// Restart, which needs a start-at value.
		ListStartOptions options = ListStartOptions.Empty;
		if (state.IsFlagged())
		{
			ListChangeKind change = this.DetermineChange(state, options);
			this.ApplyChange(change, ListScope.Item, state, options);
		}
	}

	private ListChangeKind DetermineChange(FieldSwitchState state, ListStartOptions options)
	{
		// Nothing changes unless the switches are inverted or a start-at value is given. Inverted
		// switches with a code different from the level's, plus a start-at value, give
		// NewDefinition. The different code alone gives NewList. With no new code, a current
		// start-at other than 1 and none given also gives NewList, and only a start-at value gives
		// Restart.
		if (!state.IsInverted() && !options.HasStartAt())
		{
			return ListChangeKind.None;
		}
		FieldSwitchState current = GetCurrentList().GetLevelCode(GetLevel());
		ListStartOptions currentOptions = GetCurrentList().GetLevelOptions(GetLevel());
		bool codeChanged = state.IsInverted() && state.GetCode() != current.GetCode();
		bool restartChanged = currentOptions.HasStartAt() && currentOptions.GetStartAt() != 1 && !options.HasStartAt();
		if (codeChanged && (options.HasStartAt() || restartChanged))
		{
			return ListChangeKind.NewDefinition;
		}
		if (codeChanged)
		{
			return ListChangeKind.NewList;
		}
		if (restartChanged)
		{
			return ListChangeKind.NewList;
		}
		return options.HasStartAt() ? ListChangeKind.Restart : ListChangeKind.None;
	}

	/// <summary>
	/// Every change kind except None derives a list from the current one and registers that list
	/// with the tracker; only NewDefinition also registers a new definition. The derived list is
	/// pushed and becomes current.
	/// </summary>
	private void ApplyChange(ListChangeKind change, ListScope scope, FieldSwitchState state, ListStartOptions options)
	{
		ListState list = null;
		switch (change)
		{
			case ListChangeKind.None:
				list = null;
				break;
			case ListChangeKind.NewDefinition:
				list = GetCurrentList().CreateWithNewDefinition(GetDocument(), GetDepth(), GetLevel(), scope);
				list.DefineLevel(GetLevel(), state, options);
				tracker.AddItem(list.GetDefinition());
				list.GetList().SetMultiLevelKind(list.GetDefinition().GetMultiLevelKind());
				tracker.AddElement(list.GetList());
				break;
			case ListChangeKind.NewList:
				list = GetCurrentList().CreateWithNewList(GetDocument(), GetDepth(), GetLevel(), scope);
				list.OverrideLevel(GetLevel(), state, options);
				list.GetList().SetMultiLevelKind(list.GetDefinition().GetMultiLevelKind());
				tracker.AddElement(list.GetList());
				break;
			case ListChangeKind.Restart:
				list = GetCurrentList().CreateWithNewList(GetDocument(), GetDepth(), GetLevel(), scope);
				list.RestartLevel(GetLevel(), state, options);
				list.GetList().SetMultiLevelKind(list.GetDefinition().GetMultiLevelKind());
				tracker.AddElement(list.GetList());
				break;
		}
		if (list != null)
		{
			this.PushList(list);
		}
	}

	private void PushList(ListState list)
	{
		listStack.Push(list);
		SetCurrentList(list);
	}

	private void PopLists(ListScope scope)
	{
		// Pops from the top only while entries match both the current depth and the given scope,
		// stopping at the first that does not.
		while (listStack.Count > 0)
		{
			ListState list = listStack.Peek();
			if (list.GetDepth() != GetDepth() || list.GetScope() != scope)
			{
				break;
			}
			listStack.Pop();
		}
		SetCurrentList((listStack.Count <= 0) ? null : listStack.Peek());
	}

	private static void ApplyListSpacing(ParagraphFormat3 format, bool isHybrid, ParagraphFormat3 levelFormat)
	{
		// Space before and after default to 100 with their auto flags when not set directly on the
		// paragraph. Hybrid lists also add the level's left indent and take its first-line indent
		// unless that is set directly.
		if (format.GetDirectAttribute(1200) == null)
		{
			format.SetSpaceBefore(100);
			format.SetSpaceBeforeAuto(true);
		}
		if (format.GetDirectAttribute(1220) == null)
		{
			format.SetSpaceAfter(100);
			format.SetSpaceAfterAuto(true);
		}
		if (isHybrid)
		{
			format.SetLeftIndent(format.GetLeftIndent() + levelFormat.GetLeftIndent());
			if (format.GetDirectAttribute(1170) == null)
			{
				format.SetFirstLineIndent(levelFormat.GetFirstLineIndent());
			}
		}
	}

	internal bool HasActiveList()
	{
		return listStack.Count > 0;
	}

	private Document GetDocument()
	{
		return builder.Document;
	}

	private ListState GetCurrentList()
	{
		return currentList;
	}

	private void SetCurrentList(ListState list)
	{
		currentList = list;
	}

	private int GetDepth()
	{
		return depth;
	}

	private void SetDepth(int value)
	{
		depth = value;
		// The level wraps every 9 depths, so depth 10 gives level 1; the initial -1 gives -1.
		SetLevel(depth % 9);
	}

	private int GetLevel()
	{
		return level;
	}

	private void SetLevel(int value)
	{
		level = value;
	}
}
