/*
 * Stamps each outgoing web request with a token built from the current local time and a fresh
 * GUID. It then checks that the response echoes that exact token and carries a signature over the
 * response body followed by the same time and GUID text. The token and its parts live in instance
 * fields, so the sending method must run before Receive for the same request, and one instance
 * tracks only one request at a time. Every failed check throws ParseFailureException with status
 * 401.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

internal sealed class BoundaryAuthenticator : IHttpTransport
{
    private string _token;
    private Guid _requestId;
    private DateTime _requestTime;

    public string __need8799700a4beffc31cb99f(string value)
    {
        return value;
    }

    public void __ncae8b9fb6138aed75cc7de2c(WebRequest request, Stream stream)
    {
        // Regenerating the token overwrites the stored time and GUID that ValidateResponse later
        // compares against.
        _token = CreateToken();
        request.Headers.Add(ResourceStrings2.GetString(-922964056), _token);
    }

    public void Receive(HttpWebResponse response, Stream stream)
    {
        // The cast requires the response body to have been buffered into a MemoryStream; any other
        // stream type throws InvalidCastException.
        ValidateResponse(response, ((MemoryStream)stream).ToArray());
    }

    private string CreateToken()
    {
        _requestId = Guid.NewGuid();
        _requestTime = DateTime.Now;
        return _requestTime.ToString(ResourceStrings2.GetString(-922964036)) + ResourceStrings2.GetString(-923330500) + _requestId.ToString();
    }

    private void ValidateResponse(HttpWebResponse response, byte[] body)
    {
        string token = response.GetResponseHeader(ResourceStrings2.GetString(-922964056));
        // Ordinal comparison means the echoed header must match the sent token character for
        // character.
        if (string.IsNullOrEmpty(token) || !token.Equals(_token, StringComparison.Ordinal))
            throw new ParseFailureException(401, ResourceStrings2.GetString(-922964085));

        DateTime time;
        Guid id;
        // Times are compared as formatted strings, so only the precision the format keeps matters,
        // since the parsed time loses anything the format omits.
        if (!TryParseToken(token, out time, out id)
            || time.ToString(ResourceStrings2.GetString(-922964036)) != _requestTime.ToString(ResourceStrings2.GetString(-922964036))
            || id != _requestId)
            throw new ParseFailureException(401, ResourceStrings2.GetString(-922964085));

        if (body == null)
            throw new ParseFailureException(401, ResourceStrings2.GetString(-922964085));

        // The signed bytes are the body followed directly by the UTF-8 time text and the
        // 36-character GUID text, with no separators.
        byte[] payload = BuildPayload();
        byte[] signedData = Concat(body, payload);
        string signature = response.GetResponseHeader(ResourceStrings2.GetString(-922964071));
        if (string.IsNullOrEmpty(signature) || !SignatureVerifier.VerifySignature(signature, signedData))
            throw new ParseFailureException(401, ResourceStrings2.GetString(-922964085));
    }

    private bool TryParseToken(string token, out DateTime time, out Guid id)
    {
        time = default(DateTime);
        id = default(Guid);
        if (string.IsNullOrEmpty(token))
            return false;

        // Each comma-separated piece is tried as a time until one parses; after that, pieces go
        // only to the GUID branch, and the first GUID that parses is kept.
        foreach (string part in token.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (time != default(DateTime)
                || !DateTime.TryParseExact(part, new[] { ResourceStrings2.GetString(-922964036) }, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
            {
                if (id == default(Guid))
                {
                    try
                    {
                        // Pieces that are not GUIDs are ignored by the empty catch, which leaves
                        // id at Guid.Empty.
                        id = new Guid(part);
                    }
                    catch
                    {
                    }
                }
            }
        }

        // A default time or Guid.Empty counts as failure, even if every piece was read.
        return time != default(DateTime) && id != default(Guid);
    }

    private byte[] Concat(byte[] first, byte[] second)
    {
        int length = first.Length;
        // Array.Resize allocates a new array and copies first into it, so the caller's array is
        // left untouched; second then fills the tail starting at the old length.
        Array.Resize(ref first, first.Length + second.Length);
        Array.Copy(second, 0, first, length, second.Length);
        return first;
    }

    private byte[] BuildPayload()
    {
        byte[] result = new byte[0];
        byte[] timeBytes = Encoding.UTF8.GetBytes(_requestTime.ToString(ResourceStrings2.GetString(-922964036)));
        result = Concat(result, timeBytes);
        byte[] idBytes = Encoding.UTF8.GetBytes(_requestId.ToString());
        result = Concat(result, idBytes);
        return result;
    }
}
