/// <summary>
/// Fills the first two affk slots with IndexList pairs {8, 9} and {10, 11}.
/// </summary>
internal sealed class NumberPairTable : telrara
{

		internal NumberPairTable()
		{
			affk[0] = new IndexList(new int[] {8, 9});
			affk[1] = new IndexList(new int[] {10, 11});
		}
}
