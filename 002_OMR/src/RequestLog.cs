/*
 * Property bag describing one API request for logging. It covers request identifiers, customer and
 * subscription details, the HTTP method, request and response bodies, input and output data,
 * processed volume and timing, error details and the billing outcome. It has no behaviour, so
 * callers set and read every value.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

internal sealed class RequestLog
{
    /// <summary>
    /// The nullable identifiers, customer fields and registration date can stay unset when a
    /// request has no known identity or customer.
    /// </summary>
    public string RequestId { get; set; }    public string RequestTraceId { get; set; }    public long? IdentityUserId { get; set; }    public string IdentityUserFriendlyId { get; set; }    public string ClientId { get; set; }    public long? CustomerId { get; set; }    public string CustomerIp { get; set; }    public string CustomerEmail { get; set; }    public bool? CustomerPaidPlan { get; set; }    public DateTime? CustomerRegistrationDate { get; set; }
    public long? CustomerSubscription { get; set; }    public DateTime? SubscriptionSignUpDate { get; set; }    public string HttpMethod { get; set; }    public string Request { get; set; }    public string RequestApiVersion { get; set; }    public string RequestBody { get; set; }
    public string RequestBodyError { get; set; }    public string ResponseBody { get; set; }    public string Parameters { get; set; }
    /// <summary>
    /// Unlike the nullable fields above, the numeric, boolean and DateTime properties here are
    /// non-nullable and hold zero, false or DateTime.MinValue when not set.
    /// </summary>
    public string MethodName { get; set; }    public string Product { get; set; }    public string Sdk { get; set; }    public List<PassThroughDesigner> InputData { get; set; }    public List<LayoutStub> OutputData { get; set; }    public long ProcessedVolume { get; set; }    public DateTime RequestStartDate { get; set; }    public DateTime RequestEndDate { get; set; }    public int ProcessedDuration { get; set; }    public string StackTrace { get; set; }    public bool ResponseSuccessful { get; set; }    public string ResponseErrorCode { get; set; }    public long ResponseHttpCode { get; set; }    public string Description { get; set; }    public string BillingVersion { get; set; }    public bool BillingSuccessfull { get; set; }    public string BillingResponse { get; set; }
}
