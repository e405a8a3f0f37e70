/*
 * Gathers per-certificate entries and then produces one signed request from them. Callers add any
 * number of entries, optionally set an extension with SetSigner, and call GenerateRequest or
 * GenerateRequestWithAlgorithm. BuildRequest resolves the algorithm, encodes the entries in
 * insertion order, wraps them with the responder identifier, production time and extension, signs
 * that node's DER bytes and attaches an optional certificate chain. Failures in resolving,
 * encoding and signing are rethrown as ArgumentException or OcspException with the cause attached.
 */
using System;
using System.IO;

internal sealed partial class OcspRequestBuilder
{
  /// <summary>
  /// Extension set by SetSigner and placed in the to-be-signed node; stays null when SetSigner is
  /// never called.
  /// </summary>
  private Asn1Extension extension;
  private KeyIdentifier responderId;
  /// <summary>
  /// Shared by every Add method and read by BuildRequest; insertion order becomes encoding order.
  /// </summary>
  private readonly System.Collections.IList entries = EnvironmentHelpers.NewList();
  public OcspRequestBuilder(KeyIdentifier keyIdentifier)
  {
    responderId = keyIdentifier;
  }
  public OcspRequestBuilder(FlagHolder key)
  {
    responderId = new KeyIdentifier(key);
  }
  
  public void AddEntry(CertificateId certId, SingletonHolder2 status)
  {
    // The entry's this-update time is the current UTC time at the moment of this call, not at
    // generation.
    entries.Add(new RequestEntry(certId, status, DateTime.UtcNow, null));
  }

  public void AddSignedEntry(CertificateId certId, SingletonHolder2 status, Asn1Extension entryExtension)
  {
    entries.Add(new RequestEntry(certId, status, DateTime.UtcNow, entryExtension));
  }
  public void AddTimedEntry(CertificateId certId, SingletonHolder2 status, DateTime nextUpdate, Asn1Extension entryExtension)
  {
    entries.Add(new RequestEntry(certId, status, DateTime.UtcNow, nextUpdate, entryExtension));
  }
  /// <summary>
  /// Only this overload lets the caller choose the this-update time.
  /// </summary>
  public void AddSpannedEntry(CertificateId certId, SingletonHolder2 status, DateTime thisUpdate, DateTime nextUpdate, Asn1Extension entryExtension)
  {
    entries.Add(new RequestEntry(certId, status, thisUpdate, nextUpdate, entryExtension));
  }
  public void SetSigner(Asn1Extension value)
  {
    extension = value;
  }
  private SignedRequest BuildRequest(String algorithm, FlagHolder key, AttributeHolder[] chain, DateTime producedAt, RandomSource2 random)
  {
    ObjectIdentifier algorithmOid;
    // An unknown name surfaces here as ArgumentException, before any entry is encoded or anything
    // is signed.
    try
    {
      var oid = SignatureAlgorithms.GetOid(algorithm);
      algorithmOid = oid;
    }
    catch (Exception ex)
    {
      throw new System.ArgumentException("unknown signing algorithm specified", ex);
    }
   
      var encodedEntries = new ItemList(new AsnEncodable[0]);
      foreach (RequestEntry entry in entries)
      {
        try
        {
          // Each entry is encoded separately; the first failing entry aborts the whole build as
          // OcspException.
          encodedEntries.AddRange(new AsnEncodable[] { entry.ToEncodable() });
        }
        catch (Exception ex)
        {
          throw new OcspException("exception creating Request", ex);
        }
      }
      
      // The to-be-signed node combines the responder's identifier, producedAt as a generalized
      // time, the encoded entries and the optional extension.
      var tbsRequest = new FilterChainNode(responderId.GetIdentifier(), new Asn1GeneralizedTime(producedAt), new DerSequence(encodedEntries), extension);
      IBufferWriter3 signer = null;
      try
      {
        signer = MacFactory.Create(algorithm);
        // With a random source the key is paired with it; without one the key alone initialises
        // the signer. A key that is not ICipherParameters fails the cast inside the try and
        // becomes OcspException.
        if (random != null)
        {
          signer.Init(true, new RandomPair((ICipherParameters)key, random));
        }
        else
        {
          signer.Init(true, (ICipherParameters)key);
        }
      }
      catch (Exception ex)
      {
        throw new OcspException("exception creating signature: " + ex, ex);
      }

      DerBitString signature = null;
      
        try
        {
          // The signature covers exactly the DER encoding of the to-be-signed node, so the node
          // must be complete before this step.
          byte[] encoded = tbsRequest.GetDerOrNull();
          signer.Update(encoded, 0, encoded.Length);
          signature = new DerBitString(signer.Buffer());
        }
        catch (Exception ex)
        {
          throw new OcspException("exception processing TBSRequest: " + ex, ex);
        }
         
            var algorithmId = SignatureAlgorithms.GetAlgorithmIdentifier(algorithmOid);
            DerSequence certificates = null;
            // A null or empty chain leaves the certificates field null rather than an empty
            // sequence.
            if (chain != null && chain.Length > 0)
            {
              var certificateList = new ItemList(new AsnEncodable[0]);
              try
              {
                for (int i = 0; i != chain.Length; i++)
                {
                  // Each certificate is re-parsed from its own encoding; only IO and encoding
                  // errors are wrapped, others propagate unchanged.
                  certificateList.AddRange(new AsnEncodable[] { CertificateEntry2.GetInstance(PdfObject.ReadFromBytes(chain[i].GetEncoded())) });
                }
              }
              catch (IOException ex)
              {
                throw new OcspException("error processing certs", ex);
              }
              catch (EncodingException ex)
              {
                throw new OcspException("error encoding certs", ex);
              }

              certificates = new DerSequence(certificateList);
            }

            return new SignedRequest(new IndirectObject(tbsRequest, algorithmId, signature, certificates));
      }
      

