/// <summary>
/// Represents an item at a row and column within a workbook context, optionally belonging to a
/// StyledText group and carrying a payload. Formatting lives in a FontSpec presenter that is
/// created on first use. It is initialized from a stored format, from the group's cell data
/// together with the nearest preceding Cell-kind item, or from a CellStyle2 payload. Vertical
/// alignment goes through the group's ExtraState when a group exists, and several layout getters
/// delegate to the owning ShapeNode2 found by scanning the group backward from this item.
/// </summary>
internal class LayoutCell
{
	[TrackedAttribute]
	internal StyledText group;

	internal int row;

	internal int column;

	[TrackedAttribute]
	internal Workbook3 context;

	internal FontSpec presenter;

	/// <summary>
	/// A positive value selects a stored format from context.bcxb(); while presenter is null,
	/// HasFormat and GetIndex fall back to it.
	/// </summary>
	internal int sourceIndex;

	/// <summary>
	/// Used only when group is null; otherwise alignment is read and written through
	/// group.ExtraState.
	/// </summary>
	private Alignment8 verticalAlign = Alignment8.Top;

	internal Alignment8 horizontalAlign = Alignment8.Left;

	/// <summary>
	/// Handed to every FontSpec or FormattedItem this item creates, so it must be set before the
	/// presenter is first built.
	/// </summary>
	[TrackedAttribute]
	internal object payload;

	public LayoutCell(int rowIndex, int columnIndex, Workbook3 workbook)
	{
		row = rowIndex;
		column = columnIndex;
		context = workbook;
	}

	internal LayoutCell(int rowIndex, int columnIndex, Workbook3 workbook, StyledText text)
		: this(rowIndex, columnIndex, workbook)
	{
		row = rowIndex;
		column = columnIndex;
		context = workbook;
		group = text;
		payload = ((text != null) ? text.bibs : null);
	}

	internal LayoutCell(int rowIndex, int columnIndex, Workbook3 workbook, CellStyle2 style)
		: this(rowIndex, columnIndex, workbook)
	{
		row = rowIndex;
		column = columnIndex;
		context = workbook;
		payload = style;
	}

	internal LayoutCell(int rowIndex, int columnIndex, Workbook3 workbook, ChartItem item)
		: this(rowIndex, columnIndex, workbook)
	{
		row = rowIndex;
		column = columnIndex;
		context = workbook;
		payload = item;
	}

	/// <summary>
	/// FindKindOwner and FindPairedIndex cast this to ShapeNode2 when the kind is Cell, so an
	/// override returning Cell has to be a ShapeNode2 or the cast throws.
	/// </summary>
	public virtual ItemKind GetKind()
	{
		return ItemKind.Text;
	}

	/// <summary>
	/// Walks the group from last to first; after passing this item, the first Cell-kind item met is
	/// the nearest one at a lower index. For group [Cell A, Text B, Text C] with this = C it
	/// returns A. Returns null when there is no group, when this is not in it, or when no Cell
	/// precedes it.
	/// </summary>
	internal ShapeNode2 FindKindOwner()
	{
		if (GetKind() == ItemKind.Cell)
		{
			return (ShapeNode2)this;
		}
		if (group != null)
		{
			bool flag = false;
			for (int num = group.Count - 1; num >= 0; num--)
			{
				if (group[num] == this)
				{
					flag = true;
				}
				else if (flag && group[num].GetKind() == ItemKind.Cell)
				{
					return (ShapeNode2)group[num];
				}
			}
		}
		return null;
	}

	internal Alignment8 GetVerticalAlign()
	{
		if (group != null)
		{
			return group.ExtraState.axrv();
		}
		return verticalAlign;
	}

	internal void SetVerticalAlign(Alignment8 value)
	{
		if (group != null)
		{
			group.ExtraState.axqt(value);
		}
		else
		{
			verticalAlign = value;
		}
	}

	internal Alignment8 GetHorizontalAlign()
	{
		if (group != null)
		{
			ShapeNode2 owner = FindKindOwner();
			// An owner with flag 4096 set supplies its own horizontal alignment in place of the
			// group's.
			if (owner != null && owner.IsFlagSet(4096))
			{
				return owner.GetHorizontalAlign2();
			}
			return group.ExtraState.axru();
		}
		return horizontalAlign;
	}

	internal void SetHorizontalAlign(Alignment8 value)
	{
		if (group != null)
		{
			// With a group, FindKindOwner must find an owner here, since its result is used
			// without a null check; the value is also kept locally.
			FindKindOwner().SetHorizontalAlign2(value);
		}
		horizontalAlign = value;
	}

	public int GetRow()
	{
		return row;
	}

	public int GetColumn()
	{
		return column;
	}

	/// <summary>
	/// Answers without creating the presenter.
	/// </summary>
	internal bool HasFormat()
	{
		if (presenter != null)
		{
			return true;
		}
		return sourceIndex > 0;
	}

	public FontSpec GetFormatter()
	{
		if (presenter == null)
		{
			// The third argument records whether a payload exists.
			presenter = new FontSpec(context, payload, payload != null);
			InitializeFormat();
		}
		return presenter;
	}

