/// <summary>
/// Returns an object value computed from a doq context.
/// </summary>
internal interface IValueProvider2
{
	object GetValue(doq context);
}
