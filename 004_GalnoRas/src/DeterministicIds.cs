/*
 * Produces GUIDs and byte sequences that can be switched, per thread, between random and
 * reproducible output. Every field is ThreadStatic, so each thread has its own flag, counter and
 * generator, and Enable and Disable both end by calling Reset. When enabled, CreateGuid derives
 * the GUID from hashes of its arguments instead of calling Guid.NewGuid, and NextBytes draws from
 * a SHA-256 generator that gets no random input.
 */
using System;

[MetadataAttribute("Too many ThreadStatic properties")]
internal static class DeterministicIds
{
    [ThreadStatic]
    private static bool enabled;

    [ThreadStatic]
    private static int counter;

    [ThreadStatic]
    private static IByteSink2 generator;

    public static void Enable()
    {
        DeterministicIds.enabled = true;
        DeterministicIds.Reset();
    }

    public static void Disable()
    {
        DeterministicIds.enabled = false;
        DeterministicIds.Reset();
    }

    public static bool IsEnabled()
    {
        return DeterministicIds.enabled;
    }

    public static void Reset()
    {
        DeterministicIds.counter = 0;
        DeterministicIds.generator = null;
    }

    public static Guid CreateGuid(object[] a)
    {
        if (!DeterministicIds.enabled)
        {
            return Guid.NewGuid();
        }

        if (a.Length == 0)
        {
            // With no arguments, the thread's counter stands in, so successive GUIDs differ yet
            // repeat after Reset.
            a = new object[] { DeterministicIds.counter++ };
        }

        byte[] array = new byte[16];
        int num = 0;
        object[] array2 = a;
        foreach (object a2 in array2)
        {
            // Each hash is combined by XOR with the Int32 at offset num; the offset wraps at 16,
            // so five arguments use offsets 0, 4, 8, 12 and then 0 again.
            ArrayComparer.auwy(DeterministicIds.HashObject(a2) ^ BitConverter.ToInt32(array, num), array, num);
            num += 4;
            num %= 16;
        }
        return new Guid(array);
    }

    public static byte[] NextBytes(int a)
    {
        // Created once per thread and kept until Reset, so a reset restarts the enabled stream.
        if (DeterministicIds.generator == null)
        {
            DeterministicIds.generator = GeneratorFactory.buxp(DataSource.Sha256);
            // Only when disabled is the generator fed random bytes, at least as many as a SHA-256
            // digest holds.
            if (!DeterministicIds.enabled)
            {
                byte[] array = RandomSource2.tbk(Math.Max(a, 32));
                DeterministicIds.generator.__n91aade25548db69b71a60f84(array);
            }
        }

        byte[] array2 = new byte[a];
        DeterministicIds.generator.__ne142fb10419a1abee807f391(array2);
        return array2;
    }

    private static int HashObject(object a)
    {
        if (a is byte[] array)
        {
            // Only the first 256 bytes count, and the result then goes through the checks below.
            a = ArrayComparer.auwy(array, 0, Math.Min(256, array.Length));
        }

        if (a is string s)
        {
            return DataTransforms.HashString(s);
        }

        if (a is int)
        {
            return (int)a;
        }

        if (a is Enum)
        {
            return (int)a;
        }

        // Any other type, null included, ends here.
        throw new InvalidOperationException("Type of object is not supported.");
    }
}
