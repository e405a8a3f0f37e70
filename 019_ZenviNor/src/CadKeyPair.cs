/*
 * Joins two resource locators into one font source. Its name is both locator names around a
 * separator from the resource table, and it matches a buffer when either locator matches.
 */
using ZenviNor.Sources;
internal sealed class CadKeyPair : FontSource
{
    private IResourceLocator primaryLocator;
    private IResourceLocator secondaryLocator;

    public CadKeyPair(IResourceLocator originalStream, IResourceLocator seekableStream)
    {
        primaryLocator = originalStream;
        secondaryLocator = seekableStream;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return primaryLocator.GetName() + ResourceStrings2.GetString(-923509469) + secondaryLocator.GetName();
    }

    public override bool Matches(RenderOptions4 buffer)
    {
        // The secondary locator is consulted only when the primary does not match.
        if(primaryLocator.Matches(buffer))
        {
            return true;
        }
        return secondaryLocator.Matches(buffer);
    }
}
