using System;
using System.IO;
using System.Net;

/// <summary>
/// Signs requests with a timestamp token and verifies signed responses.
/// </summary>
internal sealed class RequestSignatureHandler : ProcessingHook
{
    /// <summary>
    /// The token sent with the current request.
    /// </summary>
    private string token;

    /// <summary>
    /// A unique token used with each request.
    /// </summary>
    private Guid uniqueId;

    /// <summary>
    /// A token representing a timestamp used with each request.
    /// </summary>
    private DateTime timestamp;

    /// <summary>
    /// Initializes a new instance of the <see cref="RequestSignatureHandler"/> class.
    /// </summary>
    public RequestSignatureHandler()
    {
    }

    /// <summary>
    /// Return canonicalized request path.
    /// </summary>
    /// <param name="path">
    /// Request path.
    /// </param>
    /// <returns>
    /// The <see cref="string"/>.
    /// </returns>
    public string ProcessUrl(string path)
    {
        return path;
    }

    /// <summary>
    /// Initializes handler right before request is send.
    /// </summary>
    /// <param name="request">
    /// The web request instance.
    /// </param>
    /// <param name="body">
    /// The request body stream.
    /// </param>
    public void ProcessRequest(WebRequest request, Stream body)
    {
        // A new token is made for each request and kept, so the response must be checked on the
        // same instance before the next request.
        token = GenerateToken();
        request.Headers.Add(StringTable.GetString(1523055493), token);
    }

    /// <summary>
    /// Verifies response header to ensure it's not fake.
    /// </summary>
    /// <param name="response">
    /// The web response instance.
    /// </param>
    /// <param name="body">
    /// The response body stream.
    /// </param>
    public void ProcessResponse(System.Net.HttpWebResponse response, Stream body)
    {
        // The cast requires the body to be a MemoryStream and throws InvalidCastException for any
        // other stream.
        var stream = (MemoryStream)body;
        this.VerifyResponse(response, stream.ToArray());
    }

    /// <summary>
    /// Generates an authentication token sent along with the request.
    /// </summary>
    /// <returns>
    /// The <see cref="string"/>.
    /// </returns>
    private string GenerateToken()
    {
        this.uniqueId = Guid.NewGuid();
        // This uses local time, and the same instance is formatted again later for the key and the
        // comparison.
        this.timestamp = DateTime.Now;
        return this.timestamp.ToString(StringTable.GetString(1523055530)) + StringTable.GetString(1522929999) + this.uniqueId.ToString();
    }

    /// <summary>
    /// The verify response.
    /// </summary>
    /// <param name="response">
    /// The web response instance.
    /// </param>
    /// <param name="body">
    /// The response body data.
    /// </param>
    /// <exception cref="HttpStatusException">
    /// </exception>
    private void VerifyResponse(System.Net.HttpWebResponse response, byte[] body)
    {
        // get server authentication header
        string authHeader = response.GetResponseHeader(StringTable.GetString(1523055493));

        // check if authentication header found
        if (string.IsNullOrEmpty(authHeader) || !authHeader.Equals(this.token, StringComparison.Ordinal))
        {
            throw new HttpStatusException(401, StringTable.GetString(1523055497));
        }

        // get timestamp sent by the server
        DateTime serverTimestamp;
        Guid unique;
        // The token is parsed again and both of its parts are checked against the values stored
        // when it was generated.
        if (!this.TryParseToken(authHeader, out serverTimestamp, out unique)
            || serverTimestamp.ToString(StringTable.GetString(1523055530)) != this.timestamp.ToString(StringTable.GetString(1523055530))
            || unique != this.uniqueId)
        {
            throw new HttpStatusException(401, StringTable.GetString(1523055497));
        }

        // check response body
        if (body == null)
        {
            throw new HttpStatusException(401, StringTable.GetString(1523055497));
        }

        // build a signature with server timestamp to check it's from APIs
        var key = this.GetKey();
        // The signed data is the body followed by the UTF-8 timestamp and GUID, so the byte order
        // here must match what the server signs.
        byte[] responseHash = this.Append(body, key);

        // check server signature
        var signature = response.GetResponseHeader(StringTable.GetString(1523055371));
        // A missing signature header is treated the same as an invalid signature.
        if (string.IsNullOrEmpty(signature) || !RsaSignatureVerifier.VerifySignature(signature, responseHash))
        {
            throw new HttpStatusException(401, StringTable.GetString(1523055497));
        }
    }

    /// <summary>
    /// Extracts information from the server authentication header
    /// </summary>
    /// <param name="value">
    /// The authentication token.
    /// </param>
    /// <param name="timestampValue">
    /// The timestamp.
    /// </param>
    /// <param name="unique">
    /// The unique guid.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool TryParseToken(string value, out DateTime timestampValue, out Guid unique)
    {
        timestampValue = default(DateTime);
        unique = default(Guid);
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        // get timestamp and guid
        var values = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var part in values)
        {
            // try to decode the timestamp first
            if (timestampValue == default(DateTime)
                && DateTime.TryParseExact(part, new[] { StringTable.GetString(1523055530) }, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out timestampValue))
            {
                continue;
            }

            // check guid instance 
            if (unique == default(Guid))
            {
                // A part that does not parse as a GUID is skipped.
                try
                {
                    // try to decode
                    unique = new Guid(part);
                }
                catch
                {
                    // ignore error
                }
            }
        }

        // return decode status
        return timestampValue != default(DateTime) && unique != default(Guid);
    }

    /// <summary>
    /// Appends the second array to the first one.
    /// </summary>
    /// <param name="data">
    /// The data.
    /// </param>
    /// <param name="suffix">
    /// The bytes to append.
    /// </param>
    /// <returns>
    /// The <see cref="byte"/>.
    /// </returns>
    private byte[] Append(byte[] data, byte[] suffix)
    {
        // locals
        var originalSize = data.Length;

        // append challenge response to content body
        Array.Resize(ref data, data.Length + suffix.Length);
        Array.Copy(suffix, 0, data, originalSize, suffix.Length);

        // return results
        return data;
    }

    /// <summary>
    /// The get key.
    /// </summary>
    /// <returns>
    /// The <see cref="byte"/>.
    /// </returns>
    private byte[] GetKey()
    {
        // The key is the timestamp string followed by the GUID string.
        var key = new byte[0];

        // add timestamp to the key
        var timestampBytes = System.Text.Encoding.UTF8.GetBytes(this.timestamp.ToString(StringTable.GetString(1523055530)));
        key = this.Append(key, timestampBytes);

        // add guid to the key
        var uniqueBytes = System.Text.Encoding.UTF8.GetBytes(this.uniqueId.ToString());
        key = this.Append(key, uniqueBytes);

        // return key
        return key;
    }
}
