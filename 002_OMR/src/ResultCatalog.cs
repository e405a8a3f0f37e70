/*
 * Predefined ApiErrorInfo values, each pairing an HTTP status with a code and a description
 * resolved from the string table when the class is first used. The fields are public, static and
 * not readonly, so every caller shares the same instances and can change or replace them. Several
 * entries share one status and differ only in code and description.
 */
using System.Net;

internal static class ResultCatalog
{
    /// <summary>
    /// First of two entries that carry 200 OK.
    /// </summary>
    public static ApiErrorInfo OkResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098465953),
        HttpStatusCode = HttpStatusCode.OK,
        Description = StringResolver.Lookup(-1098465875)
    };

    public static ApiErrorInfo OkAlternate = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098465919),
        HttpStatusCode = HttpStatusCode.OK,
        Description = StringResolver.Lookup(-1098465892)
    };

    /// <summary>
    /// Four entries share 400 Bad Request; callers tell them apart only by Code and Description.
    /// </summary>
    public static ApiErrorInfo BadRequestResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098465800),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringResolver.Lookup(-1098465844)
    };

    public static ApiErrorInfo BadRequestSecondary = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098466251),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringResolver.Lookup(-1098466302)
    };

    public static ApiErrorInfo BadRequestThird = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098466183),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringResolver.Lookup(-1098466222)
    };

    public static ApiErrorInfo BadRequestFourth = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098466164),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringResolver.Lookup(-1098466151)
    };

    /// <summary>
    /// Three entries share 403 Forbidden.
    /// </summary>
    public static ApiErrorInfo ForbiddenResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098466106),
        HttpStatusCode = HttpStatusCode.Forbidden,
        Description = StringResolver.Lookup(-1098466088)
    };

    public static ApiErrorInfo ForbiddenSecondary = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098472674),
        HttpStatusCode = HttpStatusCode.Forbidden,
        Description = StringResolver.Lookup(-1098472591)
    };

    public static ApiErrorInfo ForbiddenThird = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098472524),
        HttpStatusCode = HttpStatusCode.Forbidden,
        Description = StringResolver.Lookup(-1098472563)
    };

    /// <summary>
    /// Each of the following entries maps a single status: 404, 405, 408, 409, 416, 500, 501 and
    /// 503.
    /// </summary>
    public static ApiErrorInfo NotFoundResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098472460),
        HttpStatusCode = HttpStatusCode.NotFound,
        Description = StringResolver.Lookup(-1098472511)
    };

    public static ApiErrorInfo MethodNotAllowedResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098472919),
        HttpStatusCode = HttpStatusCode.MethodNotAllowed,
        Description = StringResolver.Lookup(-1098472904)
    };

    public static ApiErrorInfo RequestTimeoutResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098472889),
        HttpStatusCode = HttpStatusCode.RequestTimeout,
        Description = StringResolver.Lookup(-1098472878)
    };

    public static ApiErrorInfo ConflictResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098472827),
        HttpStatusCode = HttpStatusCode.Conflict,
        Description = StringResolver.Lookup(-1098472816)
    };

    /// <summary>
    /// Uses HttpStatusCode.RequestedRangeNotSatisfiable, which is status 416.
    /// </summary>
    public static ApiErrorInfo RangeNotSatisfiableResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098472755),
        HttpStatusCode = HttpStatusCode.RequestedRangeNotSatisfiable,
        Description = StringResolver.Lookup(-1098472738)
    };

    /// <summary>
    /// Entry for 500 Internal Server Error.
    /// </summary>
    public static ApiErrorInfo InternalErrorResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098473191),
        HttpStatusCode = HttpStatusCode.InternalServerError,
        Description = StringResolver.Lookup(-1098473099)
    };

    public static ApiErrorInfo NotImplementedResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098473123),
        HttpStatusCode = HttpStatusCode.NotImplemented,
        Description = StringResolver.Lookup(-1098473048)
    };

    /// <summary>
    /// Entry for 503 Service Unavailable.
    /// </summary>
    public static ApiErrorInfo ServiceUnavailableResult = new ApiErrorInfo
    {
        Code = StringResolver.Lookup(-1098473069),
        HttpStatusCode = HttpStatusCode.ServiceUnavailable,
        Description = StringResolver.Lookup(-1098472982)
    };
}
