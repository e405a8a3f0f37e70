/*
 * Processing settings whose copy constructor takes five fields and aipc from the source, while xkx
 * always comes fresh from DefaultProvider in both constructors.
 */
using System.Xml.Serialization;

[TagAttribute(FlagKind.Included)]
internal sealed partial class ProcessingOptions : SettingsBase
{
    [DefaultCtorAttribute]
    public ProcessingOptions()
    {
        xko = true;
        xku = true;
        xkw = 1;
        xkx = DefaultProvider.nti();
    }

    public ProcessingOptions(ProcessingOptions source) : base (source)
    {
        xko = true;
        xku = true;
        xkw = 1;
        // This replaces the true default that was set just above with the source's value.
        xko = source.xko;
        xkp = source.xkp;
        xkq = source.xkq;
        xkr = source.xkr;
        xks = source.xks;
        aipc = source.aipc;
        // xkx is not copied from source.
        xkx = DefaultProvider.nti();
    }
}
