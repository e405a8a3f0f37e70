/// <summary>
/// Value-type record pairing a name string with a Matrix4 value; copies on assignment.
/// </summary>
internal struct NamedEntry{public string Name;public Matrix4 Value;}
