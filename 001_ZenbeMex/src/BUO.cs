/*
 * Reads the current element's attributes, keeping the type and id values and skipping others. It
 * maps the type, together with whether the element name matched, to a HeaderFooterType. If the id
 * resolves, it imports that content into a new HeaderFooter, marks it unlinked and attaches it to
 * the enclosing section; otherwise it records an unexpected-content warning.
 */
using ZenbeMex;


internal static class BUO
{
  internal static void d(CUC node)
  {
    oUC importer = (oUC) node;
    KUb reader = importer.hUCiFv();
    bool flag = reader.s() == YFP.O(-746399408);
    string typeValue = (string) null;
    string referenceId = (string) null;
    while (((TUb) reader).I())
    {
      string s = reader.s();
      if (!(s == YFP.O(-745881819)))
      {
        if (s == YFP.O(-745882630))
          referenceId = ((TUb) reader).r();
      }
      else
        typeValue = ((TUb) reader).r();
    }
    HeaderFooterType headerFooterType = ECW.n(typeValue, flag);
    ZenbeMex.HeaderFooter targetHeaderFooter = new ZenbeMex.HeaderFooter(importer.hUCiFd(), headerFooterType);
    if (importer.q(referenceId) != null)
    {
      importer.dK(true);
      FUO.i().HUOiFd(importer, targetHeaderFooter);
      targetHeaderFooter.IsLinkedToPrevious = false;
      importer.dK(false);
      importer.oUCiFC();
      ZenbeMex.Section parent = (ZenbeMex.Section) importer.Z3().GetAncestor(NodeType.Section);
      importer.r3(parent, targetHeaderFooter);
    }
    else
      importer.bK(WarningType.UnexpectedContent, WarningSource.Docx, YFP.O(-746399410));
  }
}
