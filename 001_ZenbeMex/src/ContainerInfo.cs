/*
 * Captures a FrameSettings together with three flags supplied by the caller and one flag derived
 * once from the container's paddings, and exposes each through a getter.
 */
#pragma warning disable 1591

internal sealed class ContainerInfo
{
    private readonly FrameSettings container;

    private readonly bool isPrimary;

    private readonly bool isSecondary;

    private readonly bool isTertiary;

    private readonly bool hasNonZeroOffset;

    public ContainerInfo(FrameSettings container, bool isPrimary, bool isSecondary, bool isTertiary)
    {
        this.isPrimary = isPrimary;
        this.isSecondary = isSecondary;
        this.isTertiary = isTertiary;
        this.container = container;
        // Computed once, so the flag does not follow later padding changes. A null container
        // throws NullReferenceException here. Each emgi result is cast to int before the test,
        // which truncates; a fractional result such as 0.5 would count as zero.
        this.hasNonZeroOffset = (int)this.container.GetOuterPadding().emgi() != 0 || (int)this.container.GetInnerPadding().emgi() != 0;
    }

    internal FrameSettings Container()
    {
        return this.container;
    }

    internal bool IsPrimary()
    {
        return this.isPrimary;
    }

    internal bool IsSecondary()
    {
        return this.isSecondary;
    }

    internal bool IsTertiary()
    {
        return this.isTertiary;
    }

    internal bool HasNonZeroOffset()
    {
        return this.hasNonZeroOffset;
    }
}
