/*
 * Derives the owner entry, user entry and file key of a password-protected document at
 * construction, writes them as a dictionary in Draw and hands out a key for each object from
 * CreateSessionKey. The order in the constructor matters: SetVersion fixes keyLength and revision,
 * which the permission mask and every key step read, the owner key feeds the file key, and the
 * file key feeds the user key. Revision 2 uses a 40-bit key and single cipher passes; revision 3
 * uses a 128-bit key, 50 extra hash rounds and 20 cipher passes. The one cipher instance is shared
 * state, rekeyed by each SetKey call.
 */
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Builds the standard password security entries and the per-object RC4 keys.
/// </summary>
internal sealed class LinkTable : ContentBlock
{
    /// <summary>
    /// The password padding string.
    /// </summary>
    private static readonly byte[] Padding = new byte[] { 40, 191, 78, 94, 78, 117, 138, 65, 100, 0, 78, 86, 255, 250, 1, 8, 46, 46, 0, 182, 208, 104, 62, 128, 47, 12, 169, 254, 100, 83, 105, 122 };

    /// <summary>
    /// The salt appended to the object key input.
    /// </summary>
    private static readonly byte[] Salt = new byte[] { 0x00, 0x00, 0x00, 0x00 };

    /// <summary>
    /// A reused five-byte buffer for CreateSessionKey: the three low bytes of the object number,
    /// then the two low bytes of the generation. Each call overwrites it.
    /// </summary>
    private readonly byte[] objectKeyInput;
    private readonly Rc4Cipher cipher;
    private int keyLength;
    private int revision;
    private readonly int permissions;
    private byte[] ownerKey;
    private byte[] encryptionKey;
    private byte[] userKey;

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkTable"/> class.
    /// </summary>
    /// <param name="context">The render context.</param>
    /// <param name="documentId">The document identifier.</param>
    public LinkTable(RenderContext3 context, byte[] documentId)
        : base(context)
    {
        this.objectKeyInput = new byte[5];
        this.cipher = new Rc4Cipher();
        FieldDescriptor descriptor = context.GetOptions().GetEncryptionDescriptor();
        this.SetVersion(descriptor.GetOwner());
        this.permissions = descriptor.GetOrder();
        // The high bits are forced and bits 0 and 1 are cleared. For revision 2, -64 sets bit 6
        // and up; for revision 3, -3904 (0xFFFFF0C0) sets bits 6 and 7 and bit 12 and up, leaving
        // bits 8 to 11 from the descriptor. Example: a descriptor value of 4 with revision 3 gives
        // 4 | -3904 = -3900, and & -4 keeps it at -3900.
        this.permissions |= this.revision == 3 || this.revision == 4 ? -3904 : -64;
        this.permissions &= -4;
        // An empty user password becomes all Padding in PadPassword; without an owner password, 32
        // random bytes are used instead, so the owner key comes from a password that is never
        // recorded.
        byte[] userPassword = GeneralUtils.HasText(descriptor.GetKeyName()) ? Encoding.UTF8.GetBytes(descriptor.GetKeyName()) : new byte[0];
        byte[] ownerPassword = GeneralUtils.HasText(descriptor.GetDisplayName()) ? Encoding.UTF8.GetBytes(descriptor.GetDisplayName()) : CreateRandomPassword();
        this.ComputeOwnerKey(userPassword, ownerPassword);
        this.ComputeEncryptionKey(documentId, userPassword);
        this.ComputeUserKey(documentId);
    }

