/*
 * Four Collect overloads, one per element type, chosen by the argument's compile-time type.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

#nullable disable
internal interface IEntityWriter2
{
  void Collect(XmlSettingsElement element);

  void Collect(ReferenceElement element);

  void Collect(DwfMetadataElement element);

  void Collect(ListElementItem element);
}
