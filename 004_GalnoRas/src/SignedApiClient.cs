/// <summary>
/// Represents the API client.
/// </summary>
internal sealed class SignedApiClient
{
    /// <summary>
    /// The HTTP request.
    /// </summary>
    private System.Net.HttpWebRequest request;

    /// <summary>
    /// The API settings.
    /// </summary>
    private ApiSettings settings;

    /// <summary>
    /// Initializes a new instance of the <see cref="SignedApiClient"/> class.
    /// </summary>
    public SignedApiClient(ApiSettings settings)
    {
        // The request field starts null and is set only by SendPut, GetProduct, GetPricingPlans
        // and GetSubscriptionItems. AddSignatureHeaders must therefore not run before one of them
        // has created a request.
        this.settings = settings;
    }

    /// <summary>
    /// The version.
    /// </summary>
    public string GetApiVersion() => "1";

    public ApiEnvironment2 GetCredentialInfo()
    {
        SignedApiClient self = this;
        // Reads the environment from the settings on each call; nothing is cached in this class.
        ApiEnvironment2 result = self.settings.GetEnvironment();
        return result;
    }

    /// <summary>
    /// Gets the client key.
    /// </summary>
    public string GetClientKey()
    {
        SignedApiClient self = this;
        string result = self.settings.GetClientKey();
        return result;
    }

    /// <summary>
    /// Gets the client secret.
    /// </summary>
    public string GetClientSecret()
    {
        SignedApiClient self = this;
        string result = self.settings.GetClientSecret();
        return result;
    }

    /// <summary>
    /// Adds headers and signature.
    /// </summary>
    /// <param name="urlPath">The URL path.</param>
    protected void AddSignatureHeaders(string urlPath)
    {
        // Without both a client key and a secret, the request goes out unsigned and neither header
        // is added.
        if (string.IsNullOrEmpty(GetClientKey()) || string.IsNullOrEmpty(GetClientSecret()))
        {
            return;
        }

        // SignatureHelper4.Sign gets only the text and the secret; the key is sent separately in
        // the clientkey header.
        string signature = SignatureHelper4.Sign(urlPath, GetClientSecret());

        // This writes into the current request's headers. It must run after CreateRequest and
        // before the request stream or response is opened, because HttpWebRequest stops accepting
        // header changes after that.
        request.Headers["signature"] = signature;
        request.Headers["clientkey"] = GetClientKey();
    }

    /// <summary>
    /// Generates URL signature.
    /// </summary>
    /// <param name="str">The value to hash.</param>
    protected string SignUrl(string str)
    {
        // Without both credentials, the URI is returned unchanged.
        if (string.IsNullOrEmpty(GetClientKey()) || string.IsNullOrEmpty(GetClientSecret()))
        {
            return str;
        }

        // This overload takes both key and secret. The header signature and the byte signature use
        // the secret alone.
        return SignatureHelper4.Sign(str, GetClientKey(), GetClientSecret());
    }

    /// <summary>
    /// Generates URL signature.
    /// </summary>
    /// <param name="bytes">The value to hash.</param>
    protected string SignBytes(byte[] bytes)
    {
        if (string.IsNullOrEmpty(GetClientKey()) || string.IsNullOrEmpty(GetClientSecret()))
        {
            // Returns an empty string, not null, when credentials are missing, so the Equals
            // comparisons in the GET methods still run without a null check.
            return "";
        }

        byte[] value = bytes;
        string result = SignatureHelper4.Sign(value, GetClientSecret());
        return result;
    }

