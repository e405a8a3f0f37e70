/*
 * Builds RC4 document security data from the configured algorithm, permission setting, passwords
 * and a document ID. The constructor derives a 32-byte owner key, then the file encryption key,
 * then a 32-byte user key, in that order because each step hashes or encrypts with the one before.
 * WriteTo emits both keys as hex along with the permission and revision values. BuildCipherBlock
 * later mixes the encryption key with an object and generation number to make a per-object key.
 * The rc4 instance is shared, and each Transform follows its own KeySetup.
 */
using System;
using System.Text;
using System.Security.Cryptography;

internal sealed class DocumentEncryptionHandler : ContextualItem
{
    /// <summary>
    /// Five-byte scratch buffer that BuildCipherBlock overwrites on every call.
    /// </summary>
    private readonly byte[] objectKeyBuffer;
    private readonly Rc4Cipher rc4;
    /// <summary>
    /// Key size in bits, either 40 or 128; keyLength / 8 is the byte length of encryptionKey.
    /// </summary>
    private int keyLength;
    private int revision;
    private readonly int permissions;
    private byte[] ownerKey;
    private byte[] encryptionKey;
    private byte[] userKey;
    private static readonly byte[] PasswordPadding;
    private static readonly byte[] KeySalt;

    public DocumentEncryptionHandler(ConversionContext context, byte[] documentId) : base(context)
    {
        objectKeyBuffer = new byte[5];
        rc4 = new Rc4Cipher();
        TextEntry3 settings = context.GetOptions().GetEncryptionSettings();
        // SetAlgorithm must run first, because the revision it sets chooses the reserved-bit mask
        // below and the branch taken in every key step.
        SetAlgorithm(settings.GetSource());
        permissions = settings.GetSortOrder();
        // The mask forces reserved high bits on: -64 sets bit 6 and above, while -3904 sets bits
        // 6, 7 and 12 and above and leaves bits 8 to 11 to the setting.
        int reservedBits = revision == 3 || revision == 4 ? -3904 : -64;
        permissions = permissions | reservedBits;
        // Clears bits 0 and 1. For example, at revision 3 a setting of 4 gives 4 | -3904 = -3900,
        // and & -4 keeps -3900.
        permissions &= -4;
        byte[] userPassword = BinaryUtil.IsNonEmpty(settings.GetLabel()) ? Encoding.UTF8.GetBytes(settings.GetLabel()) : new byte[0];
        // Without an owner password, 32 random bytes are used, so the owner key differs on every
        // run.
        byte[] ownerPassword = BinaryUtil.IsNonEmpty(settings.GetDescription()) ? Encoding.UTF8.GetBytes(settings.GetDescription()) : CreateRandomPassword();
        // The order is required: the encryption key hashes ownerKey, and the user key is derived
        // from the encryption key.
        ComputeOwnerKey(userPassword, ownerPassword);
        ComputeEncryptionKey(documentId, userPassword);
        ComputeUserKey(documentId);
    }

