/*
 * Keeps a cached access token ready for outgoing requests. ProcessUrl and ProcessRequest first
 * call EnsureRequestCanBeExecuted, and ProcessRequest then adds a header built from a prefix and
 * the token and sets the timeout from the default settings. The token, its expiry and refresh
 * times, and the cool-down are static and shared by every instance; EnsureRequestCanBeExecuted
 * reads and writes them under locker. An Unauthorized response calls RetrieveAccessToken and
 * throws ValidationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

/// <summary>
/// Adds a validated access token to outgoing requests.
/// </summary>
internal sealed partial class TokenProvider : RequestInterceptor
{
    private readonly HandlerChain handlers;
    private static string accessToken;
    private static DateTime tokenExpiresUtc;
    private static DateTime tokenRefreshUtc;
    private readonly JwtTokenVerifier verifier;

    public TokenProvider()
    {
        var chain = new List<RequestInterceptor>();
        chain.Add(new HttpResponseHandler());
        handlers = new HandlerChain(chain);
        var claims = new Dictionary<string, string>();
        claims[StringTable.Get(1246931041)] = StringTable.Get(1246194009);
        verifier = new JwtTokenVerifier(StringTable.Get(1247519210), StringTable.Get(1246195635), claims);
    }

    private static DateTime coolDownUntilUtc = DateTime.MinValue;
    private static readonly object locker = new object();

    public string ProcessUrl(string url)
    {
        EnsureRequestCanBeExecuted();
        return url;
    }

    public void ProcessRequest(WebRequest request, Stream data)
    {
        EnsureRequestCanBeExecuted();
        request.Headers.Add(StringTable.Get(1247166175), StringTable.Get(1246195617) + accessToken);
        request.Timeout = TokenSettings.GetDefault().GetTimeout();
    }

    public void ProcessResponse(HttpWebResponse response, Stream data)
    {
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            RetrieveAccessToken();
            throw new ValidationException();
        }
    }

    private void EnsureRequestCanBeExecuted()
    {
        var thatTime = DateTime.UtcNow;

        string tokenValue;
        DateTime expiresAt;
        DateTime refreshAt;
        DateTime coolTo;

        // Takes a snapshot of the four fields under the lock, so the checks below compare one
        // consistent set.
        lock (locker)
        {
            tokenValue = accessToken;
            expiresAt = tokenExpiresUtc;
            refreshAt = tokenRefreshUtc;
            coolTo = coolDownUntilUtc;
        }

        if (!string.IsNullOrEmpty(tokenValue) && thatTime < expiresAt && IsValidToken(tokenValue))
        {
            // A usable token before its refresh time needs no work.
            if (thatTime < refreshAt)
                return;

            try
            {
                lock (locker)
                {
                    // Rechecked against the live field under the lock, so a fetch happens only if
                    // the refresh time has still passed at that moment.
                    if (DateTime.UtcNow >= tokenRefreshUtc)
                    {
                        RetrieveAccessToken();
                        coolDownUntilUtc = DateTime.MinValue;
                    }
                }
            }
            catch
            {
                lock (locker)
                {
                    // A failed refresh starts a two-minute cool-down; a refresh that succeeds
                    // resets it to MinValue.
                    coolDownUntilUtc = DateTime.UtcNow.AddMinutes(2);
                }
                if (thatTime >= expiresAt)
                    throw;
            }
        }
        else
        {
            // Within the cool-down, returns without fetching if the snapshot token passes the same
            // checks as above.
            if (thatTime < coolTo && !string.IsNullOrEmpty(tokenValue) && IsValidToken(tokenValue) && thatTime < expiresAt)
                return;

            lock (locker)
            {
                // The time and the live fields are rechecked under the lock, and if they now hold
                // a usable token no fetch happens.
                thatTime = DateTime.UtcNow;
                if (!string.IsNullOrEmpty(accessToken) && thatTime < tokenExpiresUtc && IsValidToken(accessToken))
                    return;
                RetrieveAccessToken();
                coolDownUntilUtc = DateTime.MinValue;
            }
        }
    }

    private bool IsValidToken(string token)
    {
        try
        {
            // Passes a five-minute span to the verifier; any exception from validation counts as
            // an invalid token.
            return verifier.ValidateToken(token, TimeSpan.FromMinutes(5));
        }
        catch
        {
            return false;
        }
    }

    private sealed class TokenHolder
    {
        private string fAccessToken;

        public TokenHolder()
        {
        }

        public string AccessToken
        {
            get
            {
                return fAccessToken;
            }
            set
            {
                fAccessToken = value;
            }
        }
    }
}
