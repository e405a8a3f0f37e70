/// <summary>
/// Pairs a target type with a forward converter and a reverse converter. All three start null and
/// are stored without checks, so callers must set whichever ones they use.
/// </summary>
internal sealed class TypeMapping
{
	private System.Type targetType;
	private KeySelector<object, object> forwardConverter;
	private PairAction<object, object> reverseConverter;

	public TypeMapping()
	{
	}

	public System.Type TargetType()
	{
		return targetType;
	}

	public void TargetType(System.Type value)
	{
		targetType = value;
	}

	public KeySelector<object, object> ForwardConverter
	{
		get
		{
			return forwardConverter;
		}
		set
		{
			forwardConverter = value;
		}
	}

	public PairAction<object, object> ReverseConverter
	{
		get
		{
			return reverseConverter;
		}
		set
		{
			reverseConverter = value;
		}
	}
}
