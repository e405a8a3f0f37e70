/*
 * Exposes a static factory that returns a fresh instance of these view options.
 */
using GalnoRas.Viewer.Options;

internal sealed class DefaultViewOptions : BaseViewOptions
{
    public static DefaultViewOptions Create()
    {
        return new DefaultViewOptions();
    }
}
