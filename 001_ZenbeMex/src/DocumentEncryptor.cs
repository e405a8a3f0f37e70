/*
 * Builds password-derived key material for an encrypted document. The constructor draws a 32-byte
 * file key and two 16-byte salts from ign.byod. It then derives user and owner validation values
 * and wrapped keys through an iterated hash, and seals the permissions into one block under the
 * file key. CreateReader hands all of these to PrivateKeyBlob.bycm, and GetKeyData returns the
 * file key itself. The owner values take the 48-byte user value as input, so the user values must
 * be computed first.
 */
using System;
using System.IO;
using System.Text;

internal sealed class DocumentEncryptor : lsg {
    private readonly int permissions;
    private readonly byte[] fileKey;
    private readonly byte[] userValue;
    private readonly byte[] userKey;
    private readonly byte[] ownerValue;
    private readonly byte[] ownerKey;
    private readonly byte[] permsValue;

    public DocumentEncryptor(int permissions, string userPassword, string ownerPassword) {
        // Bit 512 is forced on before the permissions are used anywhere else.
        this.permissions = permissions | 512;
        DocumentEncryptor.AlgorithmSet algorithms;
        byte[] userSalt = ign.byod(16);
        byte[] ownerSalt = ign.byod(16);
        byte[] userBytes = DocumentEncryptor.TruncatePassword(userPassword);
        byte[] ownerBytes = DocumentEncryptor.TruncatePassword(ownerPassword);
        algorithms = new DocumentEncryptor.AlgorithmSet();
        this.fileKey = ign.byod(32);
        this.userValue = DocumentEncryptor.ComputeUserValue(userBytes, userSalt, algorithms);
        this.userKey = DocumentEncryptor.ComputeUserKey(userBytes, userSalt, this.fileKey, algorithms);
        // Must follow ComputeUserValue, because it hashes userValue in.
        this.ownerValue = DocumentEncryptor.ComputeOwnerValue(ownerBytes, ownerSalt, this.userValue, algorithms);
        this.ownerKey = DocumentEncryptor.ComputeOwnerKey(ownerBytes, ownerSalt, this.userValue, this.fileKey, algorithms);
        // Uses the same fileKey that the user and owner keys wrap.
        this.permsValue = DocumentEncryptor.ComputePermissions(this.permissions, this.fileKey);
    }

    /// <summary>
    /// Example: a 200-byte UTF-8 password is cut to its first 127 bytes, while a 10-byte one is
    /// returned as is.
    /// </summary>
    private static byte[] TruncatePassword(string password) {
        if (!TextUtilities.HasContent(password))
            return new byte[0];
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        if (bytes.Length <= 127)
            return bytes;
        byte[] dst = new byte[127];
        Array.Copy(bytes, dst, 127);
        return dst;
    }

    private static byte[] ComputeUserValue(
      byte[] password,
      byte[] salt,
      DocumentEncryptor.AlgorithmSet algorithms)
    {
        // The first 8 salt bytes feed validation here, and the last 8 feed key derivation in
        // ComputeUserKey.
        byte[] buffer = DocumentEncryptor.ComputeHash(password, DocumentEncryptor.ValidationSalt(salt), null, algorithms);
        // Layout: 32 hash bytes followed by the whole 16-byte salt, 48 bytes in total.
        byte[] dst = new byte[48];
        Array.Copy(buffer, dst, 32);
        Array.Copy(salt, 0, dst, 32, 16);
        return dst;
    }

    private static byte[] ValidationSalt(byte[] salt) {
        byte[] dst = new byte[8];
        Array.Copy(salt, dst, 8);
        return dst;
    }

    private static byte[] KeySalt(byte[] salt) {
        byte[] dst = new byte[8];
        Array.Copy(salt, 8, dst, 0, 8);
        return dst;
    }

    private static byte[] ComputeUserKey(
      byte[] password,
      byte[] salt,
      byte[] key,
      DocumentEncryptor.AlgorithmSet algorithms)
    {
        // The hash, built from the key-salt half, keys a cipher with a zero-filled 16-byte IV;
        // that cipher encrypts the 32-byte file key into the stored user key.
        xmc cipher = clz.aqot(DocumentEncryptor.ComputeHash(password, DocumentEncryptor.KeySalt(salt), null, algorithms), new byte[16]);
        byte[] output = new byte[32];
        cipher.faxr(key, output);
        return output;
    }

