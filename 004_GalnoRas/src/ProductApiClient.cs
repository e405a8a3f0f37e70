/*
 * Builds REST URLs under a base URL, which is read once from the client's credential info. It
 * hands these URLs to SignedApiClient for product lookups and for reading and updating
 * subscriptions.
 */
using System.Collections.Generic;
internal sealed partial class ProductApiClient {
    private readonly SignedApiClient apiClient;
    private readonly string baseUrl;
    public ProductApiClient(SignedApiClient client) {
        apiClient = client;
        baseUrl = client.GetCredentialInfo().GetBaseUrl();
    }
    public ExportState2 GetProduct(long productId) {
        return apiClient.GetProduct(string.Format("{0}/products/{1}", baseUrl, productId));
    }
    /// <summary>
    /// The site argument is replaced by the site derived from publicApiKey whenever that key yields
    /// one. Null page values are formatted as empty query parameters.
    /// </summary>
    public PricingPlanList ListSubscriptions(string site, List<string> statuses, int? pageNumber, int? pageSize, string publicApiKey, string privateApiKey) {
        string status = BuildStatusFilter(statuses);
        string keySite = GetSiteFromKey(publicApiKey);
        if (keySite != null) {
            site = keySite;
        }
        return apiClient.GetPricingPlans(string.Format("{0}/subscriptions/site-{1}?status={2}&pageNumber={3}&pageSize={4}&publicApiKey={5}&privateApiKey={6}", new object[]{baseUrl, site, status, pageNumber, pageSize, publicApiKey, privateApiKey}));
    }
    /// <summary>
    /// A null list produces an empty filter. Otherwise each status is passed to
    /// StringAccumulator.Append in list order.
    /// </summary>
    private string BuildStatusFilter(List<string> statuses) {
        StringAccumulator accumulator = new StringAccumulator();
        accumulator.text = string.Empty;
        if (statuses != null) {
            statuses.ForEach(new System.Action<string>(accumulator.Append));
        }
        return accumulator.text;
    }
    /// <summary>
    /// Takes everything before the final 32 characters, so a 40-character key yields its first 8. A
    /// key that is null, empty or 32 characters or fewer gives null.
    /// </summary>
    private string GetSiteFromKey(string key) {
        if (string.IsNullOrEmpty(key)) {
            return null;
        }
        int length = key.Length - 32;
        if (length <= 0) {
            return null;
        }
        return key.Substring(0, length);
    }
    public void UpdateSubscriptionItems(long subscriptionId, SubscriptionItemList items) {
        apiClient.SendPut(string.Format("{0}/subscriptions/{1}/items", baseUrl, subscriptionId), items);
    }
    public SubscriptionItemList GetSubscriptionItems(long subscriptionId) {
        return apiClient.GetSubscriptionItems(string.Format("{0}/subscriptions/{1}/items", baseUrl, subscriptionId));
    }
    private sealed partial class StringAccumulator {
        public string text;
    }
}
