/// <summary>
/// Classifies a wrapped coded value once, in the constructor, and exposes four length handles. A
/// value equal to StyleCatalog.Primitives2.fjss is the sentinel case, and all four handles become
/// auto lengths. Otherwise, when the definition's GetCode2() is 26, the definition is cast to
/// CompositeExpression and the four parts of its bundle become the handles through
/// CssLength.FromAny. In that case a CompositeText value sets the Pk variant flag and any other
/// value sets the standard flag. For every other value no flag is set and the handles stay null.
/// </summary>
internal sealed class ClipBoundaryState : TypedWrapper
{
	private bool isSentinel;

	private bool isStandard;

	private bool isPkVariant;

	private WeightedOwner handleA;

	private WeightedOwner handleB;

	private WeightedOwner handleC;

	private WeightedOwner handleD;

	private ClipBoundaryState(CodedValue value)
		: base(value)
	{
		if (value == StyleCatalog.Primitives2.fjss)
		{
			isSentinel = true;
			handleA = CssLength.CreateAuto();
			handleB = CssLength.CreateAuto();
			handleC = CssLength.CreateAuto();
			handleD = CssLength.CreateAuto();
		}
		else if (((KeyedPropertyBase)GetDefinition()).GetCode2() == 26)
		{
			if (value is CompositeText)
			{
				isPkVariant = true;
			}
			else
			{
				isStandard = true;
			}
			CompositeExpression expression = (CompositeExpression)GetDefinition();
			ChannelBundle bundle = expression.__n0cc5c836dedb45fdd492a33f();
			handleA = CssLength.FromAny((CodedValue)bundle.GetFirst());
			handleB = CssLength.FromAny((CodedValue)bundle.GetSecond());
			handleC = CssLength.FromAny((CodedValue)bundle.GetThird());
			handleD = CssLength.FromAny((CodedValue)bundle.GetFourth());
		}
	}

	internal static ClipBoundaryState Create(CodedValue value)
	{
		return new ClipBoundaryState(value);
	}

	public WeightedOwner GetHandleA()
	{
		return handleA;
	}

	public WeightedOwner GetHandleB()
	{
		return handleB;
	}

	public WeightedOwner GetHandleC()
	{
		return handleC;
	}

	public WeightedOwner GetHandleD()
	{
		return handleD;
	}

	public bool IsPkVariant()
	{
		return isPkVariant;
	}

	public bool IsStandard()
	{
		return isStandard;
	}

	public bool IsSentinel()
	{
		return isSentinel;
	}
}
