/// <summary>
/// Mutable decoding state made of seventeen int fields, five int arrays, each placed after one int
/// field and before another, and a Bounds2 source. As a struct it is copied on assignment, yet the
/// copies still share the same array instances.
/// </summary>
internal struct DecodeState2
{
    internal int Field01;
    internal int[] Table01;
    internal int Field02;
    internal int Field03;
    internal int[] Table02;
    internal int Field04;
    internal int Field05;
    internal int[] Table03;
    internal int Field06;
    internal int Field07;
    internal int[] Table04;
    internal int Field08;
    internal int Field09;
    internal int[] Table05;
    internal int Field10;
    internal int Field11;
    internal Bounds2 Source;
    internal int Field12;
    internal int Field13;
    internal int Field14;
    internal int Field15;
    internal int Field16;
    internal int Field17;
}
