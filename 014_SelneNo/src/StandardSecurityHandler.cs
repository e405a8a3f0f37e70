/// <summary>
/// Derives the owner key, the user key and per-object keys for password-based encryption from the
/// context's resource entry and a document identifier. The constructor fixes key length and
/// revision, then computes the owner key, the encryption key and the user key in that order,
/// because each step reads the previous result. Write emits these values as a dictionary.
/// GetObjectKey hashes the encryption key with an object and generation number to build a
/// KeyedEncryptor. Every password passes through PadPassword, which returns exactly 32 bytes.
/// </summary>
internal sealed class StandardSecurityHandler : ContentNodeBase
{
    private readonly byte[] mObjectKeyBuffer;

    private readonly ipi mCipher;

    private int mKeyLengthBits;

    private int mRevision;

    private readonly int mPermissions;

    private byte[] mOwnerKey;

    private byte[] mEncryptionKey;

    private byte[] mUserKey;

    private static readonly byte[] sPadding;

    private static readonly byte[] sAesSalt;

    public StandardSecurityHandler(RenderContext2 context, byte[] documentId) : base(context)
    {
        // A scratch buffer shared by all GetObjectKey calls; each call overwrites its five bytes.
        mObjectKeyBuffer = new byte[5];

        mCipher = new ipi();

        ResourceEntry entry = context.anoz().anqx();

        SetAlgorithm(entry.GetKind());

        mPermissions = entry.GetOrder();

        // Relies on SetAlgorithm having set mRevision. The reserved bits are OR-ed in and the low
        // two bits cleared; for example, an order of 4 with revision 2 gives 4 | -64 = -60, and
        // -60 & -4 stays -60.
        int reservedBits = (mRevision == 3 || mRevision == 4) ? -3904 : -64;

        mPermissions = mPermissions | reservedBits;

        mPermissions &= -4;

        // A name rejected by DataHelper.buvm becomes an empty password, which PadPassword turns
        // into the full padding; a rejected description becomes 32 random bytes.
        byte[] userPassword = DataHelper.buvm(entry.GetName()) ? System.Text.Encoding.UTF8.GetBytes(entry.GetName()) : new byte[0];

        byte[] ownerPassword = DataHelper.buvm(entry.GetDescription()) ? System.Text.Encoding.UTF8.GetBytes(entry.GetDescription()) : CreateRandomPassword();

        ComputeOwnerKey(userPassword, ownerPassword);

        ComputeEncryptionKey(documentId, userPassword);

        ComputeUserKey(documentId);
    }

    public override void Write(IndexWriter writer)
    {
        writer.WriteEntry(this);

        writer.bfeo();

        writer.bfek(StringDecoder.DecodeString(312834648));

        writer.bfeq(StringDecoder.DecodeString(312834656), string.Format(StringDecoder.DecodeString(312830877), (object)DataHelper.buwh(mOwnerKey)));

        writer.bfeq(StringDecoder.DecodeString(312834681), string.Format(StringDecoder.DecodeString(312830877), (object)DataHelper.buwh(mUserKey)));

        writer.bfeq(StringDecoder.DecodeString(312833061), mPermissions);

        writer.bfeq(StringDecoder.DecodeString(312834574), mRevision);

        // Only revisions 2 and 3 are written; any other revision throws InvalidOperationException
        // after the earlier entries have already been written.
        switch (mRevision)
        {
            case 2:
                writer.bfeq(StringDecoder.DecodeString(312833673), 1);
                break;

            case 3:
                writer.bfeq(StringDecoder.DecodeString(312833673), 2);

                writer.bfeq(StringDecoder.DecodeString(312834567), 128);
                break;

            default:
                throw new System.InvalidOperationException(StringDecoder.DecodeString(312834585));
        }

        writer.bfep();

        writer.WriteFooter();
    }

