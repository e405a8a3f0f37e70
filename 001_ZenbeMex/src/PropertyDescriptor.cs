using ZenbeMex;

/// <summary>
/// Passes three values from iEb.i straight to the JGa base.
/// </summary>
internal sealed class PropertyDescriptor : JGa
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyDescriptor" /> class.
    /// </summary>
    internal PropertyDescriptor()
        : base(iEb.i(-612477501), iEb.i(-612477653), iEb.i(-612477687))
    {
    }
}
