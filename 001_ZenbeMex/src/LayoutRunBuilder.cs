/// <summary>
/// Produces the line box for a run of layout content from its parent's previous line box.
/// ComputeLine takes the parent's csgn() value, or csgo() when that is null, and asks FitLine for a
/// new ListLevel4 that either continues that box or starts fresh. It then zeroes the size of a
/// visible overflowing box and stores the result back through csgo(ListLevel4). The run's start is
/// either given directly or derived from parent values plus Width, and its offsets come from a
/// source node or from explicit arguments.
/// </summary>
internal sealed class LayoutRunBuilder : ILayoutNode
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private int startOffset;

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private int endOffset;

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private ILayoutParent parent;

	/// <summary>
	/// Set only by the constructor that takes offsets; the other constructor leaves it at 0.
	/// </summary>
	private readonly int width;

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private double scale;

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private ListLevel4 lineBox;

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private bool overflow;

	/// <summary>
	/// -1 means no start was given, and Start() then derives one from the parent.
	/// </summary>
	private readonly int start = -1;

	/// <summary>
	/// Copies the source's parent and offsets but takes start explicitly, while Width stays 0.
	/// </summary>
	internal LayoutRunBuilder(ILayoutNode source, int start)
	{
		this.SetParent(source.Parent());
		this.start = start;
		this.StartOffset(source.StartOffset());
		this.EndOffset(source.EndOffset());
	}

	/// <summary>
	/// start stays -1, so Start() derives it as parent csgs() + width - csgt().
	/// </summary>
	internal LayoutRunBuilder(ILayoutNode source, int startOffset, int endOffset, int width)
	{
		this.SetParent(source.Parent());
		this.StartOffset(startOffset);
		this.EndOffset(endOffset);
		this.width = width;
	}

	public ListLevel4 ComputeLine()
	{
		ListLevel4 level = this.Parent().csgn() ?? this.Parent().csgo();
		this.SetLineBox(LayoutRunBuilder.FitLine(level, this.Start(), this.StartOffset(), this.EndOffset()));
		// SetOverflow must be called before this for the size to be zeroed; a hidden box keeps its
		// size whatever the flag.
		if (!this.GetLineBox().GetIsHidden() && this.IsOverflow())
		{
			this.GetLineBox().SetSize(0);
		}
		// Stored in the parent, this box becomes the fallback previous box for the next run on the
		// same parent.
		this.Parent().csgo(this.GetLineBox());
		return this.GetLineBox();
	}

	internal static ListLevel4 FitLine(ListLevel4 previous, int start, int startOffset, int endOffset)
	{
		// previous must not be null, since its getters are read unconditionally. A box continues
		// only with the same offsets and when the previous kind plus step reaches start: kind 5
		// with step 3 continues for start 8 but not for 9.
		bool continues = startOffset == previous.GetStart() && endOffset == previous.GetLevel() && previous.GetKind() + previous.GetStep() >= start;
		ListLevel4 level = new ListLevel4(start, startOffset, endOffset, continues, false);
		if (continues)
		{
			// A negative limit means none was set, so the previous kind serves as the limit.
			level.SetLimit((previous.GetLimit() >= 0) ? previous.GetLimit() : previous.GetKind());
			level.SetMaxValue(previous.GetMaxValue());
			level.SetMinValue(previous.GetMinValue());
			level.SetParent(previous);
			// Each box up the parent chain gets step start - kind + 1, so kind 5 with start 8 gets
			// step 4 and then reaches start.
			for (ListLevel4 current = previous; current != null; current = current.GetParent())
			{
				current.SetStep(start - current.GetKind() + 1);
			}
		}
		// Size is copied in both cases, including a fresh box.
		level.SetSize(previous.GetSize());
		return level;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public int Start()
	{
		// Example: csgs() 10, width 4 and csgt() 3 give 11; a csgs() below 0 gives -1.
		if (this.start >= 0)
		{
			return this.start;
		}
		if (this.Parent().csgs() >= 0)
		{
			return this.Parent().csgs() + this.Width() - this.Parent().csgt();
		}
		return -1;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public void ClearStart(int value)
	{
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public int StartOffset()
	{
		return this.startOffset;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public void StartOffset(int value)
	{
		this.startOffset = value;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public int EndOffset()
	{
		return this.endOffset;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public void EndOffset(int value)
	{
		this.endOffset = value;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public ILayoutParent Parent()
	{
		return this.parent;
	}

	private void SetParent(ILayoutParent value)
	{
		this.parent = value;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public int Width()
	{
		return this.width;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public double Scale()
	{
		return this.scale;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	[System.Runtime.CompilerServices.SpecialName]
	public void Scale(double value)
	{
		this.scale = value;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	internal ListLevel4 GetLineBox()
	{
		return this.lineBox;
	}

	private void SetLineBox(ListLevel4 value)
	{
		this.lineBox = value;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	internal bool IsOverflow()
	{
		return this.overflow;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Backing field.")]
	internal void SetOverflow(bool value)
	{
		this.overflow = value;
	}
}
