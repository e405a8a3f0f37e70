using System;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Helper class.
/// </summary>
static class AssemblyTokenProvider
{
    static TeaCipher ctx = new TeaCipher();

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long ComputeToken()
    {
        if (Assembly.GetCallingAssembly() != typeof(AssemblyTokenProvider).Assembly || !checkIsProtected())
            return 0;

        long retVal;
        lock (ctx)
        {
            retVal = ctx.Decrypt();

            if (retVal == 0)
            {
                Assembly asm = Assembly.GetExecutingAssembly();

                List<byte> data = new List<byte>();

                AssemblyName an;
                try
                {
                    an = asm.GetName();
                }
                catch (Exception)
                {
                    an = new AssemblyName(asm.FullName);
                }

                byte[] publicKeyToken = an.GetPublicKeyToken();
                if (publicKeyToken != null && publicKeyToken.Length == 0)
                    publicKeyToken = null;
                
                if (publicKeyToken != null)
                    data.AddRange(publicKeyToken);

                data.AddRange(Encoding.Unicode.GetBytes(an.Name));

                int d = getMdt(typeof(AssemblyTokenProvider));
                int m = ModuleKeyProvider.GetModuleKey();

                data.Add((byte)(d >> 16));
                data.Add((byte)(m >> 24));
                data.Add((byte)(d >> 8));
                data.Add((byte)(m >> 8));
                data.Add((byte)(d >> 24));
                data.Add((byte)(m >> 16));
                data.Add((byte)d);
                data.Add((byte)m);

                int dLength = data.Count;
                ulong h = 0;
                for (int i = 0; i != dLength; i++)
                {
                    h += data[i];
                    h += (h << 20);
                    h ^= (h >> 12);
                    data[i] = 0;
                }
                h += (h << 6);
                h ^= (h >> 22);
                h += (h << 30);

                retVal = (long)h;
                retVal ^= -2183872586651275854L;
                ctx.Encrypt(retVal);
            }
        }
        return retVal;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ApplyTokenMask(byte[] buff)
    {
        if (Assembly.GetCallingAssembly() != typeof(AssemblyTokenProvider).Assembly || !checkIsProtected())
            return;

        long id = ComputeToken();

        byte[] idBuff = new byte[8];
        idBuff[0] = (byte)id;
        idBuff[1] = (byte)(id >> 0x28);
        idBuff[2] = (byte)(id >> 0x38);
        idBuff[3] = (byte)(id >> 0x30);
        idBuff[4] = (byte)(id >> 0x20);
        idBuff[5] = (byte)(id >> 0x18);
        idBuff[6] = (byte)(id >> 0x10);
        idBuff[7] = (byte)(id >> 8);

        int sCount = buff.Length;

        for (int i = 0; i != sCount; i++)
            buff[i] ^= (byte)(idBuff[(i & 7)] + i);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool checkIsProtected()
    {
        if (!checkStackTrace())
            return false;
        
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool checkStackTrace()
    {
        StackTrace st = new StackTrace();
        StackFrame prevSf = st.GetFrame(3);
        MethodBase prevMb = prevSf == null ? null : prevSf.GetMethod();
        Type declType = prevMb == null ? null : prevMb.DeclaringType;

        if (declType == typeof(RuntimeMethodHandle) )
            return false;

        if (declType == null)
            return false;

        if (declType.Assembly != typeof(AssemblyTokenProvider).Assembly)
            return false;

        return true;
    }

    static int getMdt(Type t1)
    {
        return t1.MetadataToken;
    }

    private sealed class MetadataTokenSeed
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeed()
        {
            return BitMixer.MixHigh(BitMixer.MixHigh(TokenMixerOne.ComputeMix(),
                BitMixer.MixLow(getMdt(typeof(MetadataTokenSeed)), KeyResolver.ResolveKey())),
                getMdt(typeof(TokenMixerTwo)));
        }
    }

    private sealed class TokenMixerOne
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeMix()
        {
            return unchecked(BitMixer.MixCombined(
                BitMixer.MixLow(KeyResolver.ResolveKey() ^ 527758446, getMdt(typeof(TypeKeyProvider))),
                BitMixer.MixHigh(getMdt(typeof(ModuleKeyProvider)) ^ getMdt(typeof(TokenMixerTwo)), 1902877679)));
        }
    }

    private static class BitMixer
    {
        internal static int MixLow(int s1, int s2)
        {
            return unchecked(s1 ^ (s2 + 919868500));
        }

        internal static int MixHigh(int s1, int s2)
        {
            return unchecked((s1 + 26074681) ^ (s2 + 1299914001));
        }

        internal static int MixCombined(int s1, int s2)
        {
            return unchecked(s1 ^ ((s2 + 215971389) ^ (s1 - s2)));
        }
    }

    private sealed class TokenMixerTwo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeMix()
        {
            return BitMixer.MixLow(getMdt(typeof(TokenMixerTwo)),
                BitMixer.MixCombined(BitMixer.MixHigh(getMdt(typeof(MetadataTokenSeed)), getMdt(typeof(ModuleKeyProvider))),
                BitMixer.MixCombined(getMdt(typeof(TokenMixerOne)) ^ 1678011193, MetadataTokenSeed.ComputeSeed())));
        }
    }

