/*
 * Talks to an HTTP endpoint for the signature code and turns its XML replies into result objects.
 * Each call builds a new request through CreateRequest and stores it in _webRequest, whose Accept
 * and ContentType headers depend on the settings' Style. The read methods sign the URL through
 * SignUrl. PostBody instead signs the XML body through AddAuthHeaders, which writes headers into
 * _webRequest. Every call reads the whole response as text and passes it to ValidateResponse, and
 * the read methods then parse it with the private Parse helpers. Because _webRequest is instance
 * state, concurrent calls on one instance would overwrite each other's request.
 */
using System.IO;
using System.Net;
using System.Xml;

/// <summary>
///   Http client
/// </summary>
internal sealed class HttpApiClient
{
	/// <summary>
	///   The current web request.
	/// </summary>
	private HttpWebRequest _webRequest;

	/// <summary>
	///   The client settings.
	/// </summary>
	private SignatureAppearance2 _settings;

	/// <summary>
	///   Initializes a new instance of the <see cref="HttpApiClient" /> class.
	/// </summary>
	/// <param name="settings">Client settings.</param>
	public HttpApiClient(SignatureAppearance2 settings)
	{
		// Later calls read the credentials and Style from this stored settings value rather than
		// taking them as arguments.
		this._settings = settings;
	}

	/// <summary>
	///   Gets the method name.
	/// </summary>
	public string GetMethodName()
	{
		return StringDecryptor.GetString(-2029198520);
	}

	/// <summary>
	///   Gets the authentication info.
	/// </summary>
	public ValidationMode GetAuthInfo()
	{
		return this._settings.Placement;
	}

	/// <summary>
	///   Gets the application sid.
	/// </summary>
	public string GetAppSid()
	{
		// The sid is read from the settings' Text. AddAuthHeaders and SignUrl treat a null or
		// empty value here as having no credentials.
		return this._settings.Text;
	}

	/// <summary>
	///   Gets the application key.
	/// </summary>
	public string GetAppKey()
	{
		// The key is read from the settings' FontName and is used as the signing key in
		// AddAuthHeaders and SignUrl.
		return this._settings.FontName;
	}

	/// <summary>
	///   Adds the authentication headers for the specified body.
	/// </summary>
	/// <param name="body"> The request body. </param>
	protected void AddAuthHeaders(string body)
	{
		// If the sid or the key is missing, no headers are added and the request goes out
		// unsigned. _webRequest must already hold the current request, which PostBody ensures by
		// calling CreateRequest first.
		if (string.IsNullOrEmpty(this.GetAppSid()) || string.IsNullOrEmpty(this.GetAppKey()))
		{
			return;
		}

		// The signature is computed over the exact body text that PostBody writes afterwards, so
		// the body must stay unchanged between signing and sending.
		string signature = UrlSigner.ComputeUrlSafeHmac(body, this.GetAppKey());
		this._webRequest.Headers[StringDecryptor.GetString(-2029198528)] = signature;
		this._webRequest.Headers[StringDecryptor.GetString(-2029198480)] = this.GetAppSid();
	}

	/// <summary>
	///   Signs the specified URL.
	/// </summary>
	/// <param name="url"> The URL. </param>
	/// <returns> The signed URL, or the URL itself without credentials </returns>
	protected string SignUrl(string url)
	{
		// Uses the same credential check as AddAuthHeaders. A missing sid or key returns the URL
		// unchanged rather than failing.
		if (string.IsNullOrEmpty(this.GetAppSid()) || string.IsNullOrEmpty(this.GetAppKey()))
		{
			return url;
		}

		// The read methods pass this signed URL straight to CreateRequest, so the signature
		// travels in the address instead of in headers.
		return UrlSigner.BuildSignedUrl(url, this.GetAppSid(), this.GetAppKey());
	}

