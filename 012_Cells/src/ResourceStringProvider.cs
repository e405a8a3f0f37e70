/*
 * Supplies each piece of display text by taking a resource name from StringPool.Lookup and passing
 * it to the ResourceManager given at construction. Every getter queries the manager again at call
 * time, and nothing is cached here.
 */
using System.Resources;

internal sealed class ResourceStringProvider : TextResources
{
    private ResourceManager resources;

    /// <summary>
    /// The manager must be non-null, because it is stored unchecked and every getter dereferences
    /// it.
    /// </summary>
    public ResourceStringProvider(ResourceManager resources)
    {
        this.resources = resources;
    }

    public override string GetTitle()
    {
        // GetString returns null when no resource has the looked-up name, and the caller receives
        // that null unchanged.
        return resources.GetString(StringPool.Lookup(-187786573));
    }

    public override string GetSubtitle()
    {
        return resources.GetString(StringPool.Lookup(-187786615));
    }

    public override string GetDescription()
    {
        return resources.GetString(StringPool.Lookup(-187785886));
    }

    public override string GetFooter()
    {
        return resources.GetString(StringPool.Lookup(-187785920));
    }

    public override string GetHiddenLabel()
    {
        return resources.GetString(StringPool.Lookup(-187785892));
    }

    public override string GetHeader()
    {
        return resources.GetString(StringPool.Lookup(-187785935));
    }

    public override string GetCaption()
    {
        return resources.GetString(StringPool.Lookup(-187785976));
    }

    public override string GetTooltip()
    {
        return resources.GetString(StringPool.Lookup(-187785754));
    }

    public override string GetHelpText()
    {
        return resources.GetString(StringPool.Lookup(-187785736));
    }

    /// <summary>
    /// Each of the eleven named flags maps to its own resource name. Any other value, including an
    /// undefined number cast to BranchFlag, falls back to one shared name instead of throwing.
    /// </summary>
    public override string GetSizeLabel(BranchFlag flag)
    {
        switch (flag)
        {
            case BranchFlag.First:
                return resources.GetString(StringPool.Lookup(-187785764));
            case BranchFlag.Second:
                return resources.GetString(StringPool.Lookup(-187785805));
            case BranchFlag.Third:
                return resources.GetString(StringPool.Lookup(-187785840));
            case BranchFlag.Fourth:
                return resources.GetString(StringPool.Lookup(-187786125));
            case BranchFlag.Fifth:
                return resources.GetString(StringPool.Lookup(-187786154));
            case BranchFlag.Sixth:
                return resources.GetString(StringPool.Lookup(-187786187));
            case BranchFlag.Seventh:
                return resources.GetString(StringPool.Lookup(-187786220));
            case BranchFlag.Eighth:
                return resources.GetString(StringPool.Lookup(-187785999));
            case BranchFlag.Ninth:
                return resources.GetString(StringPool.Lookup(-187786026));
            case BranchFlag.Tenth:
                return resources.GetString(StringPool.Lookup(-187786058));
            case BranchFlag.Eleventh:
                return resources.GetString(StringPool.Lookup(-187786091));
            default:
                return resources.GetString(StringPool.Lookup(-187785365));
        }
    }
}
