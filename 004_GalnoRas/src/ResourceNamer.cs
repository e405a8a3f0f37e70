/// <summary>
/// Generates resource names, keeping a separate counter for each PaperSizeGroup, indexed by the
/// enum's integer value. Each call bumps that group's counter and appends the formatted number to
/// the group's prefix. The first Image name uses prefix "image" and number 1, and the next uses 2.
/// Groups not listed in GetPrefix get an empty prefix and only the number.
/// </summary>
internal sealed class ResourceNamer
{
    private readonly int[] counters;
    public ResourceNamer()
    {
        var length = EnumHelper2.GetEffectiveArrayLength(typeof(PaperSizeGroup), 8);
        counters = new int[length];
    }
    public string NextResourceName(PaperSizeGroup group)
    {
        var prefix = GetPrefix(group);
        ref int counter = ref counters[(int)group];
        int next = counter + 1;
        counter = next;
        return prefix + NumberFormatter.FormatInt64(next);
    }
    private static string GetPrefix(PaperSizeGroup group)
    {
        switch (group)
        {
            case PaperSizeGroup.Image:
                return "image";

            case PaperSizeGroup.Font:
                return "font";

            case PaperSizeGroup.Text:
                return "text";

            case PaperSizeGroup.Svg:
                return "svg";

            case PaperSizeGroup.Clip:
                return "clip";

            case PaperSizeGroup.Gradient:
                return "gradient";

            case PaperSizeGroup.Texture:
                return "texture";

            case PaperSizeGroup.Hatch:
                return "hatch";
        }

        return "";
    }
}
