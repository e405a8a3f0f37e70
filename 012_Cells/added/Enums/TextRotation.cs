// An enum of the library; its members are the ones its files use.
internal enum TextRotation
{
    Stacked,
    Upward,
    Downward,
    Horizontal,
    TopToBottom,
    ClockWise,
    CounterClockWise,
    NoRotation,
    Vertical,
    Vertical270,
    Hide
}
