/// <summary>
/// Byte-sized JSON value kinds; zero is Undefined, the default when unset.
/// </summary>
internal enum JsonTokenType : byte
{
	Undefined = 0,
	Object = 1,
	Array = 2,
	String = 3,
	Number = 4,
	True = 5,
	False = 6,
	Null = 7,
}
