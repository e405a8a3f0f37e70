/*
 * Holds four stream-target slots, which are filled and read only through their setters and
 * getters, and three names loaded from resource strings. The two result methods call the same
 * member on the primary or auxiliary transform. The matching setter must therefore have stored a
 * target first, or the call fails on null. Each name check compares a visitor target's name with
 * one stored name, ignoring case under the invariant culture. The handler reports itself as
 * compressed whatever the store holds.
 */
using System;

internal sealed class DwfDocument : ImageHandler
{
    private IStreamTransform primaryTarget;
    private IStreamResolver2 secondaryTarget;
    private IStreamFilter tertiaryTarget;
    private IStreamTransform auxiliaryTarget;
    /// <summary>
    /// The names are resolved once per instance, during field initialisation and before the
    /// constructor body runs.
    /// </summary>
    private string primaryName = ResourceStrings2.GetString(-923401820);
    private string secondaryName = ResourceStrings2.GetString(-923401974);
    private string tertiaryName = ResourceStrings2.GetString(-923401632);
    public DwfDocument(IStreamStore store, string name) : base(store, name)
    {
    }
    public EntryNode GetPrimaryResult()
    {
        return GetPrimaryTarget().__n773820740c4dead9a1e278ca();
    }
    public EntryNode GetAuxiliaryResult()
    {
        return GetAuxiliaryTarget().__n773820740c4dead9a1e278ca();
    }
    public override bool IsCompressed()
    {
        return true;
    }
    protected IStreamTransform GetPrimaryTarget()
    {
        return this.primaryTarget;
    }
    protected void SetPrimaryTarget(IStreamTransform target)
    {
        this.primaryTarget = target;
    }
    protected IStreamResolver2 GetSecondaryTarget()
    {
        return this.secondaryTarget;
    }
    protected void SetSecondaryTarget(IStreamResolver2 target)
    {
        this.secondaryTarget = target;
    }
    protected IStreamFilter GetTertiaryTarget()
    {
        return this.tertiaryTarget;
    }
    protected void SetTertiaryTarget(IStreamFilter target)
    {
        this.tertiaryTarget = target;
    }
    protected IStreamTransform GetAuxiliaryTarget()
    {
        return this.auxiliaryTarget;
    }
    protected void SetAuxiliaryTarget(IStreamTransform target)
    {
        this.auxiliaryTarget = target;
    }
    private bool IsTertiaryName(IVisitorTarget target)
    {
        return target.__nda69bb989fe488df8f589749().Equals(this.tertiaryName, StringComparison.InvariantCultureIgnoreCase);
    }
    private bool IsPrimaryName(IVisitorTarget target)
    {
        return target.__nda69bb989fe488df8f589749().Equals(this.primaryName, StringComparison.InvariantCultureIgnoreCase);
    }
    private bool IsSecondaryName(IVisitorTarget target)
    {
        return target.__nda69bb989fe488df8f589749().Equals(this.secondaryName, StringComparison.InvariantCultureIgnoreCase);
    }
}
