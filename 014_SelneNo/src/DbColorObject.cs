/*
 * Defines a DBCOLOR CAD object whose constructor sets its object type and registers three
 * attributes, Cad062, Cad420 and Cad430, each given the same string-table entry.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class DbColorObject : CadEntity8
{
      public DbColorObject()
      {
            this.SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.DBCOLOR);
            CadAttributeFactory.aseg(CadEntityAttribute.Cad062, this, StringTable.GetString(1522675220));
            CadAttributeFactory.aseg(CadEntityAttribute.Cad420, this, StringTable.GetString(1522675220));
            CadAttributeFactory.aseg(CadEntityAttribute.Cad430, this, StringTable.GetString(1522675220));
      }
}