	internal int GetIndex()
	{
		if (presenter != null)
		{
			return presenter.tjo();
		}
		return sourceIndex;
	}

	internal FontSpec GetPresenter()
	{
		return presenter;
	}

	internal void SetPresenter(FontSpec value)
	{
		presenter = value;
	}

	/// <summary>
	/// Uses the first available source, in this order: a stored format chosen by sourceIndex, whose
	/// binding is then marked; the group's CellData; or a CellStyle2 payload. With none of these
	/// the presenter keeps its constructor defaults.
	/// </summary>
	private void InitializeFormat()
	{
		if (sourceIndex > 0)
		{
			FontSpec source = context.bcxb().bgfc(sourceIndex);
			presenter.CopyFrom(source, null);
			presenter.GetBinding().anil(true);
			return;
		}
		if (group != null && group.bibs != null && group.bibs is CellData)
		{
			CellData cellData = (CellData)group.bibs;
			if (cellData != null)
			{
				if (cellData is SpreadsheetRange)
				{
					presenter.SetCaptionWithStyle(StringPool.Lookup(-187707122), true, LinkTarget.None);
					presenter.tit(8.0);
					// When the group's second item is another row-0 item and this is also in row
					// 0, its tio() value is reused (creating its presenter if needed); otherwise
					// true is passed.
					if (group.Count >= 2 && group[1] != this && group[1].row == 0 && row == 0)
					{
						presenter.tip(group[1].GetFormatter().tio());
					}
					else
					{
						presenter.tip(true);
					}
					// In legacy compatibility mode this replaces the 8.0 set just above with 9.0.
					if (context.bcwg().IsLegacyCompatibility())
					{
						presenter.tit(9.0);
					}
					return;
				}
			}
			if (!context.bcwg().IsLegacyCompatibility() && cellData.IsStyled)
			{
				presenter.SetCaptionWithStyle(presenter.GetText(), false, LinkTarget.None);
				presenter.tit(10.0);
				return;
			}
			// A container owner forces the presenter to become a FormattedItem before copying; a
			// non-container owner is copied only when group.bicg() is false.
			ShapeNode2 owner = FindKindOwner();
			FlagSet4 flags = new FlagSet4();
			if (owner != null && owner != this && owner.presenter != null)
			{
				FontSpec ownerFormat = owner.presenter;
				if (ownerFormat.IsContainer())
				{
					if (!presenter.IsContainer())
					{
						presenter = new FormattedItem(context, payload);
					}
					presenter.CopyFrom(ownerFormat, null);
				}
				else if (!group.bicg())
				{
					presenter.CopyFrom(ownerFormat, null);
				}
				if (ownerFormat.tig(BorderFlags3.Value))
				{
					presenter.tip(ownerFormat.GetBinding());
				}
				// Records whether the owner carried a Value setting, so that effect.bwan below
				// does not override the binding inherited from the owner.
				flags.Flag8(ownerFormat.tig(BorderFlags3.Value));
			}
			jgb effect = ((cellData.Effects != null) ? cellData.Effects.agil : null);
			if (effect != null)
			{
				Workbook workbook = cellData.GetPresentation().bcwg();
				if (!presenter.IsContainer() && !presenter.tig(BorderFlags3.Font))
				{
					LinkTarget target = LinkTarget.None;
					// The effect's bwam text is matched against two pooled strings to pick First,
					// Second or None as the link target.
					if (effect.bwam != null)
					{
						string text = effect.bwam;
						if (text == StringPool.Lookup(-187710471))
						{
							target = LinkTarget.First;
						}
						else if (text == StringPool.Lookup(-187710515))
						{
							target = LinkTarget.Second;
						}
					}
					bool isFirst = effect.bwam == StringPool.Lookup(-187710471);
					workbook.GetPaletteState().aekl.bsdz(workbook.GetSettings().bsnq(), isFirst);
					presenter.SetCaptionWithStyle(StringPool.Lookup(-187710511), effect.bwam != null, target);
				}
				if (!flags.Flag8() && effect.bwan != null)
				{
					presenter.tip(effect.bwan);
				}
			}
			// 11.0 is applied only when tig reports no HorizontalAlignment setting on the
			// presenter.
			if (!presenter.tig(BorderFlags3.HorizontalAlignment))
			{
				presenter.tit(11.0);
			}
			presenter.tjr();
		}
		else if (payload != null && payload is CellStyle2)
		{
			FontSpec styleFormat = ((CellStyle2)payload).kge();
			if (styleFormat != null)
			{
				presenter.CopyFrom(styleFormat, null);
			}
		}
	}

	public void ApplyTo(ch target)
	{
		RelationshipUpdater.lsg(target, group, GetOrCreateStyle(), true);
	}

	/// <summary>
	/// Guarantees a FormattedItem. An existing non-container presenter is copied into a new object,
	/// so a FontSpec obtained earlier from GetFormatter is no longer this cell's presenter.
	/// </summary>
	public FormattedItem GetOrCreateStyle()
	{
		if (presenter == null)
		{
			presenter = new FormattedItem(context, payload);
			InitializeFormat();
		}
		else if (!presenter.IsContainer())
		{
			FontSpec previous = presenter;
			presenter = new FormattedItem(context, payload);
			presenter.CopyFrom(previous, null);
		}
		return (FormattedItem)presenter;
	}