	/// <summary>
	///   Creates the http web request.
	/// </summary>
	/// <param name="url"> The URL. </param>
	/// <returns> The <see cref="HttpWebRequest" /> </returns>
	public HttpWebRequest CreateRequest(string url)
	{
		// WebRequest.Create picks the request class from the URL scheme. The cast therefore throws
		// InvalidCastException for a scheme that does not produce an HttpWebRequest.
		HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
		// Timeout is in milliseconds, so 3600000 allows one hour for GetResponse and
		// GetRequestStream.
		webRequest.Timeout = 3600000;

		TextStyle style = this._settings.Style;
		string requestMimeType;
		// The Xml style selects one MIME type. Json and any other Style value fall through to the
		// second, so an unexpected Style still produces a usable request.
		switch (style)
		{
			case TextStyle.Xml:
				requestMimeType = StringDecryptor.GetString(-2029198496);
				break;
			case TextStyle.Json:
			default:
				requestMimeType = StringDecryptor.GetString(-2029196146);
				break;
		}

		webRequest.Accept = requestMimeType;
		webRequest.ContentType = requestMimeType;
		return webRequest;
	}

	/// <summary>
	///   Validates the response.
	/// </summary>
	/// <param name="webResponse"> The web response. </param>
	/// <param name="responseString"> The response text. </param>
	public void ValidateResponse(HttpWebResponse webResponse, string responseString)
	{
		// Only 200 OK and 201 Created pass. Any other status that reaches this point becomes an
		// ErrorCodeException carrying the numeric code and the body text. Statuses for which
		// GetResponse itself throws WebException never get here.
		if (webResponse.StatusCode != HttpStatusCode.OK && webResponse.StatusCode != HttpStatusCode.Created)
		{
			throw new ErrorCodeException((int)webResponse.StatusCode, responseString);
		}
	}

	/// <summary>
	///   Posts the items as request body.
	/// </summary>
	/// <param name="url"> The URL. </param>
	/// <param name="items"> The items to send. </param>
	public void PostBody(string url, SignatureItemCollection items)
	{
		// The new request replaces _webRequest before AddAuthHeaders runs, because AddAuthHeaders
		// writes into that field.
		this._webRequest = this.CreateRequest(url);
		this._webRequest.Method = StringDecryptor.GetString(-2029196105);

		// items.ToXml produces the text that is both signed and sent. The URL is not passed
		// through SignUrl here; the auth headers carry the credentials instead.
		string body = items.ToXml();
		this.AddAuthHeaders(body);

		// The headers must be set before GetRequestStream, because HttpWebRequest refuses header
		// changes once sending has started.
		using (StreamWriter sw = new StreamWriter(this._webRequest.GetRequestStream()))
		{
			sw.Write(body);
			sw.Flush();
			sw.Close();
		}

		// The response is read to the end before validation so that a failing status can include
		// the server's text in the exception.
		HttpWebResponse webResponse = (HttpWebResponse)this._webRequest.GetResponse();
		string responseString;
		using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
		{
			responseString = sr.ReadToEnd();
		}

		this.ValidateResponse(webResponse, responseString);
	}

	/// <summary>
	///   Gets a single result.
	/// </summary>
	/// <param name="url"> The URL. </param>
	public SignatureSettings GetSingleResult(string url)
	{
		this._webRequest = this.CreateRequest(this.SignUrl(url));
		this._webRequest.Method = StringDecryptor.GetString(-2029196119);

		string responseString = string.Empty;

		HttpWebResponse webResponse = (HttpWebResponse)this._webRequest.GetResponse();
		Stream st = webResponse.GetResponseStream();
		StreamReader sr = new StreamReader(st);
		responseString = sr.ReadToEnd();
		sr.Close();
		st.Close();
		this.ValidateResponse(webResponse, responseString);

		XmlDocument xDoc = new XmlDocument();
		// A null XmlResolver stops LoadXml from fetching external DTDs or entities referenced in
		// the response.
		xDoc.XmlResolver = null;
		xDoc.LoadXml(responseString);

		XmlNode root = xDoc.DocumentElement;
		SignatureSettings settings = null;
		// If there is no root element, settings stays null and null is returned.
		if (root != null)
		{
			settings = this.ParseSettings(root);
		}

		return settings;
	}

