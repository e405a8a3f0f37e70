/// <summary>
/// Sends web requests and reads their responses as typed results. CreateRequest picks a content
/// type from the number of parts, merges headers, buffers the body, lets every transport act on the
/// request, and then copies the body into the request stream. ReadResponse buffers the whole
/// response, passes it through the transports, and converts it to the requested type. Error
/// responses that carry a body are returned rather than thrown.
/// </summary>
internal sealed class HttpClientHelper {
/// <summary>
/// Each transport sees every outgoing request with its buffered body, and every response after that
/// response is buffered.
/// </summary>
private readonly System.Collections.Generic.List<IHttpTransport> transports;

/// <summary>
/// Added to a request only for keys that the caller's headers do not already set.
/// </summary>
private readonly System.Collections.Generic.Dictionary<string, string> defaultHeaders = new System.Collections.Generic.Dictionary<string, string>();

public HttpClientHelper(System.Collections.Generic.List<IHttpTransport> transports) {
this.transports = transports;
}

/// <summary>
/// With more than one part, builds a multipart body, where each part is a file header plus raw
/// payload or a field holding JSON, followed by a closing footer. With one part or none, writes the
/// raw value: payload bytes, a byte array, a string as UTF-8, or anything else as JSON. No parts
/// gives an empty array.
/// </summary>
private static byte[] BuildBody(System.Collections.Generic.Dictionary<string, object> parts, string boundary) {
System.IO.Stream stream = new System.IO.MemoryStream();
string text;
byte[] result;
bool needsSeparator = false;
if (parts.Count > 1) {
string header, field, footer;
foreach (System.Collections.Generic.KeyValuePair<string, object> part in parts) {
// The separator goes between parts, never before the first one.
if (needsSeparator) {
stream.Write(System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923318997)), 0, System.Text.Encoding.UTF8.GetByteCount(ResourceStrings2.GetString(-923318997)));
}
needsSeparator = true;
if (part.Value is ResourceInfo) {
ResourceInfo resource = (ResourceInfo)part.Value;
header = string.Format(ResourceStrings2.GetString(-922966499), (object)boundary, (object)part.Key, (object)resource.GetDescription());
stream.Write(System.Text.Encoding.UTF8.GetBytes(header), 0, System.Text.Encoding.UTF8.GetByteCount(header));
stream.Write(resource.GetPayload(), 0, resource.GetPayload().Length);
// Skips the JSON field path for resource parts.
continue;
}
string json = JsonFormatter.ToJson(part.Value);
field = string.Format(ResourceStrings2.GetString(-922966082), (object)boundary, (object)part.Key, (object)json);
stream.Write(System.Text.Encoding.UTF8.GetBytes(field), 0, System.Text.Encoding.UTF8.GetByteCount(field));
}
footer = ResourceStrings2.GetString(-922966145) + boundary + ResourceStrings2.GetString(-922966204);
stream.Write(System.Text.Encoding.UTF8.GetBytes(footer), 0, System.Text.Encoding.UTF8.GetByteCount(footer));
} else {
foreach (System.Collections.Generic.KeyValuePair<string, object> part in parts) {
if (part.Value is ResourceInfo) {
ResourceInfo resource = (ResourceInfo)part.Value;
stream.Write(resource.GetPayload(), 0, resource.GetPayload().Length);
} else if (part.Value is byte[]) {
stream.Write(part.Value as byte[], 0, (part.Value as byte[]).Length);
} else {
if (!(part.Value is string)) {
text = JsonFormatter.ToJson(part.Value);
} else {
text = (string)part.Value;
}
stream.Write(System.Text.Encoding.UTF8.GetBytes(text), 0, System.Text.Encoding.UTF8.GetByteCount(text));
}
}
}
// Rewinds the stream so the copy starts at the first byte.
stream.Position = 0L;
result = new byte[stream.Length];
stream.Read(result, 0, result.Length);
stream.Close();
return result;
}