	/// <summary>
	/// The three spec getters each test a different owner flag (2 for size, 4 for spacing, 1 for
	/// color) and return null when the flag is unset or no owner exists.
	/// </summary>
	internal ItemLayoutInfo GetSizeSpec()
	{
		ShapeNode2 owner = FindPairedOwner(false);
		if (owner != null && owner.IsFlagSet(2))
		{
			return new ItemLayoutInfo
			{
				adlb = owner.rotationPercent,
				adla = owner.GetPinned()
			};
		}
		return null;
	}

	internal ItemLayoutInfo GetSpacingSpec()
	{
		ShapeNode2 owner = FindPairedOwner(false);
		if (owner != null && owner.IsFlagSet(4))
		{
			return new ItemLayoutInfo
			{
				adlb = owner.shadowPercent,
				adla = owner.GetHidden()
			};
		}
		return null;
	}

	internal ItemLayoutInfo GetColorSpec()
	{
		ShapeNode2 owner = FindPairedOwner(false);
		if (owner != null && owner.IsFlagSet(1))
		{
			return new ItemLayoutInfo
			{
				adlb = owner.aort,
				adla = owner.GetEnabled()
			};
		}
		return null;
	}

	/// <summary>
	/// Zero when no owner is found; GetTrailingOffset behaves the same way.
	/// </summary>
	internal int GetLeadingOffset()
	{
		ShapeNode2 owner = FindPairedOwner(false);
		if (owner != null)
		{
			return owner.GetMarginTop();
		}
		return 0;
	}

	internal int GetTrailingOffset()
	{
		ShapeNode2 owner = FindPairedOwner(false);
		if (owner != null)
		{
			return owner.GetMarginRight();
		}
		return 0;
	}

	internal ShapeNode2 FindPairedOwner(bool adjacentOnly)
	{
		if (GetKind() == ItemKind.Cell)
		{
			return (ShapeNode2)this;
		}
		int num = FindPairedIndex(adjacentOnly);
		if (num != -1)
		{
			return (ShapeNode2)group[num];
		}
		return null;
	}

	/// <summary>
	/// A Cell-kind item returns its own position in the group. Any other item returns the nearest
	/// Cell-kind item at a lower index; with adjacentOnly it must sit directly before this. For
	/// [Cell A, Text B, Text C] with this = C, false gives 0 and true gives -1.
	/// </summary>
	internal int FindPairedIndex(bool adjacentOnly)
	{
		if (GetKind() == ItemKind.Cell)
		{
			for (int num = group.Count - 1; num >= 0; num--)
			{
				if (group[num] == this)
				{
					return num;
				}
			}
		}
		if (group != null)
		{
			bool flag = false;
			for (int num2 = group.Count - 1; num2 >= 0; num2--)
			{
				if (group[num2] == this)
				{
					flag = true;
					continue;
				}
				if (flag && group[num2].GetKind() == ItemKind.Cell)
				{
					if (!adjacentOnly)
					{
						return num2;
					}
					// num2 + 1 is always in range because this was found at a higher index.
					if (group[num2 + 1] == this)
					{
						return num2;
					}
					return -1;
				}
			}
		}
		return -1;
	}

	internal FillStyle5 GetTextStyle()
	{
		ShapeNode2 owner = FindPairedOwner(true);
		if (owner != null)
		{
			return owner.aorr;
		}
		return null;
	}

	internal void CopyFormatFrom(LayoutCell other)
	{
		// Shares the same presenter object, so later changes made through either cell's presenter
		// affect both.
		presenter = other.presenter;
		sourceIndex = other.sourceIndex;
		horizontalAlign = other.horizontalAlign;
		verticalAlign = other.verticalAlign;
	}

	internal bool MatchesFormat(LayoutCell other)
	{
		if (horizontalAlign != other.horizontalAlign)
		{
			return false;
		}
		if (verticalAlign != other.verticalAlign)
		{
			return false;
		}
		// Two missing presenters match; a single missing one does not.
		if (presenter == null)
		{
			if (other.presenter == null)
			{
				return true;
			}
			return false;
		}
		if (other.presenter == null)
		{
			return false;
		}
		return presenter.tig(other.presenter);
	}

	internal virtual void CopyFrom(LayoutCell other, CopyContext copyContext)
	{
		// The copy keeps the source's kind (container or plain) but is built with this cell's
		// context and payload; other.GetFormatter() returns other's existing presenter here.
		if (other.presenter != null)
		{
			if (other.presenter.IsContainer())
			{
				presenter = new FormattedItem(context, payload);
				presenter.CopyFrom(other.GetFormatter(), copyContext);
			}
			else
			{
				presenter = new FontSpec(context, payload, payload != null);
				presenter.CopyFrom(other.GetFormatter(), copyContext);
			}
		}
		else
		{
			presenter = null;
		}
		verticalAlign = other.verticalAlign;
		horizontalAlign = other.horizontalAlign;
	}
}
