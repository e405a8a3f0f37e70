/// <summary>
/// Page-layout consumer holding a helper that compares two group owners' dcnr values through
/// FloatComparer.ztq with 15.
/// </summary>
internal sealed class PointProximityComparer : IConsumer<IPageLayout>
{
    public PointProximityComparer()
    {
    }

    private static bool AreOwnersClose(GroupDescriptor first, GroupDescriptor second)
    {
        return FloatComparer.ztq((double)first.GetOwner().dcnr(), (double)second.GetOwner().dcnr(), 15d);
    }
}
