// ReSharper disable once CheckNamespace

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// The arc-length dimension is written as an extension of the shared dimension record: the common
/// dimension fields first, then a subclass marker under code 100, then the arc-specific fields.
/// </summary>
internal sealed class ArcLengthDimensionWriter : DimensionEntryWriter
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        // The cast throws InvalidCastException when the entity is not a CadArcLengthDimension, so
        // this writer works only for that entity type.
        CadArcLengthDimension arc = (CadArcLengthDimension) entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923319420));
        // Each point is written with three codes, the 1x, 2x and 3x variants of one group, in the
        // same way as the arc centre and the leader points below.
        writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, arc.ExtensionLine1Point);
        writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034, arc.ExtensionLine2Point);
        writer.WriteAttribute(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035, arc.ArcCenter);
        writer.WriteAttribute(CadEntityAttribute.Cad070, arc.IsPartial);
        writer.WriteAttribute(CadEntityAttribute.Cad040, arc.StartAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad041, arc.EndAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad071, arc.HasLeader);
        writer.WriteAttribute(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036, arc.LeaderPoint1);
        writer.WriteAttribute(CadEntityAttribute.Cad017, CadEntityAttribute.Cad027, CadEntityAttribute.Cad037, arc.LeaderPoint2);
    }
}