    public KeyedEncryptor GetObjectKey(int objectNumber, int generation)
    {
        // The object number contributes its low three bytes and the generation its low two, least
        // significant first; for example, object 0x012345 with generation 1 gives 45 23 01 01 00.
        mObjectKeyBuffer[0] = (byte)objectNumber;

        mObjectKeyBuffer[1] = (byte)(objectNumber >> 8);

        mObjectKeyBuffer[2] = (byte)(objectNumber >> 16);

        mObjectKeyBuffer[3] = (byte)generation;

        mObjectKeyBuffer[4] = (byte)(generation >> 8);

        FontHasher hasher = new FontHasher();

        hasher.baeo(mEncryptionKey, mEncryptionKey.Length);

        hasher.baeo(mObjectKeyBuffer, mObjectKeyBuffer.Length);

        if (mRevision == 4)
        {
            hasher.baeo(sAesSalt, mObjectKeyBuffer.Length);
        }

        hasher.baep();

        byte[] hash = hasher.baes();

        // The key length is the encryption key length plus five, capped at 16: a 5-byte key gives
        // 10, and a 16-byte key gives 21, cut to 16.
        int keyLength = mEncryptionKey.Length + 5;

        if (keyLength > 16)
        {
            keyLength = 16;
        }

        return new KeyedEncryptor(hash, keyLength);
    }

    /// <summary>
    /// Each supported algorithm sets key length and revision together; anything else throws
    /// ArgumentException, which aborts the constructor.
    /// </summary>
    private void SetAlgorithm(iwu algorithm)
    {

        switch (algorithm)
        {

            case iwu.RC4x40:

                mKeyLengthBits = 40;

                mRevision = 2;

                return;

            case iwu.RC4x128:

                mKeyLengthBits = 128;

                mRevision = 3;

                return;

            default:

                throw new System.ArgumentException(StringDecoder.DecodeString(312834613));
        }
    }

    private void ComputeOwnerKey(byte[] userPassword, byte[] ownerPassword)
    {
        mOwnerKey = new byte[32];

        byte[] roundKey;

        int j;

        byte[] digest;

        int round, iteration;

        byte[] paddedOwner = PadPassword(ownerPassword);

        // With an empty owner password, the padded user password is hashed instead.
        if (ownerPassword == null || ownerPassword.Length == 0)
        {
            paddedOwner = PadPassword(userPassword);
        }

        digest = new FontHasher().ComputeHash(paddedOwner);

        byte[] paddedUser = PadPassword(userPassword);

        // For revisions 3 and 4, the digest's first key-length bytes are rehashed 50 times. The
        // padded user password is then encrypted in place 20 times, each round keyed with those
        // bytes XOR the round number 0 to 19.
        if (mRevision == 3 || mRevision == 4)
        {
            roundKey = new byte[mKeyLengthBits / 8];

            FontHasher hasher = new FontHasher();

            try
            {

                for (iteration = 0; iteration < 50; iteration++)
                {
                    System.Array.Copy(hasher.ComputeHash(digest, 0, roundKey.Length), 0, digest, 0, roundKey.Length);
                }
            }
            finally
            {
                ((System.IDisposable)hasher).Dispose();
            }

            System.Array.Copy(paddedUser, 0, mOwnerKey, 0, 32);

            for (round = 0; round < 20; round++)
            {

                for (j = 0; j < roundKey.Length; j++)
                {
                    roundKey[j] = (byte)(digest[j] ^ round);
                }

                mCipher.brok(roundKey);

                mCipher.broj(mOwnerKey);
            }

            return;
        }

        // Revision 2 keys the cipher with the first five digest bytes and encrypts the padded user
        // password into mOwnerKey in one pass.
        mCipher.brok(digest, 0, 5);

        mCipher.broj(paddedUser, mOwnerKey);
    }

