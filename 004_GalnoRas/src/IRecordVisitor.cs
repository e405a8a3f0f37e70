/// <summary>
/// Reports an unsigned offset, an owning IfdDirectory and an item count.
/// </summary>
internal interface IRecordVisitor
{
	uint Offset();

	IfdDirectory Owner();

	ushort ItemCount();
}
