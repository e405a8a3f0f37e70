/*
 * Builds a fixed catalogue of error descriptors, each joining a code string and a description from
 * the string table with the HTTP status it maps to. All seventeen are created once in the static
 * constructor, which the runtime runs before any of the fields is first read. Each one is stored
 * in a public static field named after its status, with Primary, Secondary and further variants
 * where several share a status. The fields are not read-only, so assigning one replaces that
 * shared instance for every later reader.
 */
using System.Net;

internal static class ErrorCodes
{
    /// <summary>
    /// First of two entries that both carry status 200. They differ only in their code and
    /// description strings.
    /// </summary>
    public static ErrorDetails OkPrimary;

    public static ErrorDetails OkSecondary;

    /// <summary>
    /// First of four entries with status 400. Because they share a status, callers can tell them
    /// apart only by field or by Code.
    /// </summary>
    public static ErrorDetails BadRequestPrimary;

    public static ErrorDetails BadRequestSecondary;

    public static ErrorDetails BadRequestTertiary;

    public static ErrorDetails BadRequestQuaternary;

    /// <summary>
    /// First of three entries carrying status 403.
    /// </summary>
    public static ErrorDetails ForbiddenPrimary;

    public static ErrorDetails ForbiddenSecondary;

    public static ErrorDetails ForbiddenTertiary;

    /// <summary>
    /// Carries status 404, the only entry with that status.
    /// </summary>
    public static ErrorDetails NotFound;

    /// <summary>
    /// Carries status 405.
    /// </summary>
    public static ErrorDetails MethodNotAllowed;

    /// <summary>
    /// Carries status 408.
    /// </summary>
    public static ErrorDetails RequestTimeout;

    /// <summary>
    /// Carries status 409.
    /// </summary>
    public static ErrorDetails Conflict;

    /// <summary>
    /// Carries status 416, through the enum member RequestedRangeNotSatisfiable.
    /// </summary>
    public static ErrorDetails RangeNotSatisfiable;

    /// <summary>
    /// Carries status 500.
    /// </summary>
    public static ErrorDetails InternalServerError;

    /// <summary>
    /// Carries status 501.
    /// </summary>
    public static ErrorDetails NotImplemented;

    /// <summary>
    /// Carries status 503.
    /// </summary>
    public static ErrorDetails ServiceUnavailable;

