/// <summary>
/// Declares the abstract contract that concrete metric types fill in: eleven parameterless
/// accessors returning integers or a flag, two region operations taking a source, target and mask,
/// and a three-coordinate containment test.
/// </summary>
internal abstract class DrawingMetrics : IIndexed
{
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Width();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int GetTopInset();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int LastIndex();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract bool IsValid();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Stride();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Row();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Column();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Offset();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Total();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Height();
	[System.Runtime.CompilerServices.SpecialName]
	public abstract int Depth();
	/// <summary>
	/// Source and target each come as an object with an index, an offset and a length, while the
	/// mask has only an index and an offset.
	/// </summary>
	public abstract void CopyRegion(object source, int sourceIndex, int sourceOffset, int sourceLength, object target, int targetIndex, int targetOffset, int targetLength, object mask, int maskIndex, int maskOffset);
	/// <summary>
	/// Takes the same eleven parameters in the same order as CopyRegion.
	/// </summary>
	public abstract void BlendRegion(object source, int sourceIndex, int sourceOffset, int sourceLength, object target, int targetIndex, int targetOffset, int targetLength, object mask, int maskIndex, int maskOffset);
	public abstract bool Contains(int row, int column, int depth);
}
