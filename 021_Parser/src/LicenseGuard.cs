/*
 * Derives a 64-bit seed from the executing assembly's public key token, its simple name and two
 * metadata tokens, and XORs byte arrays in place with a key stream built from that seed. The seed
 * is computed once under a lock on the shared SeedHolder and cached there. Both entry points do
 * nothing (or return 0) unless the direct caller is this assembly and the stack frame three levels
 * up belongs to a type in it. ApplyKeyStream gets its key from ComputeSeed, so the checks run
 * again inside it. Applying the stream twice restores the data.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using RuntimeMethodHandle = System.RuntimeMethodHandle;
using System.Runtime.CompilerServices;

internal static partial class LicenseGuard
{
    /// <summary>
    /// Shared seed cache; also the lock that serializes the first computation.
    /// </summary>
    private static readonly SeedHolder seedHolder = new SeedHolder();
    /// <summary>
    /// NoInlining keeps this method as its own stack frame, which GetCallingAssembly and the fixed
    /// frame depth in IsCalledFromOwnAssembly depend on.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long ComputeSeed()
    {
        List<byte> keyContent;
        long calculatedKey;
        Assembly callingAssembly = Assembly.GetCallingAssembly();
        // Callers that fail either check get 0 instead of the seed.
        if (callingAssembly != typeof(LicenseGuard).Assembly || !IsTrustedCaller())
            return 0;
        lock (seedHolder)
        {
            long cachedKey = seedHolder.acq();
            // A cached 0 means "not yet computed", so a seed that works out to exactly 0 is
            // recomputed on every call.
            if (cachedKey != 0)
            {
                calculatedKey = cachedKey;
            }
            else
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                #region Content of the key
                keyContent = new List<byte>();
                AssemblyName assemblyName;
                try
                {
                    assemblyName = assembly.GetName();
                }
                catch
                {
                    // If GetName throws, the full name string is parsed instead.
                    assemblyName = new AssemblyName(assembly.FullName);
                }
                byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
                // An empty token counts as absent, so an unsigned assembly contributes only its
                // name bytes.
                if (publicKeyToken != null && publicKeyToken.Length == 0)
                    publicKeyToken = null;
                if (publicKeyToken != null)
                    keyContent.AddRange(publicKeyToken);
                // UTF-16 little-endian, two bytes per character.
                keyContent.AddRange(Encoding.Unicode.GetBytes(assemblyName.Name));
                #endregion
                #region Calculate key
                var containingType = GetMetadataToken(typeof(LicenseGuard));
                var memberToken = ProcessIdentity.act();
                // The bytes of the two tokens are interleaved in this fixed order; changing the
                // order changes every derived seed.
                keyContent.Add((byte)containingType);
                keyContent.Add((byte)(memberToken >> 8));
                keyContent.Add((byte)(containingType >> 16));
                keyContent.Add((byte)(memberToken >> 24));
                keyContent.Add((byte)(containingType >> 8));
                keyContent.Add((byte)(memberToken >> 16));
                keyContent.Add((byte)(containingType >> 24));
                keyContent.Add((byte)memberToken);
                int c = keyContent.Count;
                ulong key = 0;
                // Each byte is added and mixed with wrapping 64-bit arithmetic, then zeroed in the
                // list. Example: from key 0 with byte 1, the key becomes 1, then 1048577, then
                // 1048577 ^ 256 = 1048833.
                for (int i = 0; i != c; ++i)
                {
                    key += keyContent[i];
                    key += key << 20;
                    key ^= key >> 12;
                    keyContent[i] = 0;
                }
                // These final shifts spread the last bytes' influence across all 64 bits.
                key += key << 6;
                key ^= key >> 22;
                key += key << 30;
                calculatedKey = unchecked((long)key);
                #endregion
                calculatedKey ^= 2649838977791082056L;
                seedHolder.acq(calculatedKey);
            }
            return calculatedKey;
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ApplyKeyStream(byte[] data)
    {
        if (Assembly.GetCallingAssembly() != typeof(LicenseGuard).Assembly || !IsTrustedCaller())
            return;
        var accessorsKey = ComputeSeed();
        // The seed's bytes are taken by shifts of 0, 40, 56, 48, 32, 24, 16 and 8, not in natural
        // order.
        var accessorsKeySeed = new byte[8];
        unchecked
        {
            accessorsKeySeed[0] = (byte)accessorsKey;
            accessorsKeySeed[1] = (byte)(accessorsKey >> 40);
            accessorsKeySeed[2] = (byte)(accessorsKey >> 56);
            accessorsKeySeed[3] = (byte)(accessorsKey >> 48);
            accessorsKeySeed[4] = (byte)(accessorsKey >> 32);
            accessorsKeySeed[5] = (byte)(accessorsKey >> 24);
            accessorsKeySeed[6] = (byte)(accessorsKey >> 16);
            accessorsKeySeed[7] = (byte)(accessorsKey >> 8);
        }
        int length = data.Length;
        for (int i = 0; i != length; ++i)
        {
            // Byte i is XORed with seed byte (i & 7) plus i, truncated to 8 bits. For example, i =
            // 9 uses seed byte 1 plus 9.
            data[i] ^= unchecked((byte)(accessorsKeySeed[i & 7] + i));
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsTrustedCaller()
    {
        return IsCalledFromOwnAssembly();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsCalledFromOwnAssembly()
    {
        StackTrace st = new StackTrace();
        // Frame 0 is this method, 1 IsTrustedCaller, 2 the public entry point, and 3 whoever
        // called that entry point.
        StackFrame callingFrame = st.GetFrame(3);
        MethodBase callingMethod = callingFrame == null ? null : callingFrame.GetMethod();
        Type declaringType = callingMethod == null ? null : callingMethod.DeclaringType;
        // A frame whose declaring type is RuntimeMethodHandle is rejected, as is a missing frame
        // or method.
        if (declaringType == typeof(RuntimeMethodHandle))
            return false;
        if (declaringType == null)
            return false;
        if (declaringType.Assembly != typeof(LicenseGuard).Assembly)
            return false;
        return true;
    }
    private static int GetMetadataToken(Type type)
    {
        return type.MetadataToken;
    }
    private sealed partial class SeedHolder
    {
        private int aco;
        private int acp;
        internal SeedHolder()
        {
            // Passes 0, the value ComputeSeed reads as "no cached seed".
            acq(0L);
        }
    }
    private sealed class TokenFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeToken()
        {
            // The result depends only on the metadata tokens of these nested types, a constant and
            // ModuleIdentity.acz.
            return BitMixer.acv(
                GetMetadataToken(typeof(TokenFactory)),
                BitMixer.acx(
                    BitMixer.acw(GetMetadataToken(typeof(ModuleIdentity)), GetMetadataToken(typeof(ProcessIdentity))),
                    BitMixer.acx(GetMetadataToken(typeof(TypeMarker)) ^ -1889318777, ModuleIdentity.acz())));
        }
    }
}
