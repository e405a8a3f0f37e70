/*
 * On construction, after the CadEntity8 base setup, registers Cad070 and Cad290 attributes on this
 * object, both under the same string key.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal class CadFlagCodeHandler : CadEntity8
{
    public CadFlagCodeHandler() : base()
    {
        CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad070, (CadDocumentBase)this, StringTable.GetString(1522673523));

        CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad290, (CadDocumentBase)this, StringTable.GetString(1522673523));
    }
}