    private static byte[] ComputeOwnerValue(
      byte[] password,
      byte[] salt,
      byte[] userData,
      DocumentEncryptor.AlgorithmSet algorithms)
    {
        // Same as ComputeUserValue, except that the 48-byte user value is hashed in as well.
        byte[] buffer = DocumentEncryptor.ComputeHash(password, DocumentEncryptor.ValidationSalt(salt), userData, algorithms);
        byte[] dst = new byte[48];
        Array.Copy(buffer, dst, 32);
        Array.Copy(salt, 0, dst, 32, 16);
        return dst;
    }

    private static byte[] ComputeOwnerKey(
      byte[] password,
      byte[] salt,
      byte[] userData,
      byte[] key,
      DocumentEncryptor.AlgorithmSet algorithms)
    {
        // Mirrors ComputeUserKey, with the user value mixed into the hash.
        byte[] hash = DocumentEncryptor.ComputeHash(password, DocumentEncryptor.KeySalt(salt), userData, algorithms);
        byte[] output = new byte[32];
        clz.aqot(hash, new byte[16]).faxr(key, output);
        return output;
    }

    private static byte[] ComputePermissions(int permissions, byte[] key) {
        // Bytes 12 to 15 keep what ign.byod produced; only bytes 0 to 11 are overwritten.
        byte[] countVector = ign.byod(16);
        // Permissions are stored little-endian. Example: a caller value of 4 becomes 516 (0x204)
        // in the constructor, giving the bytes 04 02 00 00.
        countVector[0] = (byte)permissions;
        countVector[1] = (byte)(permissions >> 8);
        countVector[2] = (byte)(permissions >> 16);
        countVector[3] = (byte)(permissions >> 24);
        // Bytes 4 to 7 are all 0xFF, and bytes 8 to 11 are fixed constants.
        countVector[4] = byte.MaxValue;
        countVector[5] = byte.MaxValue;
        countVector[6] = byte.MaxValue;
        countVector[7] = byte.MaxValue;
        countVector[8] = 84;
        countVector[9] = 97;
        countVector[10] = 100;
        countVector[11] = 98;
        // The single 16-byte block is encrypted with the file key and a zero-filled IV.
        xmc cipher = clz.aqot(key, new byte[16]);
        byte[] output = new byte[16];
        cipher.faxr(countVector, output);
        return output;
    }

    /// <summary>
    /// Runs at least 64 rounds and at most 287. After round 63 it stops once the last encrypted
    /// byte is no greater than round minus 31. Only the first 32 bytes of the final digest are
    /// returned.
    /// </summary>
    private static byte[] ComputeHash(
      byte[] password,
      byte[] salt,
      byte[] userData,
      DocumentEncryptor.AlgorithmSet algorithms)
    {
        // The buffers are sized for 64 repeats of the password, a 64-byte key and the user data.
        // 64 bytes is the longest key any digest here yields.
        int extraLength = userData != null ? userData.Length : 0;
        int length = 64 * (64 + password.Length + extraLength);
        MemoryStream key = new MemoryStream(64);
        MemoryStream sequence = new MemoryStream(length);
        MemoryStream encrypted = new MemoryStream(length);
        // The starting key always comes from FirstAlgorithm (SHA-256), whatever the later rounds
        // select.
        DocumentEncryptor.InitialDigest(algorithms.FirstAlgorithm, password, salt, userData, key);
        for (int round = 0; round <= 287; ++round) {
            // Each round rebuilds the sequence from the current key, encrypts it with a cipher
            // taken from that key, and replaces the key with a digest of the ciphertext.
            DocumentEncryptor.BuildSequence(password, key, userData, sequence);
            DocumentEncryptor.EncryptSequence(key, sequence, encrypted);
            DocumentEncryptor.Digest(DocumentEncryptor.SelectAlgorithm(encrypted, algorithms), encrypted, key);
            // round counts from 0, so the earliest exit comes after the 64th round. Example: at
            // round 63, the loop ends if the last byte is at most 32.
            if (round >= 63) {
                int lastByte = DocumentEncryptor.LastByte(encrypted);
                if (lastByte <= round - 31)
                    break;
            }
        }
        // Rounds using SHA-384 or SHA-512 leave a key longer than 32 bytes; only the leading 32
        // are kept.
        return DocumentEncryptor.ReadBytes(key, 0, 32);
    }

