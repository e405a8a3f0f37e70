/// <summary>
/// Match test that calls Insert on the buffer at the index with its reusable scratch value and
/// checks the entry returned. If that entry is a formula cell, it writes the stored flags to it
/// (cut to their low byte) and returns true; any other kind returns false untouched. Constructors
/// given a kind and value also overwrite the formula's cached value kind and value. Constructors
/// given an evaluation context register each touched formula with the sheet's tracker, but only if
/// the tracker was active with a mode other than None when the object was built, since that check
/// runs once.
/// </summary>
internal sealed class FormulaAssigner : IMatchTest
{
	private readonly byte flags;
	private readonly bool assignValue;
	private readonly ValueKind11 valueKind;

	private readonly object value;

	private readonly EvalContext context;

	private readonly bool notifyTracker;

	private CellValue2 current;

	private readonly CellValue2 scratch = new CellValue2();

	internal FormulaAssigner(int flags)
	{
		this.flags = (byte)flags;
		assignValue = false;
		valueKind = ValueKind11.Null;
		value = null;
		context = null;
		notifyTracker = false;
	}

	internal FormulaAssigner(int flags, EvalContext context)
	{
		this.flags = (byte)flags;
		assignValue = false;
		valueKind = ValueKind11.Null;
		value = null;
		this.context = context;
		notifyTracker = (context != null && context.Tracker.IsActive && context.Tracker.Settings.Mode != TrackingMode.None);
	}

	internal FormulaAssigner(int flags, ValueKind11 valueKind, object value)
	{
		this.flags = (byte)flags;
		assignValue = true;
		this.valueKind = valueKind;
		this.value = value;
		context = null;
		notifyTracker = false;
	}

	internal FormulaAssigner(int flags, ValueKind11 valueKind, object value, EvalContext context)
	{
		this.flags = (byte)flags;
		assignValue = true;
		this.valueKind = valueKind;
		this.value = value;
		this.context = context;
		notifyTracker = (context != null && context.Tracker.IsActive && context.Tracker.Settings.Mode != TrackingMode.None);
	}

	public bool Matches(ValueBuffer buffer, int index)
	{
		this.current = buffer.Insert(index, this.scratch);
		bool result;
		if (this.current.Kind == ValueKind11.Formula)
		{
			if (this.assignValue)
			{
				FormulaCell2 formulaCell = (FormulaCell2)this.current.Item;
				formulaCell.SetFlags(this.flags);
				formulaCell.ValueKind = this.valueKind;
				formulaCell.Value = this.value;
				if (this.notifyTracker)
				{
					this.context.Tracker.Register(this.context.Sheet, formulaCell);
				}
			}
			else if (this.notifyTracker)
			{
				FormulaCell2 obj = (FormulaCell2)this.current.Item;
				obj.SetFlags(this.flags);
				this.context.Tracker.Register(this.context.Sheet, obj);
			}
			else
			{
				((FormulaCell2)this.current.Item).SetFlags(this.flags);
			}
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
}
