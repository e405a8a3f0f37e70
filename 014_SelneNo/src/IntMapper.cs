/// <summary>
/// Delegate that maps one int to another, such as an index remap or a value transform.
/// </summary>
internal delegate int IntMapper(int value);
