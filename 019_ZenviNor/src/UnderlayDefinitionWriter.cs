/// <summary>
/// Writes an underlay definition. The base subclass data comes first, then the path-and-file name
/// under Cad001 and the underlay name under Cad002.
/// </summary>
internal class UnderlayDefinitionWriter : CadObjectWriter2
{
    protected override string Name => ResourceStrings2.GetString(-923315749);

    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject entity, CadFileWriter writer)
    {
        base.WriteSubclassData(entity, writer);
        // Any entity that is not a CadUnderlayDefinition makes this cast throw
        // InvalidCastException.
        ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadUnderlayDefinition _underlayDefinition = (ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition.CadUnderlayDefinition)entity;
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, _underlayDefinition.UnderlayPathAndFileName);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002, _underlayDefinition.UnderlayName);
    }
}
