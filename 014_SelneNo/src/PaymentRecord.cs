/*
 * Plain data holder for a payment: its id, optional identity user ids, a paid flag, an optional
 * customer id, and linked plan and customer objects.
 */
using System;

internal sealed class PaymentRecord
{
	public long Id { get; set; }

	public long? IdentityUserId { get; set; }

	public Guid? IdentityUserFriendlyId { get; set; }

	public bool IsPaid { get; set; }

	public long? CustomerId { get; set; }

	public ProductInfo PaymentPlan { get; set; }

	public UserInfo Customer { get; set; }
}
