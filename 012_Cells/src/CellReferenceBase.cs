/// <summary>
/// Abstract base for elements that point at a row and column in an EvalContext, with a suspension
/// flag exposed through an IsSuspended that hides the inherited member. Subclasses supply Wrap.
/// CopyFrom copies bkye and bkyf from another context into the target unless both are the same
/// instance, and OperatorKind always reports Operator.
/// </summary>
internal abstract class CellReferenceBase : ElementBase
{
    protected readonly EvalContext Target;

    protected readonly int RowIndex;

    protected readonly int ColumnIndex;

    protected bool Suspended;

    public new bool IsSuspended
    {
        get
        {
            return this.Suspended;
        }
        set
        {
            this.Suspended = value;
        }
    }

    public CellReferenceBase(EvalContext A_0, int A_1, int A_2)
    {
        this.Target = A_0;
        this.RowIndex = A_1;
        this.ColumnIndex = A_2;
        this.Suspended = false;
    }

    public abstract ElementBase Wrap(EvalContext A_0);

    public virtual void CopyFrom(EvalContext A_0)
    {
        if (A_0 != this.Target)
        {
            this.Target.bkye = A_0.bkye;
            this.Target.bkyf = A_0.bkyf;
        }
    }

    public new ValueKind4 OperatorKind
    {
        get
        {
            return ValueKind4.Operator;
        }
    }
}
