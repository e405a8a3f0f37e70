/// <summary>
/// Rotates the context's world transform by the record's nmu() angle. When d() is true the rotation
/// is appended, applying after the existing transform; otherwise it is prepended.
/// </summary>
internal sealed class RotationTransform : TransformRecordBase
{
    public RotationTransform() { }

    protected override void ApplyRotation(BoxRecord record, GraphicsContext context)
    {
        RotateRecord rotate = (RotateRecord)record;
        context.GetWorldTransform().Rotate(rotate.nmu(), rotate.d() ? Aspose.Drawing.Drawing2D.MatrixOrder.Append : Aspose.Drawing.Drawing2D.MatrixOrder.Prepend);
    }
}
