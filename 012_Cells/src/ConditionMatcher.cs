/// <summary>
/// Tests the cell at an index by copying it from the buffer into a reused scratch cell, turning it
/// into text through CellEditor with the worksheet, and asking the processor whether that text
/// exists; the last copied cell stays in current.
/// </summary>
internal sealed class ConditionMatcher : IMatchTest
{
	[TrackedAttribute]
	private Worksheet2 worksheet;
	private CellValue2 tmpCell;

	[TrackedAttribute]
	private CellValue2 current;

	[TrackedAttribute]
	private IExists processor;

	internal ConditionMatcher(Worksheet2 worksheet, IExists processor)
	{
		this.worksheet = worksheet;
		this.processor = processor;
		tmpCell = new CellValue2();
		this.current = tmpCell;
	}

	public bool Matches(ValueBuffer buffer, int index)
	{
		this.current = buffer.Extract(index, tmpCell, 7);
		return this.processor.Exists(CellEditor.GetText(this.worksheet, buffer, this.current));
	}
}
