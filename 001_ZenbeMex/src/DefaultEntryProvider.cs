/// <summary>
/// Supplies one fixed set of three class attributes, built once in a static ArgumentSet and shared
/// by every instance; aamw ignores its context and passes that set to fields.SetAll.
/// </summary>
internal sealed class DefaultEntryProvider : AttributeWriter
{
  private static readonly ArgumentSet Entries = new ArgumentSet(new PropertyEntry[3]
  {
    (PropertyEntry) new ClassAttribute(StringTable.cgza(1247615198), ColorKind2.eznz),
    (PropertyEntry) new ClassAttribute(StringTable.cgza(1247103138), (AttributeValue2) new OptionValueWrapper(ColorKind2.ezsa)),
    (PropertyEntry) new ClassAttribute(StringTable.cgza(1247103586), ColorKind2.ezpu)
  });

  public DefaultEntryProvider()
  {
  }

  protected override void aamw(DocumentContext5 context, FieldCollection fields)
  {
    fields.SetAll((System.Collections.Generic.IEnumerable<PropertyEntry>) DefaultEntryProvider.Entries);
  }
}
