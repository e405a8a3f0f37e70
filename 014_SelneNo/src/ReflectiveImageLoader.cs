/*
 * Loads an image by passing itself, the stream and the load options to an entry point in a script
 * resource run by the shared engine, then casts the result to Image.
 */
using SelneNo;

internal sealed class ReflectiveImageLoader : SelneNo.IImageLoader
{
    public ReflectiveImageLoader()
    {
    }
    public SelneNo.Image Load(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = stream;
        arguments[2] = loadOptions;

        return (SelneNo.Image)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "o>AG_`5Ta&", arguments);
    }
}