    private void ComputeEncryptionKey(byte[] documentId, byte[] userPassword)
    {
        mEncryptionKey = new byte[mKeyLengthBits / 8];

        FontHasher hasher = new FontHasher();

        byte[] key;

        FontHasher rehasher;

        int iteration;

        byte[] paddedUser = PadPassword(userPassword);

        hasher.baeo(paddedUser, paddedUser.Length);

        hasher.baeo(mOwnerKey, mOwnerKey.Length);

        // Permissions are hashed as four bytes, lowest first; for example, -60 gives C4 FF FF FF.
        byte[] permissionBytes = new byte[]{(byte)mPermissions, (byte)(mPermissions >> 8), (byte)(mPermissions >> 16), (byte)(mPermissions >> 24)};

        hasher.baeo(permissionBytes, 4);

        if (documentId != null)
        {
            hasher.baeo(documentId, documentId.Length);
        }

        hasher.baep();

        byte[] hash = hasher.baes();

        key = new byte[mEncryptionKey.Length];

        System.Array.Copy(hash, 0, key, 0, mEncryptionKey.Length);

        // Revisions 3 and 4 rehash the key 50 times, each time keeping only the first key-length
        // bytes of the hash.
        if (mRevision == 3 || mRevision == 4)
        {
            rehasher = new FontHasher();

            try
            {

                for (iteration = 0; iteration < 50; iteration++)
                {
                    System.Array.Copy(rehasher.ComputeHash(key), 0, key, 0, mEncryptionKey.Length);
                }
            }
            finally
            {

                if (rehasher != null)
                {
                    ((System.IDisposable)rehasher).Dispose();
                }
            }
        }

        System.Array.Copy(key, 0, mEncryptionKey, 0, mEncryptionKey.Length);
    }

    private void ComputeUserKey(byte[] documentId)
    {
        mUserKey = new byte[32];

        // For revisions 3 and 4, the hash of padding and documentId fills the first 16 bytes and
        // the rest are zeroed. Those 16 bytes are then encrypted 20 times with the encryption key
        // XOR the round number.
        if (mRevision == 3 || mRevision == 4)
        {
            FontHasher hasher = new FontHasher();

            hasher.baeo(sPadding, sPadding.Length);

            hasher.baeo(documentId, documentId.Length);

            hasher.baep();

            byte[] roundKey = hasher.baes();

            System.Array.Copy(roundKey, 0, mUserKey, 0, 16);

            for (int i = 16; i < 32; i++)
            {
                mUserKey[i] = 0;
            }

            for (int round = 0; round < 20; round++)
            {

                for (int j = 0; j < mEncryptionKey.Length; j++)
                {
                    roundKey[j] = (byte)(mEncryptionKey[j] ^ round);
                }

                mCipher.brok(roundKey, 0, mEncryptionKey.Length);

                mCipher.broj(mUserKey, 0, 16);
            }

            return;
        }

        // Revision 2 encrypts the 32 padding bytes with the encryption key straight into mUserKey.
        mCipher.brok(mEncryptionKey);

        mCipher.broj(sPadding, mUserKey);
    }

    private static byte[] CreateRandomPassword()
    {
        byte[] password = new byte[32];

        using (System.Security.Cryptography.RandomNumberGenerator generator = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            generator.GetBytes(password);
        }

        return password;
    }

    /// <summary>
    /// Longer passwords are cut at 32 bytes, and shorter ones are followed by the leading bytes of
    /// sPadding; for example, a 5-byte password gets sPadding[0..26] in bytes 5 to 31, and null or
    /// empty input gives a copy of sPadding.
    /// </summary>
    private static byte[] PadPassword(byte[] password)
    {
        byte[] padded = new byte[32];

        if (password == null || password.Length == 0)
        {
            System.Array.Copy(sPadding, 0, padded, 0, 32);

            return padded;
        }

        System.Array.Copy(password, 0, padded, 0, System.Math.Min(password.Length, 32));

        if (password.Length < 32)
        {
            System.Array.Copy(sPadding, 0, padded, password.Length, 32 - password.Length);
        }

        return padded;
    }
}
