/*
 * Holds a case-insensitive table from names to ItemKey2 identifiers, built once in the static
 * constructor, together with small helpers. These compare two Binding values, write a byte buffer
 * or a document into an IStreamProvider and return its value, and turn checksums, signatures and
 * value sources into CategoryFilter or WrappedPair objects. The descriptor helpers differ only in
 * where they get the source they pass on to ToDescriptor.
 */
using System;
using System.Collections.Generic;

internal static partial class LookupHelpers
{
    /// <summary>
    /// Lookups ignore case by ordinal comparison, and several names resolve to the same key.
    /// </summary>
    private static readonly Dictionary<string, ItemKey2> identifiersByName;

    static LookupHelpers()
    {
        // Dictionary.Add throws on a name already present under this comparer. Any entry that
        // collides ignoring case would therefore make type initialization fail, and every static
        // member of the class would become unusable.
        identifiersByName = new Dictionary<string, ItemKey2>(StringComparer.OrdinalIgnoreCase);
        identifiersByName.Add(jqq.cgza(1246152765), StyleKeys.StyleKey003);
        identifiersByName.Add(jqq.cgza(1246152730), StyleKeys.StyleKey003);
        identifiersByName.Add(jqq.cgza(1246152713), StyleKeys.StyleKey005);
        identifiersByName.Add(jqq.cgza(1246154742), StyleKeys.StyleKey005);
        identifiersByName.Add(jqq.cgza(1246154725), StyleKeys.StyleKey006);
        identifiersByName.Add(jqq.cgza(1246154689), StyleKeys.StyleKey006);
        identifiersByName.Add(jqq.cgza(1246154668), StyleKeys.StyleKey006);
        identifiersByName.Add(jqq.cgza(1246154642), StyleKeys.StyleKey006);
        identifiersByName.Add(jqq.cgza(1246154631), StyleKeys.StyleKey015);
        identifiersByName.Add(jqq.cgza(1246154593), StyleKeys.StyleKey015);
        identifiersByName.Add(jqq.cgza(1246154562), StyleKeys.StyleKey015);
        identifiersByName.Add(jqq.cgza(1246154550), StyleKeys.StyleKey015);
        identifiersByName.Add(jqq.cgza(1246154521), StyleKeys.StyleKey012);
        identifiersByName.Add(jqq.cgza(1246154491), StyleKeys.StyleKey012);
        identifiersByName.Add(jqq.cgza(1246154468), StyleKeys.StyleKey012);
        identifiersByName.Add(jqq.cgza(1246154440), StyleKeys.StyleKey012);
        identifiersByName.Add(jqq.cgza(1246154419), StyleKeys.StyleKey013);
        identifiersByName.Add(jqq.cgza(1246154397), StyleKeys.StyleKey013);
        identifiersByName.Add(jqq.cgza(1246154366), StyleKeys.StyleKey013);
        identifiersByName.Add(jqq.cgza(1246154338), StyleKeys.StyleKey013);
        identifiersByName.Add(jqq.cgza(1246154325), StyleKeys.StyleKey014);
        identifiersByName.Add(jqq.cgza(1246154295), StyleKeys.StyleKey014);
        identifiersByName.Add(jqq.cgza(1246154256), StyleKeys.StyleKey014);
        identifiersByName.Add(jqq.cgza(1246154244), StyleKeys.StyleKey014);
        identifiersByName.Add(jqq.cgza(1246154223), StyleKeys.StyleKey016);
        identifiersByName.Add(jqq.cgza(1246154188), StyleKeys.StyleKey016);
        identifiersByName.Add(jqq.cgza(1246154144), StyleKeys.StyleKey016);
        identifiersByName.Add(jqq.cgza(1246154127), StyleKeys.StyleKey016);
        identifiersByName.Add(jqq.cgza(1246154101), StyleKeys.StyleKey017);
        identifiersByName.Add(jqq.cgza(1246154058), StyleKeys.StyleKey017);
        identifiersByName.Add(jqq.cgza(1246154030), StyleKeys.StyleKey017);
        identifiersByName.Add(jqq.cgza(1246154005), StyleKeys.StyleKey017);
        identifiersByName.Add(jqq.cgza(1246153755), StyleKeys.StyleKey011);
        identifiersByName.Add(jqq.cgza(1246153730), StyleKeys.StyleKey011);
        identifiersByName.Add(jqq.cgza(1246151663), StyleKeys.StyleKey011);
        identifiersByName.Add(jqq.cgza(1246151636), StyleKeys.StyleKey011);
        identifiersByName.Add(jqq.cgza(1246151601), StyleKeys.StyleKey011);
        identifiersByName.Add(jqq.cgza(1246151582), ObjectIdentifiers.SubCChildB);
        identifiersByName.Add(jqq.cgza(1246151549), ObjectIdentifiers.SubCChildB);
        identifiersByName.Add(jqq.cgza(1246151526), ObjectIdentifiers.SubCChildC);
        identifiersByName.Add(jqq.cgza(1246151493), ObjectIdentifiers.SubCChildC);
        identifiersByName.Add(jqq.cgza(1246151470), ObjectIdentifiers.SubCChildD);
        identifiersByName.Add(jqq.cgza(1246151437), ObjectIdentifiers.SubCChildD);
        identifiersByName.Add(jqq.cgza(1246151414), CoreTags.cojt);
        identifiersByName.Add(jqq.cgza(1246151396), CoreTags.cojt);
        identifiersByName.Add(jqq.cgza(1246151370), ColorModes.aaak);
        identifiersByName.Add(jqq.cgza(1246151358), ColorModes.aaal);
        identifiersByName.Add(jqq.cgza(1246151330), ColorModes.aaam);
        identifiersByName.Add(jqq.cgza(1246151318), ColorModes.aaan);
        identifiersByName.Add(jqq.cgza(1246151290), CoreTags.coig);
        identifiersByName.Add(jqq.cgza(1246151278), CoreTags.coig);
        identifiersByName.Add(jqq.cgza(1246151250), CoreTags.coik);
        identifiersByName.Add(jqq.cgza(1246151236), CoreTags.coil);
        identifiersByName.Add(jqq.cgza(1246151214), CoreTags.coim);
        identifiersByName.Add(jqq.cgza(1246151184), CoreTags.coin);
        identifiersByName.Add(jqq.cgza(1246150993), PropertyIdentifiers.SettingKey14);
        identifiersByName.Add(jqq.cgza(1246150974), PropertyIdentifiers.SettingKey14);
        identifiersByName.Add(jqq.cgza(1246150936), PropertyIdentifiers.SettingKey15);
        identifiersByName.Add(jqq.cgza(1246150907), PropertyIdentifiers.SettingKey15);
        identifiersByName.Add(jqq.cgza(1246150873), PropertyIdentifiers.SettingKey15);
    }

