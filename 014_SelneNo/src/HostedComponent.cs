/*
 * Abstract base for a component that reports a version, label and priority, tests a match against
 * a store and a parameter name, and keeps a settable owner rule.
 */
using System.Runtime.CompilerServices;

internal abstract class HostedComponent : IPriorityMatcher
{

    private CssRuleBase owner;

    [SpecialName]
    public abstract short GetVersion();

    [SpecialName]
    public abstract string GetLabel();

    [SpecialName]
    public abstract int GetPriority();

    public abstract bool IsMatch(
      IDocumentStore iOwner,
      string parameterName);

    protected CssRuleBase GetOwner()
    {
        return this.owner;
    }

    public virtual void SetOwner(CssRuleBase value) { this.owner = value; }
}
