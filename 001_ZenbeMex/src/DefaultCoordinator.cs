/// <summary>
/// An imh built around a new wex instance for each coordinator.
/// </summary>
internal sealed class DefaultCoordinator : imh
{
    public DefaultCoordinator() : base(new wex()) { }
}
