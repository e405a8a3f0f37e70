/*
 * Emits the group-coded attributes of a CAD insert entity through CadFileWriter, after the base
 * writer's common entity fields. Optional values are marked by sentinels: doubles that are NaN and
 * counts equal to short.MinValue are left out. The name and insertion point are written on every
 * call.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Writes CAD Insert objects.
/// </summary>
internal sealed class InsertObjectWriter : EntityWriterBase2
{
    /// <summary>
    /// Writes insert object.
    /// </summary>
    /// <param name="cadBaseObject">The base object.</param>
    /// <param name="helper">The helper.
    /// </param>
    protected override void WriteCommonFields(CadEntityBase cadBaseObject, CadFileWriter helper)
    {
        // The cast throws InvalidCastException if an entity of another type reaches this writer.
        CadInsertObject insertEntity = (CadInsertObject)cadBaseObject;
        // The base fields go out before the AcDbBlockReference subclass marker, and the output
        // follows the order of these calls.
        base.WriteCommonFields(cadBaseObject, helper);
        helper.WriteAttribute(100, CadEntityName.AcDbBlockReference);
        // The int-typed parent ID takes precedence when it has a value. The long-typed ID is used
        // only when the int one is empty.
        if (insertEntity.ParentBlockId.HasValue)
        {
            helper.WriteOptionalAttribute(CadEntityAttribute.Cad066, insertEntity.ParentBlockId);
        }
        else if (insertEntity.ParentBlockIdLong.HasValue)
        {
            helper.WriteOptionalAttribute(CadEntityAttribute.Cad066, insertEntity.ParentBlockIdLong);
        }
        else
        {
            helper.WriteOptionalAttribute(CadEntityAttribute.Cad066, insertEntity.ParentBlockId);
        }

        helper.WriteAttribute(CadEntityAttribute.Cad002, insertEntity.Name);
        helper.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, insertEntity.InsertionPoint);

        // NaN marks an unset value. For example, a ScaleX of NaN writes no code 41 at all, while
        // 1.0 writes it.
        if (!double.IsNaN(insertEntity.ScaleX))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad041, insertEntity.ScaleX, false);
        }

        if (!double.IsNaN(insertEntity.ScaleY))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad042, insertEntity.ScaleY, false);
        }

        if (!double.IsNaN(insertEntity.ScaleZ))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad043, insertEntity.ScaleZ, false);
        }

        if (!double.IsNaN(insertEntity.RotationAngle))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad050, insertEntity.RotationAngle, false);
        }

        // Counts use short.MinValue as their unset marker instead of the NaN used for the doubles.
        if (insertEntity.ColumnCount != short.MinValue)
        {
            helper.WriteAttribute(CadEntityAttribute.Cad070, insertEntity.ColumnCount);
        }

        if (insertEntity.RowCount != short.MinValue)
        {
            helper.WriteAttribute(CadEntityAttribute.Cad071, insertEntity.RowCount);
        }

        if (!double.IsNaN(insertEntity.ColumnSpacing))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad044, insertEntity.ColumnSpacing, false);
        }

        if (!double.IsNaN(insertEntity.RowSpacing))
        {
            helper.WriteAttribute(CadEntityAttribute.Cad045, insertEntity.RowSpacing, false);
        }

        helper.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, insertEntity.ExtrusionDirection);
    }
}
