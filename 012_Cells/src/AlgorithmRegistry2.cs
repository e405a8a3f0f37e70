/*
 * Keeps two tables, filled once by the static constructor, that give a size and a mapped name for
 * each of four CipherAlgorithm keys, read through GetKeySize and GetNameMapping. LoadDocument and
 * ParseDocument try both the given name and the one NormalizeName returns, and recover only from
 * PayloadFormatException. CreateMemberSet wraps every entry of an AttributeSet2 and turns it into
 * a binding chosen by runtime type.
 */
using System;
using System.Collections;

#nullable disable
internal sealed class AlgorithmRegistry2
{
    internal static readonly AlgorithmRegistry2 Instance = new AlgorithmRegistry2();
    private static readonly IDictionary keySizes = StreamUtil.CreateDictionary();
    private static readonly IDictionary nameMappings = StreamUtil.CreateDictionary();

    /// <summary>
    /// Runs once before first use; IDictionary.Add throws on a duplicate key, so each algorithm is
    /// entered once per table.
    /// </summary>
    static AlgorithmRegistry2()
    {
        AlgorithmRegistry2.keySizes.Add((object) CipherAlgorithm.bcmx, (object) 192 /*0xC0*/);
        AlgorithmRegistry2.keySizes.Add((object) CipherAlgorithm.bcmz, (object) 128 /*0x80*/);
        AlgorithmRegistry2.keySizes.Add((object) CipherAlgorithm.bcna, (object) 192 /*0xC0*/);
        AlgorithmRegistry2.keySizes.Add((object) CipherAlgorithm.bcnb, (object) 256 /*0x0100*/);
        // The last three algorithms map to the same pooled string, so GetNameMapping gives them
        // the same result.
        AlgorithmRegistry2.nameMappings.Add((object) CipherAlgorithm.bcmx, (object) StringPool.Lookup(-188291655));
        AlgorithmRegistry2.nameMappings.Add((object) CipherAlgorithm.bcmz, (object) StringPool.Lookup(-188292032));
        AlgorithmRegistry2.nameMappings.Add((object) CipherAlgorithm.bcna, (object) StringPool.Lookup(-188292032));
        AlgorithmRegistry2.nameMappings.Add((object) CipherAlgorithm.bcnb, (object) StringPool.Lookup(-188292032));
    }

    /// <summary>
    /// Returns a replacement only when the name equals one fixed value; any other input comes back
    /// unchanged, which lets callers detect a change by comparison.
    /// </summary>
    private string NormalizeName(string name)
    {
        if (ResourceKeys.aimn.bpmt().Equals(name))
            return StringPool.Lookup(-188285753);
        return name;
    }

    internal BlockCipher4 LoadDocument(string name)
    {
        string normalized = this.NormalizeName(name);
        // The normalized name is tried only when it differs, so kby is not called twice with one
        // name; a PayloadFormatException there falls back to the original name, and any other
        // exception propagates.
        if (!normalized.Equals(name))
        {
            try
            {
                return CipherFactory.kby(normalized);
            }
            catch (PayloadFormatException)
            {
            }
        }
        return CipherFactory.kby(name);
    }

    internal IChunkReader ParseDocument(string name)
    {
        // The order is the reverse of LoadDocument: the given name first, the normalized one only
        // after a PayloadFormatException, whose own failure propagates.
        try
        {
            return ConfigParser.aerp(name);
        }
        catch (PayloadFormatException)
        {
            return ConfigParser.aerp(this.NormalizeName(name));
        }
    }

    /// <summary>
    /// A pooled suffix is appended to the stored string; a null name throws ArgumentNullException,
    /// and an absent key or non-string value throws ArgumentException naming the key.
    /// </summary>
    internal string GetNameMapping(string name)
    {
        if (name == null)
            throw new ArgumentNullException(StringPool.Lookup(-188285736));
        if (AlgorithmRegistry2.nameMappings[(object) name] is string str)
            return str + StringPool.Lookup(-188285821);
        throw new ArgumentException(StringPool.Lookup(-188285779) + name, StringPool.Lookup(-188285762));
    }

    internal int GetKeySize(string name)
    {
        // Contains is checked first so that a missing key fails with ArgumentException instead of
        // reaching the int unboxing.
        if (!AlgorithmRegistry2.keySizes.Contains((object) name))
            throw new ArgumentException(StringPool.Lookup(-188285795) + name, StringPool.Lookup(-188285077));
        return (int) AlgorithmRegistry2.keySizes[(object) name];
    }

    internal static BindingList CreateMemberSet(AttributeSet2 attributes, MemberBinder binder)
    {
        IList members = StreamUtil.CreateArrayList();
        int num = 0;
        while (num != attributes.mmm())
        {
            MemberWrapper wrapper = MemberWrapper.admg((object) attributes[num]);
            AlgorithmRegistry2.AddMember(members, wrapper, binder);
            ++num;
        }
        return new BindingList(members);
    }

    private static void AddMember(IList members, MemberWrapper wrapper, MemberBinder binder)
    {
        object member = wrapper.admi();
        // Only four runtime types produce bindings and any other object is skipped; a BundleRecord
        // is handed, with the list itself, to ArrayBinderFactory.annr instead of being added here.
        switch (member)
        {
            case TypeReference typeReference:
                members.Add((object) new SignatureProvider(typeReference, binder));
                break;
            case FieldReference fieldReference:
                members.Add((object) new FieldBinding(fieldReference, binder));
                break;
            case BundleRecord bundle:
                ArrayBinderFactory.annr(members, bundle, binder);
                break;
            case EncryptedStream2 stream:
                members.Add((object) new ManagedSignature(stream, binder));
                break;
        }
    }

    internal sealed class StaticBinder : MemberBinder
    {
        private Algorithm algorithm;
        private BlockCipher3 cipher;
        private IStreamSource source;

        internal StaticBinder(Algorithm algorithm, IStreamSource source)
        {
            this.algorithm = algorithm;
            this.source = source;
        }
    }

    internal sealed class InstanceBinder : MemberBinder
    {
        private Algorithm algorithm;
        private BlockCipher4 cipher;
        private IStreamSource source;

        internal InstanceBinder(Algorithm algorithm, IStreamSource source)
        {
            this.algorithm = algorithm;
            this.source = source;
        }
    }
}
