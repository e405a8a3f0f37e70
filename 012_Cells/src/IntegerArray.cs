/// <summary>
/// Presents an int array through ArrayBase, where Count gives its length and mrp returns the
/// element at an index as object.
/// </summary>
internal sealed class IntegerArray : ArrayBase
{
	private readonly int[] values;

	internal IntegerArray(int[] a, string[] b)
		: base(b)
	{
		values = a;
	}

	internal IntegerArray(int[] a, bool b)
		: base(b ? 1 : a.Length)
	{
		values = a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int Count()
	{
		return values.Length;
	}

	internal override object mrp(int a)
	{
		return values[a];
	}
}
