/*
 * Writes a helix entity. After the common base fields it writes the helix's spline data, then a
 * resource string under group code 100. The helix's own values follow: release numbers, axis base
 * point, start point, axis vector, radius, turns, turn length, then two last values. Readers see
 * these fields in exactly this order.
 */
#pragma warning disable 1591, 0419, 1574, 1570

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    internal sealed class EntityWriter9 : EntityWriterBase2
    {
        protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
        {
            // The direct cast throws InvalidCastException for a non-helix entity before anything
            // is written.
            ZenviNor.FileFormats.Cad.CadObjects.CadHelix helix = (ZenviNor.FileFormats.Cad.CadObjects.CadHelix)(object)entity;
            base.WriteCommonFields(entity, writer);
            // The spline portion is written before the code 100 entry, so the helix fields follow
            // it.
            new CadSplineEntityWriter().WriteSplineData(helix.SplineObject, writer);
            writer.WriteAttribute(100, ResourceStrings2.GetString(-923319276));
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, helix.MajorReleaseNumber);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, helix.MaintainanceReleaseNumber);
            // Each point is spread over three group codes, one per coordinate (10/20/30 here,
            // 11/21/31 and 12/22/32 below).
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, helix.AxisBasePoint);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, helix.StartPoint);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, helix.AxisVector);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, helix.Radius, false);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, helix.TurnsNumber, false);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, helix.TurnLength, false);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, helix.gkag);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280, helix.gkaf);
        }
    }
}
