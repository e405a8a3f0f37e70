/// <summary>
/// Casts the key to PathRecord2 and calls axtk once per item index below GetFlags(), passing
/// format, header, size and context.
/// </summary>
internal sealed class ListVisitor : ContextOwnerBase
{
    public override void VisitItems(FileCacheKey a, DeviceContext b)
    {
        var shape = (PathRecord2)a;
        for (var i = 0; i < (long)shape.GetFlags(); i++)
        {
            this.axtk(shape.GetFormat(), shape.GetHeader(), shape.GetWidth(), shape.GetHeight(), shape.GetItems()[i], b);
        }
    }
}
