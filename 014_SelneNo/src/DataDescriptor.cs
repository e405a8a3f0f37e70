/*
 * Holds a flag with value, name and label arrays, storing the arrays as passed without copying;
 * readonly stops reassignment but not element changes.
 */
using System.Runtime.CompilerServices;
using System.Security;

[ByteValue((byte)1)]
[DataTag((byte)0)]
internal sealed class DataDescriptor
{
	public readonly bool Flag;

	public readonly ulong[] Values;

	public readonly string[] Names;

	public readonly string[] Labels;

	public DataDescriptor(bool flag, ulong[] values, string[] names, string[] labels)
	{
		this.Flag = flag;
		this.Values = values;
		this.Names = names;
		this.Labels = labels;
	}
}
