/*
 * Resolves assembly load requests by matching the requested name against embedded entries and
 * loading the matching bytes, with each result cached. RegisterResolver hooks OnAssemblyResolve
 * into the current AppDomain, and both that handler and ResolveByName pass through LoadAssembly.
 * LoadAssembly first checks entries whose full name carries a fixed prefix, comparing name,
 * culture, public key token and version. If nothing matches, it looks entries up by the Base64
 * text of the UTF-8 display name. Results go into a shared ordinal dictionary guarded by a
 * monitor, so once a key is stored, later requests return the stored value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

internal static partial class AssemblyResolver
{
  [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "MoveFileEx")]
  static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static bool IsCallerValid()
  {
    // Returns true only when IsCalledFromOwnAssembly accepts the frame. NoInlining keeps this
    // method as a real stack frame, and the fixed frame depth in IsCalledFromOwnAssembly counts on
    // that frame being there.
    if (!IsCalledFromOwnAssembly())
      return false;
    return true;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static bool IsCalledFromOwnAssembly()
  {
    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
    // Frame 0 is this method, frame 1 is IsCallerValid and frame 2 is its caller, so frame 3 is
    // that caller's caller. The check fails if that frame is missing, is declared on
    // RuntimeMethodHandle, or belongs to another assembly.
    System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(3);
    System.Reflection.MethodBase methodBase = stackFrame == null ? (System.Reflection.MethodBase) null : stackFrame.GetMethod();
    System.Type declaringType = (object) methodBase == null ? (System.Type) null : methodBase.DeclaringType;
    if ((object) declaringType == (object) typeof (System.RuntimeMethodHandle))
      return false;
    if ((object) declaringType == null)
      return false;
    if ((object) declaringType.Assembly != (object) typeof (AssemblyResolver).Assembly)
      return false;
    return true;
  }

  internal static void RegisterResolver()
  {
    // Each call adds one more subscription to the event, which the runtime raises when normal
    // probing cannot find an assembly.
    System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(OnAssemblyResolve);
  }

  internal static System.Reflection.Assembly ResolveByName(string d)
  {
    System.Reflection.Assembly assembly = LoadAssembly(d);
    return assembly;
  }

  private static System.Reflection.Assembly OnAssemblyResolve(object d, System.ResolveEventArgs e)
  {
    System.Reflection.Assembly assemblyToReference = LoadAssembly(e.Name);
    return assemblyToReference;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static System.Reflection.Assembly LoadAssembly(string s)
  {
    AssemblyEntries.AssemblyEntry entry;
    // The requested name is upper-cased before parsing. Name, culture and token comparisons below
    // are ordinal, so they only match candidates whose stored names use the same upper-case form.
    AssemblyRef assemblyName = new AssemblyRef(s.ToUpperInvariant());
    entry = (AssemblyEntries.AssemblyEntry) null;
    bool versionMismatch = false;
    // The first pass is skipped only when a token part was present but the parser set it to null.
    // In that case matching goes straight to the Base64 lookup.
    if (!assemblyName.HasPublicKeyToken || assemblyName.PublicKeyToken != null)
    {
      foreach (AssemblyEntries.AssemblyEntry candidate in AssemblyEntries.FindEntries((string) null))
      {
        if (candidate.GetFullName().StartsWith(StringDecryptor.GetString(-2029214356), System.StringComparison.Ordinal))
        {
          // The first five characters of the full name are dropped before the rest is parsed as a
          // display name.
          AssemblyRef candidateName = new AssemblyRef(candidate.GetFullName().Substring(5));
          if (!(candidateName.Name != assemblyName.Name) && !(candidateName.Culture != assemblyName.Culture))
          {
            // A requested token must equal the candidate's token. A request without a token part
            // matches any candidate token.
            if (!assemblyName.HasPublicKeyToken || !(candidateName.PublicKeyToken != assemblyName.PublicKeyToken))
            {
              // A version conflict is remembered instead of returned, so later candidates can
              // still match exactly. If none does, the flag also blocks the Base64 fallback, and
              // the method returns null.
              if (assemblyName.HasVersion && candidateName.AssemblyVersion != assemblyName.AssemblyVersion)
              {
                versionMismatch = true;
              }
              else
              {
                entry = candidate;
                break;
              }
            }
          }
        }
      }
    }
    if (entry == null && !versionMismatch)
    {
      string namePattern = assemblyName.ToDisplayName(false);
      // The fallback key is the Base64 text of the UTF-8 bytes of the rebuilt upper-cased display
      // name. The first entry FindEntries yields for it is taken.
      string searchKey = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(namePattern));
      foreach (AssemblyEntries.AssemblyEntry candidate in AssemblyEntries.FindEntries(searchKey))
      {
        entry = candidate;
        break;
      }
    }
    if (entry == null)
      return (System.Reflection.Assembly) null;
    // The lock is held across reading, loading and running the initialiser. Concurrent requests
    // are therefore serialised, and a second request for the same key finds the cached value.
    System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> cache = AssemblyCache.Assemblies;
    System.Threading.Monitor.Enter((object) cache);
    try
    {
      System.Reflection.Assembly assemblyToReturn;
      bool loadFromFile;
      if (!cache.TryGetValue(entry.CacheKey, out assemblyToReturn))
      {
        byte[] assemblyBytes = AssemblyEntries.ReadAssemblyBytes(entry);
        // Returning here adds nothing to the cache, so a later request for this entry reads the
        // bytes again.
        if (assemblyBytes == null)
          return null;
        // Entries flagged SkipLoad go straight to the file route. Otherwise an in-memory Load is
        // tried first, and a FileLoadException or BadImageFormatException switches to loading from
        // a file.
        loadFromFile = entry.SkipLoad;
        if (!loadFromFile)
        {
          try
          {
            assemblyToReturn = System.Reflection.Assembly.Load(assemblyBytes);
          }
          catch (System.IO.FileLoadException)
          {
            loadFromFile = true;
          }
          catch (System.BadImageFormatException)
          {
            loadFromFile = true;
          }
        }
        if (loadFromFile)
        {
          try
          {
            // ExtractToFile writes the bytes out, and LoadFrom loads from the returned path. Any
            // failure here is swallowed, which leaves the result null.
            string tempFile = AssemblyEntries.ExtractToFile(entry, true, assemblyBytes);
            assemblyToReturn = System.Reflection.Assembly.LoadFrom(tempFile);
          }
          catch
          {
          }
        }
        // Initialiser failures are swallowed too, so the assembly is still cached and returned
        // even if its start-up code threw.
        if (entry.RunInitializer)
        {
          try
          {
            RunModuleInitializer(assemblyToReturn);
          }
          catch
          {
          }
        }
        // Whatever value was produced is stored, null included. Later requests for this key get
        // that same value without reloading.
        cache.Add(entry.CacheKey, assemblyToReturn);
      }
      return assemblyToReturn;
    }
    finally
    {
      System.Threading.Monitor.Exit((object) cache);
    }
  }

  private static void RunModuleInitializer(System.Reflection.Assembly a)
  {
    if ((object) a == null)
      return;
    // Returns early unless the type named by this fixed string can be resolved in the process.
    if ((object) System.Type.GetType(StringDecryptor.GetString(-2029198272)) == null)
      return;
    string assemblyName = a.FullName;
    // Only the simple name before the first comma is hashed. Different versions of one assembly
    // therefore look for the same initialiser type.
    int startIndex = assemblyName.IndexOf(',');
    if (startIndex != -1)
      assemblyName = assemblyName.Substring(0, startIndex).Trim();
    string encodedAssemblyName = GetInitializerTypeName(assemblyName);
    // A missing type or method is silently ignored. The method must be static and non-public, and
    // it is invoked with no arguments.
    System.Type type = a.GetType(encodedAssemblyName);
    System.Reflection.MethodInfo methodInfo;
    if ((object) type != null)
    {
      methodInfo = type.GetMethod(StringDecryptor.GetString(-2029214368), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
      if ((object) methodInfo != null)
        methodInfo.Invoke((object) type, (object[]) null);
    }
  }

  private static int ComputeNameHash(string d)
  {
    // Hashes the UTF-16 little-endian bytes, so each char adds two bytes, low byte first. Every
    // byte is added, then num<<10 is added and num>>6 is xored in, with unsigned wrap-around.
    // Example for "A": the first byte 65 gives 65, then 66625, then 65616 after the xor.
    uint num = 0U;
    foreach (byte num1 in Encoding.Unicode.GetBytes(d))
    {
      num += (uint) num1;
      num += num << 10;
      num ^= num >> 6;
    }
    // The final shifts of 3, 11 and 15 spread the accumulated bits before the value is
    // reinterpreted as a signed int.
    uint num2 = num + (num << 3);
    uint num3 = num2 ^ (num2 >> 11);
    return (int) (num3 + (num3 << 15));
  }

  private static string GetInitializerTypeName(string s)
  {
    // The name is a fixed prefix plus the hash as decimal text. Invariant culture keeps locale
    // formatting out of the digits, and the replace only changes negative hashes, turning the
    // leading '-' into '_'.
    string encoding = StringDecryptor.GetString(-2029214056) + (AssemblyResolver.ComputeNameHash(s)).ToString((System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture).Replace('-', '_');
    return encoding;
  }

  private static int ReadHeader(byte[] d, int i)
  {
    // Builds an int with byte 0 as bits 0–7, byte 2 as bits 8–15, byte 3 as bits 16–23 and byte 1
    // as bits 24–31. Example: bytes 01 02 03 04 give 0x02040301.
    return (int) d[i] | (int) d[i + 1] << 24 | (int) d[i + 2] << 8 | (int) d[i + 3] << 16;
  }

  private static int ReadLength(byte[] d, int i)
  {
    // Uses the same byte order as ReadHeader.
    return (int) d[i] | (int) d[i + 1] << 24 | (int) d[i + 2] << 8 | (int) d[i + 3] << 16;
  }

  private static byte[] Decompress(byte[] d)
  {
    // The first four bytes must equal the fixed constant, or a bare Exception is thrown. Bytes 4–7
    // give the output length, and raw deflate data starts at offset 8.
    int num = AssemblyResolver.ReadHeader(d, 0);
    if (num != -1686991929)
      throw new System.Exception();
    int length = AssemblyResolver.ReadLength(d, 4);
    System.IO.Stream stream = (System.IO.Stream) new System.IO.MemoryStream(d, false);
    stream.Position = 8L;
    System.IO.Stream stream2 = (System.IO.Stream) new System.IO.Compression.DeflateStream(stream, System.IO.Compression.CompressionMode.Decompress);
    d = new byte[length];
    // A single Read must return the full length or an Exception is thrown. The returned array is
    // the new buffer, not the input.
    int num2 = stream2.Read(d, 0, length);
    if (num2 != length)
      throw new System.Exception();
    return d;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static byte[] Decrypt(byte[] d)
  {
    byte[] numArray;
    byte num1;
    int length;
    // The key is decoded from Base64 text and changed in place by ApplyTokenMask before it seeds
    // the cipher.
    string keyText = StringDecryptor.GetString(-2029214070);
    byte[] key = System.Convert.FromBase64String(keyText);
    AssemblyTokenProvider.ApplyTokenMask(key);
    Rc4Cipher cipher = new Rc4Cipher(key);
    int length1 = d.Length;
    num1 = (byte) 0;
    byte num2 = (byte) 121;
    numArray = new byte[8]
    {
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0,
      (byte) 0
    };
    // Works in place on d. A keystream byte is drawn only when the counter is 0, and the counter
    // cycles through 0–31, so bytes 0–31 share the first cipher byte and byte 32 uses the second.
    for (length = 0; length != length1; ++length)
    {
      if ((int) num1 == 0)
        num2 = cipher.NextByte();
      ++num1;
      if ((int) num1 == 32)
        num1 = (byte) 0;
      d[length] ^= (byte) ((uint) num2 ^ (uint) numArray[length >> 2 & 3] ^ (uint) numArray[(int) num1 & 3]);
    }
    return d;
  }

  private partial struct AssemblyRef
  {
    public System.Version AssemblyVersion;
    public bool HasVersion;
    public string Name;
    public string Culture;
    public bool HasCulture;
    public string PublicKeyToken;
    public bool HasPublicKeyToken;

    /// <summary>
    /// Splits on commas and trims each part. A part starting with one of the version, culture or
    /// token prefixes (matched ignoring case) sets that field and its flag. Any other part becomes
    /// Name, so a later unprefixed part overwrites an earlier one. Culture or token equal to its
    /// fixed marker string becomes null, but its flag is still set.
    /// </summary>
    public AssemblyRef(string n)
    {
      this = new AssemblyResolver.AssemblyRef();
      this.AssemblyVersion = new System.Version();
      this.Name = string.Empty;
      foreach (string str1 in n.Split(new char[] { ',' }))
      {
        string str2 = str1.Trim();
        if (str2.StartsWith(StringDecryptor.GetString(-2029201193), System.StringComparison.OrdinalIgnoreCase))
        {
          // new Version throws on text it cannot parse, so a malformed version part makes the
          // whole constructor throw.
          this.AssemblyVersion = new System.Version(str2.Substring(StringDecryptor.GetString(-2029201193).Length));
          this.HasVersion = true;
        }
        else if (str2.StartsWith(StringDecryptor.GetString(-2029201212), System.StringComparison.OrdinalIgnoreCase))
        {
          this.Culture = str2.Substring(StringDecryptor.GetString(-2029201212).Length);
          if (this.Culture.Equals(StringDecryptor.GetString(-2029201163), System.StringComparison.OrdinalIgnoreCase))
            this.Culture = (string) null;
          this.HasCulture = true;
        }
        else if (str2.StartsWith(StringDecryptor.GetString(-2029201173), System.StringComparison.OrdinalIgnoreCase))
        {
          this.PublicKeyToken = str2.Substring(StringDecryptor.GetString(-2029201173).Length);
          if (this.PublicKeyToken.Equals(StringDecryptor.GetString(-2029201391), System.StringComparison.OrdinalIgnoreCase))
            this.PublicKeyToken = (string) null;
          this.HasPublicKeyToken = true;
        }
        else
          this.Name = str2;
      }
    }
  }

  private static class AssemblyCache
  {
    /// <summary>
    /// The ordinal comparer means keys match only on the exact character sequence.
    /// </summary>
    internal static readonly Dictionary<string, Assembly> Assemblies = new Dictionary<string, Assembly>((IEqualityComparer<string>) StringComparer.Ordinal);
  }

  private sealed partial class Rc4Cipher
  {
    private int index;
    private int swapIndex;
    private byte[] state = new byte[256];

    /// <summary>
    /// RC4 key scheduling: the state starts as 0..255, and each position is swapped with one chosen
    /// by adding the cycled key byte and the current state byte, modulo 256. An empty key makes the
    /// modulo throw DivideByZeroException.
    /// </summary>
    public Rc4Cipher(byte[] k)
    {
      int length = k.Length;
      for (this.index = 0; this.index < 256; ++this.index)
        this.state[this.index] = (byte) this.index;
      for (this.index = this.swapIndex = 0; this.index < 256; ++this.index)
      {
        this.swapIndex = (this.swapIndex + (int) k[this.index % length] + (int) this.state[this.index]) & (int) byte.MaxValue;
        this.Swap(this.index, this.swapIndex);
      }
    }
  }

  private static partial class AssemblyEntries
  {
    internal sealed partial class AssemblyEntry
    {
      public string Location;
      private string resourceName;
      public string CacheKey;
      public bool IsNative;
      public bool IsIgnored;
      public bool SkipLoad;
      public bool RunInitializer;
      public bool IsLoaded;
      public string Culture;
      private string extractedPath;

      public AssemblyEntry()
      {
      }
    }
  }
}
