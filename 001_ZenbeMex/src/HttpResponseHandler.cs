/*
 * Checks HTTP responses against the method of the request that produced them. The request hook
 * stores the method. The response hook accepts 200 for any method, 204 for PATCH, and 201 for POST
 * or PUT. Anything else becomes an ApiException built from the body when it holds a usable error,
 * or from the status description otherwise.
 */
using System;
using System.IO;
using System.Net;

internal sealed class HttpResponseHandler : RequestInterceptor
{
	private string requestMethod;

	public HttpResponseHandler()
	{
	}

	public string cjsj(string value)
	{
		return value;
	}

	public void cjsj(WebRequest request, Stream stream)
	{
		requestMethod = request.Method;
	}

	public void cjsj(HttpWebResponse response, Stream stream)
	{
		// Method names compare case-sensitively, and a DELETE answered with 204 still throws.
		if (!((requestMethod == "PATCH" && response.StatusCode == HttpStatusCode.NoContent) || (requestMethod == "POST" && response.StatusCode == HttpStatusCode.Created) || (requestMethod == "PUT" && response.StatusCode == HttpStatusCode.Created)) && response.StatusCode != HttpStatusCode.OK)
		{
			ThrowError(response, stream);
		}
	}

	private void ThrowError(HttpWebResponse response, Stream stream)
	{
		try
		{
			if (stream.Length == 0L)
			{
				throw new ApiException(response.StatusDescription, ErrorCodes.evzx.Code, response.StatusCode);
			}
			// The stream is rewound because earlier handling may have moved its position.
			// Disposing the reader afterwards also disposes the stream.
			stream.Position = 0L;
			using (StreamReader streamReader = new StreamReader(stream))
			{
				string text = streamReader.ReadToEnd();
				ErrorResponse errorResponse = (ErrorResponse)TemplateBinder.Deserialize(text, typeof(ErrorResponse));
				if (errorResponse == null || errorResponse.Error == null)
				{
					errorResponse = new ErrorResponse();
					errorResponse.Error = new ApiException(text, ErrorCodes.evzx.Code, response.StatusCode);
				}
				throw errorResponse.Error;
			}
		}
		catch (ApiException)
		{
			throw;
		}
		catch (Exception)
		{
			throw new ApiException(response.StatusDescription, ErrorCodes.evzx.Code, response.StatusCode);
		}
	}
}
