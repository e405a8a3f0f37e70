/// <summary>
/// Identifies a document's format from its leading bytes, from the named streams of a compound
/// archive or from the parts of a zip package, and maps format kinds to save options, extensions,
/// MIME strings, GUIDs and the other format enums. Detect does the main work: it reads eight bytes
/// and compares them with a set of constants. On the archive constant it opens an Archive and
/// probes named streams in a fixed order, on the other constants it picks a kind directly, and
/// otherwise it falls back to text sniffing, image detection, the path's extension or a delimiter
/// scan. Zip content goes through ClassifyZipPackage, which tries the package's content-types part
/// before looking at entry names. Results build up in one FlagState whose Kind, Encrypted,
/// Compressed, Signed, Sealed and Key are set along the way, and most probes seek the stream back
/// so the caller can read it again.
/// </summary>
internal sealed class FormatDetector {
    /// <summary>
    /// Picks the change kind for a format. The legacy binary kinds give Legacy and the Open XML
    /// package kinds give OpenXml. SpreadsheetML gives Legacy only when forceLegacy is set. Any
    /// other kind returns current unchanged, so SelectResult(Pdf, OpenXml, true) still returns
    /// OpenXml.
    /// </summary>
    internal static ChangeKind SelectResult(DocumentFormat2 kind, ChangeKind current, bool forceLegacy)
    {
        DocumentFormat2 value = kind;
        switch (value)
        {
        case DocumentFormat2.Excel97To2003: case DocumentFormat2.Excel95: case DocumentFormat2.Excel4: case DocumentFormat2.Excel3: case DocumentFormat2.Excel2: case DocumentFormat2.Xlt:
          return ChangeKind.Legacy;
        // SpreadsheetML is the only kind whose result depends on forceLegacy; without the flag it
        // keeps the caller's current value.
        case DocumentFormat2.SpreadsheetML:
          if(forceLegacy)
          return ChangeKind.Legacy;
          return current;
        case DocumentFormat2.Xlsx: case DocumentFormat2.Xlsm: case DocumentFormat2.Xltx: case DocumentFormat2.Xltm: case DocumentFormat2.Xlam: case DocumentFormat2.Xlsb:
          return ChangeKind.OpenXml;
        default:
          return current;
        }
    }
    /// <summary>
    /// Peeks four bytes and compares them, read as a little-endian int, with the same constant
    /// Detect uses to send a stream to ClassifyZipPackage. The stream must be readable and
    /// seekable, and it must be positioned where the signature starts.
    /// </summary>
    internal static bool IsZipStream(System.IO.Stream stream)
    {
      int signature = new System.IO.BinaryReader(stream).ReadInt32();
      // Seeks back over the four bytes just read, so the caller's position is unchanged and the
      // stream can be parsed again from the same place.
      stream.Seek(-4, System.IO.SeekOrigin.Current);
      return signature == 0x04034b50;
    }
    /// <summary>
    /// Checks a byte buffer against the eight-byte constant that makes Detect open a compound
    /// Archive. A null buffer or one shorter than eight bytes returns false without reading.
    /// </summary>
    internal static bool IsOleBytes(byte[] data)
    {
      if(data == null||data.Length < 8)
      return false;
      // BitConverter reads the first eight bytes in the machine's byte order. The hex literal does
      // not fit in a signed long, so unchecked is needed to cast it to the long bit pattern.
      return System.BitConverter.ToInt64(data, 0) == unchecked((long)0xE11AB1A1E011CFD0L);
    }
    /// <summary>
    /// True when the folder has no stream under this pooled name. GetStream returning null is
    /// treated as absence.
    /// </summary>
    internal static bool IsMissingPart(ResourceFolder folder)
    {
      return folder.GetStream(StringPool.Lookup(-187705335)) == null;
    }
    /// <summary>
    /// True when the folder has a stream under this pooled name, the same name Detect checks to
    /// report Mpp.
    /// </summary>
    internal static bool HasPart(ResourceFolder folder)
    {
      return folder.GetStream(StringPool.Lookup(-187705284)) != null;
    }
    /// <summary>
    /// Detects from a stream alone. With no path the extension fallback in Detect is skipped and
    /// the delimiter scan is used instead.
    /// </summary>
    internal static FlagState DetectFromStream(System.IO.Stream stream)
    {
      return FormatDetector.Detect((string)null, stream, (ResourceFolder)null, (string)null);
    }
    /// <summary>
    /// Same as DetectFromStream but forwards a password. Detect uses it only for the nested stream
    /// and the encrypted-package branch.
    /// </summary>
    internal static FlagState DetectFromStreamNamed(System.IO.Stream stream, string password)
    {
      return FormatDetector.Detect((string)null, stream, (ResourceFolder)null, password);
    }
    /// <summary>
    /// Returns whether IsEncryptedPackage reports the password as verified for this stream. No
    /// folder is given, so the archive is opened from the stream.
    /// </summary>
    internal static bool IsEncryptedFile(System.IO.Stream stream, string password)
    {
      return FormatDetector.IsEncryptedPackage(stream, (ResourceFolder)null, password);
    }
    /// <summary>
    /// Opens the file read-only and runs Detect with the path, so an unknown result can still fall
    /// back to the file extension. The stream is disposed before the FlagState is returned.
    /// </summary>
    public static FlagState DetectFromFile(string path)
    {
      FlagState result;
      // FileShare.ReadWrite lets the file be detected while another handle has it open for reading
      // or writing.
      using(System.IO.FileStream stream=System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
      {
        result = FormatDetector.Detect(path, (System.IO.Stream)stream, (ResourceFolder)null, (string)null);
      }
      return result;
    }
    /// <summary>
    /// Same as DetectFromFile but passes the password through to Detect.
    /// </summary>
    public static FlagState DetectFromFileWithPassword(string path, string password)
    {
      FlagState result;
      using(System.IO.FileStream stream=System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
      {
        result = FormatDetector.Detect(path, (System.IO.Stream)stream, (ResourceFolder)null, password);
      }
      return result;
    }
    /// <summary>
    /// Looks two folder levels down by pooled names and reports whether any key in the inner folder
    /// contains a pooled substring. If either folder is missing it returns false.
    /// </summary>
    internal static bool ContainsPackageKey(ResourceFolder folder){
      ResourceFolder child = folder.GetFolder(StringPool.Lookup(-187697100));
      if(child == null)
        return false;
      ResourceFolder inner = child.GetFolder(StringPool.Lookup(-187812602));
      if(inner == null)
        return false;
      System.Collections.IEnumerator keys=inner.GetKeyList().GetEnumerator();
      while(keys.MoveNext())
      {
        // The key is upper-cased with the current culture before the substring test, so the pooled
        // substring must itself be in upper case to match.
        if(((string)keys.Current).ToUpper().IndexOf(StringPool.Lookup(-187812590)) != (-1))
          return true;
      }
      return false;
    }
    /// <summary>
    /// Walks records from the start of a workbook stream, each read as a two-byte type and, where a
    /// body follows, a two-byte length. Matching records update state. The loop ends only through a
    /// return, either on type 0x0060 or on any type not listed, so it reads just the leading
    /// records. Each case must consume exactly its own body or the next type would be read out of
    /// place.
    /// </summary>
    internal static void ReadBiffRecords(EofTrackingReader reader, FlagState state, string password)
    {
      byte[] data = null;
      int recordType = 0;
      int length = 0;
      // One two-byte scratch buffer is shared by every ReadUInt16 call in the loop.
      byte[] buffer = new byte[2];
      while(true)
      {
        recordType = reader.ReadUInt16(buffer);
        switch(recordType)
        {
        // This record type fixes the kind as Xlt and stops scanning at once.
        case 0x0060:
          state.Kind = DocumentFormat2.Xlt;
          return;
        // Reads the record body and tries the password against it. Compressed is set first and is
        // cleared again only when the body verifies with the default pooled password, so a file
        // that opens without a user password is not flagged.
        case 47:
          // A null or empty password is replaced with the default pooled password, so the verify
          // step always has a non-null string.
          string effectivePassword = string.IsNullOrEmpty(password)?StringPool.Lookup(-187817197):password;
          length = reader.ReadUInt16(buffer);
          data = new byte[length];
          reader.ReadBytes(data);
          state.Compressed = true;
          state.Signed = FormatDetector.DecryptEncryptionInfo(data, effectivePassword);
          if(!state.Signed)
            continue;
          if(!(effectivePassword == StringPool.Lookup(-187817197)))
            continue;
          state.Compressed = false;
          continue;
        // This record type is skipped by its length without being interpreted.
        case 134:
          length = reader.ReadUInt16(buffer);
          reader.SeekRelative(length);
          continue;
        // This type breaks out of the switch to the shared body read below. It is the only type
        // that reaches that code.
        case 2057:
          break;
        // Any other record type ends the scan, leaving the kind as the caller set it.
        default:
          return;
        }
        length = reader.ReadUInt16(buffer);
        data = new byte[length];
        reader.ReadBytes(data);
        // Compares the first two bytes of the body, read in the machine's byte order, with a fixed
        // value. BitConverter.ToInt16 throws if the body is shorter than two bytes.
        if(System.BitConverter.ToInt16(data, 0) == 1664)
        state.Kind = DocumentFormat2.Excel97Variant;
      }
    }
    /// <summary>
    /// Checks a password against an encryption-info record body in one of three layouts, chosen by
    /// its leading bytes. Each layout passes its own fields to a different verifier. Any exception
    /// during parsing or verification, including an index beyond the buffer, is turned into a
    /// FormulaException of kind IO.
    /// </summary>
    internal static bool DecryptEncryptionInfo(byte[] data, string password)
    {
      bool result;
      byte[] salt;
      byte[] verifier;
      ushort hash;
      ushort key;
      try
      {
        // The first layout is taken whenever the first two bytes are zero, before the other
        // checks. Its hash sits at offset 2 and its key at offset 4.
        if(data[0] == 0 && data[1] == 0)
        {
          hash = (ushort)System.BitConverter.ToUInt16(data, 2);
          key = System.BitConverter.ToUInt16(data, 4);
          result = ExternalSettings.VerifyPassword(password, key, hash);
          return result;
        }
        // The second layout is chosen when byte 4 is 1. It holds three 16-byte blocks at offsets
        // 6, 22 and 38, so the buffer needs at least 54 bytes.
        if(data[4] == 1)
        {
          salt = new byte[16];
          verifier = new byte[16];
          byte[] verifierHash = new byte[16];
          System.Array.Copy(data, 6, salt, 0, 16);
          System.Array.Copy(data, 22, verifier, 0, 16);
          System.Array.Copy(data, 38, verifierHash, 0, 16);
          AgileDecryptor decryptor = new AgileDecryptor();
          result = decryptor.VerifyPassword(password, salt, verifier, verifierHash);
          return result;
        }
        // The third layout has a length-prefixed header. The header size is read at offset 10,
        // fixed fields at 22, 26, 30 and 34, and a UTF-16 provider name starts at 46 and runs size
        // minus 34 bytes. For example, with a size of 40 the provider takes bytes 46 to 51, the
        // salt size is read at 54 and the salt starts at 58.
        int size = System.BitConverter.ToInt32(data, 10);
        int offset = 10;
        uint flags = (uint)System.BitConverter.ToUInt32(data, offset + 12);
        uint algorithm = (uint)System.BitConverter.ToUInt32(data, offset + 16);
        uint hashAlgorithm = (uint)System.BitConverter.ToUInt32(data, offset + 20);
        uint keySize = (uint)System.BitConverter.ToUInt32(data, offset + 24);
        string provider = System.Text.Encoding.Unicode.GetString(data, offset + 36, size - 34);
        // Jumps past the header: 10 bytes before the size field, 4 for the field itself and size
        // bytes of header.
        offset = 14 + size;
        size = System.BitConverter.ToInt32(data, offset);
        offset += 4;
        byte[] saltBytes = new byte[size];
        byte[] encryptedVerifier = new byte[size];
        System.Array.Copy(data, offset, saltBytes, 0, size);
        offset += size;
        System.Array.Copy(data, offset, encryptedVerifier, 0, size);
        offset += size;
        size = System.BitConverter.ToInt32(data, offset);
        byte[] encryptedVerifierHash = new byte[size];
        offset += 4;
        System.Array.Copy(data, offset, encryptedVerifierHash, 0, size);
        offset += size;
        // The salt, provider, key size and algorithm identifiers parsed above configure the
        // verifier, which then checks the encrypted verifier against its hash.
        BinaryDecryptor binaryDecryptor = new BinaryDecryptor(password, saltBytes, provider, keySize, 0, algorithm, flags, hashAlgorithm);
        result = binaryDecryptor.VerifyPassword(encryptedVerifier, encryptedVerifierHash);
        return result;
      }
      catch (System.Exception)
      {
        throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187812380));
      }
    }
    /// <summary>
    /// Runs the same archive probing as Detect but returns only whether the password verified. A
    /// password is verified either by the workbook records in ReadBiffRecords or by the
    /// encrypted-package branch. A stream that does not start with the archive constant leaves
    /// Signed as the new FlagState has it.
    /// </summary>
    internal static bool IsEncryptedPackage(System.IO.Stream stream, ResourceFolder folder, string password)
    {
      FlagState state = new FlagState();
      byte[] header;
      System.IO.MemoryStream workbook;
      int code;
      Archive archive;
      long signature;
      long position = 0;
      
      // Starting from the archive constant means that with a null stream the archive branch still
      // runs, using the folder passed in and skipping every stream seek.
      signature = unchecked((long)0xE11AB1A1E011CFD0L);
      if (stream != null)
      {
        // A stream of 8 bytes or fewer cannot hold the 8-byte signature read below, so it is
        // reported as unreadable, which here returns false.
        if (stream.Length <= 8)
        {
          state.Kind = DocumentFormat2.Unknown;
          return false;
        }
        // The position is saved before peeking so it can be restored at the end of the archive
        // branch.
        position = stream.Position;
        signature = new System.IO.BinaryReader(stream).ReadInt64();
        stream.Seek(-8, System.IO.SeekOrigin.Current);
      }
      
      code = (int)(signature & 0xFFFFL);
      archive = null;
      if (signature == unchecked((long)0xE11AB1A1E011CFD0L))
      {
        try
        {
          // An archive is opened here only when no folder was supplied. Later, archive being
          // non-null tells the encrypted-package branch that it may verify the password.
          if (folder == null)
          {
            archive = new Archive(stream, true);
            folder = archive.GetRootFolder();
          }
        }
        catch(System.Exception)
        {
          throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187812380));
        }
        // The folder's identifier and the package-key test are recorded before the named-stream
        // probes, so they are set whichever probe matches.
        state.Key = folder.Identifier();
        state.Encrypted = FormatDetector.ContainsPackageKey(folder);
        // The first stream name that exists wins: this one, then the encrypted-package stream,
        // then the older workbook stream.
        if (folder.GetStream(StringPool.Lookup(-187746995)) != null)
        {
          state.Kind = DocumentFormat2.Excel97To2003;
          System.IO.MemoryStream book = folder.GetStream(StringPool.Lookup(-187746995));

          // Unlike Detect, the caller's password reaches ReadBiffRecords here, so an encryption
          // record in the workbook can set Signed.
          FormatDetector.ReadBiffRecords(new EofTrackingReader(book), state, password);
        
          // Rewinds the in-memory stream after scanning so later readers start at its beginning.
          book.Seek(0, System.IO.SeekOrigin.Begin);
        }
        else if (folder.GetStream(StringPool.Lookup(-187746903)) != null)
        {
          // Compressed is set unconditionally for this branch. Signed is set only when the archive
          // was opened here, so with a supplied folder it stays unset.
          state.Kind = DocumentFormat2.EncryptedOoxml;
          state.Compressed =true;
          if (archive != null)
              state.Signed =PasswordHelper.VerifyPassword(archive, password);
        }
        else if (folder.GetStream(StringPool.Lookup(-187747037)) != null)
        {

          // Reads six header bytes from the older workbook stream and rewinds it. The first four
          // bytes, read as a little-endian int, choose among the older kinds.
          workbook = folder.GetStream(StringPool.Lookup(-187747037));
          header = new byte[6];
          workbook.Read(header, 0, header.Length);
          workbook.Seek(0, System.IO.SeekOrigin.Begin);

          code = System.BitConverter.ToInt32(header, 0);

          // The three exact four-byte codes are tested first. Failing those, a specific six-byte
          // pattern marks a workbook that gets the full record scan, and anything else is reported
          // as Excel95.
          if (code == 0x00060209)
            state.Kind = DocumentFormat2.Excel3;
          else if (code == 0x00040009)
            state.Kind = DocumentFormat2.Excel2;
          else if (code == 0x00060409)
            state.Kind = DocumentFormat2.Excel4;
          else if (header[0] == 9 && header[1] == 8 && header[2] == 0x10 && header[3] == 0 && header[4] == 0 && header[5] == 6)//Vaild Excel97 Stream
          {
            state.Kind = DocumentFormat2.Excel97To2003;
            workbook.Seek(0, System.IO.SeekOrigin.Begin);

            FormatDetector.ReadBiffRecords(new EofTrackingReader(workbook), state, password);

            workbook.Seek(0, System.IO.SeekOrigin.Begin);
          }
          else
            state.Kind = DocumentFormat2.Excel95;
          
        }
      
