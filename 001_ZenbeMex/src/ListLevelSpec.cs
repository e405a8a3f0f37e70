/*
 * Holds seven fixed list-level values and turns them into TreeParameters.fme instances on request.
 */
using ZenbeMex.Rendering;

internal sealed class ListLevelSpec : PresetSettingsBase
{
    private readonly bool enabled;
    private readonly int level;
    private readonly uint startValue;
    private readonly uint formatValue;
    private readonly int firstOffset;
    private readonly int secondOffset;
    private readonly uint flags;

    internal ListLevelSpec(bool enabled, int level, uint startValue, uint formatValue, int firstOffset, int secondOffset, uint flags)
    {
        this.enabled = enabled;
        this.level = level;
        this.startValue = startValue;
        this.formatValue = formatValue;
        this.firstOffset = firstOffset;
        this.secondOffset = secondOffset;
        this.flags = flags;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetLevel()
    {
        return this.level;
    }

    public TreeParameters CreateSpec()
    {
        // Creates a new instance on each call, with the fields in constructor order; several
        // fields share a type, so a swapped argument would still compile.
        return new TreeParameters.fme(this.enabled, this.level, this.startValue, this.formatValue, this.firstOffset, this.secondOffset, this.flags);
    }
}
