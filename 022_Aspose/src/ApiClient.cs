/*
 * Wraps HTTP calls to a remote service. The key, secret and export kind all come from the
 * ImageRequest passed to the constructor. PostDocument serializes a collection to XML and puts an
 * HMAC of that body in request headers. Each fetch method signs the URL and sends a header holding
 * a timestamp and a new GUID. It then checks that the server echoes that header and returns a hash
 * matching one recomputed locally over the response. Only then does it parse the XML through the
 * private Parse helpers. Each request method first replaces the shared webRequest field, and the
 * signing helpers then write into whatever request that field holds.
 */
using System;
using System.Net;
using System.Text;
using System.Xml;

internal sealed class ApiClient
{
	/// <summary>
	/// Request being built by the current call. CreateRequest's result is stored here before
	/// ApplySignatureHeaders runs, because that method writes headers into this field rather than
	/// into a parameter.
	/// </summary>
	private HttpWebRequest webRequest;
	/// <summary>
	/// The only source of credentials and format. The getters below read it on every call instead
	/// of caching values.
	/// </summary>
	private readonly ImageRequest settings;

	public ApiClient(ImageRequest settings)
	{
		this.settings = settings;
	}

	public string GetResourcePath()
	{
		return StringTable.DecodeString(2109497394);
	}

	public ImageSource2 GetAuthConfig()
	{
		return settings.GetSource();
	}

	public string GetAccessKey()
	{
		return settings.GetTitle();
	}

	public string GetSecret()
	{
		return settings.GetDescription();
	}

	/// <summary>
	/// Adds no headers when either the key or the secret is null or empty, so the request then goes
	/// out unsigned. Otherwise the URL-safe HMAC of data under the secret goes in one header and
	/// the access key in another.
	/// </summary>
	protected void ApplySignatureHeaders(string data)
	{
		if (string.IsNullOrEmpty(GetAccessKey()) || string.IsNullOrEmpty(GetSecret()))
		{
			return;
		}

		string contextString = data;
		string hash = HmacUrlSigner.ComputeUrlSafeHmac(contextString, GetSecret());

		webRequest.Headers[StringTable.DecodeString(2109489114)] = hash;
		webRequest.Headers[StringTable.DecodeString(2109489098)] = GetAccessKey();
	}

	/// <summary>
	/// With missing credentials the URL is returned unchanged. Otherwise AppendSignedQuery receives
	/// the URL, the key and the secret.
	/// </summary>
	protected string SignUrl(string data)
	{
		if (string.IsNullOrEmpty(GetAccessKey()) || string.IsNullOrEmpty(GetSecret()))
		{
			return data;
		}

		return HmacUrlSigner.AppendSignedQuery(data, GetAccessKey(), GetSecret());
	}

	/// <summary>
	/// Returns an empty string when credentials are missing. Each fetch method compares this result
	/// with the response hash header and throws on any difference.
	/// </summary>
	protected string SignBytes(byte[] data)
	{
		if (string.IsNullOrEmpty(GetAccessKey()) || string.IsNullOrEmpty(GetSecret()))
		{
			return string.Empty;
		}

		return HmacUrlSigner.ComputeUrlSafeHmacBytes(data, GetSecret());
	}

	public HttpWebRequest CreateRequest(string url)
	{
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		// 3,600,000 ms is one hour. ContentType copies Accept, so the request body and the
		// expected reply use the same media type, chosen by ExportKind.
		request.Timeout = 3600000;
		request.Accept = settings.GetKind() == ExportKind.Xml ? StringTable.DecodeString(2109489146) : StringTable.DecodeString(2109489132);
		request.ContentType = request.Accept;
		request.UserAgent = byg.tku();
		return request;
	}

	/// <summary>
	/// Only 200 OK and 201 Created pass. Any other status throws efe carrying the numeric status
	/// and the body already read, so the caller sees the server's text.
	/// </summary>
	public void ValidateResponse(HttpWebResponse response, string responseContent)
	{
		if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
		{
			throw new efe((int)response.StatusCode, responseContent);
		}
	}

	public void PostDocument(string url, XmlItemCollection operation)
	{
		// The request must exist before signing, and headers must be set before GetRequestStream
		// opens the body, since headers cannot change after that point.
		webRequest = CreateRequest(url);
		webRequest.Method = StringTable.DecodeString(2109488903);
		// The same string that is hashed for the headers is written as the body.
		string strData = operation.ToXml();
		ApplySignatureHeaders(strData);

		using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(webRequest.GetRequestStream()))
		{
			streamWriter.Write(strData);
			streamWriter.Flush();
			streamWriter.Close();
		}

		HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

