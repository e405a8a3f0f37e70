/// <summary>
/// Fills the first two bioj slots with the fixed pairs {8, 9} and {10, 11}.
/// </summary>
internal sealed class PairTable : PairTableBase
{
   internal PairTable()
   {
      bioj[0] = new IntList(new[] { 8, 9 });
      bioj[1] = new IntList(new[] { 10, 11 });
   }
}
