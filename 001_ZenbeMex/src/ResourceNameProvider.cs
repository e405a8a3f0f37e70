/// <summary>
/// Answers each of its nine overrides with a fixed StringTable entry that is looked up again on
/// every call. It holds no instance state, so all instances return the same texts.
/// </summary>
internal sealed class ResourceNameProvider : TextLabels
{
    public override string GetName()
    {
        // Each override draws on a different table id.
        return StringTable.GetString(1247206934);
    }

    public override string GetTitle()
    {
        return StringTable.GetString(1247206999);
    }

    public override string GetDescription()
    {
        return StringTable.GetString(1247207229);
    }

    public override string GetPrefix()
    {
        return StringTable.GetString(1247206526);
    }

    public override string GetSuffix()
    {
        return StringTable.GetString(1247206457);
    }

    public override string GetSeparator()
    {
        return StringTable.GetString(1247206402);
    }

    public override string GetFormat()
    {
        return StringTable.GetString(1247204301);
    }

    public override string GetPattern()
    {
        return StringTable.GetString(1247204234);
    }

    public override string GetMarker()
    {
        return StringTable.GetString(1247204171);
    }
}
