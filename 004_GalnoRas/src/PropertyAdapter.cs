/*
 * Exposes the identity, payload, timestamps and seal of a wrapped package descriptor.
 */
using System;

internal sealed class PropertyAdapter : ExtensionCollectionBase
{
    internal readonly PackageDescriptor Source;

    public PropertyAdapter(PackageDescriptor txtFile){

this.Source = txtFile;

 }

    public CertificateId GetMap() { return new CertificateId(Source.GetIdentity()); }

    /// <summary>
    /// Kind 0 gives null, kind 1 gives a cns built from ofh.bxwu of the value, and any other kind
    /// gives a new pda.
    /// </summary>
    public object ReadValue() { OptionalValue value = Source.GetPayload(); if (value.GetKind() == 0) { return null; } else if (value.GetKind() == 1){ return new cns(ofh.bxwu(value.GetValue()));} return new pda(); }

    public DateTime GetTimestamp() { return Source.GetSignature().vnq(); }

    /// <summary>
    /// Returns null when the descriptor has no optional key.
    /// </summary>
    public TimestampHolder GetOptionalInfo() { if (Source.GetOptionalKey() != null){ return new TimestampHolder(Source.GetOptionalKey().vnq());} return null; }

    public Asn1Extension GetDescriptor() { return Source.GetOptionalSeal(); }
    protected override Asn1Extension GetEntryTable() { return GetDescriptor(); }
}
