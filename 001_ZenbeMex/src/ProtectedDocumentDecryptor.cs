using System.IO;
using System.Text;

/// <summary>
/// Decrypts protected binary documents.
/// </summary>
internal sealed class ProtectedDocumentDecryptor : IArchiveWriter {
  /// <summary>
  /// Encryption information read from the document.
  /// </summary>
  private EncodedPayload payload;

  /// <summary>
  /// Cipher used to transform data.
  /// </summary>
  private CipherTransform3 cipher;

  /// <summary>
  /// Object for calculating hashes.
  /// </summary>
  private BlockCipher4 hashAlgorithm;

  /// <summary>
  /// Object for creating message digests.
  /// </summary>
  private BlockCipher4 digestAlgorithm;

  /// <summary>
  /// Special data computed from password, using salt.
  /// </summary>
  private byte[] passwordHash;

  /// <summary>
  /// Padding needed for validation.
  /// </summary>
  private static readonly byte[] verifierInputPadding = new byte[] {0xFE, 0xA7, 0xD2, 0x76, 0x3B, 0x4B, 0x9E, 0x79};

  /// <summary>
  /// Padding needed for validation.
  /// </summary>
  private static readonly byte[] verifierValuePadding = new byte[] {0xD7, 0xAA, 0x0F, 0x6D, 0x30, 0x61, 0x34, 0x4E};

  /// <summary>
  /// Padding needed for validation.
  /// </summary>
  private static readonly byte[] keyValuePadding = new byte[] {0x14, 0x6E, 0x0B, 0xE7, 0xAB, 0xAC, 0xD0, 0xD6};

  /// <summary>
  /// Padding needed for validation.
  /// </summary>
  private static readonly byte[] integrityKeyPadding = new byte[] {0x5F, 0xB2, 0xAD, 0x01, 0x0C, 0xB9, 0xE1, 0xF6};

  /// <summary>
  /// Padding needed for validation.
  /// </summary>
  private static readonly byte[] integrityValuePadding = new byte[] {0xA0, 0x67, 0x7F, 0x02, 0xB2, 0x2C, 0x84, 0x33};

  /// <summary>
  /// Default ctor
  /// </summary>
  public ProtectedDocumentDecryptor() { }

  /// <summary>
  /// Decrypts the document.
  /// </summary>
  public void WriteArchive(System.IO.Stream infoStream, System.IO.Stream encryptedStream, System.IO.Stream outputStream, string password) {
    // The first eight bytes of the info stream are skipped, so the payload reader starts after
    // them.
    infoStream.Position = 8;
    var reader = new System.IO.BinaryReader(infoStream);
    payload = new EncodedPayload(reader);
    // Only one cipher identity is accepted. Any other value read from the info stream stops
    // decryption before any key is derived.
    if (GetEncryptionInfo().GetStringA() != StringTable2.Lookup(-2076846778))
    {
      throw new System.InvalidOperationException(StringTable2.Lookup(-2076593948));
    }
    // The hashes must be created before VerifyPassword, because the password hash and every
    // derived key depend on them.
    InitializeHashes(password, GetEncryptionInfo().GetStringC(), GetPayload().GetStringC());
    if (!VerifyPassword())
    {
      throw new ZenbeMex.IncorrectPasswordException(StringTable2.Lookup(-2076343558));
    }
    // Integrity is checked over the whole encrypted stream before any output is written. A failure
    // leaves the output stream untouched.
    if (!VerifyIntegrity(encryptedStream))
    {
      throw new ZenbeMex.FileCorruptedException(StringTable2.Lookup(-2076593352));
    }

    // This uses the same salt, block data and padding as rgbKey in VerifyIntegrity, so both derive
    // the same key.
    byte[] key = DeriveKey(GetEncryptionInfo().GetKeyBytes(), GetEncryptionInfo().ajlg(), keyValuePadding);
    DecryptStream(encryptedStream, outputStream, key);
  }

  /// <summary>
  /// Encryption is not supported.
  /// </summary>
  public void WriteManifest(System.IO.Stream infoStream, System.IO.Stream encryptedStream, System.IO.Stream outputStream, string password)
  {
    throw new System.NotSupportedException();
  }

