/// <exclude />
sealed class ShapeNode2 : LayoutCell
{
	/// <summary>
	/// Records which properties were set explicitly. ResolveFlag reads a bit of flags only when the
	/// same bit is set here and otherwise returns its default, and CopyFrom carries this mask over
	/// with the values.
	/// </summary>
	internal int dirtyFlags;

	[TrackedAttribute]
	internal Workbook workbook;

	[TrackedAttribute]
	internal StyledText styledText;

	internal bool isLocked;

	internal FillStyle5 fill;

	internal FormattedItem format;

	internal int fitPercent;

	internal int rotationPercent;

	internal int shadowPercent;

	internal EffectList effects;

	internal string tag;

	/// <summary>
	/// Packs the boolean bits 1 to 64 low, the border style in bits 16 to 19, the vertical anchor
	/// in bits 20 to 23 and the horizontal alignment in bits 24 to 27.
	/// </summary>
	internal int flags;

	int fontStyle;

	int marginTop;

	int marginRight;

	int marginBottom;

	internal bool isVisible = true;

	/// <summary>
	/// The base cell receives the workbook's worksheets together with the same styledText that is
	/// kept here.
	/// </summary>
	internal ShapeNode2(int row, int column, Workbook workbook, StyledText styledText)
		: base(row, column, workbook.GetWorksheets(), styledText)
	{
		this.workbook = workbook;
		this.styledText = styledText;
	}

	public FillStyle5 GetFill()
	{
		if (this.fill == null)
		{
			this.fill = new FillStyle5(this);
		}
		return this.fill;
	}

	/// <summary>
	/// When the format is first created it copies presenter, if one exists; EnsureText creates the
	/// format without that copy.
	/// </summary>
	internal FormattedItem GetText()
	{
		if (this.format == null)
		{
			this.format = new FormattedItem(this.workbook.GetWorksheets(), this);
			if (this.presenter != null)
			{
				this.format.CopyFrom(this.presenter, null);
			}
		}
		return this.format;
	}

