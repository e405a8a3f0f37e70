/// <summary>
/// Each parameterless With method returns the builder so calls can chain, and Build produces a
/// LayoutState2.
/// </summary>
internal interface IFluentBuilder
{
    IFluentBuilder WithWidth();

    IFluentBuilder WithHeight();

    IFluentBuilder WithMargin();

    IFluentBuilder WithPadding();

    IFluentBuilder WithBorder();

    IFluentBuilder WithAlignment();

    IFluentBuilder WithOrientation();

    LayoutState2 Build();
}
