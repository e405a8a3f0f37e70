/// <summary>
/// Runs a byte program on an EvalStack built from the data, both segment tables and the spacing. It
/// reads operators until the stack reaches its end, and when the stack reports finished right after
/// a read, that operator is not executed. The final finished state is stored for IsDone, which
/// stays false before Run.
/// </summary>
internal sealed class ParserRunner
{
	private bool isDone;

	private readonly ByteSegmentTable firstTable;

	private readonly ByteSegmentTable secondTable;

	private readonly ICellSpacing spacing;

	private readonly byte[] data;

	public ParserRunner(byte[] data, ByteSegmentTable firstTable, ByteSegmentTable secondTable, ICellSpacing spacing)
	{
		this.firstTable = firstTable;
		this.secondTable = secondTable;
		this.spacing = spacing;
		this.data = data;
	}

	public void Run()
	{
		EvalStack stack = new EvalStack(data, firstTable, secondTable, spacing);
		while (!stack.IsAtEnd())
		{
			StackOperator op = stack.ReadOperator();
			if (stack.IsFinished())
			{
				break;
			}
			op.Execute(stack);
		}
		SetDone(stack.IsFinished());
	}

	public bool IsDone()
	{
		return isDone;
	}

	private void SetDone(bool value)
	{
		isDone = value;
	}
}
