/*
 * Reads a font height into a double, either from a four-byte binary value or from an extended
 * ASCII number. The height can later be rescaled through a Matrix43.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontHeight : DwfWhipObject
{
    private double height;

    public double Value
    {
        get
        {
            return height;
        }

        set
        {
            height = value;
        }
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadFrom(reader, dataReader);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte[] bytes = dataReader.ReadBytes(4);
            Value = ByteConverter3.ReadVariableInt(bytes, false);
        }
        else
        {
            Value = dataReader.ReadId();
            reader.WriteTo(dataReader);
        }

        IsMaterialized = true;
    }

    /// <summary>
    /// Applying state reduces to the transform step alone; dataReader is not used.
    /// </summary>
    internal override void ApplyState(IWhipDataReader dataReader, Matrix43 transform)
    {
        ApplyTransform(transform);
    }

    internal override void ApplyTransform(Matrix43 transform)
    {
        base.ApplyTransform(transform);
        // A null transform leaves the height unchanged, after the base class has already been
        // given the transform.
        if (transform == null)
        {
            return;
        }

        // Replaces the height with its transformed signed distance, so applying the same transform
        // twice scales the height twice.
        Value = transform.SignedDistance(Value);
    }
}