	/// <summary>
	///   Gets a result list.
	/// </summary>
	/// <param name="url"> The URL. </param>
	public KpCollection GetResultList(string url)
	{
		this._webRequest = this.CreateRequest(this.SignUrl(url));
		this._webRequest.Method = StringDecryptor.GetString(-2029196119);

		string responseString = string.Empty;

		HttpWebResponse webResponse = (HttpWebResponse)this._webRequest.GetResponse();
		Stream st = webResponse.GetResponseStream();
		StreamReader sr = new StreamReader(st);
		responseString = sr.ReadToEnd();
		sr.Close();
		st.Close();
		this.ValidateResponse(webResponse, responseString);

		XmlDocument xDoc = new XmlDocument();
		xDoc.XmlResolver = null;
		xDoc.LoadXml(responseString);

		XmlNode root = xDoc.DocumentElement;
		// The collection starts out empty, so a root with no children yields an empty list rather
		// than null. Each child of the root is parsed as one SourceInfo.
		KpCollection results = new KpCollection();
		if (root != null)
		{
			foreach (XmlNode node in root.ChildNodes)
			{
				results.Add(this.ParseSourceInfo(node));
			}
		}

		return results;
	}

	/// <summary>
	///   Gets an object info.
	/// </summary>
	/// <param name="url"> The URL. </param>
	public SourceInfo GetObjectInfo(string url)
	{
		this._webRequest = this.CreateRequest(this.SignUrl(url));
		this._webRequest.Method = StringDecryptor.GetString(-2029196119);

		string responseString = string.Empty;

		HttpWebResponse webResponse = (HttpWebResponse)this._webRequest.GetResponse();
		Stream st = webResponse.GetResponseStream();
		StreamReader sr = new StreamReader(st);
		responseString = sr.ReadToEnd();
		sr.Close();
		st.Close();
		this.ValidateResponse(webResponse, responseString);

		XmlDocument xDoc = new XmlDocument();
		xDoc.XmlResolver = null;
		xDoc.LoadXml(responseString);

		XmlNode root = xDoc.DocumentElement;
		SourceInfo info = null;
		// Unlike GetResultList, the root element itself is parsed as a single SourceInfo, and the
		// method returns null when there is no root.
		if (root != null)
		{
			info = this.ParseSourceInfo(root);
		}

		return info;
	}

	/// <summary>
	///   Gets a row set.
	/// </summary>
	/// <param name="url"> The URL. </param>
	public SignatureItemCollection GetRowSet(string url)
	{
		this._webRequest = this.CreateRequest(this.SignUrl(url));
		this._webRequest.Method = StringDecryptor.GetString(-2029196119);

		string responseString = string.Empty;

		HttpWebResponse webResponse = (HttpWebResponse)this._webRequest.GetResponse();
		Stream st = webResponse.GetResponseStream();
		StreamReader sr = new StreamReader(st);
		responseString = sr.ReadToEnd();
		sr.Close();
		st.Close();
		this.ValidateResponse(webResponse, responseString);

		XmlDocument xDoc = new XmlDocument();
		xDoc.XmlResolver = null;
		xDoc.LoadXml(responseString);

		XmlNode root = xDoc.DocumentElement;
		SignatureItemCollection items = null;
		// Unlike GetSingleResult and GetObjectInfo, a missing root yields an empty collection
		// rather than null.
		if (root != null)
		{
			items = this.ParseItems(root);
		}
		else
		{
			items = new SignatureItemCollection();
		}

		return items;
	}

