/*
 * Runs the step's chain only when the shared tracker is not already pending and the optional
 * condition, read at execution time, is true. Execute asks TryMarkPending, which checks ShouldRun
 * and then marks the tracker pending, before ApplyToChain runs.
 */
using System.Collections;

/// <summary>A chain step that runs its children once, and only when its optional boolean condition holds.
/// A <c>null</c> condition means the step always runs.</summary>
internal sealed class ConditionalStep : ChainedNode
{
    private readonly IBindingDetails condition;

    internal ConditionalStep(DualValueHolder holder, IBindingDetails condition, string name)
        : base(holder, name)
    {
        // Only a non-null, unbound condition whose target type isn't bool is rejected; bound
        // conditions pass whatever their type.
        if (condition != null && !condition.IsBound() && condition.GetTargetType() != typeof(bool))
            throw new ConfigurationException(StringTable.cgza(1247185747));
        this.condition = condition;
    }

    protected override Execution.ExecutionStatus Execute(CommandRequest request, DualValueHolder holder, IDictionary values, ExecutionState state)
    {
        // Because the tracker is marked pending before ApplyToChain, a later call finds IsPending
        // true and returns Skipped.
        if (!TryMarkPending())
            return Execution.ExecutionStatus.Skipped;
        ApplyToChain(request, values, state);
        return Execution.ExecutionStatus.Completed;
    }

    private bool TryMarkPending()
    {
        if (!ShouldRun())
            return false;
        ((ChangeTracker2)(object)dsfw()).MarkPending();
        return true;
    }

    private bool ShouldRun()
    {
        if (((ChangeTracker2)(object)dsfw()).IsPending())
            return false;
        if (HasNoCondition())
            return true;
        object value = condition.GetValue();
        // A null value counts as false, so the step is skipped.
        return value != null && (bool)value;
    }

    internal override bool IsSatisfiedByDefault()
    {
        return true;
    }

    internal bool HasNoCondition()
    {
        return condition == null;
    }
}