  public SignedRequest GenerateRequest(string algorithm, FlagHolder key, AttributeHolder[] chain, DateTime producedAt)
  {
    // Delegates with no random source, so the key alone initialises the signer.
    return GenerateRequestWithAlgorithm(algorithm, key, chain, producedAt, null);
  }
  /// <summary>
  /// A null algorithm is rejected here; an empty or unknown name is rejected later by GetOid.
  /// </summary>
  public SignedRequest GenerateRequestWithAlgorithm(string algorithm, FlagHolder key, AttributeHolder[] chain, DateTime producedAt, RandomSource2 random)
  {
    if (algorithm == null)
    {
      throw new System.ArgumentException("no signing algorithm specified");
    }
    return BuildRequest(algorithm, key, chain, producedAt, random);
  }
  public System.Collections.IEnumerable GetEntries()
  {
    // Returns the algorithm names known to SignatureAlgorithms.
    return SignatureAlgorithms.GetNames();
  }
  private sealed partial class RequestEntry
  {
    internal CertificateId certId;
    internal OptionalValue status;
    internal Asn1GeneralizedTime thisUpdate;
    internal Asn1GeneralizedTime nextUpdate;
    internal Asn1Extension extension;
    private RequestEntry(CertificateId id, SingletonHolder2 certStatus, Asn1GeneralizedTime thisTime, Asn1GeneralizedTime nextTime, Asn1Extension entryExtension)
    {
      certId = id;
      // Null status becomes an empty OptionalValue, UnknownStatus becomes tag 2 with an empty
      // block, and anything else is cast to RevokedStatus, which throws InvalidCastException for
      // other types.
      if (certStatus == null)
      {
        status = new OptionalValue();
      }
      else if ((object)certStatus is UnknownStatus)
      {
        status = new OptionalValue(2, EmptyBinaryBlock.Instance);
      }
      else
      {
        var revoked = (RevokedStatus)(object)certStatus;
        // The reason is encoded only when the revoked status carries one; otherwise the revoked
        // info gets a null reason.
        var reason = revoked.HasReason() ? new ReasonEncoder(revoked.GetReason()) : null;
        status = new OptionalValue(new RevokedInfo(new Asn1GeneralizedTime(revoked.GetRevocationTime()), reason));
      }
      thisUpdate = thisTime;
      nextUpdate = nextTime;
      extension = entryExtension;
    }
  }
}