    public override void WriteTo(OffsetTableWriter writer)
    {
        writer.WriteRecord(this);
        writer.WriteOpenMarker();
        writer.WriteRaw(ResourceStrings2.GetString(-922787562));
        writer.WriteEntry(ResourceStrings2.GetString(-922787090), string.Format(ResourceStrings2.GetString(-923405276), BinaryUtil.BytesToHex(ownerKey)));
        writer.WriteEntry(ResourceStrings2.GetString(-922787083), string.Format(ResourceStrings2.GetString(-923405276), BinaryUtil.BytesToHex(userKey)));
        writer.WriteEntry(ResourceStrings2.GetString(-922785166), permissions);
        writer.WriteEntry(ResourceStrings2.GetString(-922787076), revision);
        // Revision 2 adds one entry with value 1, revision 3 adds entries with values 2 and 128;
        // any other revision throws before the close marker is written.
        switch (revision)
        {
            case 2:
                writer.WriteEntry(ResourceStrings2.GetString(-922784351), 1);
                break;
            case 3:
                writer.WriteEntry(ResourceStrings2.GetString(-922784351), 2);
                writer.WriteEntry(ResourceStrings2.GetString(-922785264), 128);
                break;
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922787133));
        }
        writer.WriteCloseMarker();
        writer.WriteFooter();
    }

    public ByteTransformer BuildCipherBlock(int objectNumber, int generation)
    {
        // The byte casts keep only the low 24 bits of the object number and the low 16 bits of the
        // generation.
        objectKeyBuffer[0] = (byte)objectNumber;
        objectKeyBuffer[1] = (byte)(objectNumber >> 8);
        objectKeyBuffer[2] = (byte)(objectNumber >> 16);
        objectKeyBuffer[3] = (byte)generation;
        objectKeyBuffer[4] = (byte)(generation >> 8);
        ChecksumHasher hasher = new ChecksumHasher();
        hasher.AppendData(encryptionKey, encryptionKey.Length);
        hasher.AppendData(objectKeyBuffer, objectKeyBuffer.Length);
        if (revision == 4)
        {
            // The length argument is objectKeyBuffer.Length, so only the first five bytes of
            // KeySalt are hashed.
            hasher.AppendData(KeySalt, objectKeyBuffer.Length);
        }
        hasher.FinishData();
        byte[] hash = hasher.GetHashData();
        // Key bytes plus five, capped at 16: a 40-bit key of 5 bytes gives 10, and a 128-bit key
        // of 16 bytes gives 21, capped to 16.
        int length = encryptionKey.Length + 5;
        if (length > 16)
        {
            length = 16;
        }
        return new ByteTransformer(hash, length);
    }

    /// <summary>
    /// Maps the algorithm to key size and revision; anything other than the two RC4 options throws
    /// ArgumentException.
    /// </summary>
    private void SetAlgorithm(SourceNode algorithm)
    {
        switch (algorithm)
        {
            case SourceNode.Rc4Key40:
                keyLength = 40;
                revision = 2;
                return;
            case SourceNode.Rc4Key128:
                keyLength = 128;
                revision = 3;
                return;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-922787153));
        }
    }

    private void ComputeOwnerKey(byte[] userPassword, byte[] ownerPassword)
    {
        ownerKey = new byte[32];
        byte[] paddedOwner = PadPassword(ownerPassword);
        // An empty owner password falls back to the padded user password.
        if (ownerPassword == null || ownerPassword.Length == 0)
        {
            paddedOwner = PadPassword(userPassword);
        }
        byte[] hash = new ChecksumHasher().ComputeHash(paddedOwner);
        byte[] paddedUser = PadPassword(userPassword);
        if (revision == 3 || revision == 4)
        {
            byte[] key = new byte[keyLength / 8];
            using (ChecksumHasher hasher = new ChecksumHasher())
            {
                // Rehashes the first key.Length bytes of the digest 50 times, copying each result
                // back over the start of hash.
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(hasher.ComputeHash(hash, 0, key.Length), 0, hash, 0, key.Length);
                }
            }
            Array.Copy(paddedUser, 0, ownerKey, 0, 32);
            // Twenty RC4 passes over a copy of the padded user password, each keyed with the
            // digest bytes XORed with the round number 0 through 19.
            for (int round = 0; round < 20; round++)
            {
                for (int i = 0; i < key.Length; i++)
                {
                    key[i] = (byte)(hash[i] ^ round);
                }
                rc4.KeySetup(key);
                rc4.Transform(ownerKey);
            }
            return;
        }
        // Revision 2 keys RC4 with the first five digest bytes and encrypts the padded user
        // password once into ownerKey.
        rc4.KeySetup(hash, 0, 5);
        rc4.Transform(paddedUser, ownerKey);
    }

    private void ComputeEncryptionKey(byte[] documentId, byte[] userPassword)
    {
        encryptionKey = new byte[keyLength / 8];
        ChecksumHasher hasher = new ChecksumHasher();
        byte[] paddedUser = PadPassword(userPassword);
        hasher.AppendData(paddedUser, paddedUser.Length);
        hasher.AppendData(ownerKey, ownerKey.Length);
        // Permissions are hashed as four little-endian bytes; -3900 becomes C4 F0 FF FF.
        byte[] permissionBytes = new byte[] { (byte)permissions, (byte)(permissions >> 8), (byte)(permissions >> 16), (byte)(permissions >> 24) };
        hasher.AppendData(permissionBytes, 4);
        // A null ID is skipped here, but ComputeUserKey at revision 3 reads documentId.Length, so
        // that path needs a non-null ID.
        if (documentId != null)
        {
            hasher.AppendData(documentId, documentId.Length);
        }
        hasher.FinishData();
        byte[] hash = hasher.GetHashData();
        byte[] key = new byte[encryptionKey.Length];
        Array.Copy(hash, 0, key, 0, encryptionKey.Length);
        if (revision == 3 || revision == 4)
        {
            using (ChecksumHasher iterationHasher = new ChecksumHasher())
            {
                for (int i = 0; i < 50; i++)
                {
                    // Each pass hashes the whole key and keeps only its first encryptionKey.Length
                    // bytes.
                    Array.Copy(iterationHasher.ComputeHash(key), 0, key, 0, encryptionKey.Length);
                }
            }
        }
        Array.Copy(key, 0, encryptionKey, 0, encryptionKey.Length);
    }

    private void ComputeUserKey(byte[] documentId)
    {
        userKey = new byte[32];
        // Revision 3 hashes the padding and the ID, keeps 16 digest bytes followed by 16 zeros,
        // and encrypts only the first 16 bytes; revision 2 encrypts the whole padding with the
        // encryption key.
        if (revision == 3 || revision == 4)
        {
            ChecksumHasher hasher = new ChecksumHasher();
            hasher.AppendData(PasswordPadding, PasswordPadding.Length);
            hasher.AppendData(documentId, documentId.Length);
            hasher.FinishData();
            byte[] hash = hasher.GetHashData();
            Array.Copy(hash, 0, userKey, 0, 16);
            for (int i = 16; i < 32; i++)
            {
                userKey[i] = 0;
            }
            for (int round = 0; round < 20; round++)
            {
                for (int i = 0; i < encryptionKey.Length; i++)
                {
                    // The digest buffer is reused as the round key, and its first
                    // encryptionKey.Length bytes are overwritten each round.
                    hash[i] = (byte)(encryptionKey[i] ^ round);
                }
                rc4.KeySetup(hash, 0, encryptionKey.Length);
                rc4.Transform(userKey, 0, 16);
            }
            return;
        }
        rc4.KeySetup(encryptionKey);
        rc4.Transform(PasswordPadding, userKey);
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

    /// <summary>
    /// Copies up to 32 password bytes and fills the rest from PasswordPadding. A 5-byte password is
    /// followed by the first 27 padding bytes, and a null or empty one becomes the padding alone.
    /// </summary>
    private static byte[] PadPassword(byte[] password)
    {
        byte[] result = new byte[32];
        if (password == null || password.Length == 0)
        {
            Array.Copy(PasswordPadding, 0, result, 0, 32);
            return result;
        }
        Array.Copy(password, 0, result, 0, Math.Min(password.Length, 32));
        if (password.Length < 32)
        {
            Array.Copy(PasswordPadding, 0, result, password.Length, 32 - password.Length);
        }
        return result;
    }
}
