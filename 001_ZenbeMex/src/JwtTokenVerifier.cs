/*
 * Checks signed tokens against RSA public keys from two stores: keys given to the constructor as
 * XML, and keys added later by RefreshKeysFromUrl. That method fetches a JSON document under the
 * issuer address, reads a second address from it, and loads each acceptable key found there by id.
 * ValidateToken decodes the three dot-separated parts and picks a key. It then checks a PKCS#1
 * signature over a SHA-256 hash, compares two payload claims with the product name and audience,
 * and checks the expiry and not-before times with a clock skew. Only RefreshKeysFromUrl uses the
 * two throttling timestamps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

internal sealed class JwtTokenVerifier
{
    private readonly string mProductName;
    private readonly string mTokenAudience;
    private readonly Dictionary<string, RSAParameters> mLoadedKeys;
    /// <summary>
    /// Keys from refreshes, checked before the constructor's keys; LoadJwks adds or overwrites
    /// entries by id, and nothing in this class removes them.
    /// </summary>
    private readonly Dictionary<string, RSAParameters> mRefreshedKeys = new Dictionary<string, RSAParameters>();
    /// <summary>
    /// MinValue means no refresh has succeeded yet, so the cooldown check does not hold back the
    /// first call for any ordinary cooldown.
    /// </summary>
    private DateTime mLastRefreshUtc = DateTime.MinValue;
    private DateTime mRefreshSuppressedUntilUtc = DateTime.MinValue;
    public JwtTokenVerifier(string productName, string tokenAudience, IDictionary<string, string> loadedKeys)
    {
        mProductName = productName;
        mTokenAudience = tokenAudience;
        mLoadedKeys = new Dictionary<string, RSAParameters>(StringComparer.Ordinal);
        if (loadedKeys != null)
        {
            foreach (KeyValuePair<string, string> kvp in loadedKeys)
            {
                mLoadedKeys[kvp.Key] = ParseRsaPublicKey(kvp.Value);
            }
        }
    }
    public void RefreshKeysFromUrl(string issuer, TimeSpan cooldown, TimeSpan failureBackoff)
    {
        DateTime now = DateTime.UtcNow;
        // With a 5-minute cooldown, a call 3 minutes after the last success returns at once; after
        // a failure with a 1-minute backoff, calls return until that minute has passed.
        if (now - mLastRefreshUtc < cooldown || now < mRefreshSuppressedUntilUtc)
        {
            return;
        }
        try
        {
            string json = FetchUrl(issuer.TrimEnd('/') + StringTable.cgza(1247520733));
            // An empty reply, or a reply lacking the address entry, returns without updating
            // either timestamp, so the next call fetches again.
            if (string.IsNullOrEmpty(json))
            {
                return;
            }

            Dictionary<string, object> oid = (Dictionary<string, object>)TemplateBinder.Deserialize(json, typeof(Dictionary<string, object>));
            if (!oid.ContainsKey(StringTable.cgza(1247520693)))
            {
                return;
            }

            string jwksJson = FetchUrl(oid[StringTable.cgza(1247520693)] as string);
            if (!string.IsNullOrEmpty(jwksJson))
            {
                LoadJwks(jwksJson);
            }

            // Reached only when both fetches complete, even if the key list was empty; it also
            // clears any backoff left by an earlier failure.
            mLastRefreshUtc = now;
            mRefreshSuppressedUntilUtc = DateTime.MinValue;
        }
        catch
        {
            // Any failure, such as a network error or a JSON value of an unexpected shape,
            // postpones the next attempt until now plus failureBackoff; keys added before the
            // failure stay.
            mRefreshSuppressedUntilUtc = now.Add(failureBackoff);
        }

    }
    public bool ValidateToken(string jwt, TimeSpan clockSkew)
    {
        // Failures are signalled by exceptions; the method either returns true or throws.
        string[] parts = jwt.Split('.');
        if (parts.Length != 3)
        {
            throw new Exception(StringTable.cgza(1247520678));
        }

        string headerJson = Encoding.UTF8.GetString(Base64UrlCodec.DecodeBase64Url(parts[0]));
        string payloadJson = Encoding.UTF8.GetString(Base64UrlCodec.DecodeBase64Url(parts[1]));
        byte[] signature = Base64UrlCodec.DecodeBase64Url(parts[2]);
        // The signature covers the encoded header and payload text, not the decoded JSON, so the
        // raw parts are rejoined with the StringTable separator and read as ASCII bytes.
        byte[] sigInput = Encoding.ASCII.GetBytes(parts[0] + StringTable.cgza(1247084107) + parts[1]);
        Dictionary<string, object> header = (Dictionary<string, object>)TemplateBinder.Deserialize(headerJson, typeof(Dictionary<string, object>));
        Dictionary<string, object> payload = (Dictionary<string, object>)TemplateBinder.Deserialize(payloadJson, typeof(Dictionary<string, object>));
        string kid = header.ContainsKey(StringTable.cgza(1247520653)) ? header[StringTable.cgza(1247520653)] as string : null;
        string alg = header.ContainsKey(StringTable.cgza(1247597159)) ? header[StringTable.cgza(1247597159)] as string : null;

        // The header algorithm must equal one fixed value; a missing entry leaves alg null, which
        // fails this comparison too.
        if (alg != StringTable.cgza(1247520635))
        {
            throw new Exception(StringTable.cgza(1247520631) + alg);
        }

        RSAParameters key;
        // Key order: refreshed key with the header's kid, then constructor key with that kid, then
        // the first refreshed key, then the first constructor key; a refreshed key wins over a
        // constructor key with the same id.
        if (!string.IsNullOrEmpty(kid) && mRefreshedKeys.ContainsKey(kid)) key = mRefreshedKeys[kid];
        else if (!string.IsNullOrEmpty(kid) && mLoadedKeys.ContainsKey(kid)) key = mLoadedKeys[kid];
        else if (mRefreshedKeys.Count > 0) key = FirstKey(mRefreshedKeys);
        else if (mLoadedKeys.Count > 0) key = FirstKey(mLoadedKeys);
        else throw new Exception(StringTable.cgza(1247520607));
        if (!VerifySignature(sigInput, signature, key))
        {
            throw new Exception(StringTable.cgza(1247244348));
        }


        // The claim must be present and equal mProductName exactly, using ordinal string
        // comparison.
        if (!payload.ContainsKey(StringTable.cgza(1247520575)) || (string)payload[StringTable.cgza(1247520575)] != mProductName)
        {
            throw new Exception(StringTable.cgza(1247520565));
        }

        if (!payload.ContainsKey(StringTable.cgza(1247520536)) || (string)payload[StringTable.cgza(1247520536)] != mTokenAudience)
        {
            throw new Exception(StringTable.cgza(1247520534));
        }

        long now = UtcNowUnixTime();
        long exp = AsLong(payload[StringTable.cgza(1247606043)]);
        long nbf = payload.ContainsKey(StringTable.cgza(1247520511)) ? AsLong(payload[StringTable.cgza(1247520511)]) : 0L;
        // The skew's whole seconds widen both limits: exp 1000 with a 60-second skew accepts now
        // up to 1060 and rejects 1061; nbf 2000 accepts now from 1940. An nbf of zero or less
        // counts as absent.
        if (now > exp + (long)clockSkew.TotalSeconds)
        {
            throw new Exception(StringTable.cgza(1247520501));
        }
        if (nbf > 0L && now + (long)clockSkew.TotalSeconds < nbf)
        {
            throw new Exception(StringTable.cgza(1247520473));
        }

        return true;
    }
    private static bool VerifySignature(byte[] data, byte[] signature, RSAParameters key)
    {
        byte[] hash;
        // The deformatter checks a precomputed hash, so the signed bytes are hashed with SHA-256
        // first.
        using (SHA256Managed sha = new SHA256Managed())
        {
            hash = sha.ComputeHash(data);
        }

        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
        {
            rsa.ImportParameters(key);

            RSAPKCS1SignatureDeformatter f = new RSAPKCS1SignatureDeformatter(rsa);
            f.SetHashAlgorithm(StringTable.cgza(1247031008));
            return f.VerifySignature(hash, signature);
        }
    }
    private void LoadJwks(string jwksJson)
    {
        Dictionary<string, object> jwks = (Dictionary<string, object>)TemplateBinder.Deserialize(jwksJson, typeof(Dictionary<string, object>));

        if (!jwks.ContainsKey(StringTable.cgza(1247035983)))
        {
            return;
        }

        foreach (Dictionary<string, object> keyObj in (ArrayList)jwks[StringTable.cgza(1247035983)])
        {
            if ((string)keyObj[StringTable.cgza(1247520455)] != StringTable.cgza(1247520445))
            {
                continue;
            }

            string kidString = keyObj[StringTable.cgza(1247520653)] as string;
            string nString = keyObj[StringTable.cgza(1247024193)] as string;
            string eString = keyObj[StringTable.cgza(1247024249)] as string;
            // Entries whose id, modulus or exponent is not a string are skipped; a later entry
            // with the same id replaces an earlier one.
            if (kidString != null && nString != null && eString != null)
            {
                mRefreshedKeys[kidString] = new RSAParameters
                {
                    Modulus = Base64UrlCodec.DecodeBase64Url(nString),
                    Exponent = Base64UrlCodec.DecodeBase64Url(eString)
                };
            }
        }
    }
    /// <summary>
    /// Claims arrive as whatever numeric type the deserializer produced; doubles round to the
    /// nearest whole number (1.5 gives 2, 2.5 gives 2), and strings must hold an integer.
    /// </summary>
    private static long AsLong(object value)
    {
        if (value is long) return (long)value;
        if (value is int) return (int)value;
        if (value is double) return Convert.ToInt64((double)value);
        if (value is string) return long.Parse((string)value);
        return Convert.ToInt64(value);
    }

    private static long UtcNowUnixTime()
    {
        // Whole seconds since the Unix epoch, with fractions dropped.
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    private static RSAParameters ParseRsaPublicKey(string xml)
    {
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        try
        {
            rsa.FromXmlString(xml);
            // Exporting with false keeps only the modulus and exponent, so any private part in the
            // XML is not retained.
            return rsa.ExportParameters(false);
        }
        finally
        {
            rsa.Dispose();
        }
    }

    private static RSAParameters FirstKey(Dictionary<string, RSAParameters> keys)
    {
        // Returns whichever entry the dictionary enumerates first; ValidateToken calls this only
        // when Count is above zero.
        foreach (KeyValuePair<string, RSAParameters> kvp in keys)
        {
            return kvp.Value;
        }

        throw new Exception(StringTable.cgza(1247520427));
    }
    private static string FetchUrl(string url)
    {
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
        req.Method = StringTable.cgza(1247520411);
        // Timeout is in milliseconds, so each request gets 10 seconds; GetResponse throws for
        // error status codes, and the refresh catch handles that.
        req.Timeout = 10000;
        using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
        using (Stream stream = resp.GetResponseStream())
        using (MemoryStream ms = new MemoryStream())
        {
            byte[] buf = new byte[8192];
            int read;
            // Copies the body in 8192-byte chunks; a null response stream yields an empty string.
            while (stream != null && (read = stream.Read(buf, 0, buf.Length)) > 0)
            {
                ms.Write(buf, 0, read);
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
