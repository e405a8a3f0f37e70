/*
 * Holds a fixed set of shared ErrorResponse instances, each pairing a code and a description from
 * StringTable with an HTTP status code. The values are created once, when the class is first used.
 * The fields are public and not read-only, so assigning to one, or changing an instance's
 * properties, changes what every later caller gets.
 */
using System.Net;

internal static class ErrorResponses
{
  /// <summary>
  /// The two OK entries both have status 200 and differ only in their code and description.
  /// </summary>
  public static ErrorResponse OkResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109237218),
    HttpStatusCode = HttpStatusCode.OK,
    Description = StringTable.DecodeString(2109237228)
  };
  /// <summary>
  /// Every value is decoded during type initialization, so an exception from DecodeString surfaces
  /// as a TypeInitializationException on first use of the class.
  /// </summary>
  public static ErrorResponse OkAltResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109237000),
    HttpStatusCode = HttpStatusCode.OK,
    Description = StringTable.DecodeString(2109237053)
  };
  /// <summary>
  /// Four entries map to status 400; callers tell them apart by code and description, not by
  /// HttpStatusCode.
  /// </summary>
  public static ErrorResponse BadRequestResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109237057),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = StringTable.DecodeString(2109237069)
  };
  public static ErrorResponse BadRequestAltResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236884),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = StringTable.DecodeString(2109236879)
  };
  public static ErrorResponse BadRequestThirdResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236928),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = StringTable.DecodeString(2109236991)
  };
  public static ErrorResponse BadRequestFourthResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236749),
    HttpStatusCode = HttpStatusCode.BadRequest,
    Description = StringTable.DecodeString(2109236768)
  };
  /// <summary>
  /// Three entries map to status 403, again told apart only by code and description.
  /// </summary>
  public static ErrorResponse ForbiddenResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236811),
    HttpStatusCode = HttpStatusCode.Forbidden,
    Description = StringTable.DecodeString(2109236833)
  };
  public static ErrorResponse ForbiddenAltResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236643),
    HttpStatusCode = HttpStatusCode.Forbidden,
    Description = StringTable.DecodeString(2109236696)
  };
  public static ErrorResponse ForbiddenThirdResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236501),
    HttpStatusCode = HttpStatusCode.Forbidden,
    Description = StringTable.DecodeString(2109236492)
  };
  /// <summary>
  /// Each remaining entry has its own status: 404, 405, 408, 409, 416, 500, 501 and 503, in that
  /// order.
  /// </summary>
  public static ErrorResponse NotFoundResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236565),
    HttpStatusCode = HttpStatusCode.NotFound,
    Description = StringTable.DecodeString(2109236552)
  };
  public static ErrorResponse MethodNotAllowedResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236368),
    HttpStatusCode = HttpStatusCode.MethodNotAllowed,
    Description = StringTable.DecodeString(2109236353)
  };
  public static ErrorResponse RequestTimeoutResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236426),
    HttpStatusCode = HttpStatusCode.RequestTimeout,
    Description = StringTable.DecodeString(2109236479)
  };
  public static ErrorResponse ConflictResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236228),
    HttpStatusCode = HttpStatusCode.Conflict,
    Description = StringTable.DecodeString(2109236281)
  };
  /// <summary>
  /// RequestedRangeNotSatisfiable is the HttpStatusCode member for status 416.
  /// </summary>
  public static ErrorResponse RangeNotSatisfiableResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109236300),
    HttpStatusCode = HttpStatusCode.RequestedRangeNotSatisfiable,
    Description = StringTable.DecodeString(2109236323)
  };
  public static ErrorResponse InternalErrorResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109242272),
    HttpStatusCode = HttpStatusCode.InternalServerError,
    Description = StringTable.DecodeString(2109242324)
  };
  public static ErrorResponse NotImplementedResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109242364),
    HttpStatusCode = HttpStatusCode.NotImplemented,
    Description = StringTable.DecodeString(2109242129)
  };
  public static ErrorResponse ServiceUnavailableResponse = new ErrorResponse()
  {
    Code = StringTable.DecodeString(2109242174),
    HttpStatusCode = HttpStatusCode.ServiceUnavailable,
    Description = StringTable.DecodeString(2109242199)
  };
}
