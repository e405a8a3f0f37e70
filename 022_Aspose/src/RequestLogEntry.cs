/*
 * Holds one request's log record as settable properties: identity and customer details, HTTP
 * method and bodies, input and output items, timing, outcome and billing results. It has no
 * behaviour, so callers fill and read each field directly.
 */
using System;
using System.Collections.Generic;

internal sealed class RequestLogEntry
{
	public string RequestId { get; set; }
	public string RequestTraceId { get; set; }
	/// <summary>
	/// The nullable identity, customer and subscription fields can stay unset. The counts, dates
	/// and flags further down default to zero, DateTime.MinValue or false.
	/// </summary>
	public long? IdentityUserId { get; set; }
	public string IdentityUserFriendlyId { get; set; }
	public string ClientId { get; set; }
	public long? CustomerId { get; set; }
	public string CustomerIp { get; set; }
	public string CustomerEmail { get; set; }
	public bool? CustomerPaidPlan { get; set; }
	public DateTime? CustomerRegistrationDate { get; set; }
	public long? CustomerSubscription { get; set; }
	public DateTime? SubscriptionSignUpDate { get; set; }
	public string HttpMethod { get; set; }
	public string Request { get; set; }
	public string RequestApiVersion { get; set; }
	public string RequestBody { get; set; }
	public string RequestBodyError { get; set; }
	public string ResponseBody { get; set; }
	public string Parameters { get; set; }
	public string MethodName { get; set; }
	public string Product { get; set; }
	public string Sdk { get; set; }
	/// <summary>
	/// Both lists start null until assigned.
	/// </summary>
	public List<InputItem> InputData { get; set; }
	public List<DefaultRenderingHandler> OutputData { get; set; }
	public long ProcessedVolume { get; set; }
	public DateTime RequestStartDate { get; set; }
	public DateTime RequestEndDate { get; set; }
	public int ProcessedDuration { get; set; }
	public string StackTrace { get; set; }
	public bool ResponseSuccessful { get; set; }
	public string ResponseErrorCode { get; set; }
	public long ResponseHttpCode { get; set; }
	public string Description { get; set; }
	public string BillingVersion { get; set; }
	public bool BillingSuccessfull { get; set; }
	public string BillingResponse { get; set; }
}
