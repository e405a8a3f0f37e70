/*
 * Orders RecordField objects by the low 14 bits of their tags.
 */
using System.Collections;

internal sealed class TagComparer : IComparer
{
	int IComparer.Compare(object x, object y)
	{
		int left = ((RecordField)x).GetTag() & 0x3FFF;
		int right = ((RecordField)y).GetTag() & 0x3FFF;
		return left - right;
	}
}