  /// <summary>
  /// Initialize hash * message digest.
  /// </summary>
  private void InitializeHashes(string password, string hashName, string digestName) {
    hashAlgorithm = CryptoFactory2.chdl(hashName);
    digestAlgorithm = CryptoFactory2.chdl(digestName);
    passwordHash = HashPassword(password, GetEncryptionInfo().GetKeyBytes(), GetEncryptionInfo().GetFifthValue());
  }

  /// <summary>
  /// Decrypts stream.
  /// </summary>
  private void DecryptStream(System.IO.Stream input, System.IO.Stream output, byte[] encryptionKey) {
    // rewind streams
    input.Position = 0;
    output.Position = 0;

    // The stream starts with the plain length as a 64-bit integer. Reading it also moves past
    // those eight bytes, so the block loop starts right after them.
    var nDecrypted = new System.IO.BinaryReader(input).ReadInt64();

    // preallocate space
    output.SetLength(MathUtil.efph(nDecrypted, 512));

    const int bufSize = 4096;
    var bytes = new byte[bufSize];

    int blocks = 0;
    while (input.Position < input.Length)
    {
      // The last block may be shorter than 4096 bytes. Only readBytes bytes are written, though
      // the cipher runs over the whole buffer.
      int readBytes = (int) System.Math.Min(input.Length - input.Position, bufSize);
      StreamUtil.ReadExactly(input, bytes, 0, readBytes);
      // Each block gets its own IV, made by hashing the key bytes with the block index. Blocks
      // therefore depend on their position and must be decrypted in order from zero.
      byte[] key = HashAndPad(digestAlgorithm, GetPayload().GetKeyBytes(), System.BitConverter.GetBytes(blocks), GetPayload().GetSecondValue(), 0x36);
      byte[] decryptedBlock = RunCipher(encryptionKey, key, bytes);
      output.Write(decryptedBlock, 0, readBytes);
      ++blocks;
    }

    // The output is cut back to the declared length. This drops the padding of the last block and
    // the space reserved above.
    output.SetLength(nDecrypted);
    output.Position = 0;
  }

  /// <summary>
  /// Checks if the document is correctly decrypted.
  /// </summary>
  private bool VerifyPassword() {
    var salt = GetEncryptionInfo().GetKeyBytes();
    var keyLength = GetEncryptionInfo().GetFourthValue();
    // The stored verifier hash is cut or padded to the key length before it is compared with the
    // fresh hash of the decrypted verifier.
    var key = Resize(DeriveKey(salt, GetEncryptionInfo().ajlf(), verifierValuePadding), keyLength, 0);
    var verifier = Hash(hashAlgorithm, DeriveKey(salt, GetEncryptionInfo().ajle(), verifierInputPadding));
    return ArrayUtil2.ctkr(key, verifier);
  }

  /// <summary>
  /// Checks the integrity of the document stream.
  /// </summary>
  private bool VerifyIntegrity(System.IO.Stream stream) {
    var salt = GetEncryptionInfo().GetKeyBytes();
    var key = GetPayload().GetKeyBytes();
    var keyLength = GetPayload().GetFourthValue();
    var blockSize = GetPayload().GetSecondValue();
    var rgbKey = DeriveKey(salt, GetEncryptionInfo().ajlg(), keyValuePadding);
    var key1 = HashAndPad(digestAlgorithm, key, integrityKeyPadding, blockSize, 0);
    var cryptoDecryptor = CryptoFactory2.chdn(GetPayload().GetStringC());
    cryptoDecryptor.WriteBuffer(DeriveAndPad(rgbKey, key1, GetPayload().GetPrimaryBlob(), keyLength, 0));
    var verifier = TransformStream(cryptoDecryptor, stream);
    var key2 = HashAndPad(digestAlgorithm, key, integrityValuePadding, blockSize, 0);
    var verifierHash = DeriveAndPad(rgbKey, key2, GetPayload().GetSecondaryBlob(), keyLength, 0);
    return ArrayUtil2.ctkr(verifier, verifierHash);
  }

