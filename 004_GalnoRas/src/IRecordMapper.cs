/// <summary>
/// Each method matches one of IAnnotationCollection's IObjectHolder or ExpressionTarget methods
/// with an extra trailing IPropertyContainer, and IPropertyContainer in turn exposes the
/// IAnnotationCollection that holds these mappers.
/// </summary>
internal interface IRecordMapper
{
    IObjectHolder MapWithArray(IObjectHolder p0, string p1, IObjectHolder[] p2, IPropertyContainer p3);

    IObjectHolder MapWithContainer(IObjectHolder p0, string p1, IPropertyContainer p2);

    ExpressionTarget MapRecord(ExpressionTarget p0, IPropertyContainer p1);

    ExpressionTarget MapRecordAlternate(ExpressionTarget p0, IPropertyContainer p1);

    ExpressionTarget MapRecordSecondary(ExpressionTarget p0, IPropertyContainer p1);
}