    /// <summary>
    /// Two bindings match only if bqoy accepts their eelh values. After that, two unset bindings
    /// match even when one eeli is null and the other equals DefaultOptions2.euhi, a case
    /// Object.Equals alone would reject; otherwise Object.Equals compares the eeli values, giving
    /// false when exactly one is null.
    /// </summary>
    internal static bool AreEquivalent(Binding first, Binding second)
    {
        if (!first.eelh().bqoy((Asn1Object) second.eelh()))
            return false;

        if (IsUnset(first) && IsUnset(second))
            return true;

        return Object.Equals(first.eeli(), second.eeli());
    }

    /// <summary>
    /// Passes offset 0 and the whole length; a null buffer throws at buffer.Length.
    /// </summary>
    internal static byte[] BufferToBytes(IPropertyBag factory, byte[] buffer)
    {
        return BufferToBytes(factory, buffer, 0, buffer.Length);
    }

    /// <summary>
    /// The using block disposes the stream before GetValue is called, so the provider's value is
    /// read only after writing has been closed; moving GetValue inside the block would read it with
    /// the stream still open.
    /// </summary>
    internal static TResult WriteBufferToResult<TResult>(IStreamProvider<TResult> provider, byte[] buffer, int offset, int count)
    {
        using (System.IO.Stream stream = provider.OpenStream())
        {
            stream.Write(buffer, offset, count);
        }

        return provider.GetValue();
    }

    /// <summary>
    /// Same order as WriteBufferToResult: SaveTo writes the document with a fixed second argument,
    /// the stream is closed, and only then is the value read.
    /// </summary>
    internal static TResult WriteToResult<TResult>(IStreamProvider<TResult> provider, DocumentHandleBase value)
    {
        using (System.IO.Stream stream = provider.OpenStream())
        {
            value.SaveTo(stream, jqq.cgza(1246006018));
        }

        return provider.GetValue();
    }

    internal static CategoryFilter CreateDescriptor(IChecksum checksum)
    {
        return new CategoryFilter(checksum.GetBytes());
    }

    /// <summary>
    /// Goes through GetSignedData; ToRangeFromParts then builds the WrappedPair with dail first and
    /// daik second.
    /// </summary>
    internal static WrappedPair ToRange(DigitalSignature2 signature)
    {
        return ToRangeFromParts(signature.GetSignedData());
    }

    internal static WrappedPair ToRangeFromParts(ConfigEnvelope envelope)
    {
        return new WrappedPair(envelope.dail(), envelope.daik());
    }

    /// <summary>
    /// This adapter and the next two fetch a source (Entries, GetValues or GetProvider) and hand
    /// it, with the same value, to ToDescriptor.
    /// </summary>
    internal static CategoryFilter ToDescriptorWith(IPropertyBag factory, DocumentHandleBase value)
    {
        return ToDescriptor(factory.Entries(), value);
    }

    internal static CategoryFilter ToDescriptorFromHyy(IValueSource source, DocumentHandleBase value)
    {
        return ToDescriptor(source.GetValues(), value);
    }

    internal static CategoryFilter ToDescriptorFromIgo(ISourceHolder holder, DocumentHandleBase value)
    {
        return ToDescriptor(holder.GetProvider(), value);
    }

    /// <summary>
    /// Unset means eeli is null or equals DefaultOptions2.euhi, as decided by IsNullOrDefault.
    /// </summary>
    internal static bool IsUnset(Binding binding)
    {
        return IsNullOrDefault(binding.eeli());
    }

    internal static bool IsNullOrDefault(DocumentHandleBase value)
    {
        // The null test comes first, so Equals is never reached with null, and Equals is called on
        // euhi with the value as its argument, so the value's own Equals override does not decide.
        return value == null || DefaultOptions2.euhi.Equals((object) value);
    }
}
