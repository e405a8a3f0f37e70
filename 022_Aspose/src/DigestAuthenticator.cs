/*
 * Ties each response to its request. WriteRequest stores a fresh local time and Guid and sends
 * them as a header value. WriteResponse requires the response to echo that exact value and to
 * carry a signature that LicenseVerifier accepts over the body plus those values. The fields link
 * the two calls, so WriteRequest must come first, and a second WriteRequest replaces what the
 * pending response is checked against.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// Adds a nonce to requests and checks the signed nonce of the responses.
/// </summary>
internal sealed class DigestAuthenticator : IWebResponseReader
{
    private string nonce;
    private Guid requestId;
    private DateTime requestTime;

    public string FetchText(string text)
    {
        return text;
    }

    public void WriteRequest(WebRequest request, Stream stream)
    {
        nonce = CreateNonce();
        request.Headers.Add(StringTable.DecodeString(2109488976), nonce);
    }

    /// <summary>
    /// The stream must be a MemoryStream or the cast throws; ToArray takes its whole contents
    /// regardless of the stream's position.
    /// </summary>
    public void WriteResponse(HttpWebResponse response, Stream stream)
    {
        ValidateResponse(response, ((MemoryStream)stream).ToArray());
    }

    private string CreateNonce()
    {
        requestId = Guid.NewGuid();
        requestTime = DateTime.Now;
        string value = string.Concat(requestTime.ToString(StringTable.DecodeString(2109488955)), ',', requestId.ToString());
        return value;
    }

    private void ValidateResponse(HttpWebResponse response, byte[] body)
    {
        string header = response.GetResponseHeader(StringTable.DecodeString(2109488976));
        if (string.IsNullOrEmpty(header) || !header.Equals(nonce, StringComparison.Ordinal))
        {
            throw new CodedException(401, StringTable.DecodeString(2109488988));
        }

        DateTime time;
        Guid id;
        string format = StringTable.DecodeString(2109488955);
        // Time and Guid are compared after formatting both with the same format, so only the
        // precision that format keeps has to match.
        if (!TryParseNonce(header, out time, out id) || time.ToString(format) != requestTime.ToString(format) || id != requestId)
        {
            throw new CodedException(401, StringTable.DecodeString(2109488988));
        }

        if (body == null)
        {
            throw new CodedException(401, StringTable.DecodeString(2109488988));
        }

        // The signed data is the body followed by the UTF-8 time string and Guid string; the comma
        // of the header value is not part of it.
        byte[] nonceBytes = GetNonceBytes();
        byte[] signedData = Append(body, nonceBytes);
        string signature = response.GetResponseHeader(StringTable.DecodeString(2109489114));
        if (string.IsNullOrEmpty(signature) || !LicenseVerifier.VerifySignature(signature, signedData))
        {
            throw new CodedException(401, StringTable.DecodeString(2109488988));
        }
    }

    private bool TryParseNonce(string value, out DateTime time, out Guid id)
    {
        time = default(DateTime);
        id = default(Guid);
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        // Empty pieces are dropped. The first piece that parses as the time fills it, and any
        // piece that doesn't is tried as a Guid; the Guid constructor throws on bad text, which
        // the empty catch ignores. Returns true only when both were found.
        string[] parts = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string part in parts)
        {
            if (time == default(DateTime))
            {
                string[] formats = new string[] { StringTable.DecodeString(2109488955) };
                if (DateTime.TryParseExact(part, formats, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
                {
                    continue;
                }
            }

            if (id == default(Guid))
            {
                try
                {
                    id = new Guid(part);
                }
                catch
                {
                }
            }
        }

        if (time != default(DateTime))
        {
            return id != default(Guid);
        }

        return false;
    }

    private byte[] Append(byte[] data, byte[] tail)
    {
        int length = data.Length;
        // Array.Resize replaces only the local reference with a longer array, leaving the caller's
        // array as it was; 3 bytes plus 2 give a new 5-byte array.
        Array.Resize(ref data, data.Length + tail.Length);
        Array.Copy(tail, 0, data, length, tail.Length);
        return data;
    }

    private byte[] GetNonceBytes()
    {
        byte[] result = new byte[0];
        byte[] timeBytes = Encoding.UTF8.GetBytes(requestTime.ToString(StringTable.DecodeString(2109488955)));
        result = Append(result, timeBytes);
        byte[] idBytes = Encoding.UTF8.GetBytes(requestId.ToString());
        result = Append(result, idBytes);
        return result;
    }
}
