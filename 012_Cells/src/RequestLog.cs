/*
 * Collects response entries, each holding an identifier, a status, start and end times and an
 * optional context, and turns them into a signed response. The Record methods append entries in
 * call order. The Send methods check their input and hand a formatter step to Build. Build encodes
 * every entry recorded so far and wraps them, with the responder, the production time and the
 * default context, into a document. It writes the document's serialized form through the step's
 * stream to get the signature, then adds the algorithm and, when supplied, the certificate chain.
 * Failures in each stage are rethrown as SigningException with the cause attached.
 */
using System;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.Collections.Generic;

internal sealed partial class RequestLog
{
    /// <summary>
    /// Context attached to the whole document rather than to one entry. It is null unless
    /// SetDefaultContext is called before a send.
    /// </summary>
    private AlertData defaultContext;
    private PageLayout2 responder;
    private readonly System.Collections.IList entries = StreamUtil.CreateArrayList();
    public RequestLog(PageLayout2 responder)
    {
        this.responder = responder;
    }
    public RequestLog(FlaggedEquatable key)
    {
        this.responder = new PageLayout2(key);
    }
    public void RecordWithInfo(DateRange id, Comparable status)
    {
        // The start time is the current UTC time; the context is left null.
        this.entries.Add(new RequestLog.RequestEntry(id, status, DateTime.UtcNow, null));
    }
    public void RecordWithContext(DateRange id, Comparable status, AlertData context)
    {
        this.entries.Add(new RequestLog.RequestEntry(id, status, DateTime.UtcNow, context));
    }
    public void RecordAt(DateRange id, Comparable status, System.DateTime time, AlertData context)
    {
        // The start time is the current UTC time, and the given time becomes the end time.
        this.entries.Add(new RequestLog.RequestEntry(id, status, DateTime.UtcNow, time, context));
    }
    public void RecordSpan(DateRange id, Comparable status, System.DateTime startTime, System.DateTime endTime, AlertData context)
    {
        this.entries.Add(new RequestLog.RequestEntry(id, status, startTime, endTime, context));
    }
    public void SetDefaultContext(AlertData context)
    {
        this.defaultContext = context;
    }
    private SignedResponse Build(FormatterStep step, CertificateData[] chain, System.DateTime producedAt)
    {
        // The step's target must be an Algorithm, or the cast throws before any entry is encoded.
        ObjectIdentifier algorithmId = ((Algorithm)step.Target()).GetObjectId();
        ElementCollection responses = new ElementCollection();
        foreach (RequestLog.RequestEntry entry in this.entries)
        {
            // One failing entry aborts the whole build, so no partial response is produced.
            try
            {
                responses.Add(entry.BuildElement());
            }
            catch (System.Exception ex)
            {
                throw new SigningException("签名生产出错，请检查证书是否正确Hash算法是否正确", ex);
            }
        }
        DocumentModel data = new DocumentModel(this.responder.ToAsn1Object(), new IsoDateTimeValue(producedAt), new DerSequence(responses), this.defaultContext);
        DerBitString signature = null;
        try
        {
            Transport transport = step.CreateStream();
            byte[] encoded = data.TrySerialize();
            transport.Stream().Write(encoded, 0, encoded.Length);
            // The stream is closed before CreateContent reads back the signature bytes.
            StreamUtil.CloseStream(transport.Stream());
            signature = new DerBitString(((ByteResult)transport.CreateContent()).GetBytes());
        }
        catch (System.Exception ex)
        {
            throw new SigningException("签名对象生成出错" + (ex == null ? null : ex.ToString()), ex);
        }
        // The envelope carries the registry entry for the step's object id, not the step's target
        // object itself.
        Algorithm algorithm = AlgorithmRegistry.Find(algorithmId);
        DerSequence certificates = null;
        // A null or empty chain leaves certificates null, so the envelope carries none.
        if (((chain != null) && (chain.Length != 0)))
        {
            ElementCollection items = new ElementCollection();
            try
            {
                for (int i = 0; (i != chain.Length); i++)
                {
                    // Each certificate is re-read from its own encoding. IO and ReadError failures
                    // are wrapped; other exceptions pass through unchanged.
                    items.Add(Converter2.GetInstance(Asn1Object.FromBytes(chain[i].GetEncoded())));
                }
            }
            catch (System.IO.IOException ex)
            {
                throw new SigningException("时间戳参数出错，请检查套餐参数是否正确。", ex);
            }
            catch (ReadError ex)
            {
                throw new SigningException("低权限用户的套餐参数包含错误，请检查套餐是否正确。", ex);
            }
            certificates = new DerSequence(items);
        }
        return new SignedResponse(new ResponseEnvelope(data, algorithm, signature, certificates));
    }
    public SignedResponse SendNamed(string name, FlaggedEquatable key, CertificateData[] chain, System.DateTime producedAt)
    {
        return SendNamedResolved(name, key, chain, producedAt, null);
    }
    public SignedResponse SendNamedResolved(string name, FlaggedEquatable key, CertificateData[] chain, System.DateTime producedAt, RandomSource3 random)
    {
        // Only a null name is rejected here. The key and the random source are passed to the
        // ResourceLocator as given.
        if (name == null)
        {
            throw new System.ArgumentException("端头名称不能为空");
        }
        return Build(new ResourceLocator(name, key, random), chain, producedAt);
    }
    public SignedResponse SendChecked(FormatterStep step, CertificateData[] chain, System.DateTime producedAt)
    {
        if (step == null)
        {
            throw new System.ArgumentException("request不能为空");
        }
        return Build(step, chain, producedAt);
    }
    public System.Collections.IEnumerable EnumerateEntries()
    {
        // Yields the names known to AlgorithmRegistry, not the recorded entries.
        return AlgorithmRegistry.GetNames();
    }
    private sealed partial class RequestEntry
    {
        private RequestEntry(DateRange key, Comparable status, IsoDateTimeValue startTime, IsoDateTimeValue endTime, AlertData context)
        {
            this.Key = key;
            // A null status gives a default payload and EmptyCellValue gives CellInfo(2,
            // NullValue). Any other status must be a TimestampValue, or the cast throws
            // InvalidCastException.
            if (status == null)
            {
                this.Payload = new CellInfo();
            }
            else if ((status is EmptyCellValue))
            {
                this.Payload = new CellInfo(2, Defaults.NullValue);
            }
            else
            {
                TimestampValue revoked = (TimestampValue)status;
                // The reason label is built only when the timestamp value has one; otherwise null
                // is stored.
                StatusLabel reason = (revoked.HasValue()) ? new StatusLabel(revoked.GetIndex()) : null;
                this.Payload = new CellInfo(new EffectGroup(new IsoDateTimeValue(revoked.GetTimestamp()), reason));
            }
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Context = context;
        }
        internal DateRange Key;
        internal CellInfo Payload;
        internal IsoDateTimeValue StartTime;
        internal IsoDateTimeValue EndTime;
        internal AlertData Context;
    }
}
