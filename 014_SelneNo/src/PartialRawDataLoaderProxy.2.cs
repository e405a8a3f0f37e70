/*
 * Implements both Process overloads the same way. Each packs the proxy itself and its arguments
 * into an object array, then passes that array to nzs on the shared engine, along with the stream
 * from ScriptResourceLoader.GetResourceStream and an empty string.
 */
using SelneNo;

internal sealed class PartialRawDataLoaderProxy : IPartialRawDataLoader
{
    // Fields
    readonly IPartialRawDataLoader target;
    public PartialRawDataLoaderProxy(IPartialRawDataLoader dataToNotify)
    {
        this.target = dataToNotify;
    }
    public void Process(
        Rectangle area,
        byte[] data,
        Point startPoint,
        Point endPoint)
    {
        // The proxy takes slot 0 and the arguments follow in parameter order; the second overload
        // adds loadOptions as slot 5.
        object[] args = new object[5];
        args[0] = this;
        args[1] = area;
        args[2] = data;
        args[3] = startPoint;
        args[4] = endPoint;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", args);
    }
    public void Process(
        Rectangle area,
        byte[] data,
        Point startPoint,
        Point endPoint,
        LoadOptions loadOptions)
    {
        object[] args = new object[6];
        args[0] = this;
        args[1] = area;
        args[2] = data;
        args[3] = startPoint;
        args[4] = endPoint;
        args[5] = loadOptions;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", args);
    }
}
