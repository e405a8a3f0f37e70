/*
 * Builds a password-based RC4 encryption entry. The constructor fills the owner value, the file
 * key and the user value from the configured name, label and file identifier. ApplyTo then writes
 * these values with the permissions and revision, and CreateObjectCipher turns the file key into a
 * per-object key. The three Compute methods must run in the constructor's order, because the key
 * hashes the owner value and the user value is encrypted with the key. Passwords are first brought
 * to 32 bytes by PadPassword.
 */
using System;
using System.Text;

/// <summary>
/// Writes the password-based encryption entry and derives its keys.
/// </summary>
internal sealed class EncryptedLayerResource : AdjustmentLayerBase
{
    private static readonly byte[] PaddingBytes = new byte[] { 0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF,
        0xFA, 0x01, 0x08, 0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A };
    private static readonly byte[] SaltBytes = new byte[] { 0x73, 0x41, 0x6C, 0x54 };
    /// <summary>
    /// This five-byte buffer is reused by every CreateObjectCipher call and holds the object and
    /// generation numbers.
    /// </summary>
    private readonly byte[] objectKeySuffix;
    private readonly Rc4Cipher cipher;
    /// <summary>
    /// Key length in bits, either 40 or 128, set together with revision by SetMethod.
    /// </summary>
    private int keyLength;
    private int revision;
    private readonly int permissions;
    private byte[] ownerValue;
    private byte[] encryptionKey;
    private byte[] userValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="EncryptedLayerResource"/> class.
    /// </summary>
    /// <param name="context">Render context.</param>
    /// <param name="fileId">The file identifier.</param>
    public EncryptedLayerResource(RenderContext3 context, byte[] fileId) : base(context)
    {
        objectKeySuffix = new byte[5];
        cipher = new Rc4Cipher();

        var entry = context.GetOptions().GetEncryption();
        // SetMethod must run before the mask below is chosen, because the mask depends on
        // revision.
        SetMethod(entry.GetOwner());
        permissions = entry.GetIndex();

        // For revision 3, -3904 sets bits 6, 7 and 12 upward, and the index keeps bits 8 to 11.
        // For revision 2, -64 sets every bit from 6 up. Example: index 4 with revision 2 gives 4 |
        // -64 = -60; the &= -4 step then leaves -60 unchanged.
        var bitSettingMask = (revision == 3) || (revision == 4) ? -3904 : -64;
        permissions |= bitSettingMask;

        // clear reserved bits
        permissions &= -4;

        // The entry name serves as the user password and is empty when missing. The label serves
        // as the owner password and falls back to fileId, so without a label the owner value
        // depends on the file identifier.
        var user = StringUtil.IsNotNullOrEmpty(entry.GetName()) ?
                Encoding.UTF8.GetBytes(entry.GetName()) : new byte[] { };
        var uid = StringUtil.IsNotNullOrEmpty(entry.GetLabel()) ?
                Encoding.UTF8.GetBytes(entry.GetLabel()) : fileId;
        ComputeOwnerValue(user, uid);

        ComputeEncryptionKey(fileId, user);
        ComputeUserValue(fileId);
    }

