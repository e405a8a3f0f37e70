namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Opacity of a signature.
    /// </summary>
    public interface IOpacity
    {
        double Opacity { get; }
    }
}
