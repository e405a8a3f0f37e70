/*
 * Holds a fixed table of sizes per ResourceKey2, together with two checks over content items.
 * ReadSignatures builds a SignatureVerifier for every item in every group that the applier's
 * context returns. It keeps a verifier only when a checksum over its key info matches the stored
 * value. ValidateDocument requires kind 3, a content entry with its key present, and a value set
 * holding exactly uce.ejlq. Failures in both checks surface as vrb, except the kind check.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class KeySizeTable
{
    private static readonly Dictionary<ResourceKey2, int> sizes;

    public KeySizeTable()
    {
    }

    /// <summary>
    /// Returns an empty list when the applier has no context. Any exception in the loop is replaced
    /// by a vrb, with one message for RenderException2 and another for the rest; the first failure
    /// ends the whole read.
    /// </summary>
    public static IList<SignatureVerifier> ReadSignatures(FontApplier2 applier)
    {
        List<SignatureVerifier> result = new List<SignatureVerifier>();
        Context2 context = applier.dlsr();
        if (context != null)
        {
            foreach (NodeBase2 group in context.dcma(Algorithms.agjb))
            {
                foreach (NodeBase2 item in ((FontSetting)group).abbs())
                {
                    try
                    {
                        SignatureVerifier verifier = new SignatureVerifier(ContentPart.aeif((object)item.zip()));
                        hmp keyInfo = verifier.GetKeyInfo();
                        if (!ByteArrayHelper.achz(Checksum.cioc(keyInfo.bqpq(), applier.dlss()), keyInfo.bqps()))
                            throw new vrb(StringTable2.Lookup(-2077850327));

                        result.Add(verifier);
                    }
                    catch (RenderException2 )
                    {
                        throw new vrb(StringTable2.Lookup(-2077850297));
                    }
                    catch (Exception )
                    {
                        throw new vrb(StringTable2.Lookup(-2077850229));
                    }
                }
            }
        }
        return result;
    }

    public static void ValidateDocument(ContentItem2 item)
    {
        // A kind other than 3 is an ArgumentException, while every later failure throws vrb.
        if (item.dwfi() != 3)
            throw new ArgumentException(StringTable2.Lookup(-2077850193));
        ByteSource2 content = item.ecod(OrderedMap2.ConstantKey21);
        if (content == null)
            throw new vrb(StringTable2.Lookup(-2077850193));

        if (!item.ecod().Contains(OrderedMap2.ConstantKey21.eock()))
            throw new vrb(StringTable2.Lookup(-2077850124));

        // An IOException while reading the content becomes a vrb.
        try
        {
            ValueSet values = ValueSet.FromObject(content.cqyw());
            // Exactly one value is allowed, and it must be uce.ejlq; that value together with any
            // other value fails the count check.
            if (!values.ContainsItem(uce.ejlq) || values.Count() != 1)
                throw new vrb(StringTable2.Lookup(-2077850586));
        }
        catch (IOException )
        {
            throw new vrb(StringTable2.Lookup(-2077850507));
        }
    }

    /// <summary>
    /// Unknown keys throw dzd rather than returning a default, so only keys in the static table may
    /// be passed.
    /// </summary>
    internal static int GetSize(ResourceKey2 key)
    {
        if (!sizes.TryGetValue(key, out int size))
            throw new dzd(StringTable2.Lookup(-2077850491));

        return size;
    }

    /// <summary>
    /// A null map gives a new empty list; otherwise a new list is filled from the map's key array.
    /// </summary>
    internal static IList<ResourceKey2> ToKeyList(OrderedMap2 map)
    {
        if (map != null)
            return new System.Collections.Generic.List<ResourceKey2>(map.ToKeyArray());
        return new System.Collections.Generic.List<ResourceKey2>();
    }

    /// <summary>
    /// Filled once per type; Dictionary.Add throws on a duplicate key, so each key can appear only
    /// once.
    /// </summary>
    static KeySizeTable()
    {
        sizes = new System.Collections.Generic.Dictionary<ResourceKey2, int>();
        sizes.Add(Algorithms.agga, 16);
        sizes.Add(BoolKinds.euya, 20);
        sizes.Add(CipherSuites.dwot, 28);
        sizes.Add(CipherSuites.dwoq, 32);
        sizes.Add(CipherSuites.dwor, 48);
        sizes.Add(CipherSuites.dwos, 64);
        sizes.Add(CipherSuites.dwow, 28);
        sizes.Add(CipherSuites.dwox, 32);
        sizes.Add(CipherSuites.dwoy, 48);
        sizes.Add(CipherSuites.dwoz, 64);
        sizes.Add(ArrayTypes.aeoh, 16);
        sizes.Add(ArrayTypes.aeog, 20);
        sizes.Add(ArrayTypes.aeoi, 32);
        sizes.Add(StyleIdentifiers.boby, 32);
        sizes.Add(ListTypes.ewsi, 32);
        sizes.Add(ListTypes.ewsj, 64);
        sizes.Add(TextTypes.eqtx, 32);
    }
}
