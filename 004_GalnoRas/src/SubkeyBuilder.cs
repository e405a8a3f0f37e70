/*
 * Builds a key ring from a master key pair and any number of subkeys. The constructor stores the
 * shared settings and adds the master entry first. Each subkey gets a certification made with the
 * master private key over both public keys, and is stored with the shared passphrase, encryption
 * kind and random source. ClonePackets builds a public-only ring: the master public key first,
 * then a rebuilt public bundle for each subkey.
 */
using System;
using System.Collections;

internal sealed class SubkeyBuilder
{
	private string userId;

	private EncryptionKind encryptionKind;

	private int certificationLevel;

	private char[] passphrase;

	private bool useSha1;

	private ArchiveEntryPair masterKey;

	private SignatureSubpacketCollection hashedSubpackets;

	private SignatureSubpacketCollection unhashedSubpackets;

	private RandomSource2 random;

	/// <summary>
	/// Index 0 holds the master entry from the constructor, and ClonePackets relies on that.
	/// </summary>
	private IList keys = EnvironmentHelpers.NewList();

	public SubkeyBuilder(int certificationLevel, ArchiveEntryPair masterKey, string userId, EncryptionKind encryptionKind, char[] passphrase, bool useSha1, SignatureSubpacketCollection hashedSubpackets, SignatureSubpacketCollection unhashedSubpackets, RandomSource2 random)
	{
		this.certificationLevel = certificationLevel;
		this.masterKey = masterKey;
		this.userId = userId;
		this.encryptionKind = encryptionKind;
		this.passphrase = passphrase;
		this.useSha1 = useSha1;
		this.hashedSubpackets = hashedSubpackets;
		this.unhashedSubpackets = unhashedSubpackets;
		this.random = random;
		keys.Add(new Key2(certificationLevel, masterKey, userId, encryptionKind, passphrase, useSha1, hashedSubpackets, unhashedSubpackets, random));
	}

	public void AddSubkey(ArchiveEntryPair keyPair)
	{
		// Reuses the subpacket collections given to the constructor.
		AddSubkeyWithFlags(keyPair, hashedSubpackets, unhashedSubpackets);
	}

	public void AddSubkeyWithFlags(ArchiveEntryPair keyPair, SignatureSubpacketCollection hashed, SignatureSubpacketCollection unhashed)
	{
		try
		{
			PacketWriter2 signatureWriter = new PacketWriter2(masterKey.GetPublicKey().GetAlgorithm(), CipherParameters2.Sha1);
			signatureWriter.Initialize(24, masterKey.GetPrivateKey());
			signatureWriter.SetHashedSubpackets(hashed);
			signatureWriter.SetUnhashedSubpackets(unhashed);
			IList signatures = EnvironmentHelpers.NewList();
			signatures.Add(signatureWriter.GenerateCertification(masterKey.GetPublicKey(), keyPair.GetPublicKey()));
			// The subkey is stored with the same encryption kind, passphrase, SHA-1 flag and
			// random source as the master. Its bundle carries the certification made above.
			keys.Add(new Key2(keyPair.GetPrivateKey(), new KeyBundle(keyPair.GetPublicKey(), (ByteArrayContent)null, signatures), encryptionKind, passphrase, useSha1, random));
		}
		catch (NestedException ex)
		{
			throw ex;
		}
		catch (Exception inner)
		{
			throw new NestedException("exception adding subkey: ", inner);
		}
	}

	public KeyRing GetPacketList()
	{
		return new KeyRing(keys);
	}

	public PublicKeyRing ClonePackets()
	{
		IList list = EnvironmentHelpers.NewList();
		IEnumerator enumerator = keys.GetEnumerator();
		// The first element is always the master entry, because the constructor adds it, so its
		// public key goes in directly.
		enumerator.MoveNext();
		Key2 key = (Key2)enumerator.Current;
		list.Add(key.GetPublicKey());
		while (enumerator.MoveNext())
		{
			key = (Key2)enumerator.Current;
			KeyBundle bundle = new KeyBundle(key.GetPublicKey());
			// Replaces the bundle's public packet with one rebuilt from its algorithm, creation
			// time and key material.
			bundle.PublicPacket = new ValueRegistration(bundle.GetAlgorithm(), bundle.GetCreationTime(), bundle.PublicPacket.GetKeyMaterial());
			list.Add(bundle);
		}
		return new PublicKeyRing((IList)list);
	}
}
