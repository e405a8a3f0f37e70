/*
 * Resolves descriptors from ModeDescriptor.empm by key or by name. The static constructor fills
 * two tables, one mapping each registered name to itself case-insensitively and one mapping each
 * ResourceKey2 to its name. Every lookup first turns its input into the registered name, then
 * wraps the descriptor stored under that name in a new BlockTransformer2 for an entry or a new
 * DocumentEncryptor for a reader. Try methods report a miss as false and throw only on null input,
 * while the Get methods turn a miss into RenderException2.
 */
using System;
using System.Collections.Generic;

internal static class PresetRegistry
{
    static PresetRegistry()
    {
        // Name lookups ignore case, and each name maps to itself, so a lookup returns the name in
        // the casing it was registered with.
        namesByName = new Dictionary<string, string>(
            StringComparer.OrdinalIgnoreCase);
        namesByKey = new Dictionary<ResourceKey2, string>();

        foreach (ModeDescriptor provider in ModeDescriptor.empm.Values)
            Register(provider.GetName(), provider.GetKey());
    }

    private static void Register(string profileName, ResourceKey2 alias)
    {
        if (profileName == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077808532));

        // Dictionary.Add throws on a duplicate, here including names that differ only in case, so
        // a repeated name or key in ModeDescriptor.empm makes the type initializer fail.
        namesByName.Add(profileName, profileName);

        // Descriptors without a key can be found only by name.
        if (alias != null)
            namesByKey.Add(alias, profileName);
    }

    internal static byte[] ExtractBytes(IBufferStream store, byte[] data, int offset, int length)
    {
        if (store == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077808487));

        // The output length comes from store.GetLength(), not from length; Copy receives data,
        // offset and length as input and the new array as output.
        byte[] output = new byte[store.GetLength()];
        store.Copy(data, offset, length, output, 0, output.Length);
        return output;
    }

    internal static Tuple<byte[], byte[]> SplitBuffers(IStreamChunk store)
    {
        if (store == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077808490));

        // Both array sizes come from the chunk, the first from GetPosition() and the second from
        // GetLength(); Copy fills them, and the tuple returns them in that order.
        byte[] signatureKey = new byte[store.GetPosition()];
        byte[] parameter = new byte[store.GetLength()];
        store.Copy(signatureKey, 0, signatureKey.Length, parameter, 0, parameter.Length);
        return Tuple.Create(signatureKey, parameter);
    }

    public static IBufferStream GetEntryByKey(ResourceKey2 cryptoProviderId)
    {
        IBufferStream store;
        // Each Get method wraps its Try counterpart and turns a false result into
        // RenderException2; a null argument still throws ArgumentNullException from the Try
        // method.
        if (TryGetEntryByKey(cryptoProviderId, out store))
            return store;

        throw new RenderException2(StringTable2.Lookup(-2077808509));
    }

    public static IBufferStream GetEntryByName(string profileName)
    {
        IBufferStream store;
        if (TryGetEntryByName(profileName, out store))
            return store;

        throw new RenderException2(StringTable2.Lookup(-2077808467));
    }

    public static IStreamChunk GetReaderByKey(ResourceKey2 cryptoProviderId)
    {
        IStreamChunk store;
        if (TryGetReaderByKey(cryptoProviderId, out store))
            return store;

        throw new RenderException2(StringTable2.Lookup(-2077808509));
    }

    public static IStreamChunk GetReaderByName(string profileName)
    {
        IStreamChunk store;
        if (TryGetReaderByName(profileName, out store))
            return store;

        throw new RenderException2(StringTable2.Lookup(-2077808467));
    }

    public static bool TryGetEntryByKey(ResourceKey2 cryptoProviderId, out IBufferStream store)
    {
        if (cryptoProviderId == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077808434));

        string profileName;
        // The result is false with store set to null when the key is unregistered or when empm
        // holds no descriptor under the resolved name.
        if (TryGetNameByKey(cryptoProviderId, out profileName))
        {
            IBufferStream result = CreateEntry(profileName);
            if (result != null)
            {
                store = result;
                return true;
            }
        }

        store = null;
        return false;
    }

    public static bool TryGetEntryByName(string profileName, out IBufferStream store)
    {
        if (profileName == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077808389));

        string key;
        if (TryResolveName(profileName, out key))
        {
            IBufferStream result = CreateEntry(key);
            if (result != null)
            {
                store = result;
                return true;
            }
        }

        store = null;
        return false;
    }

    public static bool TryGetReaderByKey(ResourceKey2 cryptoProviderId, out IStreamChunk store)
    {
        if (cryptoProviderId == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077808400));

        string profileName;
        if (TryGetNameByKey(cryptoProviderId, out profileName))
        {
            IStreamChunk result = CreateReader(profileName);
            if (result != null)
            {
                store = result;
                return true;
            }
        }

        store = null;
        return false;
    }

    public static bool TryGetReaderByName(string profileName, out IStreamChunk store)
    {
        if (profileName == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077808403));

        string key;
        if (TryResolveName(profileName, out key))
        {
            IStreamChunk result = CreateReader(key);
            if (result != null)
            {
                store = result;
                return true;
            }
        }

        store = null;
        return false;
    }

    private static IBufferStream CreateEntry(string key)
    {
        ModeDescriptor provider;

        // Each call builds a new BlockTransformer2 around the descriptor; CreateReader does the
        // same with DocumentEncryptor.
        if (ModeDescriptor.empm.TryGetValue(key, out provider))
            return new BlockTransformer2(provider);

        return null;
    }

    private static IStreamChunk CreateReader(string key)
    {
        ModeDescriptor provider;

        if (ModeDescriptor.empm.TryGetValue(key, out provider))
            return new DocumentEncryptor(provider);

        return null;
    }

    private static bool TryGetNameByKey(ResourceKey2 cryptoProviderId, out string profileName)
    {
        return namesByKey.TryGetValue(cryptoProviderId, out profileName);
    }

    private static bool TryResolveName(string profileName, out string key)
    {
        ResourceKey2 algorithmId;
        // When eocj yields a key, only the key table is searched; the name table is not tried even
        // if that key is unregistered.
        if (ResourceKey2.eocj(profileName, out algorithmId))
            return TryGetNameByKey(algorithmId, out key);

        return namesByName.TryGetValue(profileName, out key);
    }

    private static readonly Dictionary<string, string> namesByName;
    private static readonly Dictionary<ResourceKey2, string> namesByKey;
}
