/*
 * Talks to an HTTP service on behalf of a ConversionContext, which supplies the response format,
 * credentials and other settings through the accessor methods. CreateRequest builds every request.
 * SendPayload writes a report body and signs it with headers. The three Fetch methods sign the
 * URL, send a timestamp-and-GUID nonce header, and reject any reply whose status, echoed nonce or
 * response signature does not match. Accepted replies are parsed as XML and walked by the private
 * Parse methods into result objects. The webRequest field is reassigned by each of these calls and
 * read by AddSignatureHeaders, so it only ever describes the most recent request.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

internal sealed class ApiClient {
    #region Fields

    /// <summary>
    /// Request currently being built; assigned by SendPayload and each Fetch method, and read by
    /// AddSignatureHeaders, which therefore works only after that assignment.
    /// </summary>
    private HttpWebRequest webRequest;
    /// <summary>
    /// Source of the response mode, the credentials and every value returned by the accessor
    /// methods below.
    /// </summary>
    private ConversionContext context;
    #endregion
    public ApiClient(ConversionContext configuration)
    {
        context = configuration;
    }

    public string GetRequestTag() {
        return StringDecoder.DecodeString(312694656);
    }

    public CacheMode GetAuthToken() {
        return context.GetSource();
    }

    public string GetAccessKeyId() {
        return context.GetLabel();
    }

    public string GetSecretKey() {
        return context.GetLocation();
    }

    /// <summary>
    /// Adds a signature header computed from the exact body text and a second header carrying the
    /// access key id. With either credential null or empty it adds nothing and the request goes out
    /// unsigned. The string passed in must be the same one later written to the stream, or the
    /// signature would not describe the sent body.
    /// </summary>
    protected void AddSignatureHeaders(string bodyData) {
        if (string.IsNullOrEmpty(GetAccessKeyId()) || string.IsNullOrEmpty(GetSecretKey())) {
            return;
        }
        string key = bodyData;
        string sign = SignatureHelper.ajyo(key, GetSecretKey());
        this.webRequest.Headers[StringDecoder.DecodeString(312649724)] = sign;
        this.webRequest.Headers[StringDecoder.DecodeString(312649612)] = GetAccessKeyId();
    }

    /// <summary>
    /// Returns the URL signed by SignatureHelper with both credentials, or the path unchanged when
    /// either credential is missing.
    /// </summary>
    protected string SignUrl(string path) {
        if (string.IsNullOrEmpty(GetAccessKeyId()) || string.IsNullOrEmpty(GetSecretKey()))
            return path;
        return SignatureHelper.ajyq(path, GetAccessKeyId(), GetSecretKey());
    }

    /// <summary>
    /// Yields an empty string without credentials; the Fetch methods compare this result to the
    /// response signature header, so in that case a reply passes only if that header is present and
    /// empty.
    /// </summary>
    protected string ComputeSignature(byte[] bodyData) {
        if (string.IsNullOrEmpty(GetAccessKeyId()) || string.IsNullOrEmpty(GetSecretKey()))
            return string.Empty;
        return SignatureHelper.ajyp(bodyData, GetSecretKey());
    }

    /// <summary>
    /// Every request gets the same settings: a media type chosen from the context mode, used for
    /// both Accept and Content-Type, plus the user agent from ResourceStrings2.
    /// </summary>
    public HttpWebRequest CreateRequest(string url) {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        // Timeout is in milliseconds: 3600000 ms is one hour, covering both GetRequestStream and
        // GetResponse.
        request.Timeout = 3600000;
        string mediaType;
        // Only ResponseFormat.JSON selects the first media type; any other mode falls through to
        // the default one.
        switch (context.GetMode())
        {
            case ResponseFormat.JSON:
                mediaType = StringDecoder.DecodeString(312649628);
                break;
            default:
                mediaType = StringDecoder.DecodeString(312649638);
                break;
        }
        request.Accept = mediaType;
        request.ContentType = mediaType;
        request.UserAgent = ResourceStrings2.GetName();
        return request;
    }
    
    /// <summary>
    /// Accepts only 200 OK and 201 Created; any other status becomes a CodedException2 holding the
    /// numeric code and the body text. HttpWebRequest.GetResponse already throws WebException for
    /// error statuses, so this check mainly catches other success codes such as 204 No Content.
    /// </summary>
    public void ValidateResponse(HttpWebResponse response, string content) {
        if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
        {
            throw new CodedException2((int)response.StatusCode, content);
        }
    }

    /// <summary>
    /// Sends the report built by objectRequest.BuildReport. The signature headers are added before
    /// the request stream is opened, because HttpWebRequest rejects header changes once writing has
    /// started.
    /// </summary>
    public void SendPayload(string path, EntryCollection3 objectRequest)
    {
        webRequest = CreateRequest(path);
        webRequest.Method = StringDecoder.DecodeString(312649649);
        string jsonData = objectRequest.BuildReport();
        AddSignatureHeaders(jsonData);
        using (StreamWriter requestWriter = new StreamWriter(webRequest.GetRequestStream()))
        {
            requestWriter.Write(jsonData);
            requestWriter.Flush();
            requestWriter.Close();
        }
        // The whole body is read before the status check so that an error exception can carry the
        // server's text.
        HttpWebResponse Response = (HttpWebResponse)webRequest.GetResponse();
        string responseText; using (StreamReader responseReader = new StreamReader(Response.GetResponseStream())) { responseText = responseReader.ReadToEnd(); }
        ValidateResponse(Response, responseText);
    }

    /// <summary>
    /// Fetches one ItemDescriptor2. The URL is signed before the request is created, and the reply
    /// must pass the status, nonce and signature checks in that order before any XML is parsed; a
    /// failed nonce or signature check throws CodedException2 with code 401.
    /// </summary>
    public ItemDescriptor2 FetchTree(string url)
    {
        webRequest = CreateRequest(SignUrl(url));
        webRequest.Method = StringDecoder.DecodeString(312649543);

        // Generating random number, datetime and concatenating all
        Guid guid = Guid.NewGuid();
        // Local time and a fresh GUID make the nonce differ on every call; the parts array is kept
        // because the signature check below reuses its two strings.
        DateTime dt = DateTime.Now;
        string[] parts = { dt.ToString(StringDecoder.DecodeString(312649565)), guid.ToString() };
        string key = string.Join(StringDecoder.DecodeString(312692183), parts);
        // The nonce goes out as a header, and the server must echo it back under the same header
        // name for the reply to be accepted.
        this.webRequest.Headers.Add(StringDecoder.DecodeString(312649578), key);

        // Making http request
        string response = string.Empty;
        HttpWebResponse httpResponse = (HttpWebResponse)this.webRequest.GetResponse();
        Stream dataStream = httpResponse.GetResponseStream();
        StreamReader reader = new StreamReader(dataStream);
        response = reader.ReadToEnd();
        reader.Close();
        dataStream.Close();

        //Handling Status Code for all other than 200 and 201
        this.ValidateResponse(httpResponse, response);

        //Reading nonce from Response
        string nonceResponse = httpResponse.GetResponseHeader(StringDecoder.DecodeString(312649578));
        // A missing or different echoed nonce means the reply does not answer this request;
        // string.Equals here is ordinal and case-sensitive.
        if (nonceResponse == null || !nonceResponse.Equals(key))
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        // Reading Signature from Response
        string signatureFromResponse = httpResponse.GetResponseHeader(StringDecoder.DecodeString(312649724));

        if (signatureFromResponse == null)
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        // Converting Response from string to byte[]
        byte[] bytes = Encoding.ASCII.GetBytes(response);
        if (bytes == null)
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }
        byte[] data = null;

        // Concatenated Key Parts
        foreach (string str in parts)
        {
            if (!string.IsNullOrEmpty(str))
            {
                data = System.Text.Encoding.UTF8.GetBytes(str);
                Array.Resize(ref bytes, bytes.Length + data.Length);
                Array.Copy(data, bytes, data.Length);
            }
        }

        // Computing the signature of the final bytes
        string signature = ComputeSignature(bytes);
        // The locally computed signature must match the header exactly (ordinal comparison); only
        // then is the body parsed.
        if (!signature.Equals(signatureFromResponse))
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        // LoadXml throws XmlException on malformed text; the result stays null when there is no
        // root element, otherwise the root is mapped by ParseItemDescriptor.
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(response);
        XmlNode rootNode = doc.DocumentElement;
        ItemDescriptor2 resultObj = null;
        if (rootNode != null)
        {
            resultObj = ParseItemDescriptor(rootNode);
        }

        return resultObj;           
    }

    /// <summary>
    /// Follows the same request, nonce and signature sequence as FetchTree, but encodes the body as
    /// UTF-8 rather than ASCII before signing. Each child of the XML root becomes one ExportState2
    /// in the returned BundleList, which is empty when there is no root.
    /// </summary>
    public BundleList FetchList(string url) {
        webRequest = CreateRequest(SignUrl(url));
        webRequest.Method = StringDecoder.DecodeString(312649543);

        // Generating random number, datetime and concatenating all
        Guid guid = Guid.NewGuid();
        DateTime dt = DateTime.Now;
        string[] parts = { dt.ToString(StringDecoder.DecodeString(312649565)), guid.ToString() };
        string key = string.Join(StringDecoder.DecodeString(312692183), parts);
        this.webRequest.Headers.Add(StringDecoder.DecodeString(312649578), key);

        // Making http request
        string response = string.Empty;
        HttpWebResponse httpResponse = (HttpWebResponse)this.webRequest.GetResponse();
        Stream dataStream = httpResponse.GetResponseStream();
        StreamReader reader = new StreamReader(dataStream);
        response = reader.ReadToEnd();
        reader.Close();
        dataStream.Close();

        //Handling Status Code for all other than 200 and 201
        this.ValidateResponse(httpResponse, response);

        //Reading nonce from Response
        string nonceResponse = httpResponse.GetResponseHeader(StringDecoder.DecodeString(312649578));
        if (nonceResponse == null || !nonceResponse.Equals(key))
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        // Reading Signature from Response
        string signatureFromResponse = httpResponse.GetResponseHeader(StringDecoder.DecodeString(312649724));

        if (signatureFromResponse == null)
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        // Converting Response from string to byte[]
        byte[] bytes = Encoding.UTF8.GetBytes(response);
        if (bytes == null)
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }
        byte[] data = null;

        // Concatenated Key Parts
        foreach (string str in parts)
        {
            if (!string.IsNullOrEmpty(str))
            {
                data = System.Text.Encoding.UTF8.GetBytes(str);
                Array.Resize(ref bytes, bytes.Length + data.Length);
                Array.Copy(data, bytes, data.Length);
            }
        }

        // Computing the signature of the final bytes
        string signature = ComputeSignature(bytes);
        if (!signature.Equals(signatureFromResponse))
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(response);
        XmlNode rootNode = doc.DocumentElement;
        BundleList resultList = new BundleList();
        if (rootNode != null)
        {
            // Children are mapped in document order, so the list order follows the XML.
            foreach(XmlNode node in rootNode.ChildNodes)
            {
                resultList.Add(ParseExportState(node));
            }
        }

        return resultList;

    }

    /// <summary>
    /// Follows the same sequence as FetchTree, including ASCII encoding of the body. The root is
    /// mapped by ParseEntries, and a missing root yields an empty EntryCollection3 rather than
    /// null.
    /// </summary>
    public EntryCollection3 FetchBatch(string url) {
        webRequest = CreateRequest(SignUrl(url));
        webRequest.Method = StringDecoder.DecodeString(312649543);

        // Generating random number, datetime and concatenating all
        Guid guid = Guid.NewGuid();
        DateTime dt = DateTime.Now;
        string[] parts = { dt.ToString(StringDecoder.DecodeString(312649565)), guid.ToString() };
        string key = string.Join(StringDecoder.DecodeString(312692183), parts);
        this.webRequest.Headers.Add(StringDecoder.DecodeString(312649578), key);

        // Making http request
        string response = string.Empty;
        HttpWebResponse httpResponse = (HttpWebResponse)this.webRequest.GetResponse();
        Stream dataStream = httpResponse.GetResponseStream();
        StreamReader reader = new StreamReader(dataStream);
        response = reader.ReadToEnd();
        reader.Close();
        dataStream.Close();

        //Handling Status Code for all other than 200 and 201
        this.ValidateResponse(httpResponse, response);

        //Reading nonce from Response
        string nonceResponse = httpResponse.GetResponseHeader(StringDecoder.DecodeString(312649578));
        if (nonceResponse == null || !nonceResponse.Equals(key))
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        // Reading Signature from Response
        string signatureFromResponse = httpResponse.GetResponseHeader(StringDecoder.DecodeString(312649724));

        if (signatureFromResponse == null)
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        // Converting Response from string to byte[]
        byte[] bytes = Encoding.ASCII.GetBytes(response);
        if (bytes == null)
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }
        byte[] data = null;

        // Concatenated Key Parts
        foreach (string str in parts)
        {
            if (!string.IsNullOrEmpty(str))
            {
                data = System.Text.Encoding.UTF8.GetBytes(str);
                Array.Resize(ref bytes, bytes.Length + data.Length);
                Array.Copy(data, bytes, data.Length);
            }
        }

        // Computing the signature of the final bytes
        string signature = ComputeSignature(bytes);
        if (!signature.Equals(signatureFromResponse))
        {
            throw new CodedException2((int)HttpStatusCode.Unauthorized, StringDecoder.DecodeString(312649598));
        }

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(response);
        XmlNode rootNode = doc.DocumentElement;
        EntryCollection3 resultList = null;
        if (rootNode != null)
        {
            resultList = ParseEntries(rootNode);
        } else
        {
            resultList = new EntryCollection3();
        }

        return resultList;
    }
    /// <summary>
    /// Builds one ExportState2 from a node's children: one named child holds a list of sheet nodes,
    /// each turned into a StreamCursor, and others set the length and the name. Elements with
    /// unmatched names are ignored, and a repeated scalar element overwrites the earlier value.
    /// </summary>
    private ExportState2 ParseExportState(XmlNode node) {
        ExportState2 file = new ExportState2();
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.Name == StringDecoder.DecodeString(312649484))
            {
                foreach (XmlNode sheet in child.ChildNodes)
                {
                    StreamCursor page = new StreamCursor();
                    // The cursor is added to the options list before its fields are set, so a
                    // sheet with no recognised children still yields an empty cursor.
                    file.GetOptions().Add(page);
                    foreach (XmlNode item in sheet.ChildNodes)
                    {
                        if (item.Name == StringDecoder.DecodeString(312649519))
                        {
                            // XmlConvert.ToInt64 throws FormatException or OverflowException on
                            // non-numeric or out-of-range text, which aborts the whole parse.
                            page.SetPosition((XmlConvert.ToInt64(item.InnerText)));
                        }
                        else if (item.Name == StringDecoder.DecodeString(312649508))
                        {
                            // The nested element has the same shape as a details entry, so it
                            // reuses ParseRecordHeader.
                            page.SetBuffer(ParseRecordHeader(item));
                        }
                    }
                }
            }
            else if (child.Name == StringDecoder.DecodeString(312649519))
            {
                file.SetLength((XmlConvert.ToInt64(child.InnerText)));
            }
            else if (child.Name == StringDecoder.DecodeString(312649421))
            {
                file.SetName((child.InnerText));
            }
        }
        return file;
    }

    /// <summary>
    /// Maps the root of a FetchTree reply into a byte count, a label and a details list in which
    /// every child, whatever its name, is parsed as a RecordHeader2.
    /// </summary>
    private ItemDescriptor2 ParseItemDescriptor(XmlNode node) {
        ItemDescriptor2 searchResult = new ItemDescriptor2();
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.Name == StringDecoder.DecodeString(312649519))
            {
                searchResult.SetByteCount((XmlConvert.ToInt64(child.InnerText)));
            }
            else if (child.Name == StringDecoder.DecodeString(312649430))
            {
                searchResult.SetLabel((child.InnerText));
            }
            else if (child.Name == StringDecoder.DecodeString(312649453))
            {
                foreach (XmlNode gridlinesFilesResultsNode in child.ChildNodes)
                {
                    RecordHeader2 searchResultEntry = ParseRecordHeader(gridlinesFilesResultsNode);
                    searchResult.GetDetails().Add(searchResultEntry);
                }
            }
        }
        return searchResult;
    }

    /// <summary>
    /// Reads offset, name and size, plus a list whose children each become an EntryInfo with an
    /// identifier and a label; the element name that holds the offset here also holds the link
    /// identifier one level down.
    /// </summary>
    private RecordHeader2 ParseRecordHeader(XmlNode node) {
        RecordHeader2 searchResultEntry = new RecordHeader2();
        foreach (XmlNode innerNode in node.ChildNodes)
        {
            if (innerNode.Name == StringDecoder.DecodeString(312649519))
            {
                searchResultEntry.SetOffset((XmlConvert.ToInt64(innerNode.InnerText)));
            }
            else if (innerNode.Name == StringDecoder.DecodeString(312649430))
            {
                searchResultEntry.SetName((innerNode.InnerText));
            }
            else if (innerNode.Name == StringDecoder.DecodeString(312649464))
            {
                searchResultEntry.SetSize((XmlConvert.ToInt64(innerNode.InnerText)));
            }
            else if (innerNode.Name == StringDecoder.DecodeString(312649352))
            {
                foreach (XmlNode linksNode in innerNode.ChildNodes)
                {
                    // Added before it is filled, so each child counts as a link even when it
                    // contains no matching elements.
                    EntryInfo link = new EntryInfo();
                    searchResultEntry.GetPayload().Add(link);
                    foreach (XmlNode linkNode in linksNode.ChildNodes)
                    {
                        if (linkNode.Name == StringDecoder.DecodeString(312649519))
                        {
                            link.SetIdentifier((XmlConvert.ToInt64(linkNode.InnerText)));
                        }
                        else if (linkNode.Name == StringDecoder.DecodeString(312649430))
                        {
                            link.SetLabel((linkNode.InnerText));
                        }
                    }
                }
            }
        }
        return searchResultEntry;
    }

    /// <summary>
    /// Each child of the root becomes one TimingRecord, appended before its fields are read, so the
    /// list order and count match the child elements.
    /// </summary>
    private EntryCollection3 ParseEntries(XmlNode node) {
        EntryCollection3 list = new EntryCollection3();
        foreach (XmlNode child in node.ChildNodes)
        {
            TimingRecord listValue = new TimingRecord();
            list.Add(listValue);
            foreach (XmlNode innerNode in child.ChildNodes)
            {
                if (innerNode.Name == StringDecoder.DecodeString(312649363))
                {
                    listValue.SetStartTicks((XmlConvert.ToInt64(innerNode.InnerText)));
                }
                else if (innerNode.Name == StringDecoder.DecodeString(312649404))
                {
                    listValue.SetEndTicks((XmlConvert.ToInt64(innerNode.InnerText)));
                }
                else if (innerNode.Name == StringDecoder.DecodeString(312649288))
                {
                    // XmlConvert.ToDecimal parses culture-invariantly, so the amount must use a
                    // dot as the decimal separator whatever the machine locale.
                    listValue.SetAmount((XmlConvert.ToDecimal(innerNode.InnerText)));
                }
                else if (innerNode.Name == StringDecoder.DecodeString(312649307))
                {
                    listValue.SetLabel((innerNode.InnerText));
                }
                else if (innerNode.Name == StringDecoder.DecodeString(312649430))
                {
                    listValue.SetTitle((innerNode.InnerText));
                }
                else if (innerNode.Name == StringDecoder.DecodeString(312649315))
                {
                    listValue.SetDescription((innerNode.InnerText));
                }
                else if (innerNode.Name == StringDecoder.DecodeString(312649330))
                {
                    // XmlConvert.ToBoolean accepts only true, false, 1 or 0; any other text throws
                    // FormatException.
                    listValue.SetIsActive((XmlConvert.ToBoolean(innerNode.InnerText)));
                }
            }
        }
        return list;
    }
}
