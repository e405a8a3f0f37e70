/*
 * Writes an ATTRIB entity. The extra-data step calls the handle, owner and extended-reference
 * hooks and then the attribute data, in that order, and always reports that extra data exists.
 */
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AttribEntityWriter : EntityHandlerBase
{
    protected readonly CadAttrib Attrib;

    public AttribEntityWriter(BitWriter5 context, CadAttrib attrib, DimensionData entity)
        :base(context, attrib, AcDbObjectType.ATTRIB, entity)
    {
        this.Attrib = attrib;

    }

    protected override bool HasExtraData()
    {
        this.WriteHandleRefs();
        this.WriteOwnerRefs();
        this.WriteExtendedRefs();
        this.WriteAttribData();
        return true;
    }

    /// <summary>
    /// Writes the tag string, a zero bit-short and the flag byte, then calls the subclass-marker
    /// hook. The empty hooks let subclasses add their own parts.
    /// </summary>
    protected virtual void WriteAttribData()
    {
        this.WriteString(Attrib.DefinitionTagString);
        this.WriteBitShort(0);
        this.WriteRawChar((byte) Attrib.AttributeFlags);
        this.WriteSubclassMarker();
    }
    protected virtual void WriteHandleRefs() { }
    protected virtual void WriteOwnerRefs() { }
    protected virtual void WriteSubclassMarker() { }
    protected virtual void WriteExtendedRefs() { }

    public override void WriteString(string definitionTagString) => this.WriteVariableText(definitionTagString);
}
