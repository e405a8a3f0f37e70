/// <summary>
/// Adds a nonce header to each outgoing request and checks the response against it. The nonce must
/// come back unchanged and parse to the same time and Guid, and the response must carry a signature
/// over the body followed by the nonce's time and Guid text. The nonce, its Guid and its time stay
/// in fields between AddNonceHeader and VerifyNonceResponse, so a response is checked only against
/// the latest request sent through this filter. Each failed check throws CodedException with code
/// 401.
/// </summary>
internal sealed class RequestNonceFilter : RequestInterceptor
{
    private string nonce;
    private System.Guid nonceId;
    private System.DateTime nonceTime;
    public RequestNonceFilter()
    {
    }

    public string PassThrough(string value)
    {
        return value;
    }
    public void AddNonceHeader(System.Net.WebRequest request, System.IO.Stream content)
    {
        // Replaces any earlier nonce, so if a second request is sent before the first response is
        // verified, the first check fails.
        this.nonce = this.CreateNonce();
        request.Headers.Add(StringTable.cgza(1247518732), this.nonce);
    }

    public void VerifyNonceResponse(System.Net.HttpWebResponse response, System.IO.Stream content)
    {
        // The content stream must be a MemoryStream; any other stream type fails at this cast.
        this.VerifyResponse(response, ((System.IO.MemoryStream)content).ToArray());
    }

    private string CreateNonce()
    {
        this.nonceId = System.Guid.NewGuid();
        this.nonceTime = System.DateTime.Now;
        // The nonce text is the time in the table format, a table separator, then the Guid; both
        // parts are also kept in fields for the later check.
        return this.nonceTime.ToString(StringTable.cgza(1247520760)) + StringTable.cgza(1247030383) + this.nonceId.ToString();
    }

    private void VerifyResponse(System.Net.HttpWebResponse response, byte[] body)
    {
        string returnedNonce = response.GetResponseHeader(StringTable.cgza(1247518732));
        if (string.IsNullOrEmpty(returnedNonce) || !returnedNonce.Equals(this.nonce, System.StringComparison.Ordinal))
        {
            throw new CodedException(401, StringTable.cgza(1247520751));
        }

        string signature;
        byte[] nonceBytes, signedData;
        System.Guid parsedId;
        System.DateTime parsedTime;
        // Times are compared as formatted strings, so only the precision the format keeps counts.
        if (!this.TryParseNonce(returnedNonce, out parsedTime, out parsedId) || parsedTime.ToString(StringTable.cgza(1247520760)) != this.nonceTime.ToString(StringTable.cgza(1247520760)) || parsedId != this.nonceId)
        {
            throw new CodedException(401, StringTable.cgza(1247520751));
        }

        if (body == null)
        {
            throw new CodedException(401, StringTable.cgza(1247520751));
        }

        nonceBytes = this.GetNonceBytes();
        // The signed bytes are the body followed by the UTF-8 time text and Guid text, without the
        // separator used in the header.
        signedData = this.Concat(body, nonceBytes);
        signature = response.GetResponseHeader(StringTable.cgza(1247616614));
        if (string.IsNullOrEmpty(signature) || !SignatureVerifier.VerifySignature(signature, signedData))
        {
            throw new CodedException(401, StringTable.cgza(1247520751));
        }
    }

    private bool TryParseNonce(string value, out System.DateTime time, out System.Guid id)
    {
        time = default(System.DateTime);
        id = default(System.Guid);
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        // Pieces are split on commas and empty pieces dropped; the first piece that parses in the
        // exact time format becomes the time, and later pieces are tried as Guids until one
        // parses, with parse errors ignored.
        string[] parts = value.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string part in parts)
        {
            if (time == default(System.DateTime) && System.DateTime.TryParseExact(part, new[] { StringTable.cgza(1247520760) }, (System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out time))
            {
                continue;
            }

            if (id == default(System.Guid))
            {
                try
                {
                    id = new System.Guid(part);
                }
                catch
                {
                    continue;
                }
            }
        }

        if (time == default(System.DateTime))
        {
            return false;
        }

        return id != default(System.Guid);
    }

    private byte[] Concat(byte[] first, byte[] second)
    {
        int offset = first.Length;
        // Array.Resize gives the parameter a new, longer array, so the caller's array keeps its
        // length; [1,2] and [3] give [1,2,3].
        System.Array.Resize(ref first, first.Length + second.Length);
        System.Array.Copy(second, 0, first, offset, second.Length);
        return first;
    }
    private byte[] GetNonceBytes()
    {
        byte[] result = new byte[0];
        byte[] timeBytes = System.Text.Encoding.UTF8.GetBytes(this.nonceTime.ToString(StringTable.cgza(1247520760)));
        result = this.Concat(result, timeBytes);
        byte[] idBytes = System.Text.Encoding.UTF8.GetBytes(this.nonceId.ToString());
        result = this.Concat(result, idBytes);
        return result;
    }
}
