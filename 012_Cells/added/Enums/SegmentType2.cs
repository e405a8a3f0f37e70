// An enum of the library; its members are the ones its files use.
internal enum SegmentType2
{
    Start,
    Line,
    Bezier
}