    private sealed class KeyResolver
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ResolveKey()
        {
            return BitMixer.MixLow(getMdt(typeof(TokenMixerOne)),
                getMdt(typeof(TypeKeyProvider)) ^ BitMixer.MixHigh(getMdt(typeof(KeyResolver)),
                BitMixer.MixCombined(getMdt(typeof(TokenMixerTwo)), TypeKeyProvider.GetTypeKey())));
        }
    }

    private sealed class TeaCipher
    {
        private int n1;
        private int n2;

        internal TeaCipher()
        {
            Encrypt(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal long Decrypt()
        {
            if (Assembly.GetCallingAssembly() != typeof(TeaCipher).Assembly)
                return 2918384L;

            if (!AssemblyTokenProvider.checkIsProtected())
                return 2918384L;

            int[] key = new int[] { 0x11111111, 0x22222222, 0x33333333, 0x44444444 };

            int vi1 = n1, vi2 = n2;
            unchecked
            {
                int delta = (int)0x9E3779B9;
                int vecCount = (int)0xC6EF3720;
                for (int loop = 0; loop != 32; loop++)
                {
                    vi2 -= (((vi1 << 4) ^ (vi1 >> 5)) + vi1) ^ (vecCount + key[(vecCount >> 11) & 3]);
                    vecCount -= delta;
                    vi1 -= (((vi2 << 4) ^ (vi2 >> 5)) + vi2) ^ (vecCount + key[vecCount & 3]);
                }

                for (int vInt = 0; vInt != 4; vInt++)
                    key[vInt] = 0;
            }

            return ((long)vi2 << 32) | (uint)vi1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Encrypt(long val)
        {
            if (Assembly.GetCallingAssembly() != typeof(TeaCipher).Assembly)
                return;

            if (!AssemblyTokenProvider.checkIsProtected())
                return;

            int[] key = new int[] { 0x11111111, 0x22222222, 0x33333333, 0x44444444 };

            int v0, v1, vecCount = 0;
            unchecked
            {
                int deltaLimit = (int)0x9E3779B9;
                v0 = (int)val;
                v1 = (int)(val >> 32);
                for (int vi = 0; vi != 32; vi++)
                {
                    v0 += (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (vecCount + key[vecCount & 3]);
                    vecCount += deltaLimit;
                    v1 += (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (vecCount + key[(vecCount >> 11) & 3]);
                }

                for (int i = 0; i != 4; i++)
                    key[i] = 0;
            }

            n1 = v0;
            n2 = v1;
        }
    }

    private sealed class ModuleKeyProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetModuleKey()
        {
            return BitMixer.MixCombined(BitMixer.MixHigh(getMdt(typeof(KeyResolver)),
                BitMixer.MixCombined(getMdt(typeof(ModuleKeyProvider)), getMdt(typeof(MetadataTokenSeed)))),
                TokenMixerTwo.ComputeMix());
        }
    }

    private sealed class TypeKeyProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTypeKey()
        {
            return BitMixer.MixCombined(getMdt(typeof(TypeKeyProvider)),
                BitMixer.MixLow(getMdt(typeof(ModuleKeyProvider)),
                BitMixer.MixHigh(getMdt(typeof(KeyResolver)),
                BitMixer.MixCombined(getMdt(typeof(TokenMixerOne)),
                BitMixer.MixLow(getMdt(typeof(MetadataTokenSeed)), getMdt(typeof(TokenMixerTwo)))))));
        }
    }
}
