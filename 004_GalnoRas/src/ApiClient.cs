/*
 * Talks to an HTTP service: it reads a product, a list of subscription plans and a list of usage
 * updates, and uploads update collections with PUT. The client key and secret come from the
 * EntryInfo passed in, and when both are present outgoing URLs or bodies are signed. Every GET
 * goes through GetVerifiedBody, which adds a fresh nonce and checks the status, the echoed nonce
 * and a response signature. Only after those checks do the Parse methods turn the XML into model
 * objects. The _request field is replaced on each call, so one instance must not run calls
 * concurrently.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

internal sealed class ApiClient
{
    /// <summary>
    /// Holds the request of the call in progress. CreateRequest replaces it on every call, and
    /// AddSignatureHeaders writes to it, so it must be assigned before headers are added.
    /// </summary>
    private HttpWebRequest _request;
    private EntryInfo _info;

    public ApiClient(EntryInfo info)
    {
        _info = info;
    }

    public string GetVersion()
    {
        return "1";
    }

    public ApiEnvironment GetCredentials()
    {
        return _info.GetHeader();
    }

    /// <summary>
    /// The client key is read from the entry's title and the secret from its description. An empty
    /// value in either turns signing off in all three signing helpers.
    /// </summary>
    public string GetClientKey()
    {
        return _info.GetTitle();
    }

    public string GetSecretKey()
    {
        return _info.GetDescription();
    }

    protected void AddSignatureHeaders(string payload)
    {
        // Both keys are needed. With either one empty, the PUT goes out with no signature or
        // clientkey header.
        if (string.IsNullOrEmpty(GetClientKey()) || string.IsNullOrEmpty(GetSecretKey()))
            return;

        string signature = SignatureHelper2.ComputeSignature(payload, GetSecretKey());
        _request.Headers["signature"] = signature;
        _request.Headers["clientkey"] = GetClientKey();
    }

    protected string SignString(string url)
    {
        if (string.IsNullOrEmpty(GetClientKey()) || string.IsNullOrEmpty(GetSecretKey()))
            return url;

        // Without keys, the URL is used exactly as given.
        return SignatureHelper2.BuildSignedUrl(url, GetClientKey(), GetSecretKey());
    }

    protected string SignBytes(byte[] data)
    {
        if (string.IsNullOrEmpty(GetClientKey()) || string.IsNullOrEmpty(GetSecretKey()))
            return "";

        return SignatureHelper2.ComputeSignatureFromBytes(data, GetSecretKey());
    }

    public HttpWebRequest CreateRequest(string url)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        // The timeout is in milliseconds, so 3600000 is one hour.
        request.Timeout = 3600000;
        // Only ContentKind2.Xml selects XML, and any other option sends and accepts JSON. The GET
        // parsers below read XML in every case.
        string contentType = _info.GetOptions() == ContentKind2.Xml ? "application/xml" : "application/json";
        request.Accept = contentType;
        request.ContentType = contentType;
        request.UserAgent = AgentInfo.GetUserAgent();
        return request;
    }

    public void ValidateResponse(HttpWebResponse response, string body)
    {
        // Only 200 and 201 count as success. The body goes into the exception so the server's
        // message is kept.
        if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
            throw new ApiException((int)response.StatusCode, body);
    }

    public void PutPayload(string url, SubscriptionItemCollection items)
    {
        _request = CreateRequest(url);
        _request.Method = "PUT";
        string payload = items.ToXml();
        // Headers are added before GetRequestStream because HttpWebRequest rejects header changes
        // once the body stream is open. The signature covers the exact string written below.
        AddSignatureHeaders(payload);

        // Disposing the writer closes the request stream, which must happen before GetResponse is
        // called.
        using (StreamWriter writer = new StreamWriter(_request.GetRequestStream()))
        {
            writer.Write(payload);
            writer.Flush();
        }

        HttpWebResponse response = (HttpWebResponse)_request.GetResponse();
        string body;
        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
        {
            body = reader.ReadToEnd();
        }
        // The status is checked only after the whole body is read, so the error text can go into
        // ApiException.
        ValidateResponse(response, body);
    }

    public EntryInfo2 GetProduct(string url)
    {
        // Product and update bodies are re-encoded as ASCII for the signature check, while plan
        // lists use UTF-8. ASCII turns each non-ASCII character into '?', so the encoding choice
        // changes the bytes the server signature must match.
        XmlElement root = LoadRoot(GetVerifiedBody(url, Encoding.ASCII));
        EntryInfo2 product = null;
        if (root != null)
            product = ParseProduct(root);
        return product;
    }

    public SubscriptionList GetSubscriptionPlans(string url)
    {
        XmlElement root = LoadRoot(GetVerifiedBody(url, Encoding.UTF8));
        SubscriptionList subscriptions = new SubscriptionList();
        if (root != null)
        {
            // Each child of the root becomes one Subscription, so an empty root gives an empty
            // list.
            foreach (XmlNode node in root.ChildNodes)
                subscriptions.Add(ParseSubscription(node));
        }
        return subscriptions;
    }

    public SubscriptionItemCollection GetUpdates(string url)
    {
        XmlElement root = LoadRoot(GetVerifiedBody(url, Encoding.ASCII));
        if (root != null)
            return ParseUpdates(root);
        return new SubscriptionItemCollection();
    }

    private string GetVerifiedBody(string url, Encoding bodyEncoding)
    {
        // SignString may rewrite the URL before the request is created. Without keys, the URL is
        // used as given.
        _request = CreateRequest(SignString(url));
        _request.Method = "GET";

        // The nonce is the local time in month, day, two-digit year, 12-hour hour and minute form,
        // then a comma, then a new GUID. The GUID makes each request's nonce unique even within
        // the same minute.
        string[] nonceParts = { DateTime.Now.ToString("MMddyyhhmm"), Guid.NewGuid().ToString() };
        string nonce = string.Join(",", nonceParts);
        _request.Headers.Add("nonce", nonce);

        HttpWebResponse response = (HttpWebResponse)_request.GetResponse();
        string body;
        using (Stream stream = response.GetResponseStream())
        using (StreamReader reader = new StreamReader(stream))
        {
            body = reader.ReadToEnd();
        }
        ValidateResponse(response, body);

        // The server must echo the exact nonce. A missing or different value is rejected with a
        // 401 ApiException before the signature is looked at.
        string responseNonce = response.GetResponseHeader("nonce");
        if (responseNonce == null || !responseNonce.Equals(nonce))
            throw new ApiException(401, "not allowed");

        string signature = response.GetResponseHeader("signature");
        if (signature == null)
            throw new ApiException(401, "not allowed");

        // The bytes checked against the signature header come from the body in the caller's
        // encoding and from each non-empty nonce part as UTF-8. The server must build the same
        // bytes for the comparison below to pass.
        byte[] data = bodyEncoding.GetBytes(body);
        foreach (string part in nonceParts)
        {
            if (string.IsNullOrEmpty(part))
                continue;
            byte[] partBytes = Encoding.UTF8.GetBytes(part);
            Array.Resize(ref data, data.Length + partBytes.Length);
            Array.Copy(partBytes, data, partBytes.Length);
        }

        if (!SignBytes(data).Equals(signature))
            throw new ApiException(401, "not allowed");

        return body;
    }

    private static XmlElement LoadRoot(string body)
    {
        XmlDocument document = new XmlDocument();
        // A null resolver stops LoadXml from fetching external DTDs or entities named in the
        // response. Malformed or empty text makes LoadXml throw XmlException to the caller.
        document.XmlResolver = null;
        document.LoadXml(body);
        return document.DocumentElement;
    }

    private Subscription ParseSubscription(XmlNode node)
    {
        Subscription subscription = new Subscription();
        // Children are matched by exact, case-sensitive element name, and unknown elements are
        // skipped. A repeated field calls its setter again.
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.Name == "SubscriptionPricingPlans")
            {
                foreach (XmlNode planNode in child.ChildNodes)
                {
                    // The binding is added before its fields are read, so a plan entry lacking Id
                    // or ProductPricingPlan still appears with whatever values a new binding
                    // holds.
                    OffsetBinding binding = new OffsetBinding();
                    subscription.GetPricingPlans().Add(binding);
                    foreach (XmlNode field in planNode.ChildNodes)
                    {
                        // XmlConvert parses without regard to culture. Non-numeric or out-of-range
                        // Id text throws and aborts the whole response.
                        if (field.Name == "Id")
                            binding.SetOffset(XmlConvert.ToInt64(field.InnerText));
                        else if (field.Name == "ProductPricingPlan")
                            binding.SetTarget(ParsePricingPlan(field));
                    }
                }
            }
            else if (child.Name == "Id")
            {
                subscription.SetId(XmlConvert.ToInt64(child.InnerText));
            }
            else if (child.Name == "FilteredStatus")
            {
                subscription.SetFilteredStatus(child.InnerText);
            }
        }
        return subscription;
    }

    private EntryInfo2 ParseProduct(XmlNode node)
    {
        EntryInfo2 product = new EntryInfo2();
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.Name == "Id")
            {
                product.SetOffset(XmlConvert.ToInt64(child.InnerText));
            }
            else if (child.Name == "Name")
            {
                product.SetLabel(child.InnerText);
            }
            else if (child.Name == "PricingPlans")
            {
                foreach (XmlNode planNode in child.ChildNodes)
                {
                    ParameterSet2 plan = ParsePricingPlan(planNode);
                    product.GetValues().Add(plan);
                }
            }
        }
        return product;
    }

    private ParameterSet2 ParsePricingPlan(XmlNode node)
    {
        ParameterSet2 plan = new ParameterSet2();
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.Name == "Id")
            {
                plan.SetOffset(XmlConvert.ToInt64(child.InnerText));
            }
            else if (child.Name == "Name")
            {
                plan.SetLabel(child.InnerText);
            }
            else if (child.Name == "ProductId")
            {
                plan.SetLength(XmlConvert.ToInt64(child.InnerText));
            }
            else if (child.Name == "ProductItemsList")
            {
                foreach (XmlNode itemNode in child.ChildNodes)
                {
                    // As with the pricing plan bindings, each item is added before its fields are
                    // read.
                    FileRecord record = new FileRecord();
                    plan.GetOptions().Add(record);
                    foreach (XmlNode field in itemNode.ChildNodes)
                    {
                        if (field.Name == "Id")
                            record.Size(XmlConvert.ToInt64(field.InnerText));
                        else if (field.Name == "Name")
                            record.Label(field.InnerText);
                    }
                }
            }
        }
        return plan;
    }

    private SubscriptionItemCollection ParseUpdates(XmlNode node)
    {
        SubscriptionItemCollection items = new SubscriptionItemCollection();
        // Every child node of the root becomes a record, even one with none of the known fields.
        foreach (XmlNode itemNode in node.ChildNodes)
        {
            ConsumptionRecord record = new ConsumptionRecord();
            items.Add(record);
            // Quantity is parsed as a decimal by XML rules, with '.' as the separator.
            // IsQuantityAccumulated accepts true, false, 1 or 0.
            foreach (XmlNode field in itemNode.ChildNodes)
            {
                if (field.Name == "SubscriptionId")
                    record.SetSubscriptionId(XmlConvert.ToInt64(field.InnerText));
                else if (field.Name == "ProductItemId")
                    record.SetProductItemId(XmlConvert.ToInt64(field.InnerText));
                else if (field.Name == "Quantity")
                    record.SetQuantity(XmlConvert.ToDecimal(field.InnerText));
                else if (field.Name == "UpdateDescription")
                    record.SetUpdateDescription(field.InnerText);
                else if (field.Name == "Name")
                    record.SetName(field.InnerText);
                else if (field.Name == "UnitName")
                    record.SetUnitName(field.InnerText);
                else if (field.Name == "IsQuantityAccumulated")
                    record.SetIsQuantityAccumulated(XmlConvert.ToBoolean(field.InnerText));
            }
        }
        return items;
    }
}