    static ErrorCodes()
	{
		// Every entry follows the same steps: a new ErrorDetails gets its Code and Description
		// from two distinct string-table keys, then its status, and only then is it stored in its
		// public field.
		ErrorDetails details = new ErrorDetails();
        details.Code = StringTable.GetString(1523552610);
        details.HttpStatusCode = System.Net.HttpStatusCode.OK;
		details.Description = StringTable.GetString(1523552592);
		ErrorCodes.OkPrimary = details;
		ErrorDetails details2 = new ErrorDetails();
        details2.Code = StringTable.GetString(1523552564);
        details2.HttpStatusCode = System.Net.HttpStatusCode.OK;
		details2.Description = StringTable.GetString(1523552547);
		ErrorCodes.OkSecondary = details2;
		ErrorDetails details3 = new ErrorDetails();
        details3.Code = StringTable.GetString(1523552527);
        details3.HttpStatusCode = System.Net.HttpStatusCode.BadRequest;
		details3.Description = StringTable.GetString(1523552755);
		ErrorCodes.BadRequestPrimary = details3;
		ErrorDetails details4 = new ErrorDetails();
        details4.Code = StringTable.GetString(1523552728);
        details4.HttpStatusCode = System.Net.HttpStatusCode.BadRequest;
		details4.Description = StringTable.GetString(1523552689);
		ErrorCodes.BadRequestSecondary = details4;
		ErrorDetails details5 = new ErrorDetails();
        details5.Code = StringTable.GetString(1523552652);
        details5.HttpStatusCode = System.Net.HttpStatusCode.BadRequest;
		details5.Description = StringTable.GetString(1523552353);
		ErrorCodes.BadRequestTertiary = details5;
		ErrorDetails details6 = new ErrorDetails();
        details6.Code = StringTable.GetString(1523552307);
        details6.HttpStatusCode = System.Net.HttpStatusCode.BadRequest;
		details6.Description = StringTable.GetString(1523552300);
		ErrorCodes.BadRequestQuaternary = details6;
		ErrorDetails details7 = new ErrorDetails();
        details7.Code = StringTable.GetString(1523552501);
        details7.HttpStatusCode = System.Net.HttpStatusCode.Forbidden;
		details7.Description = StringTable.GetString(1523552495);
		ErrorCodes.ForbiddenPrimary = details7;
		ErrorDetails details8 = new ErrorDetails();
        details8.Code = StringTable.GetString(1523552429);
        details8.HttpStatusCode = System.Net.HttpStatusCode.Forbidden;
		details8.Description = StringTable.GetString(1523552388);
		ErrorCodes.ForbiddenSecondary = details8;
		ErrorDetails details9 = new ErrorDetails();
        details9.Code = StringTable.GetString(1523553115);
        details9.HttpStatusCode = System.Net.HttpStatusCode.Forbidden;
		details9.Description = StringTable.GetString(1523553072);
		ErrorCodes.ForbiddenTertiary = details9;
		ErrorDetails details10 = new ErrorDetails();
        details10.Code = StringTable.GetString(1523553051);
        details10.HttpStatusCode = System.Net.HttpStatusCode.NotFound;
		details10.Description = StringTable.GetString(1523553268);
		ErrorCodes.NotFound = details10;
		ErrorDetails details11 = new ErrorDetails();
        details11.Code = StringTable.GetString(1523553244);
        details11.HttpStatusCode = System.Net.HttpStatusCode.MethodNotAllowed;
		details11.Description = StringTable.GetString(1523553231);
		ErrorCodes.MethodNotAllowed = details11;
		ErrorDetails details12 = new ErrorDetails();
        details12.Code = StringTable.GetString(1523553162);
        details12.HttpStatusCode = System.Net.HttpStatusCode.RequestTimeout;
		details12.Description = StringTable.GetString(1523552865);
		ErrorCodes.RequestTimeout = details12;
		ErrorDetails details13 = new ErrorDetails();
        details13.Code = StringTable.GetString(1523552840);
        details13.HttpStatusCode = System.Net.HttpStatusCode.Conflict;
		details13.Description = StringTable.GetString(1523552807);
		ErrorCodes.Conflict = details13;
		ErrorDetails details14 = new ErrorDetails();
        details14.Code = StringTable.GetString(1523553008);
        // The enum member name keeps the "Requested" prefix that the field name
        // RangeNotSatisfiable drops.
        details14.HttpStatusCode = System.Net.HttpStatusCode.RequestedRangeNotSatisfiable;
		details14.Description = StringTable.GetString(1523553005);
		ErrorCodes.RangeNotSatisfiable = details14;
		ErrorDetails details15 = new ErrorDetails();
        details15.Code = StringTable.GetString(1523552940);
        details15.HttpStatusCode = System.Net.HttpStatusCode.InternalServerError;
		details15.Description = StringTable.GetString(1523552920);
		ErrorCodes.InternalServerError = details15;
		ErrorDetails details16 = new ErrorDetails();
        details16.Code = StringTable.GetString(1523551584);
        details16.HttpStatusCode = System.Net.HttpStatusCode.NotImplemented;
		details16.Description = StringTable.GetString(1523551583);
		ErrorCodes.NotImplemented = details16;
		ErrorDetails details17 = new ErrorDetails();
        details17.Code = StringTable.GetString(1523551526);
        details17.HttpStatusCode = System.Net.HttpStatusCode.ServiceUnavailable;
		details17.Description = StringTable.GetString(1523551513);
		ErrorCodes.ServiceUnavailable = details17;
	}
}
