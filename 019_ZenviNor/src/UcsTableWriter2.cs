/// <summary>
/// Writes a UCS table record. After the owned-object header with the name, subclass string and
/// flags, it writes the origin, the X and Y direction points and the elevation. It then writes the
/// optional values for attribute 79, the base UCS handle, and the orthographic type and origin, in
/// a fixed order.
/// </summary>
internal sealed class UcsTableWriter2 : CadOwnedObjectWriter {
    protected override string GetTypeName() {
        return ResourceStrings2.GetString(-923315300);
    }
    protected override void WriteObject(ZenviNor.FileFormats.Cad.CadObjects.CadOwnedObjectBase ownedObject, CadFileWriter writer) {
        // Any owned object other than a CadUcsTableObject fails this cast.
        ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject ucs = (ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject)ownedObject;
        WriteOwnedHeader(ucs, ucs.Name, ResourceStrings2.GetString(-923315358), ucs.StandardFlagValues, writer);
        // Each point is written under three codes, one per component.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, ucs.Origin);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, ucs.DirectionX);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, ucs.DirectionY);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad079, ucs.Attribute79);
        // Unlike the attributes around it, the elevation is written through WriteAttribute rather
        // than WriteOptionalAttribute.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad146, ucs.Elevation, false);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad346, ucs.BaseUCSHandle);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071, ucs.OrthographicType);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad013, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad023, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad033, ucs.OrthographicTypeOrigin);
    }
}
