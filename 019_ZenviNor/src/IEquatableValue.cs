/// <summary>
/// Exposes a boxed value; any class already satisfies Equals(object) through its inherited
/// object.Equals.
/// </summary>
internal interface IEquatableValue{object GetValue();bool Equals(object other);}