/// <summary>
/// The content type is multipart with a fresh boundary for several parts, a fixed type for one
/// part, and the caller's contentType when there are none. The parts' data and then the body text
/// are both buffered, transports run, and only then is the request stream opened.
/// </summary>
private System.Net.WebRequest CreateRequest(string url, string method, System.Collections.Generic.Dictionary<string, object> parts, System.Collections.Generic.Dictionary<string, string> headers, string body, string contentType) {
HttpClientHelper.RequestState state = new HttpClientHelper.RequestState();
state.request = System.Net.WebRequest.Create(url);
state.request.Method = method;
((System.Net.HttpWebRequest)state.request).UserAgent = FeatureFlags.GetDescription();
byte[] data = null;
System.IO.Stream requestStream;
if (parts.Count > 0) {
if (parts.Count > 1) {
// A new GUID each time keeps the boundary from colliding with part content.
string boundary = System.Guid.NewGuid().ToString(ResourceStrings2.GetString(-923455177));
state.request.ContentType = ResourceStrings2.GetString(-922966199) + boundary;
data = BuildBody(parts, boundary);
} else {
state.request.ContentType = ResourceStrings2.GetString(-922966220);
data = BuildBody(parts, string.Empty);
}
// Counts only the encoded parts, not any body text added later.
state.request.ContentLength = (long)data.Length;
} else {
state.request.ContentType = contentType;
}
foreach (System.Collections.Generic.KeyValuePair<string, string> header in headers) {
state.request.Headers.Add(header.Key, header.Value);
}
foreach (System.Collections.Generic.KeyValuePair<string, string> header in defaultHeaders) {
if (!headers.ContainsKey(header.Key)) {
state.request.Headers.Add(header.Key, header.Value);
}
}
state.requestBody = null;
try {
// The first method takes no body, so requestBody stays null and no request stream is opened. Three
// other methods get a buffered body, and any other method throws ApiException.
if (!(method == ResourceStrings2.GetString(-923754217))) {
if (method == ResourceStrings2.GetString(-922966262) || method == ResourceStrings2.GetString(-922966241) || method == ResourceStrings2.GetString(-922961691)) {
state.requestBody = new System.IO.MemoryStream();
if (data != null) {
state.requestBody.Write(data, 0, data.Length);
}
if (body != null) {
System.IO.StreamWriter writer = new System.IO.StreamWriter((System.IO.Stream)state.requestBody);
writer.Write(body);
writer.Flush();
}
} else {
throw new ApiException(ResourceStrings2.GetString(-922961688) + method, ErrorCatalog.InternalServerError);
}
}
transports.ForEach(new System.Action<IHttpTransport>(state.ApplyRequest));
if (state.requestBody != null) {
requestStream = state.request.GetRequestStream();
try {
// Copies the buffered body in chunks of 81920 bytes.
lig.ciod(state.requestBody, requestStream, 81920);
}
finally {
if (requestStream != null) {
((System.IDisposable)requestStream).Dispose();
}
}
}
}
finally {
// The buffered body is disposed even if a transport or the copy throws.
if (state.requestBody != null) {
state.requestBody.Dispose();
}
}
return state.request;
}

/// <summary>
/// The type argument decides the result: an HttpWebResponse gives the response itself, a Stream
/// gives the rewound buffer, a string gives UTF-8 text, and anything else is deserialized from that
/// text. If a later step throws, the buffer is disposed before the exception is rethrown.
/// </summary>
private T ReadResponse<T>(System.Net.WebRequest request) where T : class {
HttpClientHelper.ResponseState<T> state = new HttpClientHelper.ResponseState<T>();
T result;
System.IO.Stream responseStream;
string text;
System.Net.WebResponse response = GetResponse(request);
state.response = response as System.Net.HttpWebResponse;
state.buffer = new System.IO.MemoryStream();
responseStream = state.response.GetResponseStream();
if (responseStream != null) {
lig.ciod(responseStream, state.buffer, 81920);
responseStream.Close();
}
try {
transports.ForEach(new System.Action<IHttpTransport>(state.ApplyResponse));
// Rewinds the buffer after the transports run, so callers of the Stream result read from its
// start.
state.buffer.Position = 0L;
if (typeof(T) == typeof(System.Net.HttpWebResponse)) {
result = state.response as T;
return result;
}
if (typeof(T) == typeof(System.IO.Stream)) {
result = state.buffer as T;
return result;
}
text = System.Text.Encoding.UTF8.GetString(state.buffer.ToArray());
if (typeof(T) == typeof(string)) {
result = text as T;
return result;
}
result = ObjectDeserializer2.Deserialize(text, typeof(T)) as T;
} catch (System.Exception) {
state.buffer.Dispose();
throw;
}
return result;
}

/// <summary>
/// A WebException that carries a response, such as an HTTP error status, yields that response so
/// its body can still be read. One with no response is rethrown.
/// </summary>
private System.Net.WebResponse GetResponse(System.Net.WebRequest request) {
System.Net.WebResponse response;
try {
response = request.GetResponse();
} catch (System.Net.WebException exception) {
if (exception.Response == null) {
throw;
}
response = exception.Response;
}
return response;
}

/// <summary>
/// Holds the request and its buffered body so a transport callback can reach both.
/// </summary>
private sealed class RequestState {
public System.Net.WebRequest request;

public System.IO.MemoryStream requestBody;

internal void ApplyRequest(IHttpTransport transport) {
transport.__ncae8b9fb6138aed75cc7de2c(request, requestBody);
}
}

/// <summary>
/// Passes the value through a transport, replacing it with that transport's result each time it is
/// applied.
/// </summary>
private sealed class StringHolder<T0> where T0 : class {
public string value;

internal void ApplyTransform(IHttpTransport transport) {
value = transport.__need8799700a4beffc31cb99f(value);
}
}

/// <summary>
/// Holds the response and its buffered body for the transport callbacks.
/// </summary>
private sealed class ResponseState<T0> where T0 : class {
public System.Net.HttpWebResponse response;

public System.IO.MemoryStream buffer;

internal void ApplyResponse(IHttpTransport transport) {
transport.Receive(response, buffer);
}
}
}
