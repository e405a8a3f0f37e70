using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Converts an IConvertibleDocument with QuavaLioptions, cancellable through a CancellationToken.
/// </summary>
internal interface IConvertProcessor
{
    IConvertibleDocument Process(IConvertibleDocument p0, QuavaLioptions p1, System.Threading.CancellationToken p2);
}
