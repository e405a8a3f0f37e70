/// <summary>
/// Three unsigned integers X, Y and Z held as a mutable value type.
/// </summary>
internal struct UIntTriple {

	public uint X;

	public uint Y;

	public uint Z;
}
