/*
 * Writes the drawing's VBA project as eight zero bytes, then the data length as a 32-bit integer,
 * then the data bytes.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Dwg.VbaProject;

/// <summary>
/// Writes the VBA project data of a drawing.
/// </summary>
internal sealed class VbaProjectWriter : CadObjectWriter
{
    private VbaProjectData vbaProject;

    public VbaProjectWriter(BitWriter5 buffer, EldeTix image, DimensionData document) : base(document)
    {
        SetBuffer(buffer);
        // The project is taken from the image at construction, and Close writes that data.
        vbaProject = image.GetVbaProject();
    }

    public override void Close()
    {
        for (int index = 0; index < 8; index++)
        {
            WriteByte(0);
        }

        WriteInt32(vbaProject.VbaData.Length);
        WriteBytes(vbaProject.VbaData);
    }
}
