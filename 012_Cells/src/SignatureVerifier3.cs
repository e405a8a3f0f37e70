/*
 * Verifies an item's signature: it resolves an algorithm from data.bvcs() through the shared font
 * table and the labels, derives a digest from data.bvdd(), and compares it with the item's stored
 * bytes.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class SignatureVerifier3
{
	private static readonly FontTable fontTable = new FontTable();

	private readonly LabelTable2 labels;

	private readonly Item2 item;

	public SignatureVerifier3(LabelTable2 labels, Item2 item)
	{
		this.labels = labels;
		this.item = item;
	}

	public KeyIdentifier GetSigner()
	{
		return item.blfv();
	}

	public BigNumber2 GetThumbprint()
	{
		return item.blfu().abwx();
	}

	public bool VerifySignature(CertificateData data)
	{
		Algorithm algorithm = labels.mqn(fontTable.GetFont(data.bvcs()));
		if (algorithm == null)
		{
			// An unknown algorithm name throws instead of returning false.
			throw new ahk(StringPool.Lookup(-188286831) + data.bvcs());
		}
		byte[] digest = Decryptor.azak(algorithm.cbad(), data.bvdd());
		return ByteUtil.mhc(item.blft().bjvb(), digest);
	}
}
