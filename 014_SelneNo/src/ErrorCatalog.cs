/*
 * Holds one shared set of error descriptors, each pairing a code and a description with an HTTP
 * status. The static constructor fills every field once, before the class is first used, with
 * strings from StringDecoder. The fields stay public and writable, and each holds a single shared
 * ErrorInfo instance. Reassigning a field, or changing a property of the object it holds,
 * therefore affects every later user.
 */
using System.Net;

internal static class ErrorCatalog
{
	/// <summary>
	/// Success and SuccessAlternate both carry 200 OK and differ only in their code and
	/// description.
	/// </summary>
	public static ErrorInfo Success;

	public static ErrorInfo SuccessAlternate;

	/// <summary>
	/// Four entries share 400 BadRequest: BadRequest, InvalidParameter, MissingParameter and
	/// InvalidFormat. Code that picks one by status alone cannot tell them apart.
	/// </summary>
	public static ErrorInfo BadRequest;

	public static ErrorInfo InvalidParameter;

	public static ErrorInfo MissingParameter;

	public static ErrorInfo InvalidFormat;

	/// <summary>
	/// Forbidden, AccessDenied and QuotaForbidden all map to 403.
	/// </summary>
	public static ErrorInfo Forbidden;

	public static ErrorInfo AccessDenied;

	public static ErrorInfo QuotaForbidden;

	public static ErrorInfo NotFound;

	public static ErrorInfo MethodNotAllowed;

	public static ErrorInfo RequestTimeout;

	public static ErrorInfo Conflict;

	public static ErrorInfo RangeNotSatisfiable;

	public static ErrorInfo ServerError;

	public static ErrorInfo NotImplemented;

	public static ErrorInfo ServiceUnavailable;

	/// <summary>
	/// Initializes the <see cref="T:ErrorCatalog"/> class.</summary>
	static ErrorCatalog()
	{
		// Each entry is built with all three properties set. The assignment style used further
		// down produces the same kind of object.
		Success = new ErrorInfo
		{
			Code = StringDecoder.DecodeString(313146936),
			HttpStatusCode = HttpStatusCode.OK,
			Description = StringDecoder.DecodeString(313180618)
		};
		SuccessAlternate = new ErrorInfo
		{
			Code = StringDecoder.DecodeString(313180654),
			HttpStatusCode = HttpStatusCode.OK,
			Description = StringDecoder.DecodeString(313180667)
		};
		BadRequest = new ErrorInfo
		{
			Code = StringDecoder.DecodeString(313180567),
			HttpStatusCode = HttpStatusCode.BadRequest,
			Description = StringDecoder.DecodeString(313180587)
		};
		InvalidParameter = new ErrorInfo
		{
			Code = StringDecoder.DecodeString(313180482),
			HttpStatusCode = HttpStatusCode.BadRequest,
			Description = StringDecoder.DecodeString(313180525)
		};
		MissingParameter = new ErrorInfo
		{
			Code = StringDecoder.DecodeString(313180438),
			HttpStatusCode = HttpStatusCode.BadRequest,
			Description = StringDecoder.DecodeString(313180477)
		};
		InvalidFormat = new ErrorInfo
		{
			Code = StringDecoder.DecodeString(313180395),
			HttpStatusCode = HttpStatusCode.BadRequest,
			Description = StringDecoder.DecodeString(313180406)
		};
		// From here on, each entry is built in a local variable and then stored in its field.
		ErrorInfo forbiddenError = new ErrorInfo();
		forbiddenError.Code = StringDecoder.DecodeString(313180305);
		forbiddenError.HttpStatusCode = HttpStatusCode.Forbidden;
		forbiddenError.Description = StringDecoder.DecodeString(313180343);
		Forbidden = forbiddenError;
		ErrorInfo accessDeniedError = new ErrorInfo();
		accessDeniedError.Code = StringDecoder.DecodeString(313180281);
		accessDeniedError.HttpStatusCode = HttpStatusCode.Forbidden;
		accessDeniedError.Description = StringDecoder.DecodeString(313180190);
		AccessDenied = accessDeniedError;
		ErrorInfo quotaError = new ErrorInfo();
		quotaError.Code = StringDecoder.DecodeString(313181123);
		quotaError.HttpStatusCode = HttpStatusCode.Forbidden;
		quotaError.Description = StringDecoder.DecodeString(313181162);
		QuotaForbidden = quotaError;
		ErrorInfo notFoundError = new ErrorInfo();
		notFoundError.Code = StringDecoder.DecodeString(313181059);
		notFoundError.HttpStatusCode = HttpStatusCode.NotFound;
		notFoundError.Description = StringDecoder.DecodeString(313181102);
		NotFound = notFoundError;
		ErrorInfo methodError = new ErrorInfo();
		methodError.Code = StringDecoder.DecodeString(313180998);
		methodError.HttpStatusCode = HttpStatusCode.MethodNotAllowed;
		methodError.Description = StringDecoder.DecodeString(313181015);
		MethodNotAllowed = methodError;
		ErrorInfo timeoutError = new ErrorInfo();
		timeoutError.Code = StringDecoder.DecodeString(313180944);
		timeoutError.HttpStatusCode = HttpStatusCode.RequestTimeout;
		timeoutError.Description = StringDecoder.DecodeString(313180989);
		RequestTimeout = timeoutError;
		ErrorInfo conflictError = new ErrorInfo();
		conflictError.Code = StringDecoder.DecodeString(313180882);
		conflictError.HttpStatusCode = HttpStatusCode.Conflict;
		conflictError.Description = StringDecoder.DecodeString(313180927);
		Conflict = conflictError;
		ErrorInfo rangeError = new ErrorInfo();
		rangeError.Code = StringDecoder.DecodeString(313180842);
		// RequestedRangeNotSatisfiable is status 416.
		rangeError.HttpStatusCode = HttpStatusCode.RequestedRangeNotSatisfiable;
		rangeError.Description = StringDecoder.DecodeString(313180857);
		RangeNotSatisfiable = rangeError;
		ErrorInfo serverError = new ErrorInfo();
		serverError.Code = StringDecoder.DecodeString(313180790);
		// The remaining entries map to 500, 501 and 503 respectively.
		serverError.HttpStatusCode = HttpStatusCode.InternalServerError;
		serverError.Description = StringDecoder.DecodeString(313180674);
		ServerError = serverError;
		ErrorInfo notImplementedError = new ErrorInfo();
		notImplementedError.Code = StringDecoder.DecodeString(313180730);
		notImplementedError.HttpStatusCode = HttpStatusCode.NotImplemented;
		notImplementedError.Description = StringDecoder.DecodeString(313181639);
		NotImplemented = notImplementedError;
		ErrorInfo unavailableError = new ErrorInfo();
		unavailableError.Code = StringDecoder.DecodeString(313181692);
		unavailableError.HttpStatusCode = HttpStatusCode.ServiceUnavailable;
		unavailableError.Description = StringDecoder.DecodeString(313181573);
		ServiceUnavailable = unavailableError;
	}
}