  /// <summary>
  /// Derives a key from salt and block data.
  /// </summary>
  private byte[] DeriveKey(byte[] salt, byte[] blockData, byte[] padding) {
    return RunCipher(GetPasswordKey(padding), salt, blockData);
  }

  /// <summary>
  /// Derives a key and truncates / pads it.
  /// </summary>
  private byte[] DeriveAndPad(byte[] key, byte[] iv, byte[] data, int length, byte pad) {
    return Resize(RunCipher(key, iv, data), length, pad);
  }

  /// <summary>
  /// Transforms data with the block cipher.
  /// </summary>
  private byte[] RunCipher(byte[] key, byte[] iv, byte[] data) {
    cipher = CipherFactory2.CreateBlockCipher(GetEncryptionInfo().GetStringB(), GetEncryptionInfo().GetSecondValue(), key, iv);
    var output = new byte[data.Length];
    var outLength = cipher.czgj(data, 0, data.Length, output, 0);
    cipher.czgi(output, outLength);
    return output;
  }

  /// <summary>
  /// Hashes password repeatedly, using salt.
  /// </summary>
  private byte[] HashPassword(string password, byte[] salt, int iterations) {
    // A null password is hashed as an empty string, as UTF-16LE bytes.
    var passwordBytes = Encoding.Unicode.GetBytes(password ?? string.Empty);
    var hpwd = Hash(hashAlgorithm, salt, passwordBytes);
    var buf = new byte[hpwd.Length + 4];
    for (var counter = 0; counter < iterations; ++counter)
    {
      // Each round hashes a four-byte counter followed by the previous hash. With 3 iterations the
      // counters are 0, 1 and 2.
      ArrayUtil2.ctkr(counter, buf, 0);
      hpwd.CopyTo(buf, 4);
      hpwd = Hash(hashAlgorithm, buf);
    }

    return hpwd;
  }

  /// <summary>
  /// Gets hash based on password.
  /// </summary>
  private byte[] GetPasswordKey(byte[] data) {
    // The third value is in bits. Shifting right by 3 gives bytes, so 128 becomes 16.
    return HashAndPad(hashAlgorithm, passwordHash, data, GetEncryptionInfo().GetThirdValue() >> 3, 0x36);
  }

  /// <summary>
  /// Creates a hash and pads it if needed.
  /// </summary>
  private static byte[] HashAndPad(BlockCipher4 algorithm, byte[] first, byte[] second, int length, byte pad) {
    return Resize(Hash(algorithm, first, second), length, pad);
  }

  /// <summary>
  /// Hashes data.
  /// </summary>
  private static byte[] Hash(BlockCipher4 algorithm, byte[] first, byte[] second) {
    var join = new byte[first.Length + second.Length];
    first.CopyTo(join, 0);
    second.CopyTo(join, first.Length);
    return Hash(algorithm, join);
  }

  /// <summary>
  /// Truncates / pads.
  /// </summary>
  private static byte[] Resize(byte[] data, int length, byte pad) {
    var result = new byte[length];
    for (var i = 0; i < length; ++i)
    {
      // The output keeps data up to length and fills the rest with pad. For data of 20 bytes and
      // length 16, the last 4 bytes are dropped.
      result[i] = i < System.Math.Min(length, data.Length) ? data[i] : pad;
    }

    return result;
  }

  /// <summary>
  /// Creates a hash
  /// </summary>
  private static byte[] Hash(BlockCipher4 algorithm, byte[] data) {
    // The algorithm object is shared across calls. This assumes that reading the hash out resets
    // it for the next use.
    algorithm.bkxc(data, 0, data.Length);
    var hash = new byte[algorithm.bkxc()];
    algorithm.bkxc(hash, 0);
    return hash;
  }

  /// <summary>
  /// Transforms the stream content with the given writer.
  /// </summary>
  private static byte[] TransformStream(IBufferWriter writer, System.IO.Stream stream) {
    var bytes = StreamUtil.ReadAllBytes(stream);
    return writer.Transform(bytes);
  }
  private EncodedPayload GetPayload() {
    return payload;
  }
  private EncryptionInfo GetEncryptionInfo() {
    return payload.GetProfile();
  }
}
