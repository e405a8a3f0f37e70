/*
 * Holds one shared ErrorInfo per predefined response, each pairing a code and description read
 * from resource strings with an HTTP status code from System.Net. The static constructor builds
 * every entry once, before the class is first used, and the fields then hand out those same
 * instances. Several entries share a status code and differ only in their code and description
 * text.
 */
using System.Net;

/// <summary>
/// Predefined error responses with their HTTP status codes.
/// </summary>
internal static class ErrorCatalog
{
    /// <summary>
    /// Both success entries carry status 200 OK and differ only in code and description.
    /// </summary>
    public static ErrorInfo SuccessPrimary;

    public static ErrorInfo SuccessSecondary;

    /// <summary>
    /// Four entries share status 400 Bad Request; callers choose among them by the code and
    /// description they need.
    /// </summary>
    public static ErrorInfo BadRequestPrimary;

    public static ErrorInfo BadRequestSecondary;

    public static ErrorInfo BadRequestTertiary;

    public static ErrorInfo BadRequestQuaternary;

    /// <summary>
    /// Three entries share status 403 Forbidden and differ only in text.
    /// </summary>
    public static ErrorInfo ForbiddenPrimary;

    public static ErrorInfo ForbiddenSecondary;

    public static ErrorInfo ForbiddenTertiary;

    /// <summary>
    /// The remaining entries each map to a distinct status code, from 404 through 503.
    /// </summary>
    public static ErrorInfo NotFound;

    public static ErrorInfo MethodNotAllowed;

    public static ErrorInfo RequestTimeout;

    public static ErrorInfo Conflict;

    public static ErrorInfo RangeNotSatisfiable;

    public static ErrorInfo InternalServerError;

    public static ErrorInfo NotImplemented;

    public static ErrorInfo ServiceUnavailable;

    /// <summary>
    /// Runs once, before the first access to any field, so every field is set before it can be
    /// read; each description is read through the same resource lookup as its code.
    /// </summary>
    static ErrorCatalog()
    {
        SuccessPrimary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967416), HttpStatusCode = HttpStatusCode.OK, Description = ResourceStrings2.GetString(-922967398) };
        SuccessSecondary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967426), HttpStatusCode = HttpStatusCode.OK, Description = ResourceStrings2.GetString(-922967479) };
        BadRequestPrimary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967499), HttpStatusCode = HttpStatusCode.BadRequest, Description = ResourceStrings2.GetString(-922967495) };
        BadRequestSecondary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967070), HttpStatusCode = HttpStatusCode.BadRequest, Description = ResourceStrings2.GetString(-922967045) };
        BadRequestTertiary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967114), HttpStatusCode = HttpStatusCode.BadRequest, Description = ResourceStrings2.GetString(-922967157) };
        BadRequestQuaternary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967175), HttpStatusCode = HttpStatusCode.BadRequest, Description = ResourceStrings2.GetString(-922967210) };
        ForbiddenPrimary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967233), HttpStatusCode = HttpStatusCode.Forbidden, Description = ResourceStrings2.GetString(-922967275) };
        ForbiddenSecondary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966825), HttpStatusCode = HttpStatusCode.Forbidden, Description = ResourceStrings2.GetString(-922966866) };
        ForbiddenTertiary = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966943), HttpStatusCode = HttpStatusCode.Forbidden, Description = ResourceStrings2.GetString(-922966918) };
        NotFound = new ErrorInfo() { Code = ResourceStrings2.GetString(-922967007), HttpStatusCode = HttpStatusCode.NotFound, Description = ResourceStrings2.GetString(-922966978) };
        MethodNotAllowed = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966554), HttpStatusCode = HttpStatusCode.MethodNotAllowed, Description = ResourceStrings2.GetString(-922966539) };
        RequestTimeout = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966608), HttpStatusCode = HttpStatusCode.RequestTimeout, Description = ResourceStrings2.GetString(-922966645) };
        Conflict = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966670), HttpStatusCode = HttpStatusCode.Conflict, Description = ResourceStrings2.GetString(-922966707) };
        RangeNotSatisfiable = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966726), HttpStatusCode = HttpStatusCode.RequestedRangeNotSatisfiable, Description = ResourceStrings2.GetString(-922966761) };
        InternalServerError = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966314), HttpStatusCode = HttpStatusCode.InternalServerError, Description = ResourceStrings2.GetString(-922966366) };
        NotImplemented = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966390), HttpStatusCode = HttpStatusCode.NotImplemented, Description = ResourceStrings2.GetString(-922966427) };
        ServiceUnavailable = new ErrorInfo() { Code = ResourceStrings2.GetString(-922966452), HttpStatusCode = HttpStatusCode.ServiceUnavailable, Description = ResourceStrings2.GetString(-922966493) };
    }
}
