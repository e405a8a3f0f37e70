/// <summary>
/// Reports loading progress
/// </summary>
internal sealed class ReaderCursor
{
    /// <summary>
    /// Moves the progress index forward
    /// </summary>
    /// <param name="provider">Progress provider</param>
    /// <param name="step">Step size</param>
    /// <returns>Returns true when progress is tracked</returns>
    internal static bool AdvancePosition(IRootProvider provider, int step)
    {
        if (provider == null || provider.GetNotifier() == null)
        {
            return false;
        }

        StateChangeNotifier notifier = provider.GetNotifier();
        notifier.SetIndex(notifier.GetIndex() + step);
        return true;
    }

    /// <summary>
    /// Moves the progress index forward
    /// </summary>
    /// <param name="notifier">Progress notifier</param>
    /// <param name="step">Step size</param>
    /// <returns>Returns true when progress is tracked</returns>
    internal static bool AdvancePosition(StateChangeNotifier notifier, int step)
    {
        if (notifier == null)
        {
            return false;
        }

        notifier.SetIndex(notifier.GetIndex() + step);
        return true;
    }

    /// <summary>
    /// Reports a progress event
    /// </summary>
    /// <param name="provider">Progress provider</param>
    /// <param name="command">Progress event</param>
    /// <returns>Returns the notifier result or false when progress is not tracked</returns>
    internal static bool TryApply(IRootProvider provider, PathCommand command)
    {
        if (provider == null || provider.GetNotifier() == null)
        {
            return false;
        }

        return provider.GetNotifier().Update(command);
    }

    /// <summary>
    /// Reports a progress event
    /// </summary>
    /// <param name="notifier">Progress notifier</param>
    /// <param name="command">Progress event</param>
    /// <returns>Returns the notifier result or false when progress is not tracked</returns>
    internal static bool TryApply(StateChangeNotifier notifier, PathCommand command)
    {
        if (notifier == null)
        {
            return false;
        }

        return notifier.Update(command);
    }

    /// <summary>
    /// Reports a progress event covering several steps
    /// </summary>
    /// <param name="provider">Progress provider</param>
    /// <param name="command">Progress event</param>
    /// <param name="count">Step count</param>
    /// <returns>Returns the notifier result or false when the steps do not fit</returns>
    internal static bool TryApply(IRootProvider provider, PathCommand command, int count)
    {
        if (provider == null || provider.GetNotifier() == null || provider.GetNotifier().GetRevision() + count > provider.GetNotifier().GetIndex())
        {
            return false;
        }

        StateChangeNotifier notifier = provider.GetNotifier();
        notifier.SetRevision(notifier.GetRevision() + count);
        return notifier.Update(command, notifier.GetRevision());
    }
}
