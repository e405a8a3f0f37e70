/*
 * Turns document meta info into a transport string and back. Serialize writes JSON, passes it
 * through the CodecKeys string transform, and encodes the UTF-8 bytes as Base64. Deserialize
 * reverses these steps and reads the JSON with DocumentMetaInfoConverter.
 */
using System;
using System.Text;
using GalnoRas.Watermark.Internal.MetaInfo;
using Newtonsoft.Json;
#pragma warning disable
static class MetaInfoSerializer
{
    #region Constructors
    /// <summary>
    /// The transform is created once, when the type is first used, and every Serialize and
    /// Deserialize call shares it.
    /// </summary>
    static MetaInfoSerializer()
    {
        transform = CreateTransform();
    }
    #endregion

    #region Public methods

    public static DocumentMetaInfoContext Deserialize(String base64)
    {
        // Input that is not valid Base64 makes Convert.FromBase64String throw a FormatException
        // before any decryption runs.
        Byte[] bytes = Convert.FromBase64String(base64);
        String meta = Encoding.UTF8.GetString(bytes);
        return JsonConvert.DeserializeObject<DocumentMetaInfoContext>(transform.Decrypt(meta), new DocumentMetaInfoConverter());
    }

    public static String Serialize(DocumentMetaInfoContext metaInfo)
    {
        String json = JsonConvert.SerializeObject(metaInfo);
        String encrypted = transform.Encrypt(json);
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(encrypted));
    }

    #endregion

    #region Private methods

    private static IStringTransform2 CreateTransform()
    {
        // The key pair is fixed, so Deserialize only reads back strings produced by this same
        // transform.
        return new CodecKeys("<metainfo-key>", "<metainfo-iv>");
    }

    #endregion

    #region Fields

    static readonly IStringTransform2 transform;

    #endregion
}
