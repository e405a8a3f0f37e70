/*
 * Checks signed license tokens against RSA public keys taken from two pools: fallback keys parsed
 * from XML in the constructor, and published keys that RefreshKeys downloads, at most once per
 * interval and not before a backoff after a failure. VerifyToken splits a token into three
 * dot-separated parts. It picks a key by the header's kid entry, looking in the published keys,
 * then the fallback keys, then taking any key, and checks a PKCS#1 signature over a SHA-256 hash
 * of the first two parts. It then checks product family, version and time window. A failed check
 * throws; the method returns only true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

internal sealed class LicenseVerifier
{
    private readonly string productFamily;
    private readonly string productVersion;
    /// <summary>
    /// LoadKeys adds or overwrites entries by kid but never removes any.
    /// </summary>
    private readonly Dictionary<string, RSAParameters> publishedKeys = new Dictionary<string, RSAParameters>();
    /// <summary>
    /// Starting at MinValue lets the first RefreshKeys call pass the interval check.
    /// </summary>
    private DateTime lastRefresh = DateTime.MinValue;
    private DateTime retryAfter = DateTime.MinValue;
    private readonly Dictionary<string, RSAParameters> fallbackKeys;

    public LicenseVerifier(string productFamily, string productVersion, IDictionary<string, string> revocationFallback)
    {
        this.productFamily = productFamily;
        this.productVersion = productVersion;
        // If the input repeats a key name, the last value wins; XML that FromXmlString rejects
        // makes the constructor throw.
        fallbackKeys = new Dictionary<string, RSAParameters>(StringComparer.Ordinal);
        if (revocationFallback != null)
        {
            foreach (KeyValuePair<string, string> kvp in revocationFallback)
            {
                fallbackKeys[kvp.Key] = ParseXmlKey(kvp.Value);
            }
        }
    }

    public void RefreshKeys(string lsSrv, TimeSpan interval, TimeSpan errorBackoff)
    {
        DateTime now = DateTime.UtcNow;
        // Returns early while still inside the interval since the last success or before
        // retryAfter. For example, with a one-hour interval and a success 30 minutes ago, nothing
        // happens.
        if (now - lastRefresh < interval || now < retryAfter)
        {
            return;
        }
        try
        {
            // Trailing slashes are trimmed so that the fixed path from the string table joins the
            // base without a doubled separator.
            string crlJson = DownloadString(lsSrv.TrimEnd(new char[] { '/' }) + StringTable2.Lookup(-2076538208));
            if (string.IsNullOrEmpty(crlJson))
            {
                // An empty reply returns without touching lastRefresh or retryAfter, so the next
                // call tries again at once.
                return;
            }

            var crlObj = (Dictionary<string, object>)ObjectDeserializer.DeserializeObjectFromText(crlJson, typeof(Dictionary<string, object>));
            if (!crlObj.ContainsKey(StringTable2.Lookup(-2076538120)))
            {
                return;
            }

            // The first reply only points to a second location, whose body is loaded as the key
            // set.
            string activeUri = DownloadString(crlObj[StringTable2.Lookup(-2076538120)] as string);
            if (!string.IsNullOrEmpty(activeUri))
            {
                this.LoadKeys(activeUri);
            }

            // Counts as a success even when the second download came back empty.
            lastRefresh = now;
            retryAfter = DateTime.MinValue;
        }
        catch
        {
            // Any failure, whether network, parse or cast, is swallowed; it sets only the backoff
            // and leaves lastRefresh unchanged.
            retryAfter = now.Add(errorBackoff);
        }
    }

    public bool VerifyToken(string licenseStr, TimeSpan maxExpirationDrift)
    {
        string[] parts = licenseStr.Split(new char[] { '.' });
        if (parts.Length != 3)
        {
            throw new Exception(StringTable2.Lookup(-2076538135));
        }

        string tokenJson = Encoding.UTF8.GetString(Base64Codec2.ebna(parts[0]));
        string payloadJson = Encoding.UTF8.GetString(Base64Codec2.ebna(parts[1]));
        byte[] signature = Base64Codec2.ebna(parts[2]);
        // The signature covers the two encoded parts as they appear in the token, joined by a
        // string-table separator, not the decoded JSON.
        byte[] signedBytes = Encoding.ASCII.GetBytes(parts[0] + StringTable2.Lookup(-2076844885) + parts[1]);

        var tokenObj = (Dictionary<string, object>)ObjectDeserializer.DeserializeObjectFromText(tokenJson, typeof(Dictionary<string, object>));
        var payloadObj = (Dictionary<string, object>)ObjectDeserializer.DeserializeObjectFromText(payloadJson, typeof(Dictionary<string, object>));
        string kid = tokenObj.ContainsKey(StringTable2.Lookup(-2076537584)) ? tokenObj[StringTable2.Lookup(-2076537584)] as string : null;
        string alg = tokenObj.ContainsKey(StringTable2.Lookup(-2076312501)) ? tokenObj[StringTable2.Lookup(-2076312501)] as string : null;
        // A missing alg entry gives null, which fails this comparison and throws.
        if (alg != StringTable2.Lookup(-2076537586))
        {
            throw new Exception(StringTable2.Lookup(-2076537542) + alg);
        }

        RSAParameters rsaParams;
        // Keys are tried in this order: published by kid, fallback by kid, any published key, any
        // fallback key.
        if (!string.IsNullOrEmpty(kid) && publishedKeys.ContainsKey(kid))
        {
            rsaParams = publishedKeys[kid];
        }
        else if (!string.IsNullOrEmpty(kid) && fallbackKeys.ContainsKey(kid))
        {
            rsaParams = fallbackKeys[kid];
        }
        else if (publishedKeys.Count > 0)
        {
            // GetFirstKey takes whichever entry the dictionary enumerates first.
            rsaParams = GetFirstKey(publishedKeys);
        }
        else if (fallbackKeys.Count > 0)
        {
            rsaParams = GetFirstKey(fallbackKeys);
        }
        else
        {
            throw new Exception(StringTable2.Lookup(-2076537566));
        }
        if (!VerifySignature(signedBytes, signature, rsaParams))
        {
            throw new Exception(StringTable2.Lookup(-2076814948));
        }

        // A value that is present but not a string makes the cast throw.
        if (!payloadObj.ContainsKey(StringTable2.Lookup(-2076537534)) || (string)payloadObj[StringTable2.Lookup(-2076537534)] != productFamily)
        {
            throw new Exception(StringTable2.Lookup(-2076537480));
        }
        if (!payloadObj.ContainsKey(StringTable2.Lookup(-2076537501)) || (string)payloadObj[StringTable2.Lookup(-2076537501)] != productVersion)
        {
            throw new Exception(StringTable2.Lookup(-2076537447));
        }
        long nowTs = GetUnixNow();
        // The exp entry is required; if it is missing, the dictionary indexer throws.
        long expTs = ToUnixSeconds(payloadObj[StringTable2.Lookup(-2076322929)]);
        long nbfTs = payloadObj.ContainsKey(StringTable2.Lookup(-2076537470)) ? ToUnixSeconds(payloadObj[StringTable2.Lookup(-2076537470)]) : 0L;
        // Expiry allows the drift. Example: exp 1000 with 60 s drift is accepted up to now = 1060
        // and rejected at 1061.
        if (nowTs > expTs + (long)maxExpirationDrift.TotalSeconds)
        {
            throw new Exception(StringTable2.Lookup(-2076537416));
        }
        // A not-before of 0 or an absent entry skips this check. Example: nbf 2000 with 60 s drift
        // is rejected while now < 1940.
        if (nbfTs > 0 && nowTs + (long)maxExpirationDrift.TotalSeconds < nbfTs)
        {
            throw new Exception(StringTable2.Lookup(-2076537428));
        }
        return true;
    }

    private static bool VerifySignature(byte[] data, byte[] signature, RSAParameters keyParams)
    {
        byte[] hash;
        // The hash is computed here because the deformatter verifies a precomputed hash, not raw
        // data.
        SHA256Managed sha256 = new SHA256Managed();
        try
        {
            hash = sha256.ComputeHash(data);
        }
        finally
        {
            ((IDisposable)sha256).Dispose();
        }
        using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
        {
            rsaProvider.ImportParameters(keyParams);
            RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(rsaProvider);
            // The name set here must match the algorithm of the hash computed above, or
            // verification fails.
            deformatter.SetHashAlgorithm(StringTable2.Lookup(-2076897857));
            return deformatter.VerifySignature(hash, signature);
        }
    }

    private void LoadKeys(string jsonStr)
    {
        var keySet = (Dictionary<string, object>)ObjectDeserializer.DeserializeObjectFromText(jsonStr, typeof(Dictionary<string, object>));
        if (!keySet.ContainsKey(StringTable2.Lookup(-2076876625)))
        {
            return;
        }

        foreach (Dictionary<string, object> keyObj in (System.Collections.ArrayList)keySet[StringTable2.Lookup(-2076876625)])
        {
            // Only entries whose type field equals the expected string-table value are used; the
            // rest are skipped.
            if ((string)keyObj[StringTable2.Lookup(-2076537398)] != StringTable2.Lookup(-2076537408))
            {
                continue;
            }
            string kid = keyObj[StringTable2.Lookup(-2076537584)] as string;
            string n = keyObj[StringTable2.Lookup(-2076887538)] as string;
            string e = keyObj[StringTable2.Lookup(-2076887098)] as string;
            // An entry whose kid, n or e value is not a string gives null through as and is
            // skipped.
            if (kid != null && n != null && e != null)
            {
                publishedKeys[kid] = new RSAParameters
                {
                    Modulus = Base64Codec2.ebna(n),
                    Exponent = Base64Codec2.ebna(e)
                };
            }
        }
    }

    /// <summary>
    /// Converts numeric JSON values of several runtime types to whole seconds. A double goes
    /// through Convert.ToInt64, which rounds: 1.5 becomes 2.
    /// </summary>
    private static long ToUnixSeconds(object js)
    {
        if (js is long)
        {
            return (long)js;
        }
        if (js is int)
        {
            return (int)js;
        }
        if (js is double)
        {
            return Convert.ToInt64((double)js);
        }
        if (js is string)
        {
            return long.Parse((string)js);
        }
        return Convert.ToInt64(js);
    }

    private static long GetUnixNow()
    {
        // Seconds since the Unix epoch in UTC, with the fractional part dropped by the cast.
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    private static RSAParameters ParseXmlKey(string xmlKey)
    {
        RSACryptoServiceProvider prov = new RSACryptoServiceProvider();
        try
        {
            prov.FromXmlString(xmlKey);
            // ExportParameters(false) keeps only the public modulus and exponent.
            return prov.ExportParameters(false);
        }
        finally
        {
            ((IDisposable)prov).Dispose();
        }
    }

    private static RSAParameters GetFirstKey(Dictionary<string, RSAParameters> rsaParams)
    {
        foreach (KeyValuePair<string, RSAParameters> kvp in rsaParams)
        {
            return kvp.Value;
        }
        // Reached only for an empty dictionary; callers check Count before calling.
        throw new Exception(StringTable2.Lookup(-2076537346));
    }

    private static string DownloadString(string uri)
    {
        HttpWebRequest netReq = (HttpWebRequest)WebRequest.Create(uri);
        netReq.Method = StringTable2.Lookup(-2076537362);
        // The timeout is 10 000 ms, that is 10 seconds.
        netReq.Timeout = 10000;
        using (HttpWebResponse netResp = (HttpWebResponse)netReq.GetResponse())
        {
            using (Stream stream = netResp.GetResponseStream())
            {
                var ms = new MemoryStream();
                try
                {
                    byte[] buf = new byte[8192];
                    int len;
                    // Copies the whole body in 8 KB reads before decoding it as UTF-8.
                    while (stream != null && (len = stream.Read(buf, 0, buf.Length)) > 0)
                    {
                        ms.Write(buf, 0, len);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
                finally
                {
                    ((IDisposable)ms).Dispose();
                }
            }
        }
    }
}
