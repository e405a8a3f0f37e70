/*
 * Talks to an HTTP service whose responses are XML. Requests come from CreateRequest and are
 * signed with the configured client id and secret when both are present. Each fetch sends a fresh
 * timestamp-plus-GUID header. The response must echo that header and carry a signature matching
 * one computed locally before the body is parsed into result objects. PostBody sends a signed body
 * and checks only the status. The three fetch methods share the same handshake and differ only in
 * how the root element is read.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

/// <summary>
/// Calls the service over HTTP and reads its signed XML responses
/// </summary>
internal sealed class XmlApiClient
{
    /// <summary>
    /// Holds the request of the latest call. Each send method overwrites it first, and SignRequest
    /// reads it, so it must be assigned before signing. An instance handles one request at a time.
    /// </summary>
    private HttpWebRequest _request;
    private readonly EntryDescriptor _configuration;

    /// <summary>
    /// Inits a new instance of the <see cref="XmlApiClient"/> class.
    /// </summary>
    public XmlApiClient(EntryDescriptor configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Gets application key
    /// </summary>
    public string GetAppKey()
    {
        // A fixed resource string that does not depend on the configuration.
        return ResourceStrings.GetString(844093803);
    }

    /// <summary>
    /// Gets user info
    /// </summary>
    public UserInfo GetUserInfo()
    {
        return _configuration.GetPage();
    }

    /// <summary>
    /// Gets client secret
    /// </summary>
    public string GetClientSecret()
    {
        return _configuration.GetValue();
    }

    /// <summary>
    /// Gets client id
    /// </summary>
    public string GetClientId()
    {
        return _configuration.GetName();
    }

    /// <summary>
    /// Signs url with client id and client secret
    /// </summary>
    protected string SignUrl(string url)
    {
        // Both the id and the secret must be non-empty; if either is missing, the URL is returned
        // unchanged and the request goes out unsigned.
        if (string.IsNullOrEmpty(GetClientSecret()) || string.IsNullOrEmpty(GetClientId()))
        {
            return url;
        }

        return UrlSigner.BuildSignedUrl(url, GetClientId(), GetClientSecret());
    }

    /// <summary>
    /// Signs request body with client id and client secret
    /// </summary>
    protected void SignRequest(string requestJSON)
    {
        // Uses the same guard as SignUrl. When it passes, two headers are added: a hash of the
        // body text keyed by the secret, and the client id.
        if (string.IsNullOrEmpty(GetClientSecret()) || string.IsNullOrEmpty(GetClientId()))
        {
            return;
        }

        var signature = UrlSigner.ComputeKeyHash(requestJSON, GetClientSecret());
        _request.Headers[ResourceStrings.GetString(844093715)] = signature;
        _request.Headers[ResourceStrings.GetString(844093699)] = GetClientId();
    }

    protected string ComputeSignature(byte[] data)
    {
        // Returns empty when either credential is missing, so the fetch methods then accept a
        // response only if its signature header is also empty.
        if (string.IsNullOrEmpty(GetClientSecret()) || string.IsNullOrEmpty(GetClientId()))
        {
            return string.Empty;
        }

        var signature = UrlSigner.ComputeHmacBase64(data, GetClientSecret());
        return signature;
    }

    /// <summary>
    /// Intitializes a HTTP request. Here you can modify various WebRequest options such as 
    /// timeout, credentials, etc.
    /// </summary>
    public HttpWebRequest CreateRequest(string href)
    {
        var request = (HttpWebRequest)WebRequest.Create(href);
        request.Timeout = 3600000; //1 hour
        // Accept and ContentType share one value, chosen by whether the configured kind is
        // AuthMode.Xml.
        var format = _configuration.GetKind() == AuthMode.Xml
            ? ResourceStrings.GetString(844093747)
            : ResourceStrings.GetString(844093737);
        request.Accept = format;
        request.ContentType = format;
        request.UserAgent = LicenseState.GetVersionString();
        return request;
    }

    /// <summary>
    /// Inspects the request results.
    /// Here you could implement API-specific error handling.
    /// </summary>
    public void ValidateResponse(HttpWebResponse response, string responseBody)
    {
        // Only 200 and 201 pass; any other status throws ApiException carrying the status code and
        // the body. GetResponse already throws WebException for error statuses, so this mainly
        // rejects other codes such as 204.
        if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
        {
            throw new ApiException((int)response.StatusCode, responseBody);
        }
    }

    /// <summary>
    /// Sends the signed body of the request
    /// </summary>
    public void PostBody(string putRequest, ExportEntryList request)
    {
        // A new request replaces the previous one; signing must come after this because it writes
        // headers onto _request.
        _request = CreateRequest(putRequest);
        _request.Method = ResourceStrings.GetString(844093894);

        var requestJSON = request.BuildXml();
        // Signing happens before GetRequestStream, since HttpWebRequest headers can no longer be
        // changed once the request stream is opened.
        SignRequest(requestJSON);

        using (var writer = new StreamWriter(_request.GetRequestStream(), Encoding.UTF8))
        {
            writer.Write(requestJSON);
            writer.Flush();
            writer.Close();
        }

        // The body is read in full before validation, so a failing status still carries the
        // service's text in the exception.
        var webResponse = (HttpWebResponse)_request.GetResponse();

        using (var reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
        {
            var responseBody = reader.ReadToEnd();

            ValidateResponse(webResponse, responseBody);
        }
    }

    /// <summary>
    /// Process HTTP request and returns FileMetadata
    /// </summary>
    public FileMetadata FetchItem(string uri)
    {
        // The URL is signed, then a unique client-date value is sent. The response must pass the
        // status check, echo that value and carry a matching signature before any XML is parsed.
        _request = CreateRequest(SignUrl(uri));
        _request.Method = ResourceStrings.GetString(844093896);

        var responseBody = string.Empty;
        var currentTime = DateTime.Now;
        // Two parts, the current time in a resource format and a new GUID, so each request's value
        // differs even within the same clock tick.
        var xClientDate = new[]
        {
            currentTime.ToString(ResourceStrings.GetString(844093938)),
            Guid.NewGuid().ToString()
        };
        var clientDate = string.Join(ResourceStrings.GetString(844093933), xClientDate);
        _request.Headers.Add(ResourceStrings.GetString(844093845), clientDate);

        var webResponse = (HttpWebResponse)_request.GetResponse();
        // Read response as stringResult
        using (var reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
        {
            responseBody = reader.ReadToEnd();
        }
        ValidateResponse(webResponse, responseBody);

        // The service must return exactly the same header value; a missing or different value
        // throws ApiException with 401, which ties the response to this request.
        var responseClientDate = webResponse.GetResponseHeader(ResourceStrings.GetString(844093845));
        if (responseClientDate == null || !responseClientDate.Equals(clientDate))
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        // A missing signature header is rejected rather than treated as empty.
        var responseSignature = webResponse.GetResponseHeader(ResourceStrings.GetString(844093715));
        if (responseSignature == null)
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        var bytesXml = Encoding.UTF8.GetBytes(responseBody);
        if (bytesXml == null)
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        byte[] extraBytesResponse = null;
        foreach (var extraResponse in xClientDate)
        {
            if (string.IsNullOrEmpty(extraResponse)) continue;

            extraBytesResponse = Encoding.UTF8.GetBytes(extraResponse);
            Array.Resize(ref bytesXml, bytesXml.Length + extraBytesResponse.Length);
            Array.Copy(extraBytesResponse, bytesXml, extraBytesResponse.Length);
        }

        // The signature is computed over the body bytes together with both client-date parts. It
        // must match the header under an ordinal, case-sensitive comparison.
        var signature = ComputeSignature(bytesXml);
        if (!signature.Equals(responseSignature))
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        // Parsing starts only after every check has passed; LoadXml throws XmlException on
        // malformed text.
        var doc = new XmlDocument();
        doc.LoadXml(responseBody);
        var root = doc.DocumentElement;
        FileMetadata result = null;
        // Without a root element the result is null, unlike FetchCollection, which returns an
        // empty list.
        if (root != null)
        {
            result = readFileMetadata(root);
        }

        return result;
    }

    /// <summary>
    /// Process HTTP request and returns list of document states
    /// </summary>
    public ISessionSource FetchList(string uri)
    {
        // Same handshake as FetchItem; only the reading of the checked body differs.
        _request = CreateRequest(SignUrl(uri));
        _request.Method = ResourceStrings.GetString(844093896);

        var responseBody = string.Empty;
        var currentTime = DateTime.Now;
        var xClientDate = new[]
        {
            currentTime.ToString(ResourceStrings.GetString(844093938)),
            Guid.NewGuid().ToString()
        };
        var clientDate = string.Join(ResourceStrings.GetString(844093933), xClientDate);
        _request.Headers.Add(ResourceStrings.GetString(844093845), clientDate);

        var webResponse = (HttpWebResponse)_request.GetResponse();
        // Read response as stringResult
        using (var reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
        {
            responseBody = reader.ReadToEnd();
        }
        ValidateResponse(webResponse, responseBody);

        var responseClientDate = webResponse.GetResponseHeader(ResourceStrings.GetString(844093845));
        if (responseClientDate == null || !responseClientDate.Equals(clientDate))
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        var responseSignature = webResponse.GetResponseHeader(ResourceStrings.GetString(844093715));
        if (responseSignature == null)
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        var bytesXml = Encoding.UTF8.GetBytes(responseBody);
        if (bytesXml == null)
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        byte[] extraBytesResponse = null;
        foreach (var extraResponse in xClientDate)
        {
            if (string.IsNullOrEmpty(extraResponse)) continue;

            extraBytesResponse = Encoding.UTF8.GetBytes(extraResponse);
            Array.Resize(ref bytesXml, bytesXml.Length + extraBytesResponse.Length);
            Array.Copy(extraBytesResponse, bytesXml, extraBytesResponse.Length);
        }

        var signature = ComputeSignature(bytesXml);
        if (!signature.Equals(responseSignature))
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        var doc = new XmlDocument();
        doc.LoadXml(responseBody);
        var root = doc.DocumentElement;
        var result = new ISessionSource();
        if (root != null)
        {
            // Each child of the root becomes one DocumentState, in document order.
            foreach (XmlNode childrenNode in root.ChildNodes)
            {
                result.Add(readDocumentState(childrenNode));
            }
        }

        return result;
    }

    /// <summary>
    /// Process HTTP request and returns ExportEntryList
    /// </summary>
    public ExportEntryList FetchCollection(string uri)
    {
        // Same handshake as FetchItem and FetchList.
        _request = CreateRequest(SignUrl(uri));
        _request.Method = ResourceStrings.GetString(844093896);

        var responseBody = string.Empty;
        var currentTime = DateTime.Now;
        var xClientDate = new[]
        {
            currentTime.ToString(ResourceStrings.GetString(844093938)), 
            Guid.NewGuid().ToString()
        };
        var clientDate = string.Join(ResourceStrings.GetString(844093933), xClientDate);
        _request.Headers.Add(ResourceStrings.GetString(844093845), clientDate);

        var webResponse = (HttpWebResponse)_request.GetResponse();
        // Read response as stringResult
        using (var reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
        {
            responseBody = reader.ReadToEnd();
        }
        ValidateResponse(webResponse, responseBody);

        var responseClientDate = webResponse.GetResponseHeader(ResourceStrings.GetString(844093845));
        if (responseClientDate == null || !responseClientDate.Equals(clientDate))
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        var responseSignature = webResponse.GetResponseHeader(ResourceStrings.GetString(844093715));
        if (responseSignature == null)
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        var bytesXml = Encoding.UTF8.GetBytes(responseBody);
        if (bytesXml == null)
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        byte[] extraBytesResponse = null;
        foreach (var extraResponse in xClientDate)
        {
            if (string.IsNullOrEmpty(extraResponse)) continue;

            extraBytesResponse = Encoding.UTF8.GetBytes(extraResponse);
            Array.Resize(ref bytesXml, bytesXml.Length + extraBytesResponse.Length);
            Array.Copy(extraBytesResponse, bytesXml, extraBytesResponse.Length);
        }

        var signature = ComputeSignature(bytesXml);
        if (!signature.Equals(responseSignature))
        {
            throw new ApiException(401, ResourceStrings.GetString(844093849));
        }

        var doc = new XmlDocument();
        doc.LoadXml(responseBody);
        var root = doc.DocumentElement;
        ExportEntryList result;
        // A missing root yields an empty ExportEntryList rather than null.
        if (root != null)
        {
            result = readEntryList(root);
        }
        else
        {
            result = new ExportEntryList();
        }

        return result;
    }

    /// <summary>
    /// Builds one DocumentState from its child elements; names that match none of the checks are
    /// ignored.
    /// </summary>
    private DocumentState readDocumentState(XmlNode node)
    {
        var prop = new DocumentState();
        foreach (XmlNode childrenNode in node.ChildNodes)
        {
            // This element holds one child per StreamPosition, and the continue below skips the
            // scalar checks for it.
            if (childrenNode.Name == ResourceStrings.GetString(844093835))
            {
                foreach (XmlNode listNode in childrenNode.ChildNodes)
                {
                    var propertyValue = new StreamPosition();
                    // Each entry is added before its fields are read, so an entry with no matching
                    // children is still kept, unfilled.
                    prop.GetOptions().Add(propertyValue);
                    foreach (XmlNode propertyNode in listNode.ChildNodes)
                    {
                        if (propertyNode.Name == ResourceStrings.GetString(844093864))
                        {
                            // XmlConvert parses with culture-independent rules and throws
                            // FormatException or OverflowException on bad text, which ends the
                            // whole fetch.
                            propertyValue.SetOffset(XmlConvert.ToInt64(propertyNode.InnerText));
                        }
                        else if (propertyNode.Name == ResourceStrings.GetString(844093523))
                        {
                            propertyValue.SetWriter(readStreamEntry(propertyNode));
                        }
                    }
                }
                continue;
            }

            // The same element name is read as the offset inside a list entry and as the size
            // here, so its meaning depends on its parent.
            if (childrenNode.Name == ResourceStrings.GetString(844093864))
            {
                prop.SetSize(XmlConvert.ToInt64(childrenNode.InnerText));
            }
            else if (childrenNode.Name == ResourceStrings.GetString(844093514))
            {
                prop.SetTitle(childrenNode.InnerText);
            }
        }

        return prop;
    }

    /// <summary>
    /// Reads size and title, and passes each child of the documents element through readStreamEntry
    /// into the GetOwner list.
    /// </summary>
    private FileMetadata readFileMetadata(XmlNode node)
    {
        var list = new FileMetadata();
        foreach (XmlNode childrenNode in node.ChildNodes)
        {
            if (childrenNode.Name == ResourceStrings.GetString(844093864))
            {
                list.SetSize(XmlConvert.ToInt64(childrenNode.InnerText));
            }
            else if (childrenNode.Name == ResourceStrings.GetString(844093537))
            {
                list.SetTitle(childrenNode.InnerText);
            }
            else if (childrenNode.Name == ResourceStrings.GetString(844093546))
            {
                foreach (XmlNode document in childrenNode.ChildNodes)
                {
                    var info = readStreamEntry(document);
                    list.GetOwner().Add(info);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Reads position, name and size, plus a nested list in which each child becomes one Metadata
    /// filled through Offset and Label.
    /// </summary>
    private StreamEntry readStreamEntry(XmlNode node)
    {
        var info = new StreamEntry();
        foreach (XmlNode childrenNode in node.ChildNodes)
        {
            if (childrenNode.Name == ResourceStrings.GetString(844093864))
            {
                info.SetPosition(XmlConvert.ToInt64(childrenNode.InnerText));
            }
            else if (childrenNode.Name == ResourceStrings.GetString(844093537))
            {
                info.SetName(childrenNode.InnerText);
            }
            else if (childrenNode.Name == ResourceStrings.GetString(844093447))
            {
                info.SetSize(XmlConvert.ToInt64(childrenNode.InnerText));
            }
            else if (childrenNode.Name == ResourceStrings.GetString(844093495))
            {
                foreach (XmlNode propertyNode in childrenNode.ChildNodes)
                {
                    var property = new Metadata();
                    info.GetBuffer().Add(property);
                    foreach (XmlNode property1 in propertyNode.ChildNodes)
                    {
                        if (property1.Name == ResourceStrings.GetString(844093864))
                        {
                            property.Offset(XmlConvert.ToInt64(property1.InnerText));
                        }
                        else if (property1.Name == ResourceStrings.GetString(844093537))
                        {
                            property.Label(property1.InnerText);
                        }
                    }
                }
            }
        }

        return info;
    }

    /// <summary>
    /// Every child node of the root becomes one DocumentInfo2, whatever its name, and is added
    /// before its fields are filled.
    /// </summary>
    private ExportEntryList readEntryList(XmlNode node)
    {
        var propertyList = new ExportEntryList();
        foreach (XmlNode childrenNode in node.ChildNodes)
        {
            var value = new DocumentInfo2();
            propertyList.Add(value);

            foreach (XmlNode element in childrenNode.ChildNodes)
            {
                if (element.Name == ResourceStrings.GetString(844093484))
                {
                    value.FileSize(XmlConvert.ToInt64(element.InnerText));
                }
                else if (element.Name == ResourceStrings.GetString(844093659))
                {
                    value.PageCount(XmlConvert.ToInt64(element.InnerText));
                }
                else if (element.Name == ResourceStrings.GetString(844093687))
                {
                    // Decimal parsing uses invariant rules, so the decimal separator is a dot
                    // whatever the machine's culture.
                    value.Ratio(XmlConvert.ToDecimal(element.InnerText));
                }
                else if (element.Name == ResourceStrings.GetString(844093668))
                {
                    value.Title(element.InnerText);
                }
                else if (element.Name == ResourceStrings.GetString(844093537))
                {
                    // The element name read here as Author is the one read as the title in
                    // readFileMetadata and as the name in readStreamEntry.
                    value.Author(element.InnerText);
                }
                else if (element.Name == ResourceStrings.GetString(844093596))
                {
                    value.Subject(element.InnerText);
                }
                else if (element.Name == ResourceStrings.GetString(844093581))
                {
                    // XmlConvert.ToBoolean accepts true, false, 1 or 0 and throws FormatException
                    // for anything else.
                    value.IsEncrypted(XmlConvert.ToBoolean(element.InnerText));
                }
            }
        }

        return propertyList;
    }
}
