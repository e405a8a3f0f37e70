/*
 * Defines the fixed set of status entries that the program reports, each pairing a code and a
 * description with the HTTP status sent back to the client. Every entry is a static field built
 * once, in declaration order, when the class is first touched. All users share that one Zhb
 * instance.
 */
using System.Net;
using ZenbeMex;

internal static class ErrorCodes 
{
  /// <summary>
  /// The two success entries map to 200 OK, so callers can report a restore or an insert through
  /// the same Zhb shape as a failure.
  /// </summary>
  public static Zhb RESOURCE_RESTORED = new Zhb()
  {
    Code = iEb.i(-612734214),
    HttpStatusCode = HttpStatusCode.OK,
    Description = iEb.i(-612734232)
  };
  public static Zhb RECORD_INSERTED = new Zhb()
  {
    Code = iEb.i(-612734252),
    HttpStatusCode = HttpStatusCode.OK,
    Description = iEb.i(-612734405)
  };
  /// <summary>
  /// These four entries describe malformed requests: bad paging start or count, missing body, or
  /// unparseable body, all mapped to 400.
  /// </summary>
  public static Zhb INVALID_STARTING_POINT = new Zhb()
  {
    Code = iEb.i(-612734433),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = iEb.i(-612734453)
  };
  public static Zhb INVALID_COUNT = new Zhb()
  {
    Code = iEb.i(-612734368),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = iEb.i(-612734391)
  };
  public static Zhb EMPTY_REQUEST_CONTENT = new Zhb()
  {
    Code = iEb.i(-612734564),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = iEb.i(-612734471)
  };
  public static Zhb INCORRECT_REQUEST_CONTENT = new Zhb()
  {
    Code = iEb.i(-612734517),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = iEb.i(-612734660)
  };
  /// <summary>
  /// Three entries share 403 Forbidden and differ only in code and description. Clients that need
  /// to tell them apart must read Code, not the HTTP status.
  /// </summary>
  public static Zhb FORBIDDEN = new Zhb()
  {
    Code = iEb.i(-612734699),
    HttpStatusCode = HttpStatusCode.Forbidden,
    Description = iEb.i(-612734593)
  };
  public static Zhb STORAGE_NOT_FOUND = new Zhb()
  {
    Code = iEb.i(-612734787),
    HttpStatusCode = HttpStatusCode.Forbidden,
    Description = iEb.i(-612734812)
  };
  public static Zhb QUOTA_EXHAUSTED = new Zhb()
  {
    Code = iEb.i(-612734749),
    HttpStatusCode = HttpStatusCode.Forbidden,
    Description = iEb.i(-612734776)
  };
  public static Zhb RESOURCE_NOT_FOUND = new Zhb()
  {
    Code = iEb.i(-612734941),
    HttpStatusCode = HttpStatusCode.NotFound,
    Description = iEb.i(-612734956)
  };
  public static Zhb METHOD_NOT_ALLOWED = new Zhb()
  {
    Code = iEb.i(-612734868),
    HttpStatusCode = HttpStatusCode.MethodNotAllowed,
    Description = iEb.i(-612734881)
  };
  public static Zhb TIMEOUT = new Zhb()
  {
    Code = iEb.i(-612739182),
    HttpStatusCode = HttpStatusCode.RequestTimeout,
    Description = iEb.i(-612739079)
  };
  /// <summary>
  /// Conflict (409) marks an insert whose record is already present, as opposed to RECORD_INSERTED
  /// above.
  /// </summary>
  public static Zhb RECORD_EXISTS = new Zhb()
  {
    Code = iEb.i(-612739120),
    HttpStatusCode = HttpStatusCode.Conflict,
    Description = iEb.i(-612739129)
  };
  public static Zhb INVALID_RANGE = new Zhb()
  {
    Code = iEb.i(-612739320),
    HttpStatusCode = HttpStatusCode.RequestedRangeNotSatisfiable,
    Description = iEb.i(-612739203)
  };
  /// <summary>
  /// From here the entries are server-side statuses in the 5xx range. QUOTA_EXCEEDED uses 503,
  /// unlike QUOTA_EXHAUSTED, which uses 403.
  /// </summary>
  public static Zhb INTERNAL_SERVER_ERROR = new Zhb()
  {
    Code = iEb.i(-612739396),
    HttpStatusCode = HttpStatusCode.InternalServerError,
    Description = iEb.i(-612739424)
  };
  public static Zhb NOT_IMPLEMENTED = new Zhb()
  {
    Code = iEb.i(-612739336),
    HttpStatusCode = HttpStatusCode.NotImplemented,
    Description = iEb.i(-612739345)
  };
  public static Zhb QUOTA_EXCEEDED = new Zhb()
  {
    Code = iEb.i(-612739386),
    HttpStatusCode = HttpStatusCode.ServiceUnavailable,
    Description = iEb.i(-612739551)
  };
}
