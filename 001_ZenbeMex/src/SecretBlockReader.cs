/*
 * Produces an szy from an ItemResult viewed as hdt: generator.ajzg fills one buffer of ajzg()
 * bytes and one of ajzh() / 8 bytes, using bqhs and the injected RandomSource.
 */
using ZenbeMex;
internal sealed class SecretBlockReader : bzv
{
	private readonly RandomSource random;
	public SecretBlockReader(RandomSource random)
	{
		this.random = random;
	}
	public pig ReadBlock(ItemResult item)
	{
		bmk obj = ((hdt)(object)item).ewhx().abyt();
		return CreateBlock(item, obj.ajzh());
	}
	private pig CreateBlock(ItemResult item, int bitLength)
	{
		hdt source = (hdt)(object)item;
		bmk generator = source.ewhx().abyt();
		byte[] array = new byte[generator.ajzg()];
		// A bitLength of 256 gives 32 bytes; the integer division drops any leftover bits.
		byte[] array2 = new byte[bitLength / 8];
		generator.ajzg(array, array2, source.bqhs, random);
		return new szy(array2, array);
	}
}
