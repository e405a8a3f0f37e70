/*
 * Shared catalogue of service error descriptors. Each one pairs a code string and a description
 * from the string table with the HTTP status it maps to. Every field is a single instance built
 * during type initialization, so all readers of a field get the same object. Several entries share
 * a status and differ only in their code and description.
 */
using System;
using System.Net;

internal static class HttpErrorDefinitions
{
    /// <summary>
    /// Success
    /// </summary>
    public static ErrorInfo2 Success = new ErrorInfo2()
    {
        Code = StringTable.szd(1625707288),
        HttpStatusCode = HttpStatusCode.OK,
        Description = StringTable.szd(1625707286)
    };

    /// <summary>
    /// A second 200 OK entry, with its own code and description.
    /// </summary>
    public static ErrorInfo2 SuccessWithBody = new ErrorInfo2()
    {
        Code = StringTable.szd(1625707506),
        HttpStatusCode = HttpStatusCode.OK,
        Description = StringTable.szd(1625707495)
    };

    /// <summary>
    /// 400 Bad Request. This entry and the next three share that status.
    /// </summary>
    public static ErrorInfo2 InvalidRequest = new ErrorInfo2()
    {
        Code = StringTable.szd(1625707451),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringTable.szd(1625707447)
    };

    /// <summary>
    /// Also 400 Bad Request, under its own code and description.
    /// </summary>
    public static ErrorInfo2 MissingParameter = new ErrorInfo2()
    {
        Code = StringTable.szd(1625707406),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringTable.szd(1625707125)
    };

    /// <summary>
    /// Also 400 Bad Request, with a separate code and description.
    /// </summary>
    public static ErrorInfo2 BadFormat = new ErrorInfo2()
    {
        Code = StringTable.szd(1625707066),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringTable.szd(1625707045)
    };

    /// <summary>
    /// The last of the four 400 Bad Request entries.
    /// </summary>
    public static ErrorInfo2 InvalidValue = new ErrorInfo2()
    {
        Code = StringTable.szd(1625707255),
        HttpStatusCode = HttpStatusCode.BadRequest,
        Description = StringTable.szd(1625707226)
    };

    /// <summary>
    /// 403 Forbidden, shared with the two entries that follow.
    /// </summary>
    public static ErrorInfo2 ForbiddenAccess = new ErrorInfo2()
    {
        Code = StringTable.szd(1625707185),
        HttpStatusCode = HttpStatusCode.Forbidden,
        Description = StringTable.szd(1625707163)
    };

    /// <summary>
    /// Also 403 Forbidden; only its code and description differ.
    /// </summary>
    public static ErrorInfo2 ForbiddenOperation = new ErrorInfo2()
    {
        Code = StringTable.szd(1625706841),
        HttpStatusCode = HttpStatusCode.Forbidden,
        Description = StringTable.szd(1625706818)
    };

    /// <summary>
    /// The third 403 Forbidden entry, with its own code.
    /// </summary>
    public static ErrorInfo2 ForbiddenLicense = new ErrorInfo2()
    {
        Code = StringTable.szd(1625706767),
        HttpStatusCode = HttpStatusCode.Forbidden,
        Description = StringTable.szd(1625706998)
    };

    /// <summary>
    /// Maps to 404 Not Found.
    /// </summary>
    public static ErrorInfo2 ResourceNotFound = new ErrorInfo2()
    {
        Code = StringTable.szd(1625706959),
        HttpStatusCode = HttpStatusCode.NotFound,
        Description = StringTable.szd(1625706930)
    };

    /// <summary>
    /// Maps to 405 Method Not Allowed.
    /// </summary>
    public static ErrorInfo2 MethodNotAllowed = new ErrorInfo2()
    {
        Code = StringTable.szd(1625706890),
        HttpStatusCode = HttpStatusCode.MethodNotAllowed,
        Description = StringTable.szd(1625706619)
    };

    /// <summary>
    /// Maps to 408 Request Timeout.
    /// </summary>
    public static ErrorInfo2 RequestTimedOut = new ErrorInfo2()
    {
        Code = StringTable.szd(1625706544),
        HttpStatusCode = HttpStatusCode.RequestTimeout,
        Description = StringTable.szd(1625706533)
    };

    /// <summary>
    /// Data conflict
    /// </summary>
    public static ErrorInfo2 ConflictingState = new ErrorInfo2()
    {
        Code = StringTable.szd(1625706750),
        HttpStatusCode = HttpStatusCode.Conflict,
        Description = StringTable.szd(1625706723)
    };

    /// <summary>
    /// Requested Range Not Satisfiable
    /// </summary>
    public static ErrorInfo2 RangeNotSatisfiable = new ErrorInfo2()
    {
        Code = StringTable.szd(1625706678),
        HttpStatusCode = HttpStatusCode.RequestedRangeNotSatisfiable,
        Description = StringTable.szd(1625706649)
    };

    /// <summary>
    /// Internal service error
    /// </summary>
    public static ErrorInfo2 InternalServiceError = new ErrorInfo2()
    {
        Code = StringTable.szd(1625710426),
        HttpStatusCode = HttpStatusCode.InternalServerError,
        Description = StringTable.szd(1625710414)
    };

    /// <summary>
    /// Not implemented
    /// </summary>
    public static ErrorInfo2 NotImplementedError = new ErrorInfo2()
    {
        Code = StringTable.szd(1625710374),
        HttpStatusCode = HttpStatusCode.NotImplemented,
        Description = StringTable.szd(1625710347)
    };

    /// <summary>
    /// Maps to 503 Service Unavailable; no other entry uses that status.
    /// </summary>
    public static ErrorInfo2 ServiceUnavailable = new ErrorInfo2()
    {
        Code = StringTable.szd(1625710564),
        HttpStatusCode = HttpStatusCode.ServiceUnavailable,
        Description = StringTable.szd(1625710541)
    };
}