	/// <summary>
	/// Matches child elements by name. Names that match nothing are ignored, and a repeated name
	/// overwrites the earlier value. Each item in the nested list becomes a SignatureEntry, which
	/// is added to the payload before its fields are read. An item with no recognized fields
	/// therefore still adds an entry with default values.
	/// </summary>
	private SourceInfo ParseSourceInfo(XmlNode sourceNode)
	{
		SourceInfo info = new SourceInfo();

		foreach (XmlNode node in sourceNode.ChildNodes)
		{
			if (node.Name == StringDecryptor.GetString(-2029196125))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					SignatureEntry entry = new SignatureEntry();
					info.GetPayload().Add(entry);
					foreach (XmlNode field in childNode.ChildNodes)
					{
						if (field.Name == StringDecryptor.GetString(-2029196096))
						{
							// XmlConvert.ToInt64 throws FormatException or OverflowException on
							// text that is not a valid 64-bit integer, and that aborts the whole
							// parse.
							entry.Id = XmlConvert.ToInt64(field.InnerText);
						}
						else if (field.Name == StringDecryptor.GetString(-2029196037))
						{
							// Entry signatures reuse ParseRecord, the same parser that
							// ParseSettings uses for its style list.
							entry.Signature = this.ParseRecord(field);
						}
					}
				}
			}
			else if (node.Name == StringDecryptor.GetString(-2029196096))
			{
				// This is the same element name that fills the entry Id above. Which field it
				// fills depends only on how deeply the element is nested.
				info.SetLength(XmlConvert.ToInt64(node.InnerText));
			}
			else if (node.Name == StringDecryptor.GetString(-2029196062))
			{
				info.SetName(node.InnerText);
			}
		}

		return info;
	}

	private SignatureSettings ParseSettings(XmlNode settingsNode)
	{
		SignatureSettings settings = new SignatureSettings();

		foreach (XmlNode node in settingsNode.ChildNodes)
		{
			if (node.Name == StringDecryptor.GetString(-2029196096))
			{
				// The element name read here as Offset is read as Position in ParseRecord and as
				// Length in ParseSourceInfo.
				settings.SetOffset(XmlConvert.ToInt64(node.InnerText));
			}
			else if (node.Name == StringDecryptor.GetString(-2029196279))
			{
				settings.SetLabel(node.InnerText);
			}
			else if (node.Name == StringDecryptor.GetString(-2029196286))
			{
				// Each child of this element is parsed as a complete record and appended to the
				// style list in document order.
				foreach (XmlNode childNode in node.ChildNodes)
				{
					SignatureRecord record = this.ParseRecord(childNode);
					settings.GetStyle().Add(record);
				}
			}
		}

		return settings;
	}

	/// <summary>
	/// Reads the position, label and length of one record, plus a list of options. Every option
	/// child becomes a LongAndText holding a number and a text.
	/// </summary>
	private SignatureRecord ParseRecord(XmlNode recordNode)
	{
		SignatureRecord record = new SignatureRecord();

		foreach (XmlNode node in recordNode.ChildNodes)
		{
			if (node.Name == StringDecryptor.GetString(-2029196096))
			{
				record.SetPosition(XmlConvert.ToInt64(node.InnerText));
			}
			else if (node.Name == StringDecryptor.GetString(-2029196279))
			{
				record.SetLabel(node.InnerText);
			}
			else if (node.Name == StringDecryptor.GetString(-2029196241))
			{
				record.SetLength(XmlConvert.ToInt64(node.InnerText));
			}
			else if (node.Name == StringDecryptor.GetString(-2029196193))
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					// The option is added before its fields are read, so a child with no
					// recognized fields still appears as an empty option.
					LongAndText value = new LongAndText();
					record.GetOptions().Add(value);
					foreach (XmlNode field in childNode.ChildNodes)
					{
						if (field.Name == StringDecryptor.GetString(-2029196096))
						{
							value.LongValue(XmlConvert.ToInt64(field.InnerText));
						}
						else if (field.Name == StringDecryptor.GetString(-2029196279))
						{
							value.TextValue(field.InnerText);
						}
					}
				}
			}
		}

		return record;
	}

	/// <summary>
	/// Each child of the root is one row and becomes an ExportState, added before its fields are
	/// read. XmlConvert requires an invariant '.' decimal separator, and accepts only true, false,
	/// 1 or 0 for booleans.
	/// </summary>
	private SignatureItemCollection ParseItems(XmlNode itemsNode)
	{
		ExportState state;
		SignatureItemCollection items = new SignatureItemCollection();

		foreach (XmlNode row in itemsNode.ChildNodes)
		{
			state = new ExportState();
			items.Add(state);
			foreach (XmlNode node in row.ChildNodes)
			{
				if (node.Name == StringDecryptor.GetString(-2029196220))
				{
					state.Offset(XmlConvert.ToInt64(node.InnerText));
				}
				else if (node.Name == StringDecryptor.GetString(-2029196173))
				{
					state.Length(XmlConvert.ToInt64(node.InnerText));
				}
				else if (node.Name == StringDecryptor.GetString(-2029195873))
				{
					state.Amount(XmlConvert.ToDecimal(node.InnerText));
				}
				else if (node.Name == StringDecryptor.GetString(-2029195892))
				{
					state.Title(node.InnerText);
				}
				else if (node.Name == StringDecryptor.GetString(-2029196279))
				{
					state.Author(node.InnerText);
				}
				else if (node.Name == StringDecryptor.GetString(-2029195852))
				{
					state.Subject(node.InnerText);
				}
				else if (node.Name == StringDecryptor.GetString(-2029195867))
				{
					state.IsEnabled(XmlConvert.ToBoolean(node.InnerText));
				}
			}
		}

		return items;
	}
}
