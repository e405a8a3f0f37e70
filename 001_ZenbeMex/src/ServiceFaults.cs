/*
 * Defines a fixed table of service fault descriptors. Each one pairs a code and a description,
 * both fetched through YFP.O when the type initializes, with an HTTP status from System.Net. Each
 * field holds one bCs instance that is created once and shared by every caller that reads it.
 * Several entries carry the same status, so callers must compare Code or Description, not
 * HttpStatusCode, to tell them apart.
 */
using System.Net;

/// <summary>
/// Service fault descriptors with their HTTP status codes.
/// </summary>
internal static class ServiceFaults
{
    /// <summary>
    /// This entry and OkSecondary both report 200 OK and differ only in their code and description.
    /// </summary>
    public static bCs Ok = new bCs { Code = YFP.O(-746264946), HttpStatusCode = HttpStatusCode.OK, Description = YFP.O(-746264964) };

    public static bCs OkSecondary = new bCs { Code = YFP.O(-746265008), HttpStatusCode = HttpStatusCode.OK, Description = YFP.O(-746265011) };

    /// <summary>
    /// Four entries, from here through BadRequestQuaternary, map to 400 Bad Request and are told
    /// apart only by code and description.
    /// </summary>
    public static bCs BadRequest = new bCs { Code = YFP.O(-745990168), HttpStatusCode = HttpStatusCode.BadRequest, Description = YFP.O(-746265047) };

    public static bCs BadRequestSecondary = new bCs { Code = YFP.O(-746264592), HttpStatusCode = HttpStatusCode.BadRequest, Description = YFP.O(-746264593) };

    public static bCs BadRequestTertiary = new bCs { Code = YFP.O(-746264668), HttpStatusCode = HttpStatusCode.BadRequest, Description = YFP.O(-746264673) };

    public static bCs BadRequestQuaternary = new bCs { Code = YFP.O(-746264727), HttpStatusCode = HttpStatusCode.BadRequest, Description = YFP.O(-746264764) };

    /// <summary>
    /// Three entries, from here through ForbiddenTertiary, map to 403 Forbidden.
    /// </summary>
    public static bCs Forbidden = new bCs { Code = YFP.O(-746264797), HttpStatusCode = HttpStatusCode.Forbidden, Description = YFP.O(-746264827) };

    public static bCs ForbiddenSecondary = new bCs { Code = YFP.O(-746265381), HttpStatusCode = HttpStatusCode.Forbidden, Description = YFP.O(-746265412) };

    public static bCs ForbiddenTertiary = new bCs { Code = YFP.O(-746265487), HttpStatusCode = HttpStatusCode.Forbidden, Description = YFP.O(-746265496) };

    public static bCs NotFound = new bCs { Code = YFP.O(-746265551), HttpStatusCode = HttpStatusCode.NotFound, Description = YFP.O(-746265556) };

    public static bCs MethodNotAllowed = new bCs { Code = YFP.O(-746265100), HttpStatusCode = HttpStatusCode.MethodNotAllowed, Description = YFP.O(-746265115) };

    public static bCs RequestTimeout = new bCs { Code = YFP.O(-746265182), HttpStatusCode = HttpStatusCode.RequestTimeout, Description = YFP.O(-746265185) };

    public static bCs Conflict = new bCs { Code = YFP.O(-746265248), HttpStatusCode = HttpStatusCode.Conflict, Description = YFP.O(-746265251) };

    /// <summary>
    /// Uses the framework's RequestedRangeNotSatisfiable member, status 416, under a shorter field
    /// name.
    /// </summary>
    public static bCs RangeNotSatisfiable = new bCs { Code = YFP.O(-746265304), HttpStatusCode = HttpStatusCode.RequestedRangeNotSatisfiable, Description = YFP.O(-746265317) };

    /// <summary>
    /// The last three entries cover the server-side statuses 500, 501 and 503.
    /// </summary>
    public static bCs InternalServerError = new bCs { Code = YFP.O(-746263868), HttpStatusCode = HttpStatusCode.InternalServerError, Description = YFP.O(-746263888) };

    public static bCs NotImplemented = new bCs { Code = YFP.O(-746263912), HttpStatusCode = HttpStatusCode.NotImplemented, Description = YFP.O(-746263947) };

    public static bCs ServiceUnavailable = new bCs { Code = YFP.O(-746263970), HttpStatusCode = HttpStatusCode.ServiceUnavailable, Description = YFP.O(-746264009) };
}