        // Restores the caller's stream position after probing. No seek is attempted when only a
        // folder was given.
        if(stream != null)
         stream.Seek(position, System.IO.SeekOrigin.Begin);
      }
      // Returns only the password result. The kind and flags gathered in state are discarded.
      return state.Signed; 
    }
    /// <summary>
    /// Classifies a document in three stages. First it peeks eight bytes. If they equal the archive
    /// constant it probes named streams inside the archive. If their low bytes match other
    /// constants it picks a kind directly. Otherwise it asks text and image sniffers and, if those
    /// fail, uses the path's extension or a delimiter scan. The stream, when given, must be
    /// seekable. The folder, when given, replaces opening an archive.
    /// </summary>
    internal static FlagState Detect(string path, System.IO.Stream stream, ResourceFolder folder, string password)
    {
      FlagState result = new FlagState();
      long signature;
      byte[] header;
      Archive archive;
      System.IO.MemoryStream workbook;
      string extension;
      long position = 0;
      int code;
      System.IO.BinaryReader reader = null;
      
      // When stream is null, signature keeps this constant, so the archive branch runs against the
      // supplied folder.
      signature = unchecked((long)0xE11AB1A1E011CFD0L);
      if (stream != null)
      {
        // Streams too short to hold the eight-byte peek return Unknown at once, before the
        // position is saved or any byte is read.
        if (stream.Length <= 8)
        {
          result.Kind = DocumentFormat2.Unknown;
          return result;
        }
        position = stream.Position;
        // The reader is kept so the text sniffer further down can reuse it at the same position.
        reader = new System.IO.BinaryReader(stream);
        signature = reader.ReadInt64();
        stream.Seek(-8, System.IO.SeekOrigin.Current);
      }
      code = (int)(signature & 0xFFFFL);
      archive = null;
      if (signature == unchecked((long)0xE11AB1A1E011CFD0L))
      {
        try
        {
          if (folder == null)
          {
            // Failure to open the archive, for example on a truncated file, is reported as a
            // FormulaException of kind IO, not as an Unknown kind.
            archive = new Archive(stream, true);
            folder = archive.GetRootFolder();
          }
        }
        catch(System.Exception)
        {
          throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187812380));
        }
        result.Key = folder.Identifier();
        result.Encrypted = FormatDetector.ContainsPackageKey(folder);
        // Stream names are probed in a fixed order and only the first existing name applies. An
        // archive holding both the workbook stream and a document stream is reported as
        // Excel97To2003.
        if (folder.GetStream(StringPool.Lookup(-187746995)) != null)
        {
          result.Kind = DocumentFormat2.Excel97To2003;
      
          System.IO.MemoryStream book = folder.GetStream(StringPool.Lookup(-187746995));

          // A null password is passed here, so ReadBiffRecords substitutes the default password
          // when it meets an encryption record.
          FormatDetector.ReadBiffRecords(new EofTrackingReader(book), result, null);

          book.Seek(0, System.IO.SeekOrigin.Begin);
        }
        else if (folder.GetStream(StringPool.Lookup(-187812358)) != null)
        {
          result.Kind = DocumentFormat2.Vsd;
        }
        else if (folder.GetStream(StringPool.Lookup(-187812393)) != null)
        {
          result.Kind = DocumentFormat2.Vsd;
        }
        else if (folder.GetStream(StringPool.Lookup(-187747020)) != null)
        {
          // Marks the kind as Doc and reads the first four bytes of that stream. A 16-bit value at
          // offset 2 that is at most 101 sets Sealed. The stream is then rewound.
          result.Kind = DocumentFormat2.Doc;
          System.IO.MemoryStream document = folder.GetStream(StringPool.Lookup(-187747020));
          {
            byte[] fib = new byte[4];
            document.Read(fib, 0, 4);
            if (System.BitConverter.ToInt16(fib, 2) <= 101)
              result.Sealed = true;

            document.Seek(0, System.IO.SeekOrigin.Begin);
          }
        }
        else if (folder.GetStream(StringPool.Lookup(-187746842)) != null)
        {
          result.Kind = DocumentFormat2.Ppt;
        }
        else if (folder.GetStream(StringPool.Lookup(-187746853)) != null)
        {
          // This stream is itself detected recursively with the same path and password. A
          // recognised inner kind is returned as the whole result; otherwise detection carries on
          // with this result.
          FlagState nested = FormatDetector.Detect(path, (System.IO.Stream)folder.GetStream(StringPool.Lookup(-187746853)), (ResourceFolder)null, password);
          if (nested.GetKind()!=DocumentFormat2.Unknown)
            return nested;
        }
        else if (folder.GetStream(StringPool.Lookup(-187746903)) != null)
        {
          // Handles the encrypted-package stream. It tries the default pooled password first: if
          // that fails, Compressed is set and the caller's password is used, otherwise the default
          // is used. When the chosen password is non-empty, it decrypts, classifies the decrypted
          // zip and sets Signed. Any exception from decrypting is swallowed, leaving the kind as
          // EncryptedOoxml.
          result.Kind = DocumentFormat2.EncryptedOoxml;
      
          if (archive != null)
          {
            result.Compressed = !PasswordHelper.VerifyPassword(archive, StringPool.Lookup(-187817197));
            if (result.Compressed) extension = password;
            else extension = StringPool.Lookup(-187817197);
            if (!string.IsNullOrEmpty(extension))
            {
              try
              {
                // A null decrypted stream leaves the kind as EncryptedOoxml and Signed unset.
                System.IO.Stream decrypted = PasswordHelper.DecryptPackage(archive, extension);
                if (decrypted != null)
                {
                  FormatDetector.ClassifyZipPackage(result, decrypted);
                  // Returns the outer stream to the saved position after the decryption step.
                  stream.Seek(position, System.IO.SeekOrigin.Begin);
                  result.Signed = true;
                }
              }catch(System.Exception)
              {
              }
            }
          }
          else result.Compressed = true;
        }
        else if (folder.GetStream(StringPool.Lookup(-187747037)) != null)
        {
          // Same older-workbook decoding as in IsEncryptedPackage: four exact codes, then the
          // six-byte pattern that triggers a record scan, and Excel95 otherwise.
          workbook = folder.GetStream(StringPool.Lookup(-187747037));
          header = new byte[6];
          workbook.Read(header, 0, header.Length);
          workbook.Seek(0, System.IO.SeekOrigin.Begin);

          code = System.BitConverter.ToInt32(header, 0);
          if (code == 0x00060209)
            result.Kind = DocumentFormat2.Excel3;
          else if (code == 0x00040009)
            result.Kind = DocumentFormat2.Excel2;
          else if (code == 0x00060409)
            result.Kind = DocumentFormat2.Excel4;
          else if (header[0] == 9 && header[1] == 8 && header[2] == 0x10 && header[3] == 0 && header[4] == 0 && header[5] == 6)//Vaild Excel97 Stream
          {
            result.Kind = DocumentFormat2.Excel97To2003;
            workbook.Seek(0, System.IO.SeekOrigin.Begin);

            FormatDetector.ReadBiffRecords(new EofTrackingReader(workbook), result, null);

            workbook.Seek(0, System.IO.SeekOrigin.Begin);
          }
          else
            result.Kind = DocumentFormat2.Excel95;
          
        }
        else if (folder.GetStream(StringPool.Lookup(-187705284)) != null)
        {
          result.Kind = DocumentFormat2.Mpp;
        }
        else if (folder.GetStream(StringPool.Lookup(-187812445)) != null)
        {
          result.Kind = DocumentFormat2.Bin;
        }
        else if (folder.GetFolder(StringPool.Lookup(-187812423)) != null)
        {
          result.Kind = DocumentFormat2.Msg;
        }
        else if (folder.Identifier().CompareTo(KnownGuids.KnownGuid13) == 0 )
        {
          // A folder whose identifier equals this known GUID is treated as a message even when
          // none of its named streams matched.
          result.Kind = DocumentFormat2.Msg;
        }
        // This key scan runs after the whole probe chain, so a key starting with the pooled prefix
        // overrides any kind chosen above, including Excel97To2003.
        foreach (object key in folder.Keys)
        {
          if (((string)key).StartsWith(StringPool.Lookup(-187812469)))
          {
            result.Kind = DocumentFormat2.Msg;
            break;
          }
        }
            
        // Restores the caller's position after the archive probes, which may have read the stream
        // through the Archive.
        if(stream != null)
          stream.Seek(position, System.IO.SeekOrigin.Begin);
      }
      else if ((signature & 0xFFFFFFFF) == 0x00060409)
      {
        // These masks keep the low 32 bits of the little-endian eight-byte read, which are the
        // first four bytes. For example, bytes 09 04 06 00 give 0x00060409 and so Excel4.
        result.Kind = DocumentFormat2.Excel4;
      }
      else if ((signature & 0xFFFFFFFF) == 0x00060209)
      {
        result.Kind = DocumentFormat2.Excel3;
      }
      else if ((signature & 0xFFFFFFFF) == 0x00040009)
      {
        result.Kind = DocumentFormat2.Excel2;
      }
      else if ((signature & 0xFFFFFFFF) == 0x00080809)
      {
        result.Kind = DocumentFormat2.Excel95;
      }
      else if ((signature & 0xFFFFFFFF) == 0x00060809)
      {
        result.Kind = DocumentFormat2.Excel95;
      }
      else if ((signature & 0xFFFFFFFF) == 0x46445025)
      {
        result.Kind = DocumentFormat2.Pdf;
      }
      else if ((signature & 0xFFFFFFFF) == 0x04034B50)
      {
        // The zip package is classified straight from the caller's stream, and the stream is then
        // returned to its saved position.
        FormatDetector.ClassifyZipPackage(result, stream);
        stream.Seek(position, System.IO.SeekOrigin.Begin);
      }
      else if ((signature & 0xFFFFFFFF) == 0x7B5C52E4)
      {
        result.Kind = DocumentFormat2.OneNote;
      }
      else if ((signature & 0xFFFFFFFF) == 0x43FF2FA1)
      {
        result.Kind = DocumentFormat2.OneNote;
      }
      else if ((signature & 0xFFFFFFFF) == 0x4643534D)
      {
        result.Kind = DocumentFormat2.OneNotePackage;
      }
      else if ((signature & 0xFFFF) == 0x8b1f)
      {
        // The two-byte tests come after every four-byte test, so a four-byte match always takes
        // precedence over a shorter one.
        result.Kind = DocumentFormat2.GZip;
      }
      else if ((signature & 0xFFFF) == 0x4D42)
      {
        result.Kind = DocumentFormat2.Bmp;
      }
      else if ((signature & 0xFFFFFF) == 0)
      {
        // Leading bytes whose low three are all zero are reported as Unknown without running the
        // text or image sniffers.
        result.Kind = DocumentFormat2.Unknown;
      }
      else
      {
        // Only streams that matched no constant reach the text sniffer. Its integer result is
        // mapped to a kind, and any unmapped value hands the stream to image detection.
        int fileType = FormatUtilities.DetectFormatBySignature(stream, reader, signature);
        switch (fileType)
        {
        case 11:
          result.Kind = DocumentFormat2.Markdown;
          break;
        case 7:
          result.Kind = DocumentFormat2.Json;
          break;
        case 6:
          result.Kind = DocumentFormat2.Svg;
          break;
        case 5:
          result.Kind = DocumentFormat2.SpreadsheetML;
          break;
        case 1:
          result.Kind = DocumentFormat2.Xml;
          break;
        case 2:
          result.Kind = DocumentFormat2.Html;
          break;
        case 3:
          result.Kind = DocumentFormat2.MHtml;
          break;
        case 8:
          result.Kind = DocumentFormat2.XHtml;
          break;
        case 9:
          result.Kind = DocumentFormat2.Chm;
          break;
        case 4:
          result.Kind = DocumentFormat2.Fods;
          break;
        default:
          {
            // The image code from BiffStreamReader is mapped through BiffToKind, which gives
            // Unknown for unrecognised images and so triggers the fallbacks below.
            ImageFormatCode imageFormat = BiffStreamReader.DetectImageFormat(stream);
            result.Kind = FormatDetector.BiffToKind(imageFormat);
          }
          break;
        }
        // The two fallbacks exclude each other: with a path only the extension is consulted, and
        // without one only the delimiter scan runs. A path with an unlisted extension therefore
        // stays Unknown.
        if (result.Kind == DocumentFormat2.Unknown)
        {
          if (path != null)
          {
            // The extension is lower-cased before comparison. Path.GetExtension returns an empty
            // string when the path has no extension, so only an invalid path would reach the null
            // check.
            string fileExtension = System.IO.Path.GetExtension(path);
            if (fileExtension != null)
            {
              extension = fileExtension.ToLower();
              if (extension == StringPool.Lookup(-187812763))
              {
                result.Kind = DocumentFormat2.Csv;
              }
              else if (extension == StringPool.Lookup(-187812754))
              {
                result.Kind = DocumentFormat2.Dif;
              }
              else if (extension == StringPool.Lookup(-187812749))
              {
                result.Kind = DocumentFormat2.Chm;
              }
              else if (extension == StringPool.Lookup(-187812796) || extension == StringPool.Lookup(-187812786))
              {
                result.Kind = DocumentFormat2.Markdown;
              }
            }
          }
          else
          {
            // A delimiter of 9 gives TabDelimited and 44 gives Csv. Any other value, including -1,
            // leaves the kind Unknown.
            int delimiter = FormatUtilities.DetectDelimiter(stream);
            if (delimiter != -1)
            {
              switch (delimiter)
              {
              case 9:
                result.Kind = DocumentFormat2.TabDelimited;
                break;
              case 44:
                result.Kind = DocumentFormat2.Csv;
                break;
              }
            }
          }
        }
      }
      return result;
       
    }
    /// <summary>
    /// Opens the stream as a package and tries the content-types part first. Entry names are
    /// consulted only when that attempt returns false. The package is closed before returning. The
    /// caller is responsible for the stream's position.
    /// </summary>
    private static void ClassifyZipPackage(FlagState state, System.IO.Stream stream)
    {
      Package package = Package.Open(stream);
      // TryReadOpenXmlKind returns true even when it found no matching content type, so in that
      // case the entry checks below are skipped and the kind stays Unknown.
      if (!FormatDetector.TryReadOpenXmlKind(package, state))
      {
        // The entry name tested here is the same pooled string ReadWorkbookPart later matches as
        // an attribute value.
        if (package.IndexOfEntry(StringPool.Lookup(-187747259), true) != (-1))
        {
          FormatDetector.ReadWorkbookPart(state, package);
        }
        else if (package.IndexOfEntry(StringPool.Lookup(-187747241), true) != (-1))
        {
          state.Kind = DocumentFormat2.Numbers;
        }
        else if (package.IndexOfEntry(StringPool.Lookup(-187747289), true) != (-1))
        {
          state.Kind = DocumentFormat2.Zip;
        }
        else if (package.IndexOfEntry(StringPool.Lookup(-187747273), true) != (-1))
        {
          // This entry marks the zip as Compressed as well as Zip. The next check falls back to
          // sheet-like entry names.
          state.Kind = DocumentFormat2.Zip;
          state.Compressed =true;
        }
        else if (FormatDetector.HasSheetEntries(package))
        {
          state.Kind = DocumentFormat2.Zip;
        }
      }
      package.Close();
    }
    /// <summary>
    /// Reads the package's manifest part and refines the kind from its media types. Ods is set up
    /// front, so Ods remains the result when the part is missing or empty. The scan stops once both
    /// a known media type and the root entry have been seen.
    /// </summary>
    internal static void ReadWorkbookPart(FlagState state, Package package)
    {
      state.Kind = DocumentFormat2.Ods;
      TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187815952), true);
      if(reader == null)
        return;
      reader.MoveToContent();
      if (reader.IsEmptyElement())
      {
        reader.Close();
        return;
      }
      bool typeFound=false;
      bool rootFound = false;
      reader.ReadStartElement();
      while(NodeLookup.ReadToElement(reader))
      {
        if (reader.LocalName() == StringPool.Lookup(-187812770))
        {
          // Elements without the media-type attribute are skipped whole and do not count toward
          // either condition.
          string mediaType = reader.GetAttribute(StringPool.Lookup(-187815175), (string) null);
          if (mediaType == (null))
          {
            reader.Skip();
            continue;
          }
          // Only the first media type that ApplyContentType recognises sets the kind; later ones
          // are still read to find the root entry.
          if(!typeFound)
            typeFound = FormatDetector.ApplyContentType(state, mediaType);
          // The root entry is the element whose media type equals the pooled root type and whose
          // path attribute equals the pooled entry name. Its child elements are then scanned.
          if (!rootFound && mediaType == StringPool.Lookup(-187812823) && reader.GetAttribute(StringPool.Lookup(-187815191), (string)null) == StringPool.Lookup(-187747259))
          {
            rootFound = true;
            if (!reader.IsEmptyElement())
            {
              reader.ReadStartElement();
              while (NodeLookup.ReadToElement(reader))
              {
                // A child element with this pooled name marks the package as Compressed. Every
                // child is skipped after the test.
                if(reader.LocalName() == StringPool.Lookup(-187812802))
                  state.Compressed = true;
                reader.Skip();
              }
            }
          }
          else
            reader.Skip();
          // Stopping here leaves the reader mid-document, which is fine because it is closed
          // straight after.
          if (typeFound && rootFound)
          {
            break;
          }
        }
      }
       reader.Close();
    }
    /// <summary>
    /// True only for Ods, Odt, Odp, Odg, Ott, Ots and Otp; Fods and Sxc return false.
    /// </summary>
    internal static bool IsSpreadsheetKind(DocumentFormat2 kind)
    {
      switch (kind)
      {
      case DocumentFormat2.Ods:
      case DocumentFormat2.Odt:
      case DocumentFormat2.Odp:
      case DocumentFormat2.Odg:
      case DocumentFormat2.Ott:
      case DocumentFormat2.Ots:
      case DocumentFormat2.Otp:
        return true;
      default:
        return false;
      }
    }
    /// <summary>
    /// Sets the kind from an exact media-type string and reports whether one matched. A null or
    /// unmatched string leaves state untouched and returns false.
    /// </summary>
    internal static bool ApplyContentType(FlagState state, string contentType)
    {
      bool matched = false;
      if (contentType == null)
        return matched;
      // The switch on length narrows each input to one candidate before the string comparison. For
      // example, a 46-character string can only match the Ods value, and a length not listed
      // matches nothing.
      switch (contentType.Length)
      {
        case 28:
          if ((contentType) ==(StringPool.Lookup(-187812844)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Sxc;
          } break;
        case 39:
          if ((contentType) ==(StringPool.Lookup(-187811998)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Odt;
          } break;
        case 42:
          if ((contentType) ==(StringPool.Lookup(-187811964)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Odf;
          } break;
        case 43:
          if ((contentType) ==(StringPool.Lookup(-187812233)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Odg;
          } break;
        case 46:
          if ((contentType) ==(StringPool.Lookup(-187812623)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Ods;
          } break;
        case 47:
          if ((contentType) ==(StringPool.Lookup(-187812087)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Odp;
          } break;
        case 48:
          if ((contentType) ==(StringPool.Lookup(-187812016)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Ott;
          } break;
        case 55:
          if ((contentType) ==(StringPool.Lookup(-187812692)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Ots;
          } break;
        case 56:
          if ((contentType) ==(StringPool.Lookup(-187811897)))
          {
            matched = true;
            state.Kind = DocumentFormat2.Otp;
          } break;
      }
      return matched;
    }
    /// <summary>
    /// Classifies a zip from its entry names. The first non-directory entry that matches a rule
    /// decides the kind, so entry order matters. With no match the kind falls back to Xlsx.
    /// </summary>
    internal static void ClassifyZipEntries(Package package, FlagState state)
    {
      PackageEntry current = null;
      foreach (PackageEntry entry in package)
      {
        current = entry;
        if (current.IsDirectory())
          continue;
        if (current.GetName().StartsWith(StringPool.Lookup(-187812319)))
        {
          state.Kind = DocumentFormat2.Xlsx;
          return;
        }
        if (current.GetName().StartsWith(StringPool.Lookup(-187812289)))
        {
          state.Kind = DocumentFormat2.Xlsb;
          return;
        }
        // Entries under this prefix decide the kind only by their suffix. Others with the prefix
        // are passed over and the loop continues.
        if (current.GetName().StartsWith(StringPool.Lookup(-187812331)))
        {
          if(current.GetName().EndsWith(StringPool.Lookup(-187721571)))
          {
            state.Kind = DocumentFormat2.Xlsx;
            return;
          }
          if(current.GetName().EndsWith(StringPool.Lookup(-187705104)))
          {
            state.Kind = DocumentFormat2.Xlsb;
            return;
          }
        }
        if (current.GetName().StartsWith(StringPool.Lookup(-187815641)))
        {
          state.Kind = DocumentFormat2.Epub;
          return;
        }
      }
      // An empty package, or one with no matching entry, is reported as Xlsx.
      state.Kind = DocumentFormat2.Xlsx;
    }
    /// <summary>
    /// True as soon as any entry name ends with either pooled suffix; directories are tested like
    /// files.
    /// </summary>
    internal static bool HasSheetEntries(Package package)
    {
      System.Collections.IEnumerator entries=package.GetEnumerator();
      while(entries.MoveNext())
      {
        PackageEntry entry = (PackageEntry) entries.Current;
        if (entry.GetName().EndsWith(StringPool.Lookup(-187812113)) ||
            entry.GetName().EndsWith(StringPool.Lookup(-187812104)))
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Reads the package's content-types part and sets the kind from the first recognised content
    /// type. The kind is reset to Unknown first, so an earlier value is lost even when this returns
    /// false. It returns false only when the part is absent or an exception occurs; an empty or
    /// unmatched part returns true with Unknown.
    /// </summary>
    internal static bool TryReadOpenXmlKind(Package package, FlagState state)
    {
      try
      {
        TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187701697), true);
        state.Kind = DocumentFormat2.Unknown;
        if (reader == null)
        {
          return false;
        }
        reader.MoveToContent();
        if (reader.IsEmptyElement())
        {
          reader.Close();
          return true;
        }
        string contentType=null;
        reader.ReadStartElement();
        while(NodeLookup.ReadToElement(reader))
        {
          // Each element's content-type attribute is compared with a fixed list. Elements without
          // the attribute are skipped.
          contentType = reader.GetAttribute(StringPool.Lookup(-187696086), (string)null);
          if (contentType != null)
          {
            if (contentType == StringPool.Lookup(-187822813))
              state.Kind = DocumentFormat2.Vsdx;
            else if (contentType == StringPool.Lookup(-187812152))
              state.Kind = DocumentFormat2.Xlsx;
            else if (contentType == StringPool.Lookup(-187812197))
              state.Kind = DocumentFormat2.Xltx;
            else if (contentType == StringPool.Lookup(-187823817))
              state.Kind = DocumentFormat2.Xlsm;
            else if (contentType == StringPool.Lookup(-187823640))
              state.Kind = DocumentFormat2.Xlam;
            else if (contentType == StringPool.Lookup(-187823699))
              state.Kind = DocumentFormat2.Xltm;
            else if (contentType == StringPool.Lookup(-187824029))
              state.Kind = DocumentFormat2.Xlsb;
            else if (contentType == StringPool.Lookup(-187824095))
              state.Kind = DocumentFormat2.Docm;
            else if (contentType == StringPool.Lookup(-187823900))
              state.Kind = DocumentFormat2.Docx;
            else if (contentType == StringPool.Lookup(-187823286))
              state.Kind = DocumentFormat2.Dotm;
            else if (contentType == StringPool.Lookup(-187823939))
              state.Kind = DocumentFormat2.Dotx;
            else if (contentType == StringPool.Lookup(-187823343))
              state.Kind = DocumentFormat2.Pptx;
            else if (contentType == StringPool.Lookup(-187823192))
              state.Kind = DocumentFormat2.Pptm;
            else if (contentType == StringPool.Lookup(-187823503))
              state.Kind = DocumentFormat2.Potx;
            else if (contentType == StringPool.Lookup(-187823604))
              state.Kind = DocumentFormat2.Potm;
            else if (contentType == StringPool.Lookup(-187823415))
              state.Kind = DocumentFormat2.Ppsm;
            else if (contentType == StringPool.Lookup(-187823467))
              state.Kind = DocumentFormat2.Ppsx;
            else if (contentType == StringPool.Lookup(-187822829))
              state.Kind = FormatDetector.DetectXpsKind(package);
          }
          // Xlsb does not end the scan, so a later element with another recognised type replaces
          // it. For example, Xlsb followed by Xlsm ends as Xlsm, while Xlsb followed by
          // unrecognised types stays Xlsb.
          if (state.Kind != DocumentFormat2.Unknown && state.Kind != DocumentFormat2.Xlsb)
            break;
          reader.Skip();
        }
        reader.Close();
      }
      catch(System.Exception)
      {
        // Any parse error is reported as false, so ClassifyZipPackage falls back to entry names;
        // the reader is left unclosed on this path.
        return false;
      }
      return true;
    }
    /// <summary>
    /// Decides between Xps and Oxps. It extracts the first entry whose name ends with the pooled
    /// suffix, decodes it as UTF-8 and searches for a pooled marker. Only that first entry is
    /// examined, and with no such entry the result is Xps.
    /// </summary>
    private static DocumentFormat2 DetectXpsKind(Package package)
    {
      PackageEntry current = null;
      DocumentFormat2 kind = DocumentFormat2.Xps;
      foreach (PackageEntry entry in package )
      {
        current = entry;
        if (!current.GetName().EndsWith(StringPool.Lookup(-187822640)))
          continue;
        System.IO.MemoryStream content = new System.IO.MemoryStream();
        Compressor.Extract(package, current, content);
        content.Position = 0;
        using (System.IO.StreamReader reader = new System.IO.StreamReader(content, System.Text.Encoding.UTF8))
        {
          // IndexOf here is culture-sensitive, as the string overload of String.IndexOf is.
          if (reader.ReadToEnd().IndexOf(StringPool.Lookup(-187822681)) >(-1))
          {
            kind =DocumentFormat2.Oxps;
          }
        }
        break;
      }
      return kind;
    }
    /// <summary>
    /// Maps a kind to one of the KnownGuids values. Every spreadsheet kind shares one GUID, and any
    /// unlisted kind gets KnownGuid02.
    /// </summary>
    internal static System.Guid GetFormatGuid(DocumentFormat2 kind)
    {
      switch (kind)
      {
      case DocumentFormat2.Vsd: 
        return KnownGuids.KnownGuid11;
      case DocumentFormat2.Doc: 
        return KnownGuids.KnownGuid12;
      case DocumentFormat2.Msg: 
        return KnownGuids.KnownGuid13;
      case DocumentFormat2.Ppt: 
        return KnownGuids.KnownGuid14;
      case DocumentFormat2.Excel97To2003: case DocumentFormat2.Xlsx: 
      case DocumentFormat2.Xlsm: case DocumentFormat2.Xltx: 
      case DocumentFormat2.Xltm: case DocumentFormat2.SpreadsheetML: 
      case DocumentFormat2.Xlsb: case DocumentFormat2.Excel95: 
      case DocumentFormat2.Excel4: case DocumentFormat2.Excel3: 
      case DocumentFormat2.Excel2: case DocumentFormat2.Xlt: 
        return KnownGuids.KnownGuid16;
      case DocumentFormat2.Pptm: 
      case DocumentFormat2.Potm: 
      case DocumentFormat2.Ppsm: 
        return KnownGuids.KnownGuid04;
      case DocumentFormat2.Pptx: 
      case DocumentFormat2.Potx: 
      case DocumentFormat2.Ppsx: 
        return KnownGuids.KnownGuid03;
      case DocumentFormat2.Docx: 
        return KnownGuids.KnownGuid05;
      case DocumentFormat2.Docm: 
        return KnownGuids.KnownGuid06;
      case DocumentFormat2.Dotx: 
        return KnownGuids.KnownGuid07;
      case DocumentFormat2.Dotm: 
        return KnownGuids.KnownGuid08;
      case DocumentFormat2.Pdf: 
        return KnownGuids.KnownGuid09;
      case DocumentFormat2.Bmp: 
        return KnownGuids.KnownGuid10;
      default: 
        return KnownGuids.KnownGuid02;
      }
    }
    /// <summary>
    /// Converts to the older FileFormat enum. EncryptedOoxml and every Open XML spreadsheet kind
    /// except Xlsb become Xlsx, Ots becomes Ods, and anything unlisted becomes Unknown.
    /// </summary>
    internal static FileFormat ToLegacyFormat(DocumentFormat2 kind)
    {
      switch (kind)
      {
      case DocumentFormat2.Csv: 
        return FileFormat.Csv;
      case DocumentFormat2.Excel97To2003: 
      case DocumentFormat2.Xlt: 
        return FileFormat.Excel97To2003;
      case DocumentFormat2.Xlsx: 
      case DocumentFormat2.Xlsm: 
      case DocumentFormat2.Xltx: 
      case DocumentFormat2.Xltm: 
      case DocumentFormat2.Xlam: 
      case DocumentFormat2.EncryptedOoxml: 
        return FileFormat.Xlsx;
      case DocumentFormat2.Xlsb: 
        return FileFormat.Xlsb;
      case DocumentFormat2.SpreadsheetML: 
        return FileFormat.SpreadsheetML;
      case DocumentFormat2.Html: 
        return FileFormat.Html;
      case DocumentFormat2.MHtml: 
        return FileFormat.MHtml;
      case DocumentFormat2.Ods: 
      case DocumentFormat2.Ots: 
        return FileFormat.Ods;
      case DocumentFormat2.Sxc: 
        return FileFormat.Sxc;
      case DocumentFormat2.Fods: 
        return FileFormat.Fods;
      default: 
        return FileFormat.Unknown;
      }
    }
    /// <summary>
    /// Converts a detected kind to the public DocumentFormat. All the older binary spreadsheet
    /// kinds, Xlt included, collapse to Excel97To2003. Kinds with no case, such as Pdf, Doc or
    /// EncryptedOoxml, become Unknown.
    /// </summary>
    public static DocumentFormat ToDocumentFormat(DocumentFormat2 kind)
    {
      switch (kind)
      {
      case DocumentFormat2.Csv: 
        return DocumentFormat.Csv;
      case DocumentFormat2.Excel97To2003: 
      case DocumentFormat2.Excel95: 
      case DocumentFormat2.Excel4: 
      case DocumentFormat2.Excel3: 
      case DocumentFormat2.Excel2: 
      case DocumentFormat2.Xlt: 
        return DocumentFormat.Excel97To2003;
      case DocumentFormat2.Xlsx: 
        return DocumentFormat.Xlsx;
      case DocumentFormat2.Xlsm: 
        return DocumentFormat.Xlsm;
      case DocumentFormat2.Xltm: 
        return DocumentFormat.Xltm;
      case DocumentFormat2.Xltx: 
        return DocumentFormat.Xltx;
      case DocumentFormat2.Xlam: 
        return DocumentFormat.Xlam;
      case DocumentFormat2.Xlsb: 
        return DocumentFormat.Xlsb;
      case DocumentFormat2.SpreadsheetML: 
        return DocumentFormat.SpreadsheetML;
      case DocumentFormat2.Html: 
        return DocumentFormat.Html;
      case DocumentFormat2.MHtml: 
        return DocumentFormat.MHtml;
      case DocumentFormat2.Ods: 
        return DocumentFormat.Ods;
      case DocumentFormat2.Tiff: 
        return DocumentFormat.Tiff;
      case DocumentFormat2.Svg: 
        return DocumentFormat.Svg;
      case DocumentFormat2.Ots: 
        return DocumentFormat.Ots;
      case DocumentFormat2.Sxc: 
        return DocumentFormat.Sxc;
      case DocumentFormat2.Fods: 
        return DocumentFormat.Fods;
      case DocumentFormat2.Bmp: 
        return DocumentFormat.Bmp;
      case DocumentFormat2.Emf: 
        return DocumentFormat.Emf;
      case DocumentFormat2.Jpg: 
        return DocumentFormat.Jpg;
      case DocumentFormat2.Png: 
        return DocumentFormat.Png;
      case DocumentFormat2.Gif: 
        return DocumentFormat.Gif;
      default: 
        return DocumentFormat.Unknown;
      }
    }
    internal static DocumentFormat2 ToKindCode(DocumentFormat format, DocumentFormat2 fallback)
    {
      switch (format)
      {
      case DocumentFormat.Auto: 
        return DocumentFormat2.Xlsx;
      case DocumentFormat.Csv: 
        return DocumentFormat2.Csv;
      case DocumentFormat.SpreadsheetML: 
        return DocumentFormat2.SpreadsheetML;
      case DocumentFormat.Excel97To2003: 
        return DocumentFormat2.Excel97To2003;
      case DocumentFormat.Xlt: 
        return DocumentFormat2.Xlt;
      case DocumentFormat.Html: 
        return DocumentFormat2.Html;
      case DocumentFormat.MHtml: 
        return DocumentFormat2.MHtml;
      case DocumentFormat.Ods: 
        return DocumentFormat2.Ods;
      case DocumentFormat.Ots: 
        return DocumentFormat2.Ots;
      case DocumentFormat.Pdf: 
        return DocumentFormat2.Pdf;
      case DocumentFormat.Garvira: 
        return DocumentFormat2.TabDelimited;
      case DocumentFormat.Xlsb: 
        return DocumentFormat2.Xlsb;
      case DocumentFormat.Xlsm: 
        return DocumentFormat2.Xlsm;
      case DocumentFormat.Xlsx: 
        return DocumentFormat2.Xlsx;
      case DocumentFormat.Xltx: 
        return DocumentFormat2.Xltx;
      case DocumentFormat.Xltm: 
        return DocumentFormat2.Xltm;
      case DocumentFormat.Xlam: 
        return DocumentFormat2.Xlam;
      case DocumentFormat.Xml: 
        return DocumentFormat2.Xml;
      case DocumentFormat.Fods: 
        return DocumentFormat2.Fods;
      case DocumentFormat.Sxc: 
        return DocumentFormat2.Sxc;
      case DocumentFormat.Pptx: 
        return DocumentFormat2.Pptx;
      case DocumentFormat.Docx: 
        return DocumentFormat2.Docx;
      case DocumentFormat.Emf: 
        return DocumentFormat2.Emf;
      case DocumentFormat.Png: 
        return DocumentFormat2.Png;
      case DocumentFormat.Bmp: 
        return DocumentFormat2.Bmp;
      case DocumentFormat.Gif: 
        return DocumentFormat2.Gif;
      case DocumentFormat.Json: 
        return DocumentFormat2.Json;
      case DocumentFormat.SqlScript: 
        return DocumentFormat2.SqlScript;
      case DocumentFormat.Epub: 
        return DocumentFormat2.Epub;
      default: 
        return fallback;
      }
    }
    internal static DocumentFormat ResolveFormat(string path, DocumentFormat2 kind)
    {
      string extension = null;
      DocumentFormat format;
      if (path != null)
      {
        extension = System.IO.Path.GetExtension(path);
        if (string.IsNullOrEmpty(extension))
        {
          return DocumentFormat.Xlsx;
        }
        format = FormatDetector.FileExtensionToFormat(extension);
      }
      else
      {
        format = FormatDetector.ToDocumentFormat(kind);
      }
      // Unknown and Auto both fall back to Xlsx, so this method never returns either of them.
      if (format == DocumentFormat.Auto || format == DocumentFormat.Unknown)
      {
        return DocumentFormat.Xlsx;
      }
      return format;
    }
    /// <summary>
    /// Builds a fresh options object for the requested format. The Open XML spreadsheet formats
    /// share ExportSettings configured with the format. Any format without a case, Sxc among them,
    /// gets an unconfigured ExportSettings.
    /// </summary>
    internal static SaveOptions CreateWriter(DocumentFormat format)
    {
      SaveOptions options = null;
      switch (format)
      {
      case DocumentFormat.Csv: 
      case DocumentFormat.Garvira: 
        options = new CsvOptions(format);
        break;
      case DocumentFormat.Markdown: 
        options = new MarkdownHandler();
        break;
      case DocumentFormat.SpreadsheetML: 
        options = new SpreadsheetSaveOptions();
        break;
      case DocumentFormat.Excel97To2003: 
        options = new XlsSaveOptions2(DocumentFormat.Excel97To2003);
        break;
      case DocumentFormat.Xlt: 
        options = new XlsSaveOptions2(DocumentFormat.Xlt);
        break;
      case DocumentFormat.Xlsx: 
      case DocumentFormat.Xlsm: 
      case DocumentFormat.Xltx: 
      case DocumentFormat.Xltm: 
      case DocumentFormat.Xlam: 
        options = new ExportSettings(format);
        break;
      case DocumentFormat.Xlsb: 
        options = new XlsbHandler();
        break;
      case DocumentFormat.Html: 
      case DocumentFormat.MHtml: 
      case DocumentFormat.XHtml: 
        options = new HtmlHandler(format);
        break;
      case DocumentFormat.Ods: 
        options = new FormatOptions(DocumentFormat.Ods);
        break;
      case DocumentFormat.Ots: 
        options = new FormatOptions(DocumentFormat.Ots);
        break;
      case DocumentFormat.Fods: 
        FormatOptions flatOptions = new FormatOptions(DocumentFormat.Fods);
        // Fods differs from Ods and Ots in that its options also get SetMode(FlagValue.Default)
        // before being returned.
        flatOptions.SetMode(FlagValue.Default);
        options = flatOptions;
        break;
      case DocumentFormat.Pdf: 
        options = new PdfHandler();
        break;
      case DocumentFormat.Xps: 
        options = new XpsHandler();
        break;
      case DocumentFormat.Tiff: 
      case DocumentFormat.Svg: 
      case DocumentFormat.Emf: 
      case DocumentFormat.Jpg: 
      case DocumentFormat.Png: 
      case DocumentFormat.Bmp: 
      case DocumentFormat.Gif: 
        options = new ImageFormatDescriptor(format);
        break;
      case DocumentFormat.Json: 
        options = new CacheSettings2();
        break;
      case DocumentFormat.SqlScript: 
        options = new ExportOptions();
        break;
      case DocumentFormat.Dif: 
        options = new DifHandler();
        break;
      case DocumentFormat.Pptx: 
        options = new ToggleOptions();
        break;
      case DocumentFormat.Docx: 
        options = new DocxWriter();
        break;
      case DocumentFormat.Xml: 
        options = new PartOptions();
        break;
      default: 
        options = new ExportSettings();
        break;
      }
      return options;
    }
    /// <summary>
    /// Returns a pooled MIME string for a kind. Xlsm and Xltm get their own string apart from the
    /// other spreadsheet kinds, and kinds without a case get the default string.
    /// </summary>
    internal static string GetMimeType(DocumentFormat2 kind)
    {
      switch (kind)
      {
      case DocumentFormat2.Excel97To2003: case DocumentFormat2.Xlsx: 
      case DocumentFormat2.Xltx: case DocumentFormat2.Xlsb: 
      case DocumentFormat2.Excel95: case DocumentFormat2.Excel4: 
      case DocumentFormat2.Excel3: case DocumentFormat2.Excel2: 
      case DocumentFormat2.Xlt: 
        return StringPool.Lookup(-187822680);
      case DocumentFormat2.Xlsm: case DocumentFormat2.Xltm: 
        return StringPool.Lookup(-187822664);
      case DocumentFormat2.Pdf: 
        return StringPool.Lookup(-187704140);
      case DocumentFormat2.Doc: 
        return StringPool.Lookup(-187822690);
      case DocumentFormat2.Docx: case DocumentFormat2.Docm: 
      case DocumentFormat2.Dotx: case DocumentFormat2.Dotm: 
        return StringPool.Lookup(-187822993);
      case DocumentFormat2.Pptx: case DocumentFormat2.Ppt: 
      case DocumentFormat2.Pptm: case DocumentFormat2.Potx: 
      case DocumentFormat2.Potm: case DocumentFormat2.Ppsx: 
      case DocumentFormat2.Ppsm: 
        return StringPool.Lookup(-187823036);
      case DocumentFormat2.Vsd: case DocumentFormat2.Vsdx: 
        return StringPool.Lookup(-187823023);
      case DocumentFormat2.Bmp: 
        return StringPool.Lookup(-187823067);
      default: 
        return StringPool.Lookup(-187746853);
      }
    }
    /// <summary>
    /// Returns the pooled extension string for a kind, or the caller's fallback when the kind has
    /// no case. The older binary kinds from Excel2 to Excel97To2003 share one extension, while Xlt
    /// has its own.
    /// </summary>
    internal static string GetExtension(DocumentFormat2 kind, string fallback)
    {
      switch (kind)
      {
      case DocumentFormat2.Csv: 
        return StringPool.Lookup(-187812763);
      case DocumentFormat2.Excel97To2003: 
      case DocumentFormat2.Excel95: 
      case DocumentFormat2.Excel4: 
      case DocumentFormat2.Excel3: 
      case DocumentFormat2.Excel2: 
        return StringPool.Lookup(-187823055);
      case DocumentFormat2.Xlt: 
        return StringPool.Lookup(-187823046);
      case DocumentFormat2.Html: 
        return StringPool.Lookup(-187823089);
      case DocumentFormat2.Ods: 
        return StringPool.Lookup(-187823085);
      case DocumentFormat2.Ots: 
        return StringPool.Lookup(-187822876);
      case DocumentFormat2.Fods: 
        return StringPool.Lookup(-187822871);
      case DocumentFormat2.Sxc: 
        return StringPool.Lookup(-187822851);
      case DocumentFormat2.Pdf: 
        return StringPool.Lookup(-187822906);
      case DocumentFormat2.SpreadsheetML: 
        return StringPool.Lookup(-187721571);
      case DocumentFormat2.TabDelimited: 
        return StringPool.Lookup(-187822901);
      case DocumentFormat2.Xlsb: 
        return StringPool.Lookup(-187822884);
      case DocumentFormat2.Xlsm: 
        return StringPool.Lookup(-187822944);
      case DocumentFormat2.Xlsx: 
        return StringPool.Lookup(-187822924);
      case DocumentFormat2.Xltx: 
        return StringPool.Lookup(-187822920);
      case DocumentFormat2.Xltm: 
        return StringPool.Lookup(-187822964);
      case DocumentFormat2.Dif: 
        return StringPool.Lookup(-187812754);
      case DocumentFormat2.Doc: 
        return StringPool.Lookup(-187822960);
      case DocumentFormat2.Docx: 
        return StringPool.Lookup(-187822235);
      case DocumentFormat2.Docm: 
        return StringPool.Lookup(-187822231);
      case DocumentFormat2.Dotx: 
        return StringPool.Lookup(-187822211);
      case DocumentFormat2.Dotm: 
        return StringPool.Lookup(-187822271);
      case DocumentFormat2.MHtml: 
        return StringPool.Lookup(-187822251);
      case DocumentFormat2.Bin: 
        return StringPool.Lookup(-187705104);
      case DocumentFormat2.Msg: 
        return StringPool.Lookup(-187822242);
      case DocumentFormat2.Ppt: 
        return StringPool.Lookup(-187822301);
      case DocumentFormat2.Pptx: 
        return StringPool.Lookup(-187822284);
      case DocumentFormat2.Pptm: 
        return StringPool.Lookup(-187822280);
      case DocumentFormat2.Potx: 
        return StringPool.Lookup(-187822324);
      case DocumentFormat2.Potm: 
        return StringPool.Lookup(-187822320);
      case DocumentFormat2.Ppsx: 
        return StringPool.Lookup(-187822108);
      case DocumentFormat2.Ppsm: 
        return StringPool.Lookup(-187822104);
      case DocumentFormat2.Svg: 
        return StringPool.Lookup(-187720634);
      case DocumentFormat2.Tiff: 
        return StringPool.Lookup(-187704878);
      case DocumentFormat2.Xps: 
        return StringPool.Lookup(-187720629);
      case DocumentFormat2.Vsd: 
        return StringPool.Lookup(-187822084);
      case DocumentFormat2.Vsdx: 
        return StringPool.Lookup(-187822143);
      default: 
      {
        string result = fallback;
        return result;
      }
      }
    }
    /// <summary>
    /// Maps an image-detection code to a kind. Emf and EmfPlus both give Emf, and any other code
    /// gives Unknown, which Detect treats as not recognised.
    /// </summary>
    internal static DocumentFormat2 BiffToKind(ImageFormatCode code)
    {
      switch (code)
      {
      case ImageFormatCode.Bmp: 
        return DocumentFormat2.Bmp;
      case ImageFormatCode.Png: 
        return DocumentFormat2.Png;
      case ImageFormatCode.Jpeg: 
        return DocumentFormat2.Jpg;
      case ImageFormatCode.Emf: 
      case ImageFormatCode.EmfPlus: 
        return DocumentFormat2.Emf;
      case ImageFormatCode.Wmf: 
        return DocumentFormat2.Wmf;
      case ImageFormatCode.Gif: 
        return DocumentFormat2.Gif;
      case ImageFormatCode.Tiff: 
        return DocumentFormat2.Tiff;
      default: 
        return DocumentFormat2.Unknown;
      }
    }
    /// <summary>
    /// Parses a format name case-insensitively by lower-casing it and testing pooled strings in
    /// order; the first match wins. Several of these are the same pooled strings GetExtension
    /// returns, so an extension form is accepted as well as a name. A null or unmatched name
    /// returns the fallback.
    /// </summary>
    internal static DocumentFormat2 ParseFormatName(string name, DocumentFormat2 fallback)
    {
      DocumentFormat2 kind = fallback;
      if (name != null)
      {
        string value = name.ToLower();
        if (value == StringPool.Lookup(-187822123) || value == StringPool.Lookup(-187823055))
          kind = DocumentFormat2.Excel97To2003;
        else if (value == StringPool.Lookup(-187822113) || value == StringPool.Lookup(-187823046))
          kind = DocumentFormat2.Xlt;
        else if (value == StringPool.Lookup(-187822924))
          kind = DocumentFormat2.Xlsx;
        else if (value == StringPool.Lookup(-187822944))
          kind = DocumentFormat2.Xlsm;
        else if (value == StringPool.Lookup(-187822176))
          kind = DocumentFormat2.Xlam;
        else if (value == StringPool.Lookup(-187721571))
          kind = DocumentFormat2.SpreadsheetML;
        else if (value == StringPool.Lookup(-187822920))
          kind = DocumentFormat2.Xltx;
        else if (value == StringPool.Lookup(-187822884))
          kind = DocumentFormat2.Xlsb;
        else if (value == StringPool.Lookup(-187822964))
          kind = DocumentFormat2.Xltm;
        else if (value == StringPool.Lookup(-187815463) || value == StringPool.Lookup(-187823089))
          kind = DocumentFormat2.Html;
        else if (value == StringPool.Lookup(-187815467) || value == StringPool.Lookup(-187822156))
          kind = DocumentFormat2.XHtml;
        else if (value == StringPool.Lookup(-187822251) || value == StringPool.Lookup(-187822149))
          kind = DocumentFormat2.MHtml;
        else if (value == StringPool.Lookup(-187822901) || value == StringPool.Lookup(-187822194))
          kind = DocumentFormat2.TabDelimited;
        else if (value == StringPool.Lookup(-187812763))
          kind = DocumentFormat2.Csv;
        else if (value == StringPool.Lookup(-187822906))
          kind = DocumentFormat2.Pdf;
        else if (value == StringPool.Lookup(-187823085) || value == StringPool.Lookup(-187822189))
          kind = DocumentFormat2.Ods;
        else if (value == StringPool.Lookup(-187822876))
          kind = DocumentFormat2.Ots;
        else if (value == StringPool.Lookup(-187822871))
          kind = DocumentFormat2.Fods;
        else if (value == StringPool.Lookup(-187822851))
          kind = DocumentFormat2.Sxc;
        else if (value == StringPool.Lookup(-187720629))
          kind = DocumentFormat2.Xps;
        else if (value == StringPool.Lookup(-187704878))
          kind = DocumentFormat2.Tiff;
        else if (value == StringPool.Lookup(-187720634))
          kind = DocumentFormat2.Svg;
        else if (value == StringPool.Lookup(-187812754))
          kind = DocumentFormat2.Dif;
        else if (value == StringPool.Lookup(-187822235))
          kind = DocumentFormat2.Docx;
        else if (value == StringPool.Lookup(-187822231))
          kind = DocumentFormat2.Docm;
        else if (value == StringPool.Lookup(-187822271))
          kind = DocumentFormat2.Dotm;
        else if (value == StringPool.Lookup(-187822211))
          kind = DocumentFormat2.Dotx;
        else if (value == StringPool.Lookup(-187822284) || value == StringPool.Lookup(-187822489))
          kind = DocumentFormat2.Pptx;
        else if (value == StringPool.Lookup(-187822280) || value == StringPool.Lookup(-187822485))
          kind = DocumentFormat2.Pptm;
        else if (value == StringPool.Lookup(-187822108))
          kind = DocumentFormat2.Ppsx;
        else if (value == StringPool.Lookup(-187822104))
          kind = DocumentFormat2.Ppsm;
        else if (value == StringPool.Lookup(-187822324))
          kind = DocumentFormat2.Potx;
        else if (value == StringPool.Lookup(-187822320))
          kind = DocumentFormat2.Potm;
        else if (value == StringPool.Lookup(-187822960))
          kind = DocumentFormat2.Doc;
        else if (value == StringPool.Lookup(-187822301))
          kind = DocumentFormat2.Ppt;
        else if (value == StringPool.Lookup(-187822242))
          kind = DocumentFormat2.Msg;
        else if (value == StringPool.Lookup(-187822084))
          kind = DocumentFormat2.Vsd;
        else if (value == StringPool.Lookup(-187822143))
          kind = DocumentFormat2.Vsdx;
        else if (value == StringPool.Lookup(-187812796) || value == StringPool.Lookup(-187812786))
          kind = DocumentFormat2.Markdown;
        else if (value == StringPool.Lookup(-187705003))
          kind = DocumentFormat2.Bmp;
        else if (value == StringPool.Lookup(-187704994))
          kind = DocumentFormat2.Emf;
        else if (value == StringPool.Lookup(-187705032))
          kind = DocumentFormat2.Wmf;
        else if (value == StringPool.Lookup(-187704887) || value == StringPool.Lookup(-187705053))
          kind = DocumentFormat2.Jpg;
        else if (value == StringPool.Lookup(-187705071))
          kind = DocumentFormat2.Gif;
        else if (value == StringPool.Lookup(-187705033))
          kind = DocumentFormat2.Png;
        else if (value == StringPool.Lookup(-187822465))
          kind = DocumentFormat2.Json;
        else if (value == StringPool.Lookup(-187822525))
          kind = DocumentFormat2.SqlScript;
        else if (value == StringPool.Lookup(-187822508))
          kind = DocumentFormat2.Epub;
      }
      return kind;
    }
    /// <summary>
    /// Maps an extension, with or without its leading separator, to a DocumentFormat, giving
    /// Unknown when nothing matches. The string must be non-empty, since extension[0] throws
    /// IndexOutOfRangeException on an empty string; ResolveFormat checks for this before calling.
    /// </summary>
    public static DocumentFormat FileExtensionToFormat(string extension)
    {
      // An extension without the leading separator gets the pooled prefix added before matching,
      // so both forms compare alike.
      if (extension[0] != '.')
      {
        extension = StringPool.Lookup(-187749589)+extension;
      }
      string value = extension.ToLower();
      // The pooled strings GetExtension gives for Excel97To2003 and for Xlt both map to
      // Excel97To2003 here. Later, the Ots extension is folded into Ods.
      if (value == StringPool.Lookup(-187823055) || value == StringPool.Lookup(-187823046))
        return DocumentFormat.Excel97To2003;
      if (value == StringPool.Lookup(-187822924))
        return DocumentFormat.Xlsx;
      if (value == StringPool.Lookup(-187822944))
        return DocumentFormat.Xlsm;
      if (value == StringPool.Lookup(-187822176))
        return DocumentFormat.Xlam;
      if (value == StringPool.Lookup(-187721571))
        return DocumentFormat.SpreadsheetML;
      if (value == StringPool.Lookup(-187822920))
        return DocumentFormat.Xltx;
      if (value == StringPool.Lookup(-187822884))
        return DocumentFormat.Xlsb;
      if (value == StringPool.Lookup(-187822964))
        return DocumentFormat.Xltm;
      if (value == StringPool.Lookup(-187815463) || value == StringPool.Lookup(-187823089))
        return DocumentFormat.Html;
      if (value == StringPool.Lookup(-187822251) || value == StringPool.Lookup(-187822149))
        return DocumentFormat.MHtml;
      if (value == StringPool.Lookup(-187822901))
        return DocumentFormat.Garvira;
      if (value == StringPool.Lookup(-187812763))
        return DocumentFormat.Csv;
      if (value == StringPool.Lookup(-187822906))
        return DocumentFormat.Pdf;
      if (value == StringPool.Lookup(-187823085) || value == StringPool.Lookup(-187822189) || value == StringPool.Lookup(-187822876))
        return DocumentFormat.Ods;
      if (value == StringPool.Lookup(-187822871))
        return DocumentFormat.Fods;
      if (value == StringPool.Lookup(-187720629))
        return DocumentFormat.Xps;
      if (value == StringPool.Lookup(-187812754))
        return DocumentFormat.Dif;
      return DocumentFormat.Unknown;
    }
    /// <summary>
    /// Normalises the extension the same way FileExtensionToFormat does, then returns true only for
    /// the four pooled strings GetExtension gives for Xlt, Xltx, Xltm and Ots. An empty string
    /// throws on extension[0].
    /// </summary>
    public static bool IsSpreadsheetExtension(string extension)
    {
      if(extension[0] == '.')
      {
      extension = extension.ToLower();
      }else
      extension = StringPool.Lookup(-187749589)+extension.ToLower();
      if (extension == (StringPool.Lookup(-187823046)) || extension == (StringPool.Lookup(-187822920)) || extension == (StringPool.Lookup(-187822964)) || extension == (StringPool.Lookup(-187822876)))
        return true;
      return false;
    }
    /// <summary>
    /// Returns the pooled extension for a FileFormat, or null for formats without a case, such as
    /// Auto.
    /// </summary>
    public static string GetLegacyExtension(FileFormat format)
    {
      switch (format)
      {
      case FileFormat.Csv: 
        return StringPool.Lookup(-187812763);
      case FileFormat.Excel97To2003: 
        return StringPool.Lookup(-187823055);
      case FileFormat.Xlsx: 
        return StringPool.Lookup(-187822924);
      case FileFormat.Ods: 
        return StringPool.Lookup(-187823085);
      case FileFormat.Fods: 
        return StringPool.Lookup(-187822871);
      case FileFormat.SpreadsheetML: 
        return StringPool.Lookup(-187721571);
      case FileFormat.TabDelimited: 
        return StringPool.Lookup(-187822901);
      case FileFormat.Xlsb: 
        return StringPool.Lookup(-187822884);
      case FileFormat.Numbers: 
        return StringPool.Lookup(-187822504);
      default: 
        return null;
      }
    }
    /// <summary>
    /// Converts the older FileFormat to DocumentFormat. TabDelimited becomes Garvira, and unlisted
    /// values become Unknown.
    /// </summary>
    public static DocumentFormat LegacyToFormat(FileFormat format)
    {
      switch (format)
      {
      case FileFormat.Auto: 
        return DocumentFormat.Auto;
      case FileFormat.Csv: 
        return DocumentFormat.Csv;
      case FileFormat.Excel97To2003: 
        return DocumentFormat.Excel97To2003;
      case FileFormat.Xlsx: 
        return DocumentFormat.Xlsx;
      case FileFormat.TabDelimited: 
        return DocumentFormat.Garvira;
      case FileFormat.Ods: 
        return DocumentFormat.Ods;
      case FileFormat.SpreadsheetML: 
        return DocumentFormat.SpreadsheetML;
      case FileFormat.Xlsb: 
        return DocumentFormat.Xlsb;
      case FileFormat.Fods: 
        return DocumentFormat.Fods;
      case FileFormat.Numbers: 
        return DocumentFormat.Numbers;
      default: 
        return DocumentFormat.Unknown;
      }
    }
    /// <summary>
    /// Returns the pooled extension for a DocumentFormat, or null when there is none. Xml and
    /// SpreadsheetML share one extension string, and Jpg returns one of the two values
    /// ParseFormatName accepts for it.
    /// </summary>
    public static string GetFormatExtension(DocumentFormat format)
    {
      switch (format)
      {
      case DocumentFormat.Csv: 
        return StringPool.Lookup(-187812763);
      case DocumentFormat.Excel97To2003: 
        return StringPool.Lookup(-187823055);
      case DocumentFormat.Xlt: 
        return StringPool.Lookup(-187823046);
      case DocumentFormat.Html: 
        return StringPool.Lookup(-187823089);
      case DocumentFormat.Ods: 
        return StringPool.Lookup(-187823085);
      case DocumentFormat.Ots: 
        return StringPool.Lookup(-187822876);
      case DocumentFormat.Pdf: 
        return StringPool.Lookup(-187822906);
      case DocumentFormat.SpreadsheetML: 
        return StringPool.Lookup(-187721571);
      case DocumentFormat.Garvira: 
        return StringPool.Lookup(-187822901);
      case DocumentFormat.Xlsb: 
        return StringPool.Lookup(-187822884);
      case DocumentFormat.Xlsm: 
        return StringPool.Lookup(-187822944);
      case DocumentFormat.Xlsx: 
        return StringPool.Lookup(-187822924);
      case DocumentFormat.Xltx: 
        return StringPool.Lookup(-187822920);
      case DocumentFormat.Xltm: 
        return StringPool.Lookup(-187822964);
      case DocumentFormat.Xlam: 
        return StringPool.Lookup(-187822176);
      case DocumentFormat.Xps: 
        return StringPool.Lookup(-187720629);
      case DocumentFormat.Tiff: 
        return StringPool.Lookup(-187704878);
      case DocumentFormat.Svg: 
        return StringPool.Lookup(-187720634);
      case DocumentFormat.Xml: 
        return StringPool.Lookup(-187721571);
      case DocumentFormat.Fods: 
        return StringPool.Lookup(-187822871);
      case DocumentFormat.Numbers: 
        return StringPool.Lookup(-187822504);
      case DocumentFormat.Bmp: 
        return StringPool.Lookup(-187705003);
      case DocumentFormat.Emf: 
        return StringPool.Lookup(-187704994);
      case DocumentFormat.Jpg: 
        return StringPool.Lookup(-187704887);
      case DocumentFormat.Png: 
        return StringPool.Lookup(-187705033);
      case DocumentFormat.Docx: 
        return StringPool.Lookup(-187822235);
      case DocumentFormat.Pptx: 
        return StringPool.Lookup(-187822284);
      case DocumentFormat.Gif: 
        return StringPool.Lookup(-187705071);
      case DocumentFormat.Epub: 
        return StringPool.Lookup(-187822508);
      case DocumentFormat.SqlScript: 
        return StringPool.Lookup(-187822525);
      case DocumentFormat.XHtml: 
        return StringPool.Lookup(-187822156);
      case DocumentFormat.Json: 
        return StringPool.Lookup(-187822465);
      default: 
        return null;
      }
    }
    /// <summary>
    /// Converts DocumentFormat to the older FileFormat. Html and Pdf have no equivalent and give
    /// Unknown. Every Open XML spreadsheet format except Xlsb collapses to Xlsx.
    /// </summary>
    public static FileFormat FormatToLegacy(DocumentFormat format)
    {
      switch (format)
      {
      case DocumentFormat.Auto: 
        return FileFormat.Auto;
      case DocumentFormat.Csv: 
        return FileFormat.Csv;
      case DocumentFormat.Excel97To2003: 
        return FileFormat.Excel97To2003;
      case DocumentFormat.Html: 
        return FileFormat.Unknown;
      case DocumentFormat.Ods: 
        return FileFormat.Ods;
      case DocumentFormat.Pdf: 
        return FileFormat.Unknown;
      case DocumentFormat.SpreadsheetML: 
        return FileFormat.SpreadsheetML;
      case DocumentFormat.Garvira: 
        return FileFormat.TabDelimited;
      case DocumentFormat.Xlsb: 
        return FileFormat.Xlsb;
      case DocumentFormat.Xlsm: 
      case DocumentFormat.Xltm: 
      case DocumentFormat.Xlam: 
        return FileFormat.Xlsx;
      case DocumentFormat.Xlsx: 
      case DocumentFormat.Xltx: 
        return FileFormat.Xlsx;
      case DocumentFormat.Numbers: 
        return FileFormat.Numbers;
      case DocumentFormat.Fods: 
        return FileFormat.Fods;
      default: 
        return FileFormat.Unknown;
      }
    }
    /// <summary>
    /// Returns a fresh options object for a detected kind, using the same option types as
    /// CreateWriter. It differs in that Sxc gets its own FormatOptions and unlisted kinds get
    /// ExportSettings configured for Xlsx, not an unconfigured one.
    /// </summary>
    internal static SaveOptions CreateReader(DocumentFormat2 kind)
    {
      switch (kind)
      {
      case DocumentFormat2.Csv: 
        return new CsvOptions(DocumentFormat.Csv);
      case DocumentFormat2.TabDelimited: 
        return new CsvOptions(DocumentFormat.Garvira);
      case DocumentFormat2.Excel97To2003: 
        return new XlsSaveOptions2(DocumentFormat.Excel97To2003);
      case DocumentFormat2.SpreadsheetML: 
        return new SpreadsheetSaveOptions();
      case DocumentFormat2.Xlsm: 
        return new ExportSettings(DocumentFormat.Xlsm);
      case DocumentFormat2.Xlsx: 
        return new ExportSettings(DocumentFormat.Xlsx);
      case DocumentFormat2.Xltm: 
        return new ExportSettings(DocumentFormat.Xltm);
      case DocumentFormat2.Xltx: 
        return new ExportSettings(DocumentFormat.Xltx);
      case DocumentFormat2.Xlam: 
        return new ExportSettings(DocumentFormat.Xlam);
      case DocumentFormat2.Xlsb: 
        return new XlsbHandler();
      case DocumentFormat2.Html: 
        return new HtmlHandler(DocumentFormat.Html);
      case DocumentFormat2.MHtml: 
        return new HtmlHandler(DocumentFormat.MHtml);
      case DocumentFormat2.XHtml: 
        return new HtmlHandler(DocumentFormat.XHtml);
      case DocumentFormat2.Ods: 
        return new FormatOptions(DocumentFormat.Ods);
      case DocumentFormat2.Pdf: 
        return new PdfHandler();
      case DocumentFormat2.Xps: 
        return new XpsHandler();
      case DocumentFormat2.Dif: 
        return new DifHandler();
      case DocumentFormat2.Pptx: 
        return new ToggleOptions();
      case DocumentFormat2.Docx: 
        return new DocxWriter();
      case DocumentFormat2.Xlt: 
        return new XlsSaveOptions2(DocumentFormat.Xlt);
      case DocumentFormat2.Ots: 
        return new FormatOptions(DocumentFormat.Ots);
      case DocumentFormat2.Markdown: 
        return new MarkdownHandler();
      case DocumentFormat2.Fods: 
        {
          FormatOptions flatOptions = new FormatOptions(DocumentFormat.Fods);
          flatOptions.SetMode(FlagValue.Default);
          return flatOptions;
        }
      case DocumentFormat2.Sxc: 
        return new FormatOptions(DocumentFormat.Sxc);
      case DocumentFormat2.Tiff: 
      case DocumentFormat2.Svg: 
      case DocumentFormat2.Bmp: 
      case DocumentFormat2.Emf: 
      case DocumentFormat2.Wmf: 
      case DocumentFormat2.Jpg: 
      case DocumentFormat2.Png: 
      case DocumentFormat2.Gif: 
        return new ImageFormatDescriptor(FormatDetector.ToDocumentFormat(kind));
      case DocumentFormat2.Json: 
        return new CacheSettings2();
      case DocumentFormat2.SqlScript: 
        return new ExportOptions();
      case DocumentFormat2.Epub: 
        return new EpubHandler();
      default: 
        return new ExportSettings(DocumentFormat.Xlsx);
      }
    }
    /// <summary>
    /// True only for the listed Open XML package kinds, spreadsheet or office document alike; every
    /// other kind returns false.
    /// </summary>
    internal static bool IsPackagedKind(DocumentFormat2 kind)
    {
      switch (kind)
      {
      case DocumentFormat2.Xlsx: case DocumentFormat2.Xlsm: 
      case DocumentFormat2.Xltx: case DocumentFormat2.Xltm: 
      case DocumentFormat2.Xlsb: 
      case DocumentFormat2.Pptx: case DocumentFormat2.Docx: 
      case DocumentFormat2.Vsdx: case DocumentFormat2.Docm: 
      case DocumentFormat2.Dotx: case DocumentFormat2.Dotm: 
      case DocumentFormat2.Pptm: case DocumentFormat2.Potx: 
      case DocumentFormat2.Potm: case DocumentFormat2.Ppsx: 
      case DocumentFormat2.Ppsm: 
        return true;
      default: 
        return false;
      }
    }
    /// <summary>
    /// Tests for a pooled eight-byte marker 60 bytes past the current position. It needs a total
    /// stream length above 82, and it leaves the position where it was found.
    /// </summary>
    internal static bool HasWorkbookMarker(System.IO.Stream stream, System.IO.BinaryReader reader)
    {
      if (stream.Length > 82)
      {
        byte[] marker = new byte[8];
        // Seeking forward 60, reading 8 and seeking back 68 returns the stream to its starting
        // point. The reader and the stream must share that position.
        stream.Seek(60, System.IO.SeekOrigin.Current);
        reader.Read(marker, 0, ((int)(marker.Length )));
        stream.Seek(-68, System.IO.SeekOrigin.Current);
        {
          if(System.Text.Encoding.UTF8.GetString(marker) == StringPool.Lookup(-187822551))
            return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Reads a four-byte offset 78 bytes past the current position and, if the stream is long
    /// enough, checks two four-byte fields located relative to that offset. It returns true only
    /// when the first equals 0x0000FDE9 and the second equals 8. Each read is followed by a seek
    /// back, so the position is left unchanged.
    /// </summary>
    internal static bool HasUtf8CodePageMarker(System.IO.Stream stream, System.IO.BinaryReader reader)
    {
      byte[] buffer = new byte[4];
      stream.Seek(78, System.IO.SeekOrigin.Current);
      reader.Read(buffer, 0, 4);
      stream.Seek(-82, System.IO.SeekOrigin.Current);
      BufferUtil.ReverseBytes(buffer);
      // The four bytes pass through BufferUtil.ReverseBytes before BitConverter reads them, and
      // the resulting value is used as the offset.
      int offset = (int)(System.BitConverter.ToUInt32(buffer, 0));
      // With an offset of 256 the stream length must exceed 296. The two fields are then read 284
      // and 292 bytes past the starting position.
      if (stream.Length > offset + 40)
      {
        stream.Seek((offset + 28), System.IO.SeekOrigin.Current);
        reader.Read(buffer, 0, 4);
        // The seek back is the read distance plus four bytes read, here offset plus 32, so the
        // next relative seek starts from the same origin.
        stream.Seek((-offset - 32), System.IO.SeekOrigin.Current);
        BufferUtil.ReverseBytes(buffer);
        if (System.BitConverter.ToUInt32(buffer, 0) == 0x0000FDE9)
        {
          stream.Seek((offset + 36), System.IO.SeekOrigin.Current);
          reader.Read(buffer, 0, 4);
          stream.Seek((-offset - 40), System.IO.SeekOrigin.Current);
          BufferUtil.ReverseBytes(buffer);
          if (System.BitConverter.ToUInt32(buffer, 0) == 8)
          {
            return true;
          }
        }
      }
      return false;
    }
}