    /// <summary>
    /// Creates HTTP request.
    /// </summary>
    /// <param name="uri">The URI.</param>
    public System.Net.HttpWebRequest CreateRequest(string uri)
    {
        string accept;
        // WebRequest.Create picks the request type from the URI scheme. The cast assumes an http
        // or https URI and throws InvalidCastException for other schemes.
        System.Net.HttpWebRequest value = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
        // Timeout is in milliseconds, so 3600000 is 60 minutes. It applies to GetRequestStream and
        // GetResponse.
        value.Timeout = 3600000;

        ResponseFormat accessDataFormat = settings.GetResponseFormat();
        // Xml selects application/xml; Json and any other format value fall back to
        // application/json.
        if (accessDataFormat == ResponseFormat.Xml)
            accept = "application/xml";
        else if (accessDataFormat == ResponseFormat.Json)
            accept = "application/json";
        else
        {
            accept = "application/json";
        }

        value.Accept = accept;
        // The same media type is sent as both Accept and Content-Type.
        value.ContentType = accept;
        value.UserAgent = ProcessInfo.GetRuntimeDescription();

        return value;
    }


    /// <summary>
    /// Checks response status code.
    /// </summary>
    /// <param name="response">The response.</param>
    public void ValidateResponse(System.Net.HttpWebResponse response, string content)
    {
        // Only 200 and 201 pass. Any other status, for example 204, throws ErrorCodeException
        // carrying the numeric code and the body already read. HttpWebRequest.GetResponse itself
        // throws WebException for 4xx and 5xx statuses, so those never reach this check from the
        // methods below.
        if (response.StatusCode == System.Net.HttpStatusCode.OK ||
            response.StatusCode == System.Net.HttpStatusCode.Created)
        {
        }
        else
        {
            throw new ErrorCodeException((int)response.StatusCode, content);
        }
    }

