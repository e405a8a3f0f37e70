/// <summary>
/// A named style entry owned by a StyleCollection. It carries enabled and visible flags, both true
/// by default, and a Document5 chain of SelectionState steps. The chain is created in the
/// constructor and rebuilt on copy. AddStep recreates it if it was set to null.
/// </summary>
internal sealed class CellStyle3
{
	internal CellStyle3(StyleCollection wsParent, string sName)
	{
		this.name = sName;
		this.owner = wsParent;
		this.chain = new Document5(this);
	}

	internal StyleCollection GetOwner()
	{
		return this.owner;
	}

	internal void CopyFrom(CellStyle3 source, CopyContext copyContext)
	{
		// The owner is not copied, so a copied style stays attached to its own collection.
		this.name = source.name;
		this.enabled = source.enabled;
		this.visible = source.visible;
		// A new chain bound to this style is built before its items are copied. This keeps the
		// source's chain unshared.
		this.chain = new Document5(this);
		this.chain.CopyItems(source.chain, copyContext);
	}

	public string GetName()
	{
		return this.name;
	}

	public Document5 GetChain()
	{
		return this.chain;
	}

	internal void SetChain(Document5 cells)
	{
		this.chain = cells;
	}

	internal bool GetEnabled()
	{
		return this.enabled;
	}

	internal void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
	}

	internal bool GetVisible()
	{
		return this.visible;
	}

	internal void SetVisible(bool visible)
	{
		this.visible = visible;
	}

	internal void AddStep(Context3 cell, int level, CellFormat7 value)
	{
		// SetChain can store null, so the chain is rebuilt on demand before a step is appended.
		if (this.chain == null)
		{
			this.chain = new Document5(this);
		}
		SelectionState selectionState = new SelectionState(this.chain, cell);
		selectionState.SetLevel(level);
		selectionState.SetSelectedItem(value);
		this.chain.AddItem(selectionState);
	}

	private string name;

	[Tracked]
	private StyleCollection owner;

	private Document5 chain;

	private bool enabled = true;

	private bool visible = true;
}
