/// <summary>
/// Abstract action on a PdfWriter with apply, remove and reset steps, plus per-character writing
/// that takes two indexes.
/// </summary>
internal abstract class PdfWriterAction
{
	[MarkerAttribute2(true)]
	public abstract void Apply(PdfWriter item);

	[MarkerAttribute2(true)]
	public abstract void Remove(PdfWriter item);

	[MarkerAttribute2(true)]
	public abstract void Reset(PdfWriter item);

	[MarkerAttribute2(true)]
	public abstract void WriteChar(int index, int tIndex, PdfWriter item);
}
