/*
 * Builds one shared RecyclingTransform on first use, from an RsaKey made of a fixed modulus byte
 * table and exponent, and uses it to check whether an object's serialized, encrypted bytes match
 * an expected hash. VerifyHash screens out null or empty-containing values before any setup, then
 * compares byte by byte. SignParts concatenates the serialized parts into one buffer and hands it,
 * with the seed, to a PayloadReader. The transform and its initialized flag are static state
 * shared by every caller.
 */
#pragma warning disable 102, 108, 162, 219, 414, 649, 693, 1635, 1718

using System;
using System.IO;
using System.Threading;

internal static partial class CryptoHelper
{
    private static RecyclingTransform transform;
    private static bool initialized;
    private static readonly BigNumber2 exponent = BigNumber2.ValueOf(65537ul);
    private static readonly byte[] modulusBytes = GetModulusBytes();
    private static readonly object syncRoot = new object();
/// <summary>
/// Double-checked locking: the unlocked check skips the lock once setup is done, and the second
/// check stops two threads that both saw false from building the transform twice. The flag is set
/// only after the transform is assigned.
/// </summary>
private static void EnsureInitialized()
    {
      if (initialized)
        return;
      object lockObject = syncRoot;
      System.Threading.Monitor.Enter(lockObject);
      try
      {
        if (initialized)
          return;
        BigNumber2 modulus = new BigNumber2(1, modulusBytes);

        RsaKey key = new RsaKey(false, modulus, exponent);
        transform = new RecyclingTransform(true, key, false);
        initialized = true;
      }
      finally
      {
        System.Threading.Monitor.Exit(lockObject);
      }
    }
    

    /// <summary>
    /// nullArgBehaviour picks the outcome when value is null or holds an empty item: 0 returns
    /// false, 1 and 2 throw, and anything else throws ArgumentOutOfRangeException.
    /// </summary>
    public static bool VerifyHash(object value, byte[] expectedHash, ulong seed, int nullArgBehaviour)
    {
      if (expectedHash == null)
        return false;
      if (IsEmptyValue(value))
      {
        switch (nullArgBehaviour)
        {
          case 0:
            return false;
          case 1:
            throw new System.ArgumentNullException("value");
          case 2:
            throw new System.NullReferenceException("value");
          default:
            throw new System.ArgumentOutOfRangeException("nullArgBehaviour");
        }
      }
      EnsureInitialized();
      byte[] actualHash = ByteSerializer.EncryptObject(value, seed, transform, null);
      return BytesEqual(expectedHash, actualHash);
    }
    private static bool BytesEqual(byte[] first, byte[] second)
    {
      if (first.Length != second.Length)
        return false;
      for (int index = 0; index < first.Length; ++index)
      {
        if (first[index] != second[index])
          return false;
      }
      return true;
    }
    

    public static byte[] SignParts(object[] parts, byte[] payload, ulong seed)
    {
      if (parts == null)
        throw new System.ArgumentNullException("Q");
      if (payload == null)
        throw new System.ArgumentNullException("g");
      byte[] data;
      using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
      {
        foreach (object part in parts)
        {
          byte[] bytes = ByteSerializer.ToBytes(part);
          stream.Write(bytes, 0, bytes.Length);
        }
        data = stream.ToArray();
      }
// Parts are written in array order, so reordering them changes the data given to the reader.
PayloadReader reader = new PayloadReader(data, (long) seed);
      return reader.ReadPayload(payload);
    }

    /// <summary>
    /// Recursive: a non-string enumerable counts as empty if any item is null or itself holds such
    /// an item. For example, new object[]{"a", null} is empty, an empty list is not, and strings
    /// are never walked.
    /// </summary>
    internal static bool IsEmptyValue(object value)
    {
      if (value == null)
        return true;
      if (!(value is string))
      {
        System.Collections.IEnumerable items = value as System.Collections.IEnumerable;
        if (items != null)
        {
          foreach (object item in items)
          {
            if (IsEmptyValue(item))
              return true;
          }
        }
      }
      return false;
    }
}
