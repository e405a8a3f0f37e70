/// <summary>
/// Turns one coded style value into four CssLength corners, fixed once at construction and then
/// only read. Callers go through Create because the constructor is private. The constructor tests
/// the value for identity with the shared Auto primitive. On a match all four corners become auto
/// lengths. Otherwise it reads the four channels of the value's composite definition in
/// first-to-fourth order.
/// </summary>
internal sealed class CornerPointSet : TypedWrapper
{
    private CssLength _firstCorner;
    private CssLength _secondCorner;
    private CssLength _thirdCorner;
    private CssLength _fourthCorner;

    private CornerPointSet(CodedValue value) : base(value)
    {
        // This is a reference check, so a different CodedValue with the same content as Auto does
        // not take this branch and falls through to the composite path.
        if (ReferenceEquals(value, StyleCatalog.Primitives2.Auto))
        {
            _firstCorner = CssLength.CreateAuto();
            _secondCorner = CssLength.CreateAuto();
            _thirdCorner = CssLength.CreateAuto();
            _fourthCorner = CssLength.CreateAuto();
            return;
        }

        // The casts here throw InvalidCastException if the definition is not a CompositeExpression
        // or a channel is not a CodedValue.
        ChannelBundle channels = ((CompositeExpression)GetDefinition()).GetChannels();
        _firstCorner = CssLength.FromAny((CodedValue)channels.GetFirst());
        _secondCorner = CssLength.FromAny((CodedValue)channels.GetSecond());
        _thirdCorner = CssLength.FromAny((CodedValue)channels.GetThird());
        _fourthCorner = CssLength.FromAny((CodedValue)channels.GetFourth());
    }

    internal static CornerPointSet Create(CodedValue value)
    {
        return new CornerPointSet(value);
    }

    public CssLength GetFirstCorner()
    {
        return _firstCorner;
    }

    public CssLength GetSecondCorner()
    {
        return _secondCorner;
    }

    public CssLength GetThirdCorner()
    {
        return _thirdCorner;
    }

    public CssLength GetFourthCorner()
    {
        return _fourthCorner;
    }
}
