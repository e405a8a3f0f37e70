    /// <summary>
    /// Writes the fields of a wipeout entity in a fixed order after the base class's common fields.
    /// The subclass marker under group code 100 depends on whether the entity is a CadWipeout or
    /// another CadWipeoutBase subclass. The Cad281 to Cad283 attributes are written only when their
    /// values differ from -32768. The clip boundary follows as a count and then one Cad014/Cad024
    /// pair per point.
    /// </summary>
    internal sealed class WipeoutEntityWriter : EntityWriterBase2
    {
        protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
        {
            // The cast runs before any output, so an entity that is not a CadWipeoutBase throws
            // InvalidCastException with nothing written.
            ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeoutBase wipeout = (ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeoutBase)entity;
            // Base fields are written first, so the subclass marker and the wipeout data follow
            // them in the output.
            base.WriteCommonFields(entity, writer);
            if (wipeout is ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeout)
            {
                writer.WriteAttribute(100, ResourceStrings2.GetString(-923313970));
            }
            else
            {
                writer.WriteAttribute(100, ResourceStrings2.GetString(-923318774));
            }

            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, wipeout.ClassVersion);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, wipeout.InsertionPoint);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, wipeout.VectorU);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, wipeout.VectorV);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad013, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad023, wipeout.ImageSizeInPixels);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, wipeout.ImageDefReference);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, wipeout.ImageDisplayProp);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280, wipeout.ClippingState);
            // A value of -32768 leaves the matching attribute out entirely.
            if (-32768 != wipeout.frqn)
            {
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad281, wipeout.frqn);
            }

            if (-32768 != wipeout.frqo)
            {
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad282, wipeout.frqo);
            }

            if (-32768 != wipeout.frqp)
            {
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad283, wipeout.frqp);
            }

            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad360, wipeout.ImageDefReactorReference);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071, wipeout.ClippingBoundaryType);
            // The count is written from ClipBoundariesCount as stored; the loop below writes one
            // pair per element of ClipBoundaries independently of that count.
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, wipeout.ClipBoundariesCount);
            foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint point in wipeout.ClipBoundaries)
            {
                // The X and Y of each point are written as separate Cad014 and Cad024 attributes,
                // each with false as the third argument.
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad014, point.X, false);
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad024, point.Y, false);
            }
        }
    }
