using System;

using ZenviNor.FileFormats.Dwf.Whip.Objects;

/// <summary>
/// Represents a WHIP object holding a single logical point.
/// </summary>
internal sealed class LogicalPointObject : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
{
    private ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint logicalPoint;
    public ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint GetLogicalPoint()
    {
        return this.logicalPoint;
    }
    private void SetLogicalPoint(ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint value)
    {
        this.logicalPoint = value;
    }
    /// <summary>
    /// Materializes the value of the property from the specified buffer and using the specified extractor.
    /// </summary>
    /// <param name="buffer">
    /// The buffer to read value from.
    /// </param>
    /// <param name="extractor">
    /// The extractor.
    /// </param>
    internal override void ReadContent(WhipReader buffer, IWhipDataReader extractor)
    {
        base.ReadContent(buffer, extractor);
        // Any token kind other than zero is rejected before the point is read.
        if (buffer.GetTokenKind() != 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923369019));
        }
        // Only the first of the returned points is kept.
        var values = extractor.ReadPoints(1, 32);
        this.SetLogicalPoint(values[0]);
        // Set only after the point is stored, so a thrown read leaves the object unmaterialized.
        IsMaterialized = true;
    }
    /// <summary>
    /// Dematerializes the value of the property using the specified materializer, then applies the specified transform.
    /// </summary>
    /// <param name="materializer">
    /// The materializer.
    /// </param>
    /// <param name="buffer">
    /// The transform to apply afterwards.
    /// </param>
    internal override void WriteContent(IWhipDataReader materializer, Matrix43 buffer)
    {
        // The point is written before the transform, so the output holds the untransformed value
        // while the stored point is transformed afterwards.
        base.WriteContent(materializer, buffer);
        materializer.InversePoint(this.GetLogicalPoint());
        // Each write transforms the stored point again, so writing twice with the same matrix
        // applies it twice.
        ApplyTransform(buffer);
    }
    /// <summary>
    /// Transforms the logical point with the provided matrix.
    /// </summary>
    /// <param name="obj">
    /// The matrix to transform the point with.
    /// </param>
    internal override void ApplyTransform(Matrix43 obj)
    {
        base.ApplyTransform(obj);
        // A null matrix leaves the point as it is; the base call still runs first.
        if (obj == null)
        {
            return;
        }
        this.SetLogicalPoint(obj.Transform(this.GetLogicalPoint()));
    }
}
