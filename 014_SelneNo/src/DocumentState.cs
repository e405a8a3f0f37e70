/*
 * Holds the two parts of a CMX document that Json.NET serializes; with opt-in member
 * serialization, only the two fields marked JsonProperty are written and read.
 */
using System;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using Newtonsoft.Json;

/// <summary>
/// Serializable cmx document
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class DocumentState
{
    /// <summary>
    /// Default ctor
    /// </summary>
    public DocumentState()
    {
    }

    [JsonProperty]
    internal ToneCurve metadata = new ToneCurve();

    [JsonProperty]
    internal IdentityByteTable resources = new IdentityByteTable();
}