    private static void InitialDigest(
      xsu digest,
      byte[] password,
      byte[] salt,
      byte[] userData,
      MemoryStream output)
    {
        digest.agei(password, 0, password.Length);
        digest.agei(salt, 0, salt.Length);
        if (userData != null)
            digest.agei(userData, 0, userData.Length);
        // The array size comes from digest.agei(), so the key length follows the digest in use.
        byte[] array = new byte[digest.agei()];
        digest.agei(array, 0);
        // Truncating first keeps a longer earlier key from leaving trailing bytes behind.
        output.SetLength(0L);
        output.Write(array, 0, array.Length);
    }

    private static void Digest(xsu digest, MemoryStream input, MemoryStream output) {
        // GetBuffer can be larger than the data written, so only input.Length bytes are hashed.
        digest.agei(input.GetBuffer(), 0, (int)input.Length);
        byte[] array = new byte[digest.agei()];
        digest.agei(array, 0);
        output.SetLength(0L);
        output.Write(array, 0, array.Length);
    }

    private static void BuildSequence(
      byte[] password,
      MemoryStream key,
      byte[] userData,
      MemoryStream output)
    {
        output.SetLength(0L);
        for (int index = 0; index < 64; ++index) {
            output.Write(password, 0, password.Length);
            // The key is read again on each repeat. Its length (32, 48 or 64 bytes) follows the
            // last digest used.
            output.Write(key.ToArray(), 0, (int)key.Length);
            if (userData != null)
                output.Write(userData, 0, userData.Length);
        }
    }

    private static void EncryptSequence(
      MemoryStream key,
      MemoryStream input,
      MemoryStream output)
    {
        // The first 16 key bytes key the cipher and the next 16 form its IV, so the key must hold
        // at least 32 bytes, which every digest here provides.
        byte[] cipherKey = DocumentEncryptor.ReadBytes(key, 0, 16);
        byte[] iv = DocumentEncryptor.ReadBytes(key, 16, 16);
        xmc cipher = clz.aqot(cipherKey, iv);
        input.Position = 0L;
        output.SetLength(0L);
        int length = cipher.faxr();
        byte[] inputBlock = new byte[length];
        byte[] outputBlock = new byte[length];
        int offset = 0;
        // Only whole blocks are processed. Because the sequence is 64 repeats of one unit, any
        // block length that divides 64 leaves no remainder.
        while (offset < input.Length) {
            input.Read(inputBlock, 0, length);
            cipher.faxr(inputBlock, 0, outputBlock, 0);
            output.Write(outputBlock, 0, length);
            offset += length;
        }
    }

    private static xsu SelectAlgorithm(MemoryStream data, DocumentEncryptor.AlgorithmSet algorithms) {
        // The first 16 ciphertext bytes go through cuy.aqys with 3. A result of 0 selects SHA-256,
        // 1 selects SHA-384, and any other result selects SHA-512.
        switch (cuy.aqys(new cuy(DocumentEncryptor.ReadBytes(data, 0, 16)), 3)) {
            case 0:
                return algorithms.FirstAlgorithm;
            case 1:
                return algorithms.SecondAlgorithm;
            default:
                return algorithms.ThirdAlgorithm;
        }
    }

    private static byte[] ReadBytes(MemoryStream data, int offset, int count) {
        byte[] bytes = new byte[count];
        // Reading moves the stream position, so callers pass absolute offsets and never rely on
        // the current position.
        data.Position = offset;
        data.Read(bytes, 0, count);
        return bytes;
    }

    private static int LastByte(MemoryStream data) {
        // Returns the stream's final byte as a value from 0 to 255, which ComputeHash compares
        // with round - 31.
        data.Position = data.Length - 1L;
        return data.ReadByte();
    }

    public override PrivateKeyBlob CreateReader(Context6 context) => PrivateKeyBlob.bycm(context, this.permissions, this.permsValue, this.ownerValue, this.ownerKey, this.userValue, this.userKey);

    /// <summary>
    /// The same file key is returned for every object number and generation.
    /// </summary>
    public override nwi GetKeyData(int objectNumber, int generation) => new nwi(this.fileKey);

    private sealed class AlgorithmSet {
        public readonly xsu FirstAlgorithm = ufk.ekri(jz.Sha256);
        public readonly xsu SecondAlgorithm = ufk.ekri(jz.Sha384);
        public readonly xsu ThirdAlgorithm = ufk.ekri(jz.Sha512);
    }
}
