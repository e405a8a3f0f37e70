/*
 * A mutable value type that groups three int indices and is copied on assignment.
 */
#nullable disable
internal struct TriangleIndex
{
	internal int Index0;
	internal int Index1;
	internal int Index2;

	internal TriangleIndex(int index0, int index1, int index2)
	{
		Index0 = index0;
		Index1 = index1;
		Index2 = index2;
	}
}