		string responseContent;
		// The whole body is read before ValidateResponse so a failure can report it.
		using (System.IO.StreamReader streamReader = new System.IO.StreamReader(webResponse.GetResponseStream()))
		{
			responseContent = streamReader.ReadToEnd();
		}

		ValidateResponse(webResponse, responseContent);
	}

	public TaggedValue2 FetchItem(string url)
	{
		webRequest = CreateRequest(SignUrl(url));
		webRequest.Method = StringTable.DecodeString(2109488909);
		// The formatted time and a fresh GUID form the context for this one call. The server must
		// send the joined value back unchanged, which ties the reply to this request.
		Guid id_str = Guid.NewGuid();
		DateTime currTime_Str = DateTime.Now;
		string[] contextStrings = new string[] { currTime_Str.ToString(StringTable.DecodeString(2109488955)), id_str.ToString() };
		var headerValue = string.Join(StringTable.DecodeString(2109488936), contextStrings);
		webRequest.Headers.Add(StringTable.DecodeString(2109488976), headerValue);
		var responseContent = string.Empty;
		var webResponse = (HttpWebResponse)webRequest.GetResponse();
		var stream = webResponse.GetResponseStream();
		var reader = new System.IO.StreamReader(stream);
		responseContent = reader.ReadToEnd();
		reader.Close();
		stream.Close();
		ValidateResponse(webResponse, responseContent);
		var signResponse = webResponse.GetResponseHeader(StringTable.DecodeString(2109488976));
		// A missing or altered echo of the context header rejects the reply as 401 before any
		// parsing.
		if (signResponse == null || !signResponse.Equals(headerValue))
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}

		// The reply must also carry a hash header. Without it the call fails with the same 401
		// error.
		var hashResponse = webResponse.GetResponseHeader(StringTable.DecodeString(2109489114));
		if (hashResponse == null)
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}
		// The body bytes, combined with the bytes of the non-empty context strings in the loop
		// below, are what SignBytes hashes for comparison with the server's value.
		byte[] dataBytes = Encoding.ASCII.GetBytes(responseContent);          // signed response data
		if (dataBytes == null)
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}
		byte[] contextBytes = null;
		foreach (var item in contextStrings)
		{
			if (!string.IsNullOrEmpty(item))
			{
				contextBytes = Encoding.UTF8.GetBytes(item);
				Array.Resize<byte>(ref dataBytes, dataBytes.Length + contextBytes.Length);
				Array.Copy(contextBytes, dataBytes, contextBytes.Length);
			}
		}
		string hash = SignBytes(dataBytes);                                        // generate hash
		if (!hash.Equals(hashResponse))
		{
			throw new efe(401, StringTable.DecodeString(2109488988));                           // if hash signature not mutch throw exception;
		}
		XmlDocument xmlDoc = new XmlDocument();
		// A null XmlResolver stops LoadXml from fetching external DTDs or entities referenced by
		// the reply.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(responseContent);
		XmlNode rootNode = xmlDoc.DocumentElement;
		TaggedValue2 filter = null;
		// A document without a root element returns null here, unlike FetchDocument.
		if (rootNode != null)
		{
			filter = ParseTaggedValue(rootNode);
		}

		return filter;
	}

	/// <summary>
	/// Uses the same echo-and-hash handshake as FetchItem. Each child of the root becomes one
	/// ConfigurationHolder, and a missing root gives an empty collection rather than null.
	/// </summary>
	public RecordCollection FetchList(string url)
	{
		webRequest = CreateRequest(SignUrl(url));
		webRequest.Method = StringTable.DecodeString(2109488909);
		Guid id_str = Guid.NewGuid();
		DateTime currTime_Str = DateTime.Now;
		string[] contextStrings = new string[] { currTime_Str.ToString(StringTable.DecodeString(2109488955)), id_str.ToString() };
		var headerValue = string.Join(StringTable.DecodeString(2109488936), contextStrings);
		webRequest.Headers.Add(StringTable.DecodeString(2109488976), headerValue);
		var responseContent = string.Empty;
		var webResponse = (HttpWebResponse)webRequest.GetResponse();
		var stream = webResponse.GetResponseStream();
		var reader = new System.IO.StreamReader(stream);
		responseContent = reader.ReadToEnd();
		reader.Close();
		stream.Close();
		ValidateResponse(webResponse, responseContent);
		var signResponse = webResponse.GetResponseHeader(StringTable.DecodeString(2109488976));
		if (signResponse == null || !signResponse.Equals(headerValue))
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}

		var hashResponse = webResponse.GetResponseHeader(StringTable.DecodeString(2109489114));

		if (hashResponse == null)
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}
		byte[] dataBytes = Encoding.UTF8.GetBytes(responseContent);          // signed response data
		if (dataBytes == null)
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}
		byte[] contextBytes = null;
		foreach (var item in contextStrings)
		{
			if (!string.IsNullOrEmpty(item))
			{
				contextBytes = Encoding.UTF8.GetBytes(item);
				Array.Resize<byte>(ref dataBytes, dataBytes.Length + contextBytes.Length);
				Array.Copy(contextBytes, dataBytes, contextBytes.Length);
			}
		}
		string hash = SignBytes(dataBytes);                                        // generate hash
		if (!hash.Equals(hashResponse))
		{
			throw new efe(401, StringTable.DecodeString(2109488988));                           // if hash signature not mutch throw exception;
		}
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(responseContent);
		XmlNode rootNode = xmlDoc.DocumentElement;
		RecordCollection filter = new RecordCollection();
		if (rootNode != null)
		{
			foreach (XmlNode node in rootNode.ChildNodes)
			{
				filter.Add(ParseConfiguration(node));
			}
		}

		return filter;
	}

	/// <summary>
	/// Uses the same handshake again. This method never returns null: a missing root yields a new
	/// empty XmlItemCollection.
	/// </summary>
	public XmlItemCollection FetchDocument(string address)
	{
		webRequest = CreateRequest(SignUrl(address));
		webRequest.Method = StringTable.DecodeString(2109488909);
		Guid id_str = Guid.NewGuid();
		DateTime currTime_Str = DateTime.Now;
		string[] contextStrings = new string[] { currTime_Str.ToString(StringTable.DecodeString(2109488955)), id_str.ToString() };
		var headerValue = string.Join(StringTable.DecodeString(2109488936), contextStrings);
		webRequest.Headers.Add(StringTable.DecodeString(2109488976), headerValue);
		var responseContent = string.Empty;
		var webResponse = (HttpWebResponse)webRequest.GetResponse();
		var stream = webResponse.GetResponseStream();
		var reader = new System.IO.StreamReader(stream);
		responseContent = reader.ReadToEnd();
		reader.Close();
		stream.Close();
		ValidateResponse(webResponse, responseContent);
		var signResponse = webResponse.GetResponseHeader(StringTable.DecodeString(2109488976));
		if (signResponse == null || !signResponse.Equals(headerValue))
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}
		var hashResponse = webResponse.GetResponseHeader(StringTable.DecodeString(2109489114));
		if (hashResponse == null)
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}
		byte[] dataString = Encoding.ASCII.GetBytes(responseContent);          // signed response data
		if (dataString == null)
		{
			throw new efe(401, StringTable.DecodeString(2109488988));
		}
		byte[] contextBytes = null;
		foreach (var item in contextStrings)
		{
			if (!string.IsNullOrEmpty(item))
			{
				contextBytes = Encoding.UTF8.GetBytes(item);
				Array.Resize<byte>(ref dataString, dataString.Length + contextBytes.Length);
				Array.Copy(contextBytes, dataString, contextBytes.Length);
			}
		}
		string hash = SignBytes(dataString);                                        // generate hash
		if (!hash.Equals(hashResponse))
		{
			throw new efe(401, StringTable.DecodeString(2109488988));                           // if hash signature not mutch throw exception;
		}
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(responseContent);
		XmlNode rootNode = xmlDoc.DocumentElement;
		XmlItemCollection filter = null;
		if (rootNode != null)
		{
			filter = ParseItemCollection(rootNode);
		}
		else filter = new XmlItemCollection();
		return filter;
	}

	/// <summary>
	/// Reads one configuration node by child element name; unrecognized names are skipped.
	/// XmlConvert.ToInt64 throws on non-numeric or out-of-range text, which aborts the whole fetch.
	/// </summary>
	private ConfigurationHolder ParseConfiguration(XmlNode node)
	{
		ConfigurationHolder returningProp = new ConfigurationHolder();
		foreach (XmlNode branch in node.ChildNodes)
		{
			if (branch.Name == StringTable.DecodeString(2109489010))
			{
				foreach (XmlNode branch1 in branch.ChildNodes)
				{
					// Each entry is added to the settings list before its fields are read, so an
					// entry with no recognized children still appears with default values.
					ExportContext options = new ExportContext();
					returningProp.GetSettings().Add(options);
					foreach (XmlNode filtProp in branch1.ChildNodes)
					{
						if (filtProp.Name == StringTable.DecodeString(2109489005))
						{
							options.SetTimestamp(XmlConvert.ToInt64(filtProp.InnerText));
						}
						else if (filtProp.Name == StringTable.DecodeString(2109488794))
						{
							options.SetSourceInfo(ParseResourceRecord(filtProp));
						}
					}
				}
				// The list element is fully handled, so the scalar name checks are skipped for it.
				continue;
			}
			if (branch.Name == StringTable.DecodeString(2109489005))
			{
				returningProp.SetTimestamp(XmlConvert.ToInt64(branch.InnerText));
			}
			else if (branch.Name == StringTable.DecodeString(2109488819))
			{
				returningProp.SetLabel(branch.InnerText);
			}
		}

		return returningProp;
	}

	/// <summary>
	/// Builds a TaggedValue2 from a numeric field, a text field and a nested list. Every child of
	/// the list element is parsed as a ResourceRecord and appended in document order.
	/// </summary>
	private TaggedValue2 ParseTaggedValue(XmlNode node)
	{
		TaggedValue2 filter = new TaggedValue2();
		foreach (XmlNode fNode in node.ChildNodes)
		{
			if (fNode.Name == StringTable.DecodeString(2109489005))
			{
				filter.SetNumericValue(XmlConvert.ToInt64(fNode.InnerText));
			}
			else if (fNode.Name == StringTable.DecodeString(2109505418))
			{
				filter.SetTextValue(fNode.InnerText);
			}
			else if (fNode.Name == StringTable.DecodeString(2109488804))
			{
				foreach (XmlNode FiltNode in fNode.ChildNodes)
				{
					ResourceRecord filt = ParseResourceRecord(FiltNode);
					filter.GetNestedValue().Add(filt);
				}
			}
		}
		return filter;
	}

	/// <summary>
	/// Reuses the same element names as the other parsers for the numeric and text fields. A
	/// further name carries a list whose entries each become a RecordHolder.
	/// </summary>
	private ResourceRecord ParseResourceRecord(XmlNode node)
	{
		ResourceRecord filter = new ResourceRecord();
		foreach (XmlNode FiltNode in node.ChildNodes)
		{
			if (FiltNode.Name == StringTable.DecodeString(2109489005))
			{
				filter.Offset(XmlConvert.ToInt64(FiltNode.InnerText));
			}
			else if (FiltNode.Name == StringTable.DecodeString(2109505418))
			{
				filter.Name(FiltNode.InnerText);
			}
			else if (FiltNode.Name == StringTable.DecodeString(2109488859))
			{
				filter.Length(XmlConvert.ToInt64(FiltNode.InnerText));
			}
			else if (FiltNode.Name == StringTable.DecodeString(2109488843))
			{
				foreach (XmlNode PropertyNode in FiltNode.ChildNodes)
				{
					// The holder is added before its fields are set, so an empty property element
					// still yields an entry.
					RecordHolder fProp = new RecordHolder();
					filter.Descriptor().Add(fProp);
					foreach (XmlNode fNode in PropertyNode.ChildNodes)
					{
						if (fNode.Name == StringTable.DecodeString(2109489005))
						{
							fProp.akwh(XmlConvert.ToInt64(fNode.InnerText));
						}
						else if (fNode.Name == StringTable.DecodeString(2109505418))
						{
							fProp.akwh(fNode.InnerText);
						}
					}
				}
			}
		}
		return filter;
	}

	/// <summary>
	/// One XmlItem per child of the root, added before its fields are read. The setter overloads
	/// are chosen by parsed type: Int64, decimal, string and bool. For example, a field parsed with
	/// ToDecimal goes to the decimal overload of xgx.
	/// </summary>
	private XmlItemCollection ParseItemCollection(XmlNode node)
	{
		XmlItemCollection returningValue = new XmlItemCollection();
		foreach (XmlNode branch in node.ChildNodes)
		{
			XmlItem fields = new XmlItem();
			returningValue.Add(fields);
			foreach (XmlNode field in branch.ChildNodes)
			{
				if (field.Name == StringTable.DecodeString(2109488866))
				{
					fields.xgx(XmlConvert.ToInt64(field.InnerText));
				}
				else if (field.Name == StringTable.DecodeString(2109488663))
				{
					fields.xgy(XmlConvert.ToInt64(field.InnerText));
				}
				else if (field.Name == StringTable.DecodeString(2109488651))
				{
					fields.xgx(XmlConvert.ToDecimal(field.InnerText));
				}
				else if (field.Name == StringTable.DecodeString(2109488698))
				{
					fields.xgx(field.InnerText);
				}
				else if (field.Name == StringTable.DecodeString(2109505418))
				{
					fields.xgy(field.InnerText);
				}
				else if (field.Name == StringTable.DecodeString(2109488722))
				{
					fields.xgz(field.InnerText);
				}
				else if (field.Name == StringTable.DecodeString(2109488733))
				{
					fields.xgx(XmlConvert.ToBoolean(field.InnerText));
				}
			}
		}
		return returningValue;
	}
}
