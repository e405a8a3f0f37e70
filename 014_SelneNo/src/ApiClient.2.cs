/*
 * Talks to a remote HTTP service for one set of credentials: CreateRequest builds each
 * HttpWebRequest, SendPost uploads an XML body with signature headers, and GetRecord, GetList and
 * GetBatch fetch XML, verify the response and parse it into model objects. Each Get call sends a
 * fresh timestamp-and-GUID value in a header and requires the server to echo it. It also requires
 * a signature header equal to ComputeSignature over the body and that value. The private Parse
 * methods walk the XML tree by element name. All calls share the request field, so each one
 * replaces the request left by the previous call.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

internal sealed class ApiClient
{
	/// <summary>
	/// Set by every Send/Get method before use; AddSignatureHeaders writes into it, so it must
	/// already hold the current request when that method runs.
	/// </summary>
	private HttpWebRequest request;

	private LabelEntry credentials;

	/// <summary>
	/// Key, secret and response format all come from this entry: its name is used as the key, its
	/// description as the secret and its kind as the format.
	/// </summary>
	public ApiClient(LabelEntry credentials)
	{
		this.credentials = credentials;
	}

	public string GetEndpoint()
	{
		return StringTable.GetString(1522928618);
	}

	public Credentials GetAccount()
	{
		return credentials.GetOwner();
	}

	public string GetKey()
	{
		return credentials.GetName();
	}

	public string GetSecret()
	{
		return credentials.GetDescription();
	}

	/// <summary>
	/// Adds nothing unless both key and secret are non-empty; otherwise signs the exact text to be
	/// sent and puts the signature and the key into two headers. The signature header name is the
	/// same one the Get methods read back from responses.
	/// </summary>
	protected void AddSignatureHeaders(string tosign)
	{
		if (!string.IsNullOrEmpty(GetKey()) && !string.IsNullOrEmpty(GetSecret()))
		{
			string signature = SignatureHelper.SignText(tosign, GetSecret());
			request.Headers[StringTable.GetString(1523055371)] = signature;
			request.Headers[StringTable.GetString(1523055611)] = GetKey();
		}
	}

	/// <summary>
	/// Returns the URI unchanged when key or secret is null or empty, so unsigned requests go to
	/// the same address.
	/// </summary>
	protected string SignUrl(string uri)
	{
		if (GetKey() == null || GetSecret() == null || string.IsNullOrEmpty(GetKey()) || string.IsNullOrEmpty(GetSecret()))
		{
			return uri;
		}
		return SignatureHelper.SignUrl(uri, GetKey(), GetSecret());
	}

	/// <summary>
	/// Yields an empty string when key or secret is missing; the Get methods compare whatever this
	/// returns with the response's signature header.
	/// </summary>
	protected string ComputeSignature(byte[] input)
	{
		if (string.IsNullOrEmpty(GetKey()) || string.IsNullOrEmpty(GetSecret()))
		{
			return string.Empty;
		}
		return SignatureHelper.SignBytes(input, GetSecret());
	}

	public HttpWebRequest CreateRequest(string uri)
	{
		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
		// 3,600,000 milliseconds, so a call may block for up to one hour before timing out.
		httpWebRequest.Timeout = 3600000;
		ResponseFormat outputFormat = credentials.GetKind();
		string accept;
		// ResponseFormat.Xml selects one media type and every other kind falls to the default one;
		// the chosen value is used for both Accept and ContentType.
		switch (outputFormat)
		{
		case ResponseFormat.Xml:
			accept = StringTable.GetString(1523055595);
			break;
		default:
			accept = StringTable.GetString(1523055553);
			break;
		}
		httpWebRequest.Accept = accept;
		httpWebRequest.ContentType = accept;
		httpWebRequest.UserAgent = LabelProvider.GetLabel();
		return httpWebRequest;
	}

	/// <summary>
	/// Only 200 OK and 201 Created pass; any other status, such as 204, throws CodedException2
	/// carrying the numeric code and the body that was read.
	/// </summary>
	public void CheckStatus(HttpWebResponse response, string body)
	{
		if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
		{
			throw new CodedException2((int)response.StatusCode, body);
		}
	}

	public void SendPost(string uri, ItemDetails output)
	{
		request = CreateRequest(uri);
		request.Method = StringTable.GetString(1523055550);
		string text = output.ToXml();
		// The signature covers exactly the XML text written below, and the headers have to be in
		// place before GetRequestStream, since HttpWebRequest refuses header changes once the body
		// stream is open.
		AddSignatureHeaders(text);
		StreamWriter streamWriter = new StreamWriter(request.GetRequestStream());
		try
		{
			streamWriter.Write(text);
			streamWriter.Flush();
			streamWriter.Close();
		}
		finally
		{
			((IDisposable)streamWriter)?.Dispose();
		}
		// The body is read completely before the status check so the exception can carry it.
		HttpWebResponse response = (HttpWebResponse)request.GetResponse();
		StreamReader streamReader = new StreamReader(response.GetResponseStream());
		string body;
		try
		{
			body = streamReader.ReadToEnd();
		}
		finally
		{
			((IDisposable)streamReader)?.Dispose();
		}
		CheckStatus(response, body);
	}

	/// <summary>
	/// Performs the full signed GET and returns the parsed root as an ImageResourceBlock, or null
	/// when there is no root element.
	/// </summary>
	public ImageResourceBlock GetRecord(string uri)
	{
		request = CreateRequest(SignUrl(uri));
		request.Method = StringTable.GetString(1523055520);
		// The two parts are a local timestamp in a table-defined format and a new GUID; they are
		// joined into one header value and reused below in the signature check.
		Guid guid = Guid.NewGuid();
		DateTime now = DateTime.Now;
		string[] value = new string[2]
		{
			now.ToString(StringTable.GetString(1523055530)),
			guid.ToString()
		};
		string text = string.Join(StringTable.GetString(1522929999), value);
		request.Headers.Add(StringTable.GetString(1523055493), text);
		string text2 = string.Empty;
		HttpWebResponse response = (HttpWebResponse)request.GetResponse();
		Stream responseStream = response.GetResponseStream();
		StreamReader streamReader = new StreamReader(responseStream);
		text2 = streamReader.ReadToEnd();
		streamReader.Close();
		responseStream.Close();
		CheckStatus(response, text2);
		string responseHeader = response.GetResponseHeader(StringTable.GetString(1523055493));
		// The server must return the identical value in the same header; a missing or different
		// value throws with status 401.
		if (responseHeader == null || !responseHeader.Equals(text))
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		string responseHeader2 = response.GetResponseHeader(StringTable.GetString(1523055371));
		if (responseHeader2 == null)
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		// The body becomes bytes through ASCII here; the loop below grows the buffer by each
		// non-empty part's UTF-8 length and copies that part's bytes into it before signing.
		byte[] bytes = Encoding.ASCII.GetBytes(text2);
		if (bytes == null)
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		byte[] array = null;
		string[] array2 = value;
		for (int i = 0; i < array2.Length; i++)
		{
			string text3 = array2[i];
			if (!string.IsNullOrEmpty(text3))
			{
				array = Encoding.UTF8.GetBytes(text3);
				Array.Resize(ref bytes, bytes.Length + array.Length);
				Array.Copy(array, bytes, array.Length);
			}
		}
		// A signature that differs from the response header, compared as an exact ordinal string
		// match, throws 401 before any XML is parsed.
		string text4 = ComputeSignature(bytes);
		if (!text4.Equals(responseHeader2))
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		XmlDocument xmlDocument = new XmlDocument();
		// Without a resolver, external entities and DTD references in the response are not
		// fetched.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(text2);
		XmlNode documentElement = xmlDocument.DocumentElement;
		ImageResourceBlock result = null;
		if (documentElement != null)
		{
			result = ParseResourceBlock(documentElement);
		}
		return result;
	}

	/// <summary>
	/// Same request, echo and signature steps as GetRecord, except the body is encoded as UTF-8
	/// before signing; the result holds one parsed entry per child of the root and is empty, not
	/// null, when there is no root.
	/// </summary>
	public ItemCollection5 GetList(string uri)
	{
		request = CreateRequest(SignUrl(uri));
		request.Method = StringTable.GetString(1523055520);
		Guid guid = Guid.NewGuid();
		DateTime now = DateTime.Now;
		string[] value = new string[2]
		{
			now.ToString(StringTable.GetString(1523055530)),
			guid.ToString()
		};
		string text = string.Join(StringTable.GetString(1522929999), value);
		request.Headers.Add(StringTable.GetString(1523055493), text);
		string text2 = string.Empty;
		HttpWebResponse response = (HttpWebResponse)request.GetResponse();
		Stream responseStream = response.GetResponseStream();
		StreamReader streamReader = new StreamReader(responseStream);
		text2 = streamReader.ReadToEnd();
		streamReader.Close();
		responseStream.Close();
		CheckStatus(response, text2);
		string responseHeader = response.GetResponseHeader(StringTable.GetString(1523055493));
		if (responseHeader == null || !responseHeader.Equals(text))
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		string responseHeader2 = response.GetResponseHeader(StringTable.GetString(1523055371));
		if (responseHeader2 == null)
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		byte[] bytes = Encoding.UTF8.GetBytes(text2);
		if (bytes == null)
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		byte[] array = null;
		string[] array2 = value;
		for (int i = 0; i < array2.Length; i++)
		{
			string text3 = array2[i];
			if (!string.IsNullOrEmpty(text3))
			{
				array = Encoding.UTF8.GetBytes(text3);
				Array.Resize(ref bytes, bytes.Length + array.Length);
				Array.Copy(array, bytes, array.Length);
			}
		}
		string text4 = ComputeSignature(bytes);
		if (!text4.Equals(responseHeader2))
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(text2);
		XmlNode documentElement = xmlDocument.DocumentElement;
		ItemCollection5 items = new ItemCollection5();
		if (documentElement != null)
		{
			foreach (XmlNode childNode in documentElement.ChildNodes)
			{
				items.Add(ParseEntry(childNode));
			}
		}
		return items;
	}

	/// <summary>
	/// Same steps as GetRecord with ASCII body encoding; returns a new empty ItemDetails instead of
	/// null when the document has no root.
	/// </summary>
	public ItemDetails GetBatch(string uri)
	{
		request = CreateRequest(SignUrl(uri));
		request.Method = StringTable.GetString(1523055520);
		Guid guid = Guid.NewGuid();
		DateTime now = DateTime.Now;
		string[] value = new string[2]
		{
			now.ToString(StringTable.GetString(1523055530)),
			guid.ToString()
		};
		string text = string.Join(StringTable.GetString(1522929999), value);
		request.Headers.Add(StringTable.GetString(1523055493), text);
		string text2 = string.Empty;
		HttpWebResponse response = (HttpWebResponse)request.GetResponse();
		Stream responseStream = response.GetResponseStream();
		StreamReader streamReader = new StreamReader(responseStream);
		text2 = streamReader.ReadToEnd();
		streamReader.Close();
		responseStream.Close();
		CheckStatus(response, text2);
		string responseHeader = response.GetResponseHeader(StringTable.GetString(1523055493));
		if (responseHeader == null || !responseHeader.Equals(text))
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		string responseHeader2 = response.GetResponseHeader(StringTable.GetString(1523055371));
		if (responseHeader2 == null)
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		byte[] bytes = Encoding.ASCII.GetBytes(text2);
		if (bytes == null)
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		byte[] array = null;
		string[] array2 = value;
		for (int i = 0; i < array2.Length; i++)
		{
			string text3 = array2[i];
			if (!string.IsNullOrEmpty(text3))
			{
				array = Encoding.UTF8.GetBytes(text3);
				Array.Resize(ref bytes, bytes.Length + array.Length);
				Array.Copy(array, bytes, array.Length);
			}
		}
		string text4 = ComputeSignature(bytes);
		if (!text4.Equals(responseHeader2))
		{
			throw new CodedException2(401, StringTable.GetString(1523055497));
		}
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(text2);
		XmlNode documentElement = xmlDocument.DocumentElement;
		ItemDetails result = null;
		if (documentElement != null)
		{
			result = ParseItemDetails(documentElement);
		}
		else
		{
			result = new ItemDetails();
		}
		return result;
	}

	/// <summary>
	/// Reads one list entry: elements are matched by name, unknown ones are skipped, and numeric
	/// text goes through XmlConvert.ToInt64, which throws on anything that is not a valid integer.
	/// </summary>
	private EntryRecord ParseEntry(XmlNode node)
	{
		EntryRecord entry = new EntryRecord();
		foreach (XmlNode childNode in node.ChildNodes)
		{
			if (childNode.Name == StringTable.GetString(1523055227))
			{
				foreach (XmlNode childNode2 in childNode.ChildNodes)
				{
					// Every child of the group container becomes an ItemGroup added to the entry
					// before its own fields are read, so even an empty child yields a group.
					ItemGroup group = new ItemGroup();
					entry.GetInfo().Add(group);
					foreach (XmlNode childNode3 in childNode2.ChildNodes)
					{
						if (childNode3.Name == StringTable.GetString(1523055192))
						{
							group.SetOffset(XmlConvert.ToInt64(childNode3.InnerText));
						}
						else if (childNode3.Name == StringTable.GetString(1523055171))
						{
							group.SetState(ParseRecordState(childNode3));
						}
					}
				}
			}
			else if (childNode.Name == StringTable.GetString(1523055192))
			{
				entry.SetOffset(XmlConvert.ToInt64(childNode.InnerText));
			}
			else if (childNode.Name == StringTable.GetString(1523055162))
			{
				entry.SetName(childNode.InnerText);
			}
		}
		return entry;
	}

	/// <summary>
	/// Fills the block's id, name and record list; each child of the list element is parsed by
	/// ParseRecordState.
	/// </summary>
	private ImageResourceBlock ParseResourceBlock(XmlNode node)
	{
		ImageResourceBlock block = new ImageResourceBlock();
		foreach (XmlNode childNode in node.ChildNodes)
		{
			if (childNode.Name == StringTable.GetString(1523055192))
			{
				block.SetId(XmlConvert.ToInt64(childNode.InnerText));
			}
			else if (childNode.Name == StringTable.GetString(1523055121))
			{
				block.SetName(childNode.InnerText);
			}
			else if (childNode.Name == StringTable.GetString(1523055130))
			{
				foreach (XmlNode childNode2 in childNode.ChildNodes)
				{
					RecordState item = ParseRecordState(childNode2);
					block.GetItems().Add(item);
				}
			}
		}
		return block;
	}

	/// <summary>
	/// Shared by ParseEntry and ParseResourceBlock; the nested context list is built the same way
	/// as ParseEntry's groups, one ItemInfo per child.
	/// </summary>
	private RecordState ParseRecordState(XmlNode node)
	{
		RecordState state = new RecordState();
		foreach (XmlNode childNode in node.ChildNodes)
		{
			if (childNode.Name == StringTable.GetString(1523055192))
			{
				state.SetOffset(XmlConvert.ToInt64(childNode.InnerText));
			}
			else if (childNode.Name == StringTable.GetString(1523055121))
			{
				state.SetLabel(childNode.InnerText);
			}
			else if (childNode.Name == StringTable.GetString(1523055351))
			{
				state.SetLength(XmlConvert.ToInt64(childNode.InnerText));
			}
			else if (childNode.Name == StringTable.GetString(1523055335))
			{
				foreach (XmlNode childNode2 in childNode.ChildNodes)
				{
					ItemInfo info = new ItemInfo();
					state.GetContext().Add(info);
					foreach (XmlNode childNode3 in childNode2.ChildNodes)
					{
						if (childNode3.Name == StringTable.GetString(1523055192))
						{
							info.SetOffset(XmlConvert.ToInt64(childNode3.InnerText));
						}
						else if (childNode3.Name == StringTable.GetString(1523055121))
						{
							info.SetName(childNode3.InnerText);
						}
					}
				}
			}
		}
		return state;
	}

	/// <summary>
	/// Each child of the root becomes a BatchEntry whatever its name; amounts use
	/// XmlConvert.ToDecimal and flags use XmlConvert.ToBoolean, which accepts true, false, 1 and 0.
	/// </summary>
	private ItemDetails ParseItemDetails(XmlNode node)
	{
		ItemDetails details = new ItemDetails();
		foreach (XmlNode childNode in node.ChildNodes)
		{
			BatchEntry entry = new BatchEntry();
			details.Add(entry);
			foreach (XmlNode childNode2 in childNode.ChildNodes)
			{
				if (childNode2.Name == StringTable.GetString(1523055324))
				{
					entry.SetId(XmlConvert.ToInt64(childNode2.InnerText));
				}
				else if (childNode2.Name == StringTable.GetString(1523055307))
				{
					entry.SetQuantity(XmlConvert.ToInt64(childNode2.InnerText));
				}
				else if (childNode2.Name == StringTable.GetString(1523055271))
				{
					entry.SetAmount(XmlConvert.ToDecimal(childNode2.InnerText));
				}
				else if (childNode2.Name == StringTable.GetString(1523055252))
				{
					entry.SetDescription(childNode2.InnerText);
				}
				else if (childNode2.Name == StringTable.GetString(1523055121))
				{
					entry.SetName(childNode2.InnerText);
				}
				else if (childNode2.Name == StringTable.GetString(1523055244))
				{
					entry.SetCode(childNode2.InnerText);
				}
				else if (childNode2.Name == StringTable.GetString(1523053949))
				{
					entry.SetEnabled(XmlConvert.ToBoolean(childNode2.InnerText));
				}
			}
		}
		return details;
	}
}
