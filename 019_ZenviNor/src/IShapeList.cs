/*
 * List of font-face lists adding a validity check, a current stream store, a single item,
 * rebuilding from a visitor and visiting a container.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Collections.Generic;

#nullable disable
internal interface IShapeList : IList<IFontFaceList>, ICollection<IFontFaceList>, IEnumerable<IFontFaceList>, System.Collections.IEnumerable
{
  bool IsValid();

  IStreamStore GetCurrent();

  void RebuildFrom(IVisitor3 visitor);

  IFontFaceList GetItem();

  void VisitAll(IElementContainer container);
}
