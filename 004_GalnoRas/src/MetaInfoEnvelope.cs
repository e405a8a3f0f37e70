/*
 * Packs document signature meta info into an HDR/VER/DAT envelope and reads it back. The building
 * constructor numbers the signatures, serializes the context to JSON, encodes it with a
 * password-key cipher, Base64-encodes the UTF-8 bytes into DAT and stamps HDR with the info key.
 * ReadMetaInfo reverses these steps only when HDR still equals that key. FromSignature rebuilds an
 * envelope from a signature's JSON value, and IsMetaInfoSignature decides whether a signature
 * carries one at all.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using Newtonsoft.Json;
using System;
using System.Text;

internal sealed class MetaInfoEnvelope
{
    private string header;
    private string version;
    private string data;

    public MetaInfoEnvelope()
    {
        HDR = string.Empty;
        DAT = string.Empty;
    }

    public MetaInfoEnvelope(DocumentMetaInfoContext metaInfo) : this()
    {
        // Numbering starts at 1 and mutates the caller's signature objects before serialization,
        // so the numbers end up in the JSON.
        int i = 1;
        foreach (SignatureMetaInfo signatureInfo in metaInfo.Signatures)
        {
            signatureInfo.Number = i++;
        }

        IDataEncryption data = CreateEncryption();
        string metaInfoJson = JsonConvert.SerializeObject(metaInfo);
        string encodedMetaInfoJson = data.Encode(metaInfoJson);
        // The cipher output is a string, so its UTF-8 bytes are Base64-encoded for storage in DAT.
        string encodedSignatureMetaInfoBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(encodedMetaInfoJson));
        HDR = SignKeys.GetInfoKey();
        DAT = encodedSignatureMetaInfoBase64;
        VER = metaInfo.VER;
    }

    public string HDR
    {
        get
        {
            return this.header;
        }
        set
        {
            this.header = value;
        }
    }

    public string VER
    {
        get
        {
            return this.version;
        }
        set
        {
            this.version = value;
        }
    }

    public string DAT
    {
        get
        {
            return this.data;
        }
        set
        {
            this.data = value;
        }
    }

    internal SignatureInfo ReadMetaInfo()
    {
        IDataEncryption dataEncoder = CreateEncryption();
        return ReadMetaInfo(dataEncoder);
    }

    private SignatureInfo ReadMetaInfo(IDataEncryption dataEncoder)
    {
        SignatureInfo context = null;
        // Any other header yields null rather than an exception.
        if (HDR == SignKeys.GetInfoKey())
        {
            // A DAT value that is not valid Base64 throws FormatException here.
            byte[] data = Convert.FromBase64String(DAT);
            string encodedMetaInfo = Encoding.UTF8.GetString(data);
            string metaInfoJson = dataEncoder.Decode(encodedMetaInfo);
            // The custom converter is supplied because the JSON holds SignatureMetaInfo items.
            context = new SignatureInfo(JsonConvert.DeserializeObject<DocumentMetaInfoContext>(metaInfoJson, new JsonConverter[] { new SignatureMetaInfoConverter() }));
        }

        return context;
    }

    /// <summary>
    /// A new cipher with the same fixed key and salt strings is built on every call, so encoding
    /// and decoding use matching parameters.
    /// </summary>
    private IDataEncryption CreateEncryption()
    {
        return new PasswordKeyCipherFactory("<encryption-key>", "<encryption-salt>");
    }

    internal static bool ContainsHeader(string json)
    {
        // This is a plain, case-sensitive substring test, so "HDR" anywhere in the value counts,
        // not just as a property name.
        return json.Contains("HDR");
    }

    internal static bool IsMetaInfoSignature(MetadataSignature metadataSignature)
    {
        var result = metadataSignature != null;
        if (result)
        {
            string metaInfoValue = metadataSignature.Value.ToString();
            result = !string.IsNullOrEmpty(metaInfoValue);
            if (result)
            {
                // For image signatures only the header text is checked; all other signatures must
                // also be named with the info key.
                if (metadataSignature is ImageMetadataSignature)
                {
                    result = ContainsHeader(metaInfoValue);
                }
                else
                {
                    result = metadataSignature.Name.Equals(SignKeys.GetInfoKey()) && ContainsHeader(metaInfoValue);
                }
            }
        }
        return result;
    }

    internal static MetaInfoEnvelope FromSignature(MetadataSignature metadataSignature)
    {
        MetaInfoEnvelope docMI = null;
        try
        {
            // If deserialization throws, an empty envelope with empty HDR and DAT is returned
            // instead.
            docMI = JsonConvert.DeserializeObject<MetaInfoEnvelope>(metadataSignature.Value.ToString());
        }
        catch
        {
            docMI = new MetaInfoEnvelope();
        }
        return docMI;
    }
}
