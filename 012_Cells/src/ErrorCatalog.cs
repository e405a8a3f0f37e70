/*
 * A fixed table of shared error descriptors, each pairing a code string and a description from the
 * string pool with an HTTP status. The static constructor fills all seventeen entries the first
 * time any of them is accessed. The fields are public and not readonly, so code elsewhere can
 * replace an entry after initialization.
 */
using System.Net;
static class ErrorCatalog
{
	/// <summary>
	/// Some statuses have more than one entry: two for OK, four for Bad Request and three for
	/// Forbidden. Entries that share a status differ only in their code and description strings,
	/// which is how callers tell them apart.
	/// </summary>
	public static ErrorInfo OkPrimary;
	public static ErrorInfo OkSecondary;
	public static ErrorInfo BadRequestPrimary;
	public static ErrorInfo BadRequestSecondary;
	public static ErrorInfo BadRequestTertiary;
	public static ErrorInfo BadRequestQuaternary;
	public static ErrorInfo ForbiddenPrimary;
	public static ErrorInfo ForbiddenSecondary;
	public static ErrorInfo ForbiddenTertiary;
	public static ErrorInfo NotFound;
	public static ErrorInfo MethodNotAllowed;
	public static ErrorInfo RequestTimeout;
	public static ErrorInfo Conflict;
	public static ErrorInfo RangeNotSatisfiable;
	public static ErrorInfo InternalServerError;
	public static ErrorInfo NotImplemented;
	public static ErrorInfo ServiceUnavailable;
	/// <summary>
	/// Because this runs before the first read of any field, reading any one entry creates all of
	/// them.
	/// </summary>
	static ErrorCatalog()
	{
		OkPrimary = new ErrorInfo(){Code = StringPool.Lookup(-188226541), HttpStatusCode = System.Net.HttpStatusCode.OK, Description = StringPool.Lookup(-188226335)};
		OkSecondary = new ErrorInfo(){Code = StringPool.Lookup(-188226363), HttpStatusCode = System.Net.HttpStatusCode.OK, Description = StringPool.Lookup(-188226352)};
		BadRequestPrimary = new ErrorInfo(){Code = StringPool.Lookup(-187747945), HttpStatusCode = System.Net.HttpStatusCode.BadRequest, Description = StringPool.Lookup(-188226372)};
		BadRequestSecondary = new ErrorInfo(){Code = StringPool.Lookup(-188225691), HttpStatusCode = System.Net.HttpStatusCode.BadRequest, Description = StringPool.Lookup(-188225678)};
		BadRequestTertiary = new ErrorInfo(){Code = StringPool.Lookup(-188225751), HttpStatusCode = System.Net.HttpStatusCode.BadRequest, Description = StringPool.Lookup(-188225790)};
		BadRequestQuaternary = new ErrorInfo(){Code = StringPool.Lookup(-188225540), HttpStatusCode = System.Net.HttpStatusCode.BadRequest, Description = StringPool.Lookup(-188225591)};
		ForbiddenPrimary = new ErrorInfo(){Code = StringPool.Lookup(-188225610), HttpStatusCode = System.Net.HttpStatusCode.Forbidden, Description = StringPool.Lookup(-188225656)};
		ForbiddenSecondary = new ErrorInfo(){Code = StringPool.Lookup(-188225970), HttpStatusCode = System.Net.HttpStatusCode.Forbidden, Description = StringPool.Lookup(-188226015)};
		ForbiddenTertiary = new ErrorInfo(){Code = StringPool.Lookup(-188225820), HttpStatusCode = System.Net.HttpStatusCode.Forbidden, Description = StringPool.Lookup(-188225795)};
		NotFound = new ErrorInfo(){Code = StringPool.Lookup(-188225884), HttpStatusCode = System.Net.HttpStatusCode.NotFound, Description = StringPool.Lookup(-188225871)};
		MethodNotAllowed = new ErrorInfo(){Code = StringPool.Lookup(-188225895), HttpStatusCode = System.Net.HttpStatusCode.MethodNotAllowed, Description = StringPool.Lookup(-188221080)};
		RequestTimeout = new ErrorInfo(){Code = StringPool.Lookup(-188221129), HttpStatusCode = System.Net.HttpStatusCode.RequestTimeout, Description = StringPool.Lookup(-188221182)};
		Conflict = new ErrorInfo(){Code = StringPool.Lookup(-188220939), HttpStatusCode = System.Net.HttpStatusCode.Conflict, Description = StringPool.Lookup(-188220992)};
		// RequestedRangeNotSatisfiable is the HttpStatusCode member for status 416.
		RangeNotSatisfiable = new ErrorInfo(){Code = StringPool.Lookup(-188220995), HttpStatusCode = System.Net.HttpStatusCode.RequestedRangeNotSatisfiable, Description = StringPool.Lookup(-188221042)};
		InternalServerError = new ErrorInfo(){Code = StringPool.Lookup(-188221367), HttpStatusCode = System.Net.HttpStatusCode.InternalServerError, Description = StringPool.Lookup(-188221403)};
		NotImplemented = new ErrorInfo(){Code = StringPool.Lookup(-188221427), HttpStatusCode = System.Net.HttpStatusCode.NotImplemented, Description = StringPool.Lookup(-188221416)};
		ServiceUnavailable = new ErrorInfo(){Code = StringPool.Lookup(-188221245), HttpStatusCode = System.Net.HttpStatusCode.ServiceUnavailable, Description = StringPool.Lookup(-188221222)};
	}
}
