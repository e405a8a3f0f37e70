/*
 * A mutable record describing one handled request. It holds identity and customer details, the
 * HTTP method, request and response bodies, input and output data items, timing, processed volume,
 * error information, and billing and metering results. Every property stores and returns its field
 * directly, with no validation, conversion or copying.
 */
using System;
using System.Collections.Generic;
internal sealed class RequestLog {
private string requestId;
private string requestTraceId;
/// <summary>
/// Nullable, so an unset user id stays null instead of 0.
/// </summary>
private long? identityUserId;
private string identityUserFriendlyId;
private string clientId;
private long? customerId;
private string customerIp;
private string customerEmail;
/// <summary>
/// Null means the paid-plan state was never set, which is distinct from false.
/// </summary>
private bool? customerPaidPlan;
/// <summary>
/// Nullable date, so a record without a registration date keeps null rather than DateTime.MinValue.
/// </summary>
private DateTime? customerRegistrationDate;
private long? customerSubscription;
private DateTime? subscriptionSignUpDate;
private string httpMethod;
private string request;
private string requestApiVersion;
private string requestBody;
/// <summary>
/// Kept apart from requestBody, so a body and any error reported for it can be stored side by side.
/// </summary>
private string requestBodyError;
private string responseBody;
private string parameters;
private string methodName;
private string product;
private string sdk;
/// <summary>
/// Both lists stay null until assigned. The getters hand back the stored list itself, so changes
/// made through them show up in this record.
/// </summary>
private List<InputDataItem> inputData;
private List<OutputDataItem> outputData;
/// <summary>
/// A plain long, so it reads 0 when never set.
/// </summary>
private long processedVolume;
/// <summary>
/// Non-nullable, so an unset start or end date reads as DateTime.MinValue.
/// </summary>
private DateTime requestStartDate;
private DateTime requestEndDate;
/// <summary>
/// An int that is stored separately from the two dates and is never computed from them here.
/// </summary>
private int processedDuration;
private string stackTrace;
/// <summary>
/// Defaults to false until set, so a record that is never filled in reads as unsuccessful.
/// </summary>
private bool responseSuccessful;
private string responseErrorCode;
/// <summary>
/// The HTTP status is held as a long and defaults to 0 when not set.
/// </summary>
private long responseHttpCode;
private string description;
private string billingVersion;
/// <summary>
/// Defaults to false. billingResponse holds any accompanying text separately.
/// </summary>
private bool billingSuccessfull;
private string billingResponse;
/// <summary>
/// A free-form string stored as given, like billingVersion.
/// </summary>
private string meteredVersion;
public RequestLog() {
}
public string RequestId {
get {
return requestId;
}
set {
requestId = value;
}
}
public string RequestTraceId {
get {
return requestTraceId;
}
set {
requestTraceId = value;
}
}
public long? IdentityUserId {
get {
return identityUserId;
}
set {
identityUserId = value;
}
}
public string IdentityUserFriendlyId {
get {
return identityUserFriendlyId;
}
set {
identityUserFriendlyId = value;
}
}
public string ClientId {
get {
return clientId;
}
set {
clientId = value;
}
}
public long? CustomerId {
get {
return customerId;
}
set {
customerId = value;
}
}
public string CustomerIp {
get {
return customerIp;
}
set {
customerIp = value;
}
}
public string CustomerEmail {
get {
return customerEmail;
}
set {
customerEmail = value;
}
}
public bool? CustomerPaidPlan {
get {
return customerPaidPlan;
}
set {
customerPaidPlan = value;
}
}
public DateTime? CustomerRegistrationDate {
get {
return customerRegistrationDate;
}
set {
customerRegistrationDate = value;
}
}
public long? CustomerSubscription {
get {
return customerSubscription;
}
set {
customerSubscription = value;
}
}
public DateTime? SubscriptionSignUpDate {
get {
return subscriptionSignUpDate;
}
set {
subscriptionSignUpDate = value;
}
}
public string HttpMethod {
get {
return httpMethod;
}
set {
httpMethod = value;
}
}
public string Request {
get {
return request;
}
set {
request = value;
}
}
public string RequestApiVersion {
get {
return requestApiVersion;
}
set {
requestApiVersion = value;
}
}
public string RequestBody {
get {
return requestBody;
}
set {
requestBody = value;
}
}
public string RequestBodyError {
get {
return requestBodyError;
}
set {
requestBodyError = value;
}
}
public string ResponseBody {
get {
return responseBody;
}
set {
responseBody = value;
}
}
public string Parameters {
get {
return parameters;
}
set {
parameters = value;
}
}
public string MethodName {
get {
return methodName;
}
set {
methodName = value;
}
}
public string Product {
get {
return product;
}
set {
product = value;
}
}
public string Sdk {
get {
return sdk;
}
set {
sdk = value;
}
}
public List<InputDataItem> InputData {
get {
return inputData;
}
set {
inputData = value;
}
}
public List<OutputDataItem> OutputData {
get {
return outputData;
}
set {
outputData = value;
}
}
public long ProcessedVolume {
get {
return processedVolume;
}
set {
processedVolume = value;
}
}
public DateTime RequestStartDate {
get {
return requestStartDate;
}
set {
requestStartDate = value;
}
}
public DateTime RequestEndDate {
get {
return requestEndDate;
}
set {
requestEndDate = value;
}
}
public int ProcessedDuration {
get {
return processedDuration;
}
set {
processedDuration = value;
}
}
public string StackTrace {
get {
return stackTrace;
}
set {
stackTrace = value;
}
}
public bool ResponseSuccessful {
get {
return responseSuccessful;
}
set {
responseSuccessful = value;
}
}
public string ResponseErrorCode {
get {
return responseErrorCode;
}
set {
responseErrorCode = value;
}
}
public long ResponseHttpCode {
get {
return responseHttpCode;
}
set {
responseHttpCode = value;
}
}
public string Description {
get {
return description;
}
set {
description = value;
}
}
public string BillingVersion {
get {
return billingVersion;
}
set {
billingVersion = value;
}
}
public bool BillingSuccessfull {
get {
return billingSuccessfull;
}
set {
billingSuccessfull = value;
}
}
public string BillingResponse {
get {
return billingResponse;
}
set {
billingResponse = value;
}
}
public string MeteredVersion {
get {
return meteredVersion;
}
set {
meteredVersion = value;
}
}
}
