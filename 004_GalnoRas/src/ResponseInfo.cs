/*
 * Wraps a TimeStampToken and exposes its fields through getters. The generation time is parsed
 * once, in the constructor, and every other getter reads the token again on each call.
 */
#pragma warning disable

using global::System;

internal sealed class ResponseInfo
{

    private TimeStampToken token;

    private System.DateTime generatedAt;

    public ResponseInfo(TimeStampToken token)
    {
        try
        {
            this.token = token;
            // A null token also ends up in the catch, because GetGenTime is called on it. Either
            // way the caller gets ParseException2 carrying only the inner message.
            this.generatedAt = token.GetGenTime().ToDateTime();
            return;
        }
        catch (Exception ex)
        {
            throw new ParseException2("unable to parse genTime field: " + ex.Message);
        }
    }

    public bool IsTrusted()
    {
        // Reports the token's ordering flag.
        return this.token.GetOrdering().IsTrue();
    }

    public Accuracy GetSigner()
    {
        return this.token.GetAccuracy();
    }

    public System.DateTime GetGeneratedAt()
    {
        return this.generatedAt;
    }

    public VersionInfo WrapSigner()
    {
        // Returns null when the token has no accuracy; otherwise it wraps the accuracy in a new
        // VersionInfo on each call.
        return (GetSigner() != null) ? new VersionInfo (GetSigner()) : null;
    }

    public string GetSubject()
    {
        return this.token.GetPolicy().GetId();
    }

    public BigNumber GetPublicKey()
    {
        return this.token.GetSerialNumber().GetValue();
    }

    public GeneralName GetExtensions()
    {
        return this.token.GetTsa();
    }

    public BigNumber GetIssuerKey()
    {
        // The nonce may be absent, so null is passed through rather than dereferenced.
        return (this.token.GetNonce() != null) ? this.token.GetNonce().GetValue () : null;
    }

    public CssValueTerm GetPayload()
    {
        return this.token.GetMessageImprint().GetAlgorithm();
    }

    public string GetPayloadText()
    {
        return this.token.GetMessageImprint().GetAlgorithm().GetHead().GetId();
    }

    public byte[] GetPayloadBytes()
    {
        // Returns the imprint's data array as the token hands it back.
        return this.token.GetMessageImprint().GetData();
    }

    public byte[] GetRawBytes()
    {
        return this.token.GetBytes();
    }

    public TimeStampToken GetSource()
    {
        return this.token;
    }
}
