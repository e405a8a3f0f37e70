namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Rotation of a signature, in degrees.
    /// </summary>
    public interface IRotation
    {
        int RotationAngle { get; }
    }
}