    public override void ApplyTo(ImageResourceWriter writer)
    {
        writer.AddEntry(this);
        writer.WriteOpen();
        writer.WriteText(StringTable.DecodeString(2109724593));
        // The owner value and the user value are both written as hex text through the same format
        // string.
        writer.WriteNamedValue(StringTable.DecodeString(2109724585), string.Format(StringTable.DecodeString(2109721817), StringUtil.ToHexString(ownerValue)));
        writer.WriteNamedValue(StringTable.DecodeString(2109724630), string.Format(StringTable.DecodeString(2109721817), StringUtil.ToHexString(userValue)));
        writer.WriteNamedInt(StringTable.DecodeString(2109725991), permissions);
        writer.WriteNamedInt(StringTable.DecodeString(2109724639), revision);
        // Only revisions 2 and 3 are written. Revision 3 also writes a second value of 128, the
        // same number SetMethod uses as its key length.
        switch (revision)
        {
            case 2:
                writer.WriteNamedInt(StringTable.DecodeString(2109723523), 1);
                break;
            case 3:
                writer.WriteNamedInt(StringTable.DecodeString(2109723523), 2);
                writer.WriteNamedInt(StringTable.DecodeString(2109724612), 128);
                break;
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109724662));
        }

        writer.WriteClose();
        writer.Finish();
    }

    /// <summary>
    /// Creates the cipher for a single object.
    /// </summary>
    /// <param name="objectNumber">The object number.</param>
    /// <param name="generation">The generation number.</param>
    /// <returns>The object cipher.</returns>
    public EtpWriterFactory CreateObjectCipher(int objectNumber, int generation)
    {
        // Takes the low three bytes of the object number and the low two bytes of the generation,
        // least significant first. For example, object 0x010203 with generation 1 gives 03 02 01
        // 01 00.
        objectKeySuffix[0] = (byte)objectNumber;
        objectKeySuffix[1] = (byte)(objectNumber >> 8);
        objectKeySuffix[2] = (byte)(objectNumber >> 16);
        objectKeySuffix[3] = (byte)generation;
        objectKeySuffix[4] = (byte)(generation >> 8);

        var lke = new Md5Hasher();

        lke.Update(encryptionKey, encryptionKey.Length);
        lke.Update(objectKeySuffix, objectKeySuffix.Length);

        if (revision == 4)
        {
            lke.Update(SaltBytes, objectKeySuffix.Length);
        }

        lke.PadAndFinish();

        var transpW = lke.GetDigest();

        // The per-object key is the first min(key length + 5, 16) bytes of the digest. A 40-bit
        // key gives 10 bytes; a 128-bit key gives 16, because 16 + 5 = 21 is capped at 16.
        int keyLen = encryptionKey.Length + 5;

        if (keyLen > 16)
            keyLen = 16;

        var res = new EtpWriterFactory(transpW, keyLen);
        return res;
    }

    /// <summary>
    /// Initializes key length and revision from the specified method.
    /// </summary>
    /// <param name="method">The encryption method.</param>
    /// <exception cref="ArgumentException">The encryption method is not supported.</exception>
    private void SetMethod(EncryptionMethod method)
    {
        switch (method)
        {
            case EncryptionMethod.Rc4Key40:
                keyLength = 40;
                revision = 2;
                break;
            case EncryptionMethod.Rc4Key128:
                keyLength = 128;
                revision = 3;
                break;
            default:
                throw new ArgumentException(StringTable.DecodeString(2109724442));
        }
    }

    /// <summary>
    /// Computes the owner password entry.
    /// </summary>
    /// <param name="userPassword">User password.</param>
    /// <param name="ownerPassword">Owner password.</param>
    private void ComputeOwnerValue(byte[] userPassword, byte[] ownerPassword)
    {
        ownerValue = new byte[32];

        byte[] lrk5;

        // The owner password is padded, or the user password when no owner password is given. Its
        // MD5 digest seeds the RC4 key.
        var usrNameNorm = PadPassword(ownerPassword);

        if (ownerPassword == null || ownerPassword.Length == 0)
        {
            usrNameNorm = PadPassword(userPassword);
        }

        var keyMD5 = new Md5Hasher().ComputeHash(usrNameNorm);

        var byteUsrName = PadPassword(userPassword);

        if ((revision == 3) || (revision == 4))
        {
            // For revision 3, lrk5 is 16 bytes long. The first 16 digest bytes are hashed 50 more
            // times, and each new digest overwrites them in keyMD5.
            lrk5 = new byte[keyLength / 8];

            using (var lrkBD = new Md5Hasher())
            {
                for (var i = 0; i < 50; i++)
                {
                    Array.Copy(lrkBD.ComputeHash(keyMD5, 0, lrk5.Length),
                        0, keyMD5, 0, lrk5.Length);
                }
            }

            Array.Copy(byteUsrName, 0, ownerValue, 0, 32);
            // Twenty RC4 passes encrypt the padded user password in place. The key for pass j is
            // each key byte XORed with j, so pass 0 uses the digest unchanged.
            for (var j = 0; j < 20; j++)
            {
                for (var e = 0; e < lrk5.Length; e++)
                {
                    lrk5[e] = (byte)(keyMD5[e] ^ j);
                }

                cipher.KeySchedule(lrk5);
                cipher.Crypt(ownerValue);
            }
        }
        else
        {
            // Revision 2 uses only the first five digest bytes as the key and makes a single pass.
            cipher.KeySchedule(keyMD5, 0, 5);
            cipher.Crypt(byteUsrName, ownerValue);
        }
    }

    /// <summary>
    /// Computes the encryption key.
    /// </summary>
    /// <param name="fileId">File identifier.</param>
    /// <param name="userPassword">User password.</param>
    private void ComputeEncryptionKey(byte[] fileId, byte[] userPassword)
    {
        encryptionKey = new byte[keyLength / 8];
        Md5Hasher hmd5 = new Md5Hasher();

        byte[] lrkGrp;
        byte[] usrNameNorm = PadPassword(userPassword);

        // The key digest covers, in order: the padded user password, the 32-byte owner value, the
        // four permission bytes in platform byte order, and the file identifier when it is not
        // null.
        hmd5.Update(usrNameNorm, usrNameNorm.Length);

        hmd5.Update(ownerValue, ownerValue.Length);

        hmd5.Update(BitConverter.GetBytes(permissions), 4);

        if (fileId != null)
        {
            hmd5.Update(fileId, fileId.Length);
        }

        hmd5.PadAndFinish();

        byte[] verHash = hmd5.GetDigest();
        lrkGrp = new byte[encryptionKey.Length];

        // Only the first keyLength/8 bytes are kept: 5 for revision 2 and 16 for revision 3. For
        // revision 3 those 16 bytes are then rehashed 50 times.
        Array.Copy(verHash, 0, lrkGrp, 0, encryptionKey.Length);

        if ((revision == 3) || (revision == 4))
        {
            using (var lrk5BD = new Md5Hasher())
            {
                for (var i = 0; i < 50; i++)
                {
                    Array.Copy(lrk5BD.ComputeHash(lrkGrp),
                        0, lrkGrp, 0, encryptionKey.Length);
                }
            }
        }
        Array.Copy(lrkGrp, 0, encryptionKey, 0, encryptionKey.Length);
    }

    /// <summary>
    /// Computes the user password entry.
    /// </summary>
    /// <param name="fileId">File identifier.</param>
    private void ComputeUserValue(byte[] fileId)
    {
        userValue = new byte[32];

        if ((revision == 3) || (revision == 4))
        {
            int i;
            var lrk5MDA = new Md5Hasher();
            lrk5MDA.Update(PaddingBytes, PaddingBytes.Length);
            // fileId must not be null here, because its Length is read directly.
            lrk5MDA.Update(fileId, fileId.Length);
            lrk5MDA.PadAndFinish();
            byte[] lrkPrv = lrk5MDA.GetDigest();

            // The 16-byte digest of the padding constant and the file identifier fills the first
            // half of the user value. The second half stays zero and is never encrypted.
            Array.Copy(lrkPrv, 0, userValue, 0, 16);

            for (i = 16; i < 32; i++)
            {
                userValue[i] = 0;
            }

            for (var j = 0; j < 20; j++)
            {
                // Each of the 20 passes uses the key XORed with the pass index. The result is
                // written into the digest buffer, which is no longer needed after the copy above.
                for (i = 0; i < encryptionKey.Length; i++)
                {
                    lrkPrv[i] = (byte)(encryptionKey[i] ^ j);
                }

                cipher.KeySchedule(lrkPrv, 0, encryptionKey.Length);
                cipher.Crypt(userValue, 0, 16);
            }
        }
        else
        {
            // Revision 2 encrypts the 32-byte padding constant with the key to form the user
            // value.
            cipher.KeySchedule(encryptionKey);
            cipher.Crypt(PaddingBytes, userValue);
        }
    }

    private static byte[] PadPassword(byte[] bl)
    {
        // Always returns 32 bytes. A null or empty password gives the padding constant itself, and
        // longer input is cut to 32 bytes. Shorter input is followed by the start of the padding
        // constant: a 5-byte password fills positions 0 to 4 and padding bytes 0 to 26 fill
        // positions 5 to 31.
        var bcb = new byte[32];
        if (bl == null || bl.Length == 0)
        {
            Array.Copy(PaddingBytes, 0, bcb, 0, 32);
            return bcb;
        }

        Array.Copy(bl, 0, bcb, 0, Math.Min(bl.Length, 32));
        if (bl.Length < 32)
        {
            Array.Copy(PaddingBytes, 0, bcb, bl.Length, 32 - bl.Length);
        }
        return bcb;
    }
}
