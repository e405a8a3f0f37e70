/// <summary>
/// Returns the shared empty value when the accessor's short value is 12; any other value goes to
/// the base factory.
/// </summary>
internal abstract class FallbackTokenParser : PropertyRecordFactory
{
	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		if (accessor.GetShortValue() == 12)
		{
			return StyleCatalog.Primitives2.EmptyValue;
		}
		CodedValue result = base.CreateExpression(accessor, resolver);
		return result;
	}
}
