/// <summary>
/// Holds four channel values and converts them into an ARGB colour
/// </summary>
internal sealed class ChannelSet2
{
    private KeyedPropertyBase secondChannel;
    private KeyedPropertyBase thirdChannel;
    private KeyedPropertyBase fourthChannel;
    /// <summary>
    /// Declared after the others, but it is the first argument to both the constructor and
    /// FromArgb.
    /// </summary>
    private KeyedPropertyBase firstChannel;

    /// <summary>
    /// Private, so instances come only from the Create overloads.
    /// </summary>
    private ChannelSet2(KeyedPropertyBase first, KeyedPropertyBase second, KeyedPropertyBase third, KeyedPropertyBase fourth)
    {
        this.firstChannel = first;
        this.secondChannel = second;
        this.thirdChannel = third;
        this.fourthChannel = fourth;
    }

    public KeyedPropertyBase GetSecondChannel()
    {
        return this.secondChannel;
    }

    public KeyedPropertyBase GetThirdChannel()
    {
        return this.thirdChannel;
    }

    public KeyedPropertyBase GetFourthChannel()
    {
        return this.fourthChannel;
    }

    public KeyedPropertyBase GetFirstChannel()
    {
        return this.firstChannel;
    }

    public Color2 ToArgbColor()
    {
        // Each channel is read with GetValue(1) and truncated to int, then passed to
        // Color2.FromArgb in the order first, second, third, fourth.
        var first = (int)this.GetFirstChannel().GetValue(1);
        var second = (int)this.GetSecondChannel().GetValue(1);
        return Color2.FromArgb(first, second, (int)this.GetThirdChannel().GetValue(1), (int)this.GetFourthChannel().GetValue(1));
    }

    internal static ChannelSet2 Create(KeyedPropertyBase first, KeyedPropertyBase second, KeyedPropertyBase third, KeyedPropertyBase fourth)
    {
        return new ChannelSet2(first, second, third, fourth);
    }

    internal static ChannelSet2 Create(KeyedPropertyBase second, KeyedPropertyBase third, KeyedPropertyBase fourth)
    {
        // The three-argument form fills the first channel with StyleCatalog.Primitives2.FullValue
        // and shifts the given channels into positions two to four.
        LengthValue first = StyleCatalog.Primitives2.FullValue;
        return new ChannelSet2(first, second, third, fourth);
    }
}
