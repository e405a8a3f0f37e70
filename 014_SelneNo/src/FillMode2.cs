/// <summary>
/// Public enum selecting the polygon fill rule. NonZero is 0 and so also the default, and EvenOdd
/// is 1; these are the two standard winding rules for deciding which points lie inside a path.
/// </summary>
public enum FillMode2
{
    NonZero = 0,
    EvenOdd = 1,
}
