/// <summary>
/// Fixed big-number literal whose value is a hard-coded decimal string passed to the base class.
/// </summary>
internal sealed class NamedBigConstant
    : BigNumberLiteral
{
  internal NamedBigConstant()
    : base("6864797660130609714981900799081393217269435300143305409394463459185543183397655394245057746333217197532963996371363321113864768612440380340372808892707005449")
  {
  }
}
