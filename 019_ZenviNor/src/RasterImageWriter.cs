/*
 * Writes the attribute group of a raster image entity after the shared entity fields: subclass
 * marker, placement vectors, image size, references, display settings and the clip boundary.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RasterImageWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        CadRasterImage image = (CadRasterImage)entity;
        // Common fields go first so that the subclass marker and the image data follow them in the
        // output.
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318774));
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad090, image.ClassVersion);
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, image.InsertionPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, image.UVector);
        writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, image.VVector);
        writer.WriteAttribute(CadEntityAttribute.Cad013, image.ImageSizeU, false);
        writer.WriteAttribute(CadEntityAttribute.Cad023, image.ImageSizeV, false);
        writer.WriteAttribute(CadEntityAttribute.Cad340, image.ImageDefReference);
        writer.WriteAttribute(CadEntityAttribute.Cad070, image.DisplayFlags);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad280, new short?(image.ClippingState));
        // -32768 marks an unset value; brightness, contrast and fade are each omitted when they
        // hold it, while the other display fields are written unconditionally.
        if (image.BrightnessValue != -32768)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad281, image.BrightnessValue);
        }

        if (image.ContrastValue != -32768)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad282, image.ContrastValue);
        }

        if (image.FadeValue != -32768)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad283, image.FadeValue);
        }

        writer.WriteAttribute(CadEntityAttribute.Cad290, image.ClipMode);
        writer.WriteAttribute(CadEntityAttribute.Cad360, image.ImageDefReactorReference);
        writer.WriteAttribute(CadEntityAttribute.Cad071, image.ClippingBoundaryType);
        // A rectangular clip type with no stored vertices is written as a two-corner box covering
        // the whole image at half-pixel offsets. For example, a 640x480 image gives (-0.5,-0.5)
        // and (639.5,479.5), and the method returns before the general vertex path.
        if (image.ClippingBoundaryType == 1 && image.NumberOfClipBoundaryVertices == 0)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad091, 2);
            Cad2DPoint lowerLeft = new Cad2DPoint(-0.5, -0.5);
            Cad2DPoint upperRight = new Cad2DPoint(image.ImageSizeU - 0.5, image.ImageSizeV - 0.5);
            writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, lowerLeft);
            writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, upperRight);
            return;
        }

        // The count comes from NumberOfClipBoundaryVertices, not from the list, so both must be
        // kept in step for readers to parse the vertices that follow.
        writer.WriteAttribute(CadEntityAttribute.Cad091, image.NumberOfClipBoundaryVertices);
        foreach (Cad2DPoint vertex in image.ClipBoundaryVertexList)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, vertex);
        }
    }
}
