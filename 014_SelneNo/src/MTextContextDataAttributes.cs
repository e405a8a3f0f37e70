/*
 * Registers the attribute codes this handler reads for the ACDB_MTEXTOBJECTCONTEXTDATA_CLASS
 * object type. The constructor first sets that type through dazr. It then makes thirteen
 * CadAttributeFactory.aseg calls, one per CadEntityAttribute code, each binding the code to this
 * object. The registered codes are 340, 070, the 010–030 and 011–031 triples, 040–043 and 071.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class MTextContextDataAttributes : CadFlagCodeHandler
{
  public MTextContextDataAttributes()
  {
    this.dazr(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS);
    // Every call passes the same string-table key, so the registrations differ only in the
    // attribute code.
    CadAttributeFactory.aseg(CadEntityAttribute.Cad340, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad070, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad010, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad020, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad030, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad011, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad021, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad031, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad040, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad041, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad042, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad043, (CadDocumentBase) this, StringTable.GetString(1522672890));
    CadAttributeFactory.aseg(CadEntityAttribute.Cad071, (CadDocumentBase) this, StringTable.GetString(1522672890));
  }
}