    public void SendPut(string uri, SubscriptionItemList data)
    {
        // Each call replaces the shared request field, which AddSignatureHeaders then reads.
        request = CreateRequest(uri);
        request.Method = "PUT";

        string content = data.ToXml();
        // The signature is computed over the XML text and attached before GetRequestStream is
        // called, since headers cannot change after that.
        AddSignatureHeaders(content);
        // The body is written as UTF-8. StreamWriter with Encoding.UTF8 writes a byte-order mark
        // before the text, and the signature covers the string, not those bytes.
        using (System.IO.StreamWriter dataStream =
               new System.IO.StreamWriter(request.GetRequestStream(), System.Text.Encoding.UTF8))
        {
            dataStream.Write(content);
            dataStream.Flush();
            dataStream.Close();
        }

        // The whole response body is read before the status is checked, so the body can be carried
        // in the exception.
        System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)request.GetResponse();
        string responseFromServer;
        using (System.IO.StreamReader reader =
               new System.IO.StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.UTF8))
        {
            responseFromServer = reader.ReadToEnd();
        }

        ValidateResponse(webResponse, responseFromServer);
    }

    public ExportState2 GetProduct(string uri)
    {
        // For GETs, the URI first passes through SignUrl. With credentials set, the request goes
        // to the string SignatureHelper4 returns rather than the bare URI.
        request = CreateRequest(SignUrl(uri));

        request.Method = "GET";
        string content = string.Empty;

        System.Guid nonce = System.Guid.NewGuid();
        System.DateTime ts = System.DateTime.Now;
        // The format gives a ten-character string of month, day, two-digit year, 12-hour hour and
        // minute in local time. Joined by a comma with a fresh GUID, it forms the nonce header,
        // which the server must echo back unchanged.
        string timeStamp = ts.ToString("MMddyyhhmm");
        string[] noncelist = new[] { timeStamp, nonce.ToString() };
        string nonstr = string.Join(",", noncelist);
        request.Headers.Add("nonce", nonstr);

        System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)request.GetResponse();
        using (System.IO.Stream stream = webResponse.GetResponseStream())
        using (System.IO.StreamReader streamReader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
        {
            content = streamReader.ReadToEnd();
            streamReader.Close();
            stream.Close();
        }

        // Status is checked first, so a rejected status surfaces with its own code before any
        // nonce or signature check.
        ValidateResponse(webResponse, content);
        string nonceResponse = webResponse.GetResponseHeader("nonce");
        // A missing or different echoed nonce fails as 401. This ties the response to this
        // request's GUID and minute stamp.
        if (nonceResponse == null || !nonceResponse.Equals(nonstr))
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        // A response without a signature header is rejected as 401 in the same way.
        string signatureResponse = webResponse.GetResponseHeader("signature");
        if (signatureResponse == null)
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        byte[] cntntbytes = System.Text.Encoding.UTF8.GetBytes(content);
        if (cntntbytes == null)
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        byte[] ssn = null;
        // Each non-empty nonce part, the stamp and then the GUID, grows the buffer by its UTF-8
        // length, and Array.Copy writes its bytes in at index 0. For example, a 100-byte body plus
        // a 10-character stamp plus a 36-character GUID gives 146 bytes for SignBytes.
        foreach (string nocstr in noncelist)
        {
            if (!string.IsNullOrEmpty(nocstr))
            {
                ssn = System.Text.Encoding.UTF8.GetBytes(nocstr);
                System.Array.Resize(ref cntntbytes, cntntbytes.Length + ssn.Length);
                System.Array.Copy(ssn, cntntbytes, ssn.Length);
            }
        }

        // string.Equals is ordinal and case-sensitive, so the header must match the SignBytes
        // output exactly.
        if (!SignBytes(cntntbytes).Equals(signatureResponse))
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        // LoadXml throws XmlException on malformed content and nothing here catches it. A null
        // document element yields a null product.
        xmlDoc.LoadXml(content);
        {
            System.Xml.XmlNode docElement = xmlDoc.DocumentElement;
            ExportState2 product = null;
            if (docElement != null)
            {
                product = ParseProduct(docElement);
            }

            return product;
        }
    }

    public PricingPlanList GetPricingPlans(string uri)
    {
        // Uses the same nonce, status and signature checks as GetProduct; only the parsing of the
        // checked body differs.
        request = CreateRequest(SignUrl(uri));

        request.Method = "GET";
        string content = string.Empty;
        System.Guid nonce = System.Guid.NewGuid();
        System.DateTime ts = System.DateTime.Now;
        string timeStamp = ts.ToString("MMddyyhhmm");
        string[] noncelist = new[] { timeStamp, nonce.ToString() };
        string nonstr = string.Join(",", noncelist);
        request.Headers.Add("nonce", nonstr);


        System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)request.GetResponse();
        using (System.IO.Stream stream = webResponse.GetResponseStream())
        using (System.IO.StreamReader streamReader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
        {
            content = streamReader.ReadToEnd();
            streamReader.Close();
            stream.Close();
        }

        ValidateResponse(webResponse, content);
        string nonceResponse = webResponse.GetResponseHeader("nonce");
        if (nonceResponse == null || !nonceResponse.Equals(nonstr))
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        string signatureResponse = webResponse.GetResponseHeader("signature");
        if (signatureResponse == null)
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        byte[] cntntbytes = System.Text.Encoding.UTF8.GetBytes(content);
        if (cntntbytes == null)
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        byte[] ssn = null;
        foreach (string nocstr in noncelist)
        {
            if (!string.IsNullOrEmpty(nocstr))
            {
                ssn = System.Text.Encoding.UTF8.GetBytes(nocstr);
                System.Array.Resize(ref cntntbytes, cntntbytes.Length + ssn.Length);
                System.Array.Copy(ssn, cntntbytes, ssn.Length);
            }
        }

        if (!SignBytes(cntntbytes).Equals(signatureResponse))
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        xmlDoc.LoadXml(content);
        {
            System.Xml.XmlNode docElement = xmlDoc.DocumentElement;
            // Each child of the root becomes one plan through ParseSubscription, in document
            // order. A missing document element gives an empty list.
            PricingPlanList plans = new PricingPlanList();
            if (docElement != null)
            {
                foreach (System.Xml.XmlNode childNode in docElement.ChildNodes)
                {
                    plans.Add(ParseSubscription(childNode));
                }
            }

            return plans;
        }
    }

    public SubscriptionItemList GetSubscriptionItems(string uri)
    {
        // Uses the same request, nonce and signature steps as GetProduct before parsing.
        request = CreateRequest(SignUrl(uri));

        request.Method = "GET";
        string content = string.Empty;
        System.Guid nonce = System.Guid.NewGuid();
        System.DateTime ts = System.DateTime.Now;
        string timeStamp = ts.ToString("MMddyyhhmm");
        string[] noncelist = new[] { timeStamp, nonce.ToString() };
        string nonstr = string.Join(",", noncelist);
        request.Headers.Add("nonce", nonstr);

        System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)request.GetResponse();
        using (System.IO.Stream stream = webResponse.GetResponseStream())
        using (System.IO.StreamReader streamReader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
        {
            content = streamReader.ReadToEnd();
            streamReader.Close();
            stream.Close();
        }

        ValidateResponse(webResponse, content);

        string nonceResponse = webResponse.GetResponseHeader("nonce");
        if (nonceResponse == null || !nonceResponse.Equals(nonstr))
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        string signatureResponse = webResponse.GetResponseHeader("signature");
        if (signatureResponse == null)
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        byte[] cntntbytes = System.Text.Encoding.UTF8.GetBytes(content);
        if (cntntbytes == null)
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        byte[] ssn = null;
        foreach (string nocstr in noncelist)
        {
            if (!string.IsNullOrEmpty(nocstr))
            {
                ssn = System.Text.Encoding.UTF8.GetBytes(nocstr);
                System.Array.Resize(ref cntntbytes, cntntbytes.Length + ssn.Length);
                System.Array.Copy(ssn, cntntbytes, ssn.Length);
            }
        }

        if (!SignBytes(cntntbytes).Equals(signatureResponse))
        {
            throw new ErrorCodeException(401, "not allowed");
        }

        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        xmlDoc.LoadXml(content);
        {
            System.Xml.XmlNode docElement = xmlDoc.DocumentElement;
            SubscriptionItemList items = null;
            if (docElement != null)
            {
                items = ParseSubscriptionItems(docElement);
            }
            else
            {
                // Unlike GetProduct, a missing document element gives an empty list rather than
                // null.
                items = new SubscriptionItemList();
            }

            return items;
        }
    }

    private ExportContext ParseSubscription(System.Xml.XmlNode node)
    {
        ExportContext xsbic = new ExportContext();
        System.Xml.XmlNode aaa;

        // Element names are matched exactly and case-sensitively, and unrecognised elements are
        // skipped. XmlConvert.ToInt64 throws FormatException or OverflowException on text that is
        // not a 64-bit integer.
        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
        {
            if (childNode.Name == "SubscriptionPricingPlans")
            {
                foreach (System.Xml.XmlNode itemNode in childNode.ChildNodes)
                {
                    SourceCursor xsb = new SourceCursor();
                    // Each cursor is added before its children are read, so a plan element with no
                    // Id or ProductPricingPlan child still adds a default cursor.
                    xsbic.Options().Add(xsb);
                    foreach (System.Xml.XmlNode attrNode in itemNode.ChildNodes)
                    {
                        if (attrNode.Name == "Id")
                        {
                            xsb.SetOffset(System.Xml.XmlConvert.ToInt64(attrNode.InnerText));
                        }
                        else if (attrNode.Name == "ProductPricingPlan")
                        {
                            xsb.SetSource(ParsePricingPlan(attrNode));
                        }
                    }
                }
            }
            else
            {
                aaa = childNode;

                if (aaa.Name == "Id")
                {
                    // The top-level Id goes to SetSize and FilteredStatus goes to SetName. Id
                    // elements nested inside SubscriptionPricingPlans go to the cursors instead.
                    xsbic.SetSize(System.Xml.XmlConvert.ToInt64(aaa.InnerText));
                }
                else if (aaa.Name == "FilteredStatus")
                {
                    xsbic.SetName(aaa.InnerText);
                }
            }
        }

        return xsbic;
    }

    private ExportState2 ParseProduct(System.Xml.XmlNode node)
    {
        System.Xml.XmlNode zzzz;
        ExportState2 abc = new ExportState2();
        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
        {
            // Id fills Offset and Name fills Name. Every child of PricingPlans is parsed by
            // ParsePricingPlan and appended in document order.
            if (childNode.Name == "Id")
            {
                abc.Offset(System.Xml.XmlConvert.ToInt64(childNode.InnerText));
            }
            else
            {
                zzzz = childNode;

                if (zzzz.Name == "Name")
                {
                    abc.Name(zzzz.InnerText);
                }
                else if (zzzz.Name == "PricingPlans")
                {
                    foreach (System.Xml.XmlNode itemNode in zzzz.ChildNodes)
                    {
                        ExtractionRequest pelvilia = ParsePricingPlan(itemNode);
                        abc.Options().Add(pelvilia);
                    }
                }
            }
        }

        return abc;
    }

    private ExtractionRequest ParsePricingPlan(System.Xml.XmlNode node)
    {
        System.Xml.XmlNode item2;
        ExtractionRequest gpp = new ExtractionRequest();
        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
        {
            // Id maps to SetStartOffset and ProductId maps to SetLength. Each ProductItemsList
            // child becomes a StateHolder3 that is added before its Id and Name are read.
            if (childNode.Name == "Id")
            {
                gpp.SetStartOffset(System.Xml.XmlConvert.ToInt64(childNode.InnerText));
            }
            else
            {
                item2 = childNode;

                if (item2.Name == "Name")
                {
                    gpp.SetLabel(item2.InnerText);
                }
                else if (item2.Name == "ProductId")
                {
                    gpp.SetLength(System.Xml.XmlConvert.ToInt64(item2.InnerText));
                }
                else if (item2.Name == "ProductItemsList")
                {
                    foreach (System.Xml.XmlNode productItemNode in item2.ChildNodes)
                    {
                        StateHolder3 pi = new StateHolder3();
                        gpp.GetOptions().Add(pi);
                        foreach (System.Xml.XmlNode attrNode in productItemNode.ChildNodes)
                        {
                            System.Xml.XmlNode attrNodeItem = attrNode;

                            if (attrNodeItem.Name == "Id")
                            {
                                pi.Timestamp(System.Xml.XmlConvert.ToInt64(attrNodeItem.InnerText));
                            }
                            else if (attrNodeItem.Name == "Name")
                            {
                                pi.Label(attrNodeItem.InnerText);
                            }
                        }
                    }
                }
            }
        }

        return gpp;
    }

    private SubscriptionItemList ParseSubscriptionItems(System.Xml.XmlNode node)
    {
        ExportSettings pric;
        SubscriptionItemList s = new SubscriptionItemList();
        foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
        {
            // One ExportSettings is created per child of the root and added before its fields are
            // read, so missing child elements leave their values unset.
            ExportSettings prp = new ExportSettings();
            pric = prp;
            s.Add(pric);
            foreach (System.Xml.XmlNode aaa in itemNode.ChildNodes)
            {
                if (aaa.Name == "SubscriptionId")
                {
                    pric.SetCount(System.Xml.XmlConvert.ToInt64(aaa.InnerText));
                }
                else if (aaa.Name == "ProductItemId")
                {
                    pric.SetSize(System.Xml.XmlConvert.ToInt64(aaa.InnerText));
                }
                else if (aaa.Name == "Quantity")
                {
                    // XmlConvert parses culture-invariantly, so a quantity such as 2.5 must use a
                    // dot, not a comma.
                    pric.SetAmount(System.Xml.XmlConvert.ToDecimal(aaa.InnerText));
                }
                else if (aaa.Name == "UpdateDescription")
                {
                    pric.SetTitle(aaa.InnerText);
                }
                else if (aaa.Name == "Name")
                {
                    pric.SetLabel(aaa.InnerText);
                }
                else if (aaa.Name == "UnitName")
                {
                    pric.SetNote(aaa.InnerText);
                }
                else if (aaa.Name == "IsQuantityAccumulated")
                {
                    // XmlConvert.ToBoolean accepts only the XML Schema forms true, false, 1 and 0,
                    // and throws FormatException on other text.
                    pric.SetEnabled(System.Xml.XmlConvert.ToBoolean(aaa.InnerText));
                }
            }
        }

        return s;
    }
}
