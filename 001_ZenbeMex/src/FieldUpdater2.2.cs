/// <summary>
/// Reads field content through ProcessNext, one buffered node at a time. A node with the Table
/// style code first flushes any pending saved state into the state reader's result, then updates
/// the reader's flag and the base-class state. Other nodes are written to saveState while that flag
/// is set. Reading stops only when amnd() and amnc() both hold. ComputeResult drains the buffer,
/// flushes what is still pending, and returns the gathered group.
/// </summary>
internal sealed class FieldUpdater2 : FieldReaderBase, IEnabled
{
	public FieldUpdater2(LayoutContext4 section, bool showHiddenText, IDocumentWriter tableTraverseContext) : base(section, showHiddenText)
	{
		this.buffer = new FieldBuffer(section.Document(), this);
		this.stateReader = new FieldStateReader(section);
		this.saveState = new DocumentSaveState(section, tableTraverseContext);
	}

	protected override ShapeGroup ComputeResult()
	{
		this.buffer.aebt();
		if (this.stateReader.essb().ebfx())
		{
			this.FlushPendingState();
		}
		return this.stateReader.essc().eohz().awxt();
	}

	bool IEnabled.ProcessNext()
	{
		if (this.buffer.devu().cohl() == BuiltinStyleCode.Table)
		{
			if (this.stateReader.essb().ebfx())
			{
				this.FlushPendingState();
			}
			this.stateReader.essb().ebfx(this.amnd());
			this.amna(this.stateReader.essi());
		}
		else if (this.stateReader.essb().ebfx())
		{
			this.saveState.WriteNode(this.buffer.devu());
			this.amna(this.saveState.HasPendingState());
		}
		return !this.amnd() || !this.amnc();
	}

	private void FlushPendingState()
	{
		this.stateReader.essc().eohz().awxq(this.saveState.GetResult());
		this.saveState.Finish();
	}

	private readonly FieldStateReader stateReader;

	private readonly DocumentSaveState saveState;

	private readonly FieldBuffer buffer;
}
