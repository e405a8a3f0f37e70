/// <summary>
/// Base for records whose GetKind and ToPointF throw CorruptDataException unless a subclass
/// overrides them.
/// </summary>
internal class RecordBase2 : ChangeNotifier3
{
	internal override int GetKind()
	{
		throw new CorruptDataException(ResourceStrings2.GetString(-923731919));
	}

	public virtual Offset2D ToPointF()
	{
		throw new CorruptDataException(ResourceStrings2.GetString(-923731919));
	}
}
