/// <summary>
/// Holds IRecordMapper items, added singly or as an array and removed one at a time; each of its
/// other methods returns the same type it takes, IObjectHolder or ExpressionTarget.
/// </summary>
internal interface IAnnotationCollection
{
    void Add(IRecordMapper p0);

    void AddRange(IRecordMapper[] p0);

    void Remove(IRecordMapper p0);

    IObjectHolder AddWithArray(IObjectHolder p0, string p1, IObjectHolder[] p2);

    IObjectHolder AddWithName(IObjectHolder p0, string p1);

    ExpressionTarget AddRecord(ExpressionTarget p0);

    ExpressionTarget RemoveRecord(ExpressionTarget p0);

    ExpressionTarget ContainsRecord(ExpressionTarget p0);
}
