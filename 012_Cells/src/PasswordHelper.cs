/*
 * Opens and writes password-protected workbook containers. Reading starts from one named stream of
 * a compound Archive, whose bytes 0 and 2 pick one of three layouts: fixed 16-byte fields checked
 * by AgileDecryptor, a header handed whole to HashVerifier, or a length-prefixed salt and verifier
 * checked by CipherEngine4 in DecryptStandard. Each decrypt path tries the given password and, if
 * that fails and differs, a fixed fallback string from the pool, and reports failure as an
 * IncorrectPassword FormulaException. EncryptEntry writes header and content under the same two
 * stream names the decrypt paths read, and WriteEncryptedArchive encrypts package entries one by
 * one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Security;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;


internal sealed class PasswordHelper
{
    // Helper functions for decrypting xlsb files.
    private static System.IO.Stream DecryptStandard(Archive output, byte[] message, String password)
    {
        /*Decrypt compound file*/
        int offset = 8; //Version header

        /*Read variables from compound file*/
        int infoLength = BitConverter.ToInt32(message, offset);
        // These are header fields after the 8-byte version prefix and the length. Only the flags
        // are used below, handed to CipherEngine4 as its third argument.
        uint encryptionHeaderFlags = BitConverter.ToUInt32(message, offset + 12);
        uint encryptionHeaderSize = BitConverter.ToUInt32(message, offset + 16);
        uint encryptionVAlgId = BitConverter.ToUInt32(message, offset + 20);
        uint encryptionVAlgHashId = BitConverter.ToUInt32(message, offset + 24);

        // The salt-size field follows the variable-length info block. Example: infoLength 140 puts
        // the salt size at byte 152, a 16-byte salt at 156 and the 16-byte verifier input at 172.
        // After the skipped 4-byte length, the encrypted data starts at 192.
        offset = 12 + infoLength; //fixed size
        //Test offset inside bounds of message array
        //Sometimes the InfoLength is out of sync with data encoding in the file, leading to a possile array index out of bounds
        if (offset < 0 || offset > message.Length)
        {
            // For an out-of-range header the caller gets null instead of an exception, and
            // DecryptArchive passes that null on.
            return null;
        }

        int SaltSize = BitConverter.ToInt32(message, offset);
        offset += 4;

        //SaltSize + message to the constructor
        if (SaltSize < 0 || (offset + (long)SaltSize * 2) > message.Length)
        {
            return null;
        }
        byte[] EncryptSalt = new byte[SaltSize];
        byte[] EncryptVHI = new byte[SaltSize];
        Array.Copy(message, offset, EncryptSalt, 0, SaltSize);
        offset += SaltSize;

        Array.Copy(message, offset, EncryptVHI, 0, SaltSize);
        offset += SaltSize;

        offset += 4; //ignore VHV length

        // Everything after the verifier input goes to CheckVerifier as the encrypted verifier
        // data.
        byte[] EncryptedMessage = new byte[message.Length - offset];
        Array.Copy(message, offset, EncryptedMessage, 0, EncryptedMessage.Length);
        //检测工作簿是否加密，并且是否可以解密出来,并且文件是否能解码
        bool bEmptyPassword = String.IsNullOrEmpty(password);
        try
        {
            CipherEngine4 tmp = null;
            // An empty or null password becomes the fallback string, so the second attempt below
            // is skipped instead of repeating it.
            if (bEmptyPassword)
            {
                password = StringPool.Lookup(-187817197);
            }

            tmp = new CipherEngine4(password, EncryptSalt, (int)encryptionHeaderFlags);
            // The archive's content stream is decrypted only after the verifier matches for this
            // key.
            if (tmp.CheckVerifier(EncryptVHI, EncryptedMessage))
            {
                return tmp.Process(output.GetStorage().Stream(StringPool.Lookup(-187746903)));
            }


            // Second attempt with the fallback string, skipped when that string was already tried.
            if (password != StringPool.Lookup(-187817197))
            {
                tmp = new CipherEngine4(StringPool.Lookup(-187817197), EncryptSalt, (int)encryptionHeaderFlags);
                if (tmp.CheckVerifier(EncryptVHI, EncryptedMessage))
                {
                    return tmp.Process(output.GetStorage().Stream(StringPool.Lookup(-187746903)));
                }
            }

            throw new FormulaException(ErrorKind.IncorrectPassword, bEmptyPassword ? StringPool.Lookup(-187816150)
            : StringPool.Lookup(-187817281));
        }
        catch
        {
            // Any exception from the try ends up here and is reported as IncorrectPassword, with a
            // message chosen by whether a password was supplied. This includes the one thrown just
            // above and failures in CipherEngine4 or Process.
            if (bEmptyPassword)
            {
                throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187816150));
            }
            throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187817281));
        }
    }

    /// <summary>
    /// Tells whether the password opens the archive without decrypting the content stream. It
    /// returns false when the header stream is missing or anything throws.
    /// </summary>
    internal static bool VerifyPassword(Archive output, String password)
    {

        /*Decrypt compound file*/
        System.IO.MemoryStream encryptedPackageStream = output.GetStorage().Stream(StringPool.Lookup(-187746954));
        if (encryptedPackageStream == null)
            return false;
        byte[] message = new byte[(int)encryptedPackageStream.Length];
        encryptedPackageStream.Position = 0;
        encryptedPackageStream.Read(message, 0, message.Length);

        try
        {
            if (message[0] == 0x01 && message[2] == 0x01)
            {

                byte[] encryptedSalt = new byte[16];
                // 4 + 16 - 16 is 4, so the three 16-byte fields sit at 4, 20 and 36, the offsets
                // DecryptArchive reads.
                Array.Copy(message, 4 + 16 - 16, encryptedSalt, 0, 16);

                byte[] encryptedVerifierHashInput = new byte[16];
                Array.Copy(message, 4 + 32 - 16, encryptedVerifierHashInput, 0, 16);

                byte[] encryptedVerifierHashValue = new byte[16];
                Array.Copy(message, 4 + 48 - 16, encryptedVerifierHashValue, 0, 16);

                //Generate the encryption key
                AgileDecryptor stream = new AgileDecryptor(512);
                return stream.Decrypt(password, encryptedSalt,
                 encryptedVerifierHashInput, encryptedVerifierHashValue);
            }
            else if (message[0] == 0x04 && message[2] == 0x04)
            {
                // The password goes in as UTF-16LE bytes. A null password makes GetBytes throw,
                // and the catch turns that into false.
                HashVerifier bin = new HashVerifier(output, message, System.Text.Encoding.Unicode.GetBytes(password));
                return bin.ValidatePassword();
            }
            // No fallback password is tried here. Unlike DecryptStandard there are no explicit
            // bounds checks: an out-of-range offset or size throws and yields false.
            int offset = 8; //Version header

            /*Read variables from compound file*/
            int infoLength = BitConverter.ToInt32(message, offset);
            uint encryptionHeaderFlags = BitConverter.ToUInt32(message, offset + 12);
            BitConverter.ToUInt32(message, offset + 16);
            BitConverter.ToUInt32(message, offset + 20);
            BitConverter.ToUInt32(message, offset + 24);

            offset = 12 + infoLength; //fixed size
            int SaltSize = BitConverter.ToInt32(message, offset);
            offset += 4;

            byte[] EncryptSalt = new byte[SaltSize];
            byte[] EncryptVHI = new byte[SaltSize];

            Array.Copy(message, offset, EncryptSalt, 0, SaltSize);
            offset += SaltSize;

            Array.Copy(message, offset, EncryptVHI, 0, SaltSize);
            offset += SaltSize;

            offset += 4; //ignore VHV length

            byte[] EncryptedMessage = new byte[message.Length - offset];
            Array.Copy(message, offset, EncryptedMessage, 0, EncryptedMessage.Length);


            // Only the verifier is checked, and the content stream is never read.
            CipherEngine4 rc4 = new CipherEngine4(password, EncryptSalt, (int)encryptionHeaderFlags);
            return rc4.CheckVerifier(EncryptVHI, EncryptedMessage);
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Decrypts an encrypted package with the given password
    /// and gets a Stream object with decrypted content.
    /// </summary>
    /// <param name="output">Archive to read the encrypted data from.</param>
    /// <param name="password">Password for decription</param>
    /// <returns></returns>
    internal static System.IO.Stream DecryptArchive(Archive output, String password)
    {
        // The header stream is required. Its whole content is copied to message before the layout
        // is picked.
        System.IO.MemoryStream encryptedPackageStream = output.GetStorage().Stream(StringPool.Lookup(-187746954));
        if (encryptedPackageStream == null)
        {
            throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187747682));
        }

        byte[] message = encryptedPackageStream.ToArray();

        if (message[0] == 0x01 && message[2] == 0x01)
        {
            string originalPassword = StringPool.Lookup(-187817197);
            if (!String.IsNullOrEmpty(password))
            {
                originalPassword = password;
            }
            // Salt, verifier input and verifier value are three consecutive 16-byte fields
            // starting at byte 4.
            byte[] encryptedSalt = new byte[16];
            Array.Copy(message, 4, encryptedSalt, 0, 16);

            byte[] encryptedVerifierHashInput = new byte[16];
            Array.Copy(message, 20, encryptedVerifierHashInput, 0, 16);

            byte[] encryptedVerifierHashValue = new byte[16];
            Array.Copy(message, 36, encryptedVerifierHashValue, 0, 16);

            //Generate the encryption key
            AgileDecryptor stream = new AgileDecryptor(512);
            bool bInValid = true;

            if (!stream.Decrypt(originalPassword, encryptedSalt, encryptedVerifierHashInput,
            encryptedVerifierHashValue))
            {
                bInValid = true;
                if (originalPassword != StringPool.Lookup(-187817197))
                {
                    // A fresh decryptor is made for the fallback so that the block loop below uses
                    // the instance whose Decrypt accepted it.
                    stream = new AgileDecryptor(512);
                    if (stream.Decrypt(StringPool.Lookup(-187817197), encryptedSalt, encryptedVerifierHashInput,
                    encryptedVerifierHashValue))
                    {
                        bInValid = false;
                    }
                }
                // Reached with bInValid still true when the first try failed and the fallback was
                // either the same string or failed too.
                if (bInValid)
                    throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187817281));

            }

            System.IO.MemoryStream memoryStream = output.GetStorage().Stream(StringPool.Lookup(-187746903));

            byte[] buffer = new byte[16];
            // Content is read from byte 8 on, in 16-byte blocks, and the count rounds up. Example:
            // 40 content bytes give (40 + 15) / 16 = 3 blocks; the last Read returns 8 bytes and
            // only those 8 are written.
            memoryStream.Position = 8;
            System.IO.MemoryStream workbookStream = new System.IO.MemoryStream();
            for (int j = 0; j < (memoryStream.Length - 8 + 15) / 16; j++)
            {
                int count = memoryStream.Read(buffer, 0, buffer.Length);
                // Each block is decrypted with its byte offset into the content: 0, 16, 32 and so
                // on. The buffer is reused, so a short last block's tail holds stale bytes, which
                // writing only count bytes drops.
                byte[] tempBuffer = stream.Decrypt(buffer, 0, 16, (uint)j * 16);
                workbookStream.Write(tempBuffer, 0, count);
            }
            // Rewound so the caller reads the plaintext from the start.
            workbookStream.Position = 0;
            return workbookStream;
        }
        else if (message[0] == 0x04 && message[2] == 0x04)
        {
            string originalPassword = StringPool.Lookup(-187817197);
            if (!String.IsNullOrEmpty(password))
            {
                originalPassword = password;
            }
            HashVerifier bin;
            try
            {
                // HashVerifier gets the archive and the whole header. If the first password fails,
                // a new verifier is built for the fallback string.
                bin = new HashVerifier(output, message, System.Text.Encoding.Unicode.GetBytes(originalPassword));

                if (bin.ValidatePassword())
                    return bin.GetDecryptedStream();
                if (originalPassword != StringPool.Lookup(-187817197))
                {
                    bin = new HashVerifier(output, message, System.Text.Encoding.Unicode.GetBytes(StringPool.Lookup(-187817197)));
                    if (bin.ValidatePassword())
                        return bin.GetDecryptedStream();
                }
            }
            catch
            {
                // Exceptions from HashVerifier, including from GetDecryptedStream, are reported as
                // IncorrectPassword.
                throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187817281));
            }
            throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187817281));
        }
        else
        {
            /*Decrypt compound file*/
            System.IO.Stream output2 = DecryptStandard(output, message, password);
            // Both encrypted streams are dropped from storage once DecryptStandard returns,
            // whether with a stream or with null. If it throws, they stay.
            output.GetStorage().Remove(StringPool.Lookup(-187746954));
            output.GetStorage().Remove(StringPool.Lookup(-187746903));
            return output2;
        }
    }

    /// <summary>
    /// Wraps a raw compound-file stream in an Archive and decrypts it with DecryptArchive.
    /// </summary>
    internal static System.IO.Stream OpenDecrypted(System.IO.Stream stream, String password)
    {
        Archive compoundFile = new Archive(stream);
        return DecryptArchive(compoundFile, password);
    }

    internal static void EncryptEntry(Stream outputStream, MemoryStream encryptedSkipSheetStream, String password,
        int encryptedKeyLength, Archive orignalMemoryStream)
    {
        /*Encrypt compound file*/
        /*reset padding index to beginning of data*/
        encryptedSkipSheetStream.Seek(0, SeekOrigin.Begin);

        // The content was rewound above so Process reads it from the start. The header and the
        // encrypted content come from this one CipherEngine4 instance.
        CipherEngine4 tmp = new CipherEngine4(password, encryptedKeyLength);

        /*get header data*/
        MemoryStream encryptedSkipPackageStream = tmp.GetHeader();

        /*encrypt encrypted package workbook file*/
        MemoryStream tempEncryptedSkipSheetStream = tmp.Process(encryptedSkipSheetStream);
        encryptedSkipSheetStream = tempEncryptedSkipSheetStream;
        // A new compound file gets the header under the name DecryptArchive reads first, and the
        // content under the name the decrypt paths read content from.
        Archive tempCompoundFile = new Archive(Guid.Empty);
        tempCompoundFile.GetStorage().Stream(StringPool.Lookup(-187746954), encryptedSkipPackageStream);
        tempCompoundFile.GetStorage().Stream(StringPool.Lookup(-187746903), encryptedSkipSheetStream);
        // From the original archive only the entry with one specific name is copied; a null
        // archive contributes nothing.
        if (orignalMemoryStream != null)
            foreach (String eKey in orignalMemoryStream.GetStorage().Keys)
            {
                if (eKey == StringPool.Lookup(-187697100))
                    tempCompoundFile.GetStorage().Add(eKey, orignalMemoryStream.GetStorage()[eKey]);
            }
        tempCompoundFile.Save(outputStream);
    }

    /// <summary>
    /// Resets every entry, drops some and marks the rest for encryption. It then streams each kept
    /// entry into a new uncompressed Zip64 archive and writes the record list last.
    /// </summary>
    internal static void WriteEncryptedArchive(Stream outputStream, MemoryStream packageStream, String password)
    {
        ArrayList encryptedNames = new ArrayList();
        packageStream.Seek(0, SeekOrigin.Begin);
        using (Package package = Package.Open(packageStream))
        {
            OptionsParser parser = new OptionsParser();
            parser.Load(package);
            ArrayList records = parser.GetEntries();
            Hashtable entries = parser.GetHandlers();

            // Walks backwards so RemoveAt(i) only shifts records already visited.
            for (int i = records.Count - 1; i >= 0; i--)
            {
                ResourceRecord record = (ResourceRecord)records[i];
                // Each record and its entry are first cleared of encryption info, size and cipher.
                // Records neither removed nor encrypted are then written without them.
                record.SetEncryptionInfo(null);
                record.SetSize(-1);
                EncryptedEntry entry = (EncryptedEntry)entries[record.Label()];
                entry.SetCipher(null);
                // Records with this label prefix are removed and their entry slot set to null. The
                // same prefix is skipped when writing entries below.
                if (record.Label().StartsWith(StringPool.Lookup(-187815967)))
                {
                    records.RemoveAt(i);
                    entries[record.Label()] = null;
                }
                else if (!record.Label().EndsWith(StringPool.Lookup(-187744852)))
                {
                    // Records whose label lacks the given suffix get new EncryptionInfo, with the
                    // stored size being the raw, unencrypted length. Their labels are remembered
                    // so the writing loop encrypts them.
                    EncryptionInfo info = EncryptionInfo.Create(StringPool.Lookup(-187816105), StringPool.Lookup(-187816509),
                        StringPool.Lookup(-187816872), 16, 1024, StringPool.Lookup(-187695750), 20);
                    record.SetEncryptionInfo(info);
                    record.SetSize(entry.ReadRaw().Length);
                    entry.SetCipher(info);
                    encryptedNames.Add(record.Label());
                }
            }

            ArchiveWriter writer = new ArchiveWriter(outputStream);
            writer.SetZip64Mode(ByteValue2.Always);
            writer.SetCompressionLevel(CompressionLevel.None);
            foreach (PackageEntry packageEntry in package)
            {
                // Entries with the removed prefix and one further named entry are left out of the
                // output.
                if (!packageEntry.Name().StartsWith(StringPool.Lookup(-187815967)) && !(packageEntry.Name() == StringPool.Lookup(-187815952)))
                {
                    if (!encryptedNames.Contains(packageEntry.Name()))
                    {
                        // Entries not marked for encryption are copied as they are, with a fresh
                        // modification time.
                        writer.PutNextEntry(packageEntry.Name()).SetLastModified(DateTime.Now);
                        Compressor.CopyEntry(package, packageEntry, writer);
                    }
                    else
                    {
                        // Marked entries are encrypted with the password by their EncryptedEntry
                        // and written with all flags cleared.
                        byte[] data = ((EncryptedEntry)entries[packageEntry.Name()]).Encrypt(password);
                        PackageEntry newEntry = writer.PutNextEntry(packageEntry.Name());
                        newEntry.SetLastModified(DateTime.Now);
                        newEntry.SetFlags(ArchiveFlags.None);
                        writer.Write(data, 0, data.Length);
                    }
                    writer.CloseEntry();
                }
            }

            // The records left after removals are written into the same archive through
            // XmlSignatureWriter, before Finish closes it.
            XmlSignatureWriter signatureWriter = new XmlSignatureWriter(parser.GetDisplayName(), parser.GetDescription());
            signatureWriter.SetEntries(records);
            signatureWriter.WriteTo(writer);
            writer.Finish();
        }
    }
}
