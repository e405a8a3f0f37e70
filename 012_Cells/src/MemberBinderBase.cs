/// <summary>
/// Base for function-valued elements that bind to an evaluation context. The constructor rebuilds
/// the binding from the given binding's expression and arguments, with the passed children, while
/// keeping the given binding's members. CopyFrom copies length and width onto the target unless
/// both are the same object. Enabled starts false, and GetKind always returns Function.
/// </summary>
internal abstract class MemberBinderBase : ElementBase
{
	protected readonly EvalContext Target;

	protected readonly FormulaFunctionContext Binding;

	protected readonly Cell2[] Members;

	protected readonly Cell2[] Children;

	protected readonly int Level;

	protected readonly int Order;

	protected bool enabled;

	public abstract ElementBase Bind(EvalContext context);

	public MemberBinderBase(EvalContext target, FormulaFunctionContext binding, Cell2[] children, int level, int order)
	{
		this.Target = target;
		this.Binding = new FormulaFunctionContext(binding.GetExpression(), binding.GetArguments(), children);
		this.Members = binding.GetMembers();
		this.Children = children;
		this.Level = level;
		this.Order = order;
		enabled = false;
	}

	public virtual void CopyFrom(EvalContext context)
	{
		if ((object)context != (object)this.Target)
		{
			this.Target.Length = context.Length;
			this.Target.Width = context.Width;
		}
	}

	public virtual bool GetEnabled()
	{
		return enabled;
	}

	public virtual void SetEnabled(bool b)
	{
		enabled = b;
	}

	public ValueKind4 GetKind()
	{
		return ValueKind4.Function;
	}
}
