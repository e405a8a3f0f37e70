/*
 * Reads a ContentInfo from an existing instance, or decodes one from a byte array or stream
 * through DerSequenceReader. It exposes the version, the content and the encoding, and equality
 * and hashing come from the wrapped ContentInfo.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

internal sealed class ContentInfoReader
{
    private ContentInfo msRequest;

    public ContentInfoReader(ContentInfo info)
    {
        msRequest = info;
    }

    public ContentInfoReader(byte[] encoding)
        : this(new DerSequenceReader(encoding))
    {
    }

    public ContentInfoReader(Stream source)
        : this(new DerSequenceReader(source))
    {
    }

    /// <summary>
    /// Any failure while reading or converting the object is rethrown as an IOException, with the
    /// original message appended and the original exception kept as inner.
    /// </summary>
    private ContentInfoReader(DerSequenceReader p)
    {
        try
        {
            msRequest = ContentInfo.GetInstance(p.ReadObject());
        }
        catch (Exception e)
        {
            throw new IOException(StringTable2.Lookup(-2077776438) + e.Message, e);
        }
    }

    public int GetVersion()
    {
        return msRequest.GetVersionNumber().GetIntValue();
    }

    /// <summary>
    /// Returns null when there is no public key info. When the first element matches
    /// KeyRegistry2.DerivedKeyOne, the second element's octets are decoded into a ContentValue and
    /// failures become ContentParseException; otherwise the second element is returned undecoded.
    /// </summary>
    public object GetContent()
    {
        CompoundPair publicKeyInfo = msRequest.GetPublicKeyInfo();
        if (publicKeyInfo == null)
        {
            return null;
        }
        if (publicKeyInfo.First().IsSameAs(KeyRegistry2.DerivedKeyOne))
        {
            try
            {
                return new ContentValue(ContentDecoder2.Decode(publicKeyInfo.Second().GetOctets()));
            }
            catch (Exception ex)
            {
                throw new ContentParseException(StringTable2.Lookup(-2077776393) + ex.ToString(), ex);
            }
        }
        else
        {
            return publicKeyInfo.Second();
        }
    }

    public byte[] GetEncoded() => msRequest.GetEncoded();

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;

        ContentInfoReader other = obj as ContentInfoReader;

        if (other == null)
            return false;

        return msRequest.Equals(other.msRequest);
    }

    public override int GetHashCode()
    {
        return msRequest.GetHashCode();
    }
}
