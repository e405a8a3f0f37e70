/// <summary>
/// Copies data from another instance of the same type by handing it to the base CellData copy with
/// the given context.
/// </summary>
internal sealed class DataSetCopier : CellData
{
	internal void CopyFrom(DataSetCopier source, CopyContext context)
	{
		base.CopyFrom(source, context);
	}
}
