// An enum of the library; its members are the ones its files use.
internal enum Alignment8
{
    Left,
    Right,
    Center,
    Distributed,
    Justify,
    CenterAcross,
    General,
    Bottom,
    Fill,
    Top,
    ThaiDistributed,
    JustifiedLow
}
