/// <summary>
/// Wraps one double exposed as a read-write Value property.
/// </summary>
internal interface IScalarValue2
{
	double Value { get; set; }
}
