/// <summary>
/// Contract that maps a FieldElement to a FieldResult.
/// </summary>
internal interface IElementMapper
{
  FieldResult Map(FieldElement element);
}