    /// <summary>
    /// Writes the security entries.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public override void Draw(IndexTableWriter writer)
    {
        // Both keys are hex-encoded into a StringTable pattern. The entries after the revision
        // depend on it: revision 2 writes one entry with 1, revision 3 writes that entry with 2
        // plus a second entry with 128, and any other revision throws InvalidOperationException.
        writer.WriteEntry(this);
        writer.BeginDictionary();
        writer.WriteType(StringTable.GetString(1522556816));
        writer.WriteKey(StringTable.GetString(1522556808), string.Format(StringTable.GetString(1522543652), GeneralUtils.BytesToHex(this.ownerKey)));
        writer.WriteKey(StringTable.GetString(1522556531), string.Format(StringTable.GetString(1522543652), GeneralUtils.BytesToHex(this.userKey)));
        writer.WriteKey(StringTable.GetString(1522540623), this.permissions);
        writer.WriteKey(StringTable.GetString(1522556538), this.revision);
        switch (this.revision)
        {
            case 2:
                writer.WriteKey(StringTable.GetString(1522541539), 1);
                break;
            case 3:
                writer.WriteKey(StringTable.GetString(1522541539), 2);
                writer.WriteKey(StringTable.GetString(1522556525), 128);
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1522556499));
        }

        writer.EndDictionary();
        writer.WriteFooter();
    }

    /// <summary>
    /// Creates the key for the specified object.
    /// </summary>
    /// <param name="objectNumber">The object number.</param>
    /// <param name="generation">The generation number.</param>
    /// <returns>The object key.</returns>
    public PayloadCompressor CreateSessionKey(int objectNumber, int generation)
    {
        // Little-endian: object 258 with generation 1 gives 02 01 00 01 00. The hash covers the
        // file key first, then these five bytes.
        this.objectKeyInput[0] = (byte)objectNumber;
        this.objectKeyInput[1] = (byte)(objectNumber >> 8);
        this.objectKeyInput[2] = (byte)(objectNumber >> 16);
        this.objectKeyInput[3] = (byte)generation;
        this.objectKeyInput[4] = (byte)(generation >> 8);
        ByteHasher hasher = new ByteHasher();
        hasher.Update(this.encryptionKey, this.encryptionKey.Length);
        hasher.Update(this.objectKeyInput, this.objectKeyInput.Length);
        if (this.revision == 4)
        {
            hasher.Update(Salt, this.objectKeyInput.Length);
        }

        hasher.Finish();
        byte[] hash = hasher.GetHash();
        // The key length is the file key's byte count plus 5, at most 16: a 40-bit key gives 5 + 5
        // = 10, and a 128-bit key gives 16 + 5 = 21, capped to 16.
        int length = this.encryptionKey.Length + 5;
        if (length > 16)
        {
            length = 16;
        }

        return new PayloadCompressor(hash, length);
    }

    private void SetVersion(EncryptionVersion version)
    {
        // An unsupported version throws ArgumentException before any key is built, so the
        // constructor fails.
        switch (version)
        {
            case EncryptionVersion.Rc4With40Bits:
                this.keyLength = 40;
                this.revision = 2;
                return;
            case EncryptionVersion.Rc4With128Bits:
                this.keyLength = 128;
                this.revision = 3;
                return;
            default:
                throw new ArgumentException(StringTable.GetString(1522556479));
        }
    }

    private void ComputeOwnerKey(byte[] userPassword, byte[] ownerPassword)
    {
        this.ownerKey = new byte[32];
        byte[] paddedOwner = PadPassword(ownerPassword);
        // An empty owner password falls back to the padded user password.
        if (ownerPassword == null || ownerPassword.Length == 0)
        {
            paddedOwner = PadPassword(userPassword);
        }

        byte[] digest = new ByteHasher().ComputeHash(paddedOwner);
        byte[] paddedUser = PadPassword(userPassword);
        // The first keyLength/8 bytes of the digest (16 for 128-bit) are rehashed 50 times in
        // place. Then the padded user password is encrypted 20 times, and round r uses those
        // digest bytes XORed with r as its key.
        if (this.revision == 3 || this.revision == 4)
        {
            byte[] key = new byte[this.keyLength / 8];
            using (ByteHasher hasher = new ByteHasher())
            {
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(hasher.ComputeHash(digest, 0, key.Length), 0, digest, 0, key.Length);
                }
            }

            Array.Copy(paddedUser, 0, this.ownerKey, 0, 32);
            for (int round = 0; round < 20; round++)
            {
                for (int j = 0; j < key.Length; j++)
                {
                    key[j] = (byte)(digest[j] ^ round);
                }

                this.cipher.SetKey(key);
                this.cipher.Process(this.ownerKey);
            }

            return;
        }

        // Revision 2 makes one pass over the padded user password, keyed by the first five digest
        // bytes.
        this.cipher.SetKey(digest, 0, 5);
        this.cipher.Process(paddedUser, this.ownerKey);
    }

    private void ComputeEncryptionKey(byte[] documentId, byte[] userPassword)
    {
        this.encryptionKey = new byte[this.keyLength / 8];
        ByteHasher hasher = new ByteHasher();
        byte[] paddedUser = PadPassword(userPassword);
        hasher.Update(paddedUser, paddedUser.Length);
        hasher.Update(this.ownerKey, this.ownerKey.Length);
        // The permissions enter the hash as four little-endian bytes, so -3904 becomes C0 F0 FF
        // FF.
        byte[] permissionBytes = new byte[] { (byte)this.permissions, (byte)(this.permissions >> 8), (byte)(this.permissions >> 16), (byte)(this.permissions >> 24) };
        hasher.Update(permissionBytes, 4);
        // A null document id is simply left out of this hash.
        if (documentId != null)
        {
            hasher.Update(documentId, documentId.Length);
        }

        hasher.Finish();
        byte[] digest = hasher.GetHash();
        byte[] key = new byte[this.encryptionKey.Length];
        Array.Copy(digest, 0, key, 0, this.encryptionKey.Length);
        // For revision 3 the truncated key is rehashed 50 times, and each round keeps the first
        // keyLength/8 bytes.
        if (this.revision == 3 || this.revision == 4)
        {
            using (ByteHasher rehasher = new ByteHasher())
            {
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(rehasher.ComputeHash(key), 0, key, 0, this.encryptionKey.Length);
                }
            }
        }

        Array.Copy(key, 0, this.encryptionKey, 0, this.encryptionKey.Length);
    }

    private void ComputeUserKey(byte[] documentId)
    {
        this.userKey = new byte[32];
        // Revision 3 reads documentId.Length, so it needs a non-null id. The hash of Padding and
        // the id fills the first 16 bytes, and the last 16 stay zero.
        if (this.revision == 3 || this.revision == 4)
        {
            ByteHasher hasher = new ByteHasher();
            hasher.Update(Padding, Padding.Length);
            hasher.Update(documentId, documentId.Length);
            hasher.Finish();
            byte[] key = hasher.GetHash();
            Array.Copy(key, 0, this.userKey, 0, 16);
            for (int i = 16; i < 32; i++)
            {
                this.userKey[i] = 0;
            }

            // Twenty passes over the first 16 bytes, where round r is keyed by the file key XORed
            // with r.
            for (int round = 0; round < 20; round++)
            {
                for (int j = 0; j < this.encryptionKey.Length; j++)
                {
                    key[j] = (byte)(this.encryptionKey[j] ^ round);
                }

                this.cipher.SetKey(key, 0, this.encryptionKey.Length);
                this.cipher.Process(this.userKey, 0, 16);
            }

            return;
        }

        // Revision 2 encrypts the whole Padding table with the file key.
        this.cipher.SetKey(this.encryptionKey);
        this.cipher.Process(Padding, this.userKey);
    }

    private static byte[] CreateRandomPassword()
    {
        byte[] result = new byte[32];
        using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
        {
            generator.GetBytes(result);
        }

        return result;
    }

    private static byte[] PadPassword(byte[] password)
    {
        byte[] result = new byte[32];
        // The result is always 32 bytes. A 5-byte password fills bytes 0 to 4 and Padding[0..26]
        // fills bytes 5 to 31; longer passwords are cut to 32 bytes; null or empty input gives a
        // copy of Padding.
        if (password == null || password.Length == 0)
        {
            Array.Copy(Padding, 0, result, 0, 32);
            return result;
        }

        Array.Copy(password, 0, result, 0, Math.Min(password.Length, 32));
        if (password.Length < 32)
        {
            Array.Copy(Padding, 0, result, password.Length, 32 - password.Length);
        }

        return result;
    }
}