	internal FormattedItem EnsureText()
	{
		if (this.format == null)
		{
			this.format = new FormattedItem(this.workbook.GetWorksheets(), this);
		}
		return this.format;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ItemKind GetKind()
	{
		// Reporting Paragraph makes every such node end the group that GetSiblingGroup builds for
		// an earlier node.
		return ItemKind.Paragraph;
	}

	/// <summary>
	/// Reads Manual only when dirty bit 1 and flag bit 1 are both set, so a node where it was never
	/// set reads Auto.
	/// </summary>
	public FitMode GetEnabled()
	{
		if (!this.ResolveFlag(1, false))
		{
			return FitMode.Auto;
		}
		return FitMode.Manual;
	}

	/// <summary>
	/// fitPercent is seeded only while dirty bit 1 is clear: Manual stores 100000, and Auto stores
	/// tjf()*120 rounded, so 0.5 gives 60. A prior SetOpacity or SetFitMode has already marked bit
	/// 1, so later calls change only the flag.
	/// </summary>
	public void SetFitMode(FitMode value)
	{
		if (!this.IsFlagSet(1))
		{
			switch (value)
			{
				case FitMode.Manual:
					this.fitPercent = 100000;
					break;
				case FitMode.Auto:
					this.fitPercent = (int)(this.GetFormatter().tjf() * 120.0 + 0.5);
					break;
			}
		}
		this.SetFlag(1, value == FitMode.Manual);
	}

	public double GetOpacity()
	{
		return (double)this.fitPercent / 100.0;
	}

	/// <summary>
	/// fitPercent holds hundredths, and adding 0.5 before truncating rounds positive values, so
	/// 0.126 stores 13 and reads back as 0.13. Dirty bit 1 is the same bit the fit mode uses.
	/// </summary>
	public void SetOpacity(double value)
	{
		this.AddDirtyFlag(1);
		this.fitPercent = (int)(value * 100.0 + 0.5);
	}

	public FitMode GetPinned()
	{
		if (!this.ResolveFlag(2, false))
		{
			return FitMode.Auto;
		}
		return FitMode.Manual;
	}

	public void SetPinned(FitMode value)
	{
		this.SetFlag(2, value == FitMode.Manual);
	}

	public double GetRotation()
	{
		return (double)this.rotationPercent / 100.0;
	}

	/// <summary>
	/// Rotation and shadow use the same hundredths scale and mark dirty bits 2 and 4, which are the
	/// bits GetPinned and GetHidden read.
	/// </summary>
	public void SetRotation(double value)
	{
		this.AddDirtyFlag(2);
		this.rotationPercent = (int)(value * 100.0 + 0.5);
	}

	public FitMode GetHidden()
	{
		if (!this.ResolveFlag(4, false))
		{
			return FitMode.Auto;
		}
		return FitMode.Manual;
	}

	public void SetHidden(FitMode value)
	{
		this.SetFlag(4, value == FitMode.Manual);
	}

	public double GetShadow()
	{
		return (double)this.shadowPercent / 100.0;
	}

	public void SetShadow(double value)
	{
		this.AddDirtyFlag(4);
		this.shadowPercent = (int)(value * 100.0 + 0.5);
	}

	public EffectList GetEffects()
	{
		if (this.effects == null)
		{
			this.effects = new EffectList();
		}
		return this.effects;
	}

	internal bool GetSelectable()
	{
		return this.ResolveFlag(8, false);
	}

	internal void SetSelectable(bool value)
	{
		this.SetFlag(8, value);
	}

	public bool GetPrintable()
	{
		return this.ResolveFlag(16, false);
	}

	public void SetPrintable(bool value)
	{
		this.SetFlag(16, value);
	}

	public bool GetGrouped()
	{
		return this.ResolveFlag(32, false);
	}

	public void SetGrouped(bool value)
	{
		this.SetFlag(32, value);
	}

	public bool GetAnimated()
	{
		return this.ResolveFlag(64, false);
	}

	public void SetAnimated(bool value)
	{
		this.SetFlag(64, value);
	}

	internal int GetFontStyle()
	{
		return this.fontStyle;
	}

	/// <summary>
	/// The int setters store raw values and mark dirty bits: 128 for font style, 256 for the top
	/// margin, 8192 for the right margin and 2048 for the bottom margin.
	/// </summary>
	internal void SetFontStyle(int value)
	{
		this.fontStyle = value;
		this.AddDirtyFlag(128);
	}

	public double GetFontSize()
	{
		return UnitConverter3.mtd(this.fontStyle);
	}

	/// <summary>
	/// The point accessors convert through UnitConverter3.mtd in each direction and go through the
	/// int setters, so they mark the same bits.
	/// </summary>
	public void SetFontSize(double value)
	{
		this.SetFontStyle(UnitConverter3.mtd(value));
	}

	internal int GetMarginTop()
	{
		return this.marginTop;
	}

	internal void SetMarginTop(int value)
	{
		this.marginTop = value;
		this.AddDirtyFlag(256);
	}

	public double GetMarginTopPoints()
	{
		return UnitConverter3.mtd(this.marginTop);
	}

	public void SetMarginTopPoints(double value)
	{
		this.SetMarginTop(UnitConverter3.mtd(value));
	}

	internal int GetMarginRight()
	{
		return this.marginRight;
	}

	internal void SetMarginRight(int value)
	{
		this.marginRight = value;
		this.AddDirtyFlag(8192);
	}

	public double GetMarginRightPoints()
	{
		return UnitConverter3.mtd(this.marginRight);
	}

	public void SetMarginRightPoints(double value)
	{
		this.SetMarginRight(UnitConverter3.mtd(value));
	}

	internal int GetBorderStyle()
	{
		return this.flags >> 16 & 15;
	}

	/// <summary>
	/// Clears bits 16 to 19 and then ORs in the value, so the value must be 0 to 15 or it spills
	/// into the anchor bits; also marks dirty bit 512.
	/// </summary>
	internal void SetBorderStyle(int value)
	{
		this.flags &= -983041;
		this.flags |= value << 16;
		this.AddDirtyFlag(512);
	}

	/// <summary>
	/// Codes 5 to 15 in this nibble read as Bottom, the same result as code 0.
	/// </summary>
	public VerticalAnchor GetVerticalAnchor()
	{
		switch (this.flags >> 20 & 15)
		{
			case 0:
			{
				return VerticalAnchor.Bottom;
			}
			case 1:
			{
				return VerticalAnchor.Top;
			}
			case 2:
			{
				return VerticalAnchor.Center;
			}
			case 3:
			{
				return VerticalAnchor.Justify;
			}
			case 4:
			{
				return VerticalAnchor.Distributed;
			}
		}
		return VerticalAnchor.Bottom;
	}

	public void SetVerticalAnchor(VerticalAnchor value)
	{
		// An anchor that is not listed keeps code 0 and is stored as Bottom. The mask clears bits
		// 20 to 23 before the code is written, and dirty bit 1024 is marked.
		int num = 0;
		switch (value)
		{
			case VerticalAnchor.Bottom:
			{
				num = 0;
				break;
			}
			case VerticalAnchor.Top:
			{
				num = 1;
				break;
			}
			case VerticalAnchor.Center:
			{
				num = 2;
				break;
			}
			case VerticalAnchor.Justify:
			{
				num = 3;
				break;
			}
			case VerticalAnchor.Distributed:
			{
				num = 4;
				break;
			}
		}
		this.flags &= -15728641;
		this.flags |= num << 20;
		this.AddDirtyFlag(1024);
	}

	public Alignment8 GetHorizontalAlign2()
	{
		switch (this.flags >> 24 & 15)
		{
			case 0:
			{
				return Alignment8.Left;
			}
			case 1:
			{
				return Alignment8.Center;
			}
			case 2:
			{
				return Alignment8.Right;
			}
			case 3:
			{
				return Alignment8.Distributed;
			}
			case 4:
			{
				return Alignment8.Justify;
			}
		}
		return Alignment8.Left;
	}

	public void SetHorizontalAlign2(Alignment8 value)
	{
		// Codes are Left 0, Center 1, Right 2, Distributed 3 and Justify 4 in bits 24 to 27, any
		// other value stores 0, and dirty bit 4096 is marked.
		int num = 0;
		switch (value)
		{
			case Alignment8.Left:
			{
				num = 0;
				break;
			}
			case Alignment8.Right:
			{
				num = 2;
				break;
			}
			default:
			{
				switch (value)
				{
					case Alignment8.Center:
					{
						num = 1;
						break;
					}
					case Alignment8.Distributed:
					{
						num = 3;
						break;
					}
					case Alignment8.Justify:
					{
						num = 4;
						break;
					}
				}
				break;
			}
		}
		this.flags &= -251658241;
		this.flags |= num << 24;
		this.AddDirtyFlag(4096);
	}

	public double GetMarginBottomPoints()
	{
		return UnitConverter3.mtd(this.marginBottom);
	}

	public void SetMarginBottomPoints(double value)
	{
		this.SetMarginBottom(UnitConverter3.mtd(value));
	}

	/// <summary>
	/// Only a column-0 node forms a group: it returns the items after itself in styledText up to
	/// the next Paragraph-kind item or the end. For [this, A, B, P], start is 0 and end is 3,
	/// giving [A, B]. A node missing from the list gives null, and other columns get only
	/// themselves.
	/// </summary>
	public LayoutCell[] GetSiblingGroup()
	{
		if (this.column != 0)
		{
			return new LayoutCell[]
			{
				this
			};
		}
		int start = -1;
		int end = this.styledText.Count;
		for (int i = 0; i < this.styledText.Count; i++)
		{
			if (object.ReferenceEquals(this.styledText[i], this))
			{
				start = i;
			}
			else
			{
				if (start != -1 && this.styledText[i].GetKind() == ItemKind.Paragraph)
				{
					end = i;
					break;
				}
			}
		}
		if (start != -1)
		{
			// A node directly followed by a paragraph gets an empty array.
			LayoutCell[] array = new LayoutCell[end - start - 1];
			for (int j = start + 1; j < end; j++)
			{
				array[j - start - 1] = this.styledText[j];
			}
			return array;
		}
		return null;
	}

	internal int GetMarginBottom()
	{
		return this.marginBottom;
	}

	internal void SetMarginBottom(int value)
	{
		this.marginBottom = value;
		this.AddDirtyFlag(2048);
	}

	internal override void CopyFrom(LayoutCell source, CopyContext context)
	{
		base.CopyFrom(source, context);
		// The explicit cast throws InvalidCastException unless source is a ShapeNode2.
		ShapeNode2 other = (ShapeNode2)source;
		this.marginBottom = other.marginBottom;
		// GetText may first copy presenter, and the source format is then copied onto it; a source
		// with no format leaves this node with none.
		if (other.format != null)
		{
			this.GetText().CopyFrom(other.format, null);
		}
		else
		{
			this.format = null;
		}
		this.marginRight = other.marginRight;
		// Dirty bits are copied with the values, so ResolveFlag answers as it does on the source.
		this.dirtyFlags = other.dirtyFlags;
		this.marginTop = other.marginTop;
		this.fitPercent = other.fitPercent;
		this.flags = other.flags;
		this.fontStyle = other.fontStyle;
		this.rotationPercent = other.rotationPercent;
		this.shadowPercent = other.shadowPercent;
		this.isLocked = other.isLocked;
		// An empty or missing source list leaves effects null.
		this.effects = null;
		if (other.effects != null && other.effects.Count > 0)
		{
			foreach (EffectItem effect in other.effects)
			{
				this.GetEffects().cbjj(effect.brqf, effect.brqg);
			}
		}
		// The effects were copied one by one just above, so this node holds its own list.
		this.tag = other.tag;
		this.isVisible = other.isVisible;
		// When the source has no fill, this node's own fill is left as it was.
		if (other.fill != null)
		{
			this.GetFill().bwvh(other.fill, context);
		}
	}

	internal bool IsFlagSet(int flag)
	{
		return (this.dirtyFlags & flag) != 0;
	}

	internal void AddDirtyFlag(int flag)
	{
		this.dirtyFlags |= flag;
	}

	/// <summary>
	/// SetFlag(16, true) sets both bits, so GetPrintable returns true; on a fresh node dirty bit 16
	/// is clear, and the default false is returned whatever flags holds.
	/// </summary>
	internal bool ResolveFlag(int flag, bool defaultValue)
	{
		if (!this.IsFlagSet(flag))
		{
			return defaultValue;
		}
		return (this.flags & flag) != 0;
	}

	/// <summary>
	/// The dirty bit is marked even for false, so clearing a flag still counts as an explicit
	/// setting.
	/// </summary>
	internal void SetFlag(int flag, bool value)
	{
		this.dirtyFlags |= flag;
		if (value)
		{
			this.flags = (this.flags | flag);
		}
		else
		{
			this.flags = (this.flags & ~flag);
		}
	}
}
