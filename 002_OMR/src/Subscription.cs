using System;

/// <summary>
/// A subscription record tying a user, payment status, plan and customer together.
/// </summary>
internal sealed class Subscription
{
    public long Id { get; set; }

    public long? IdentityUserId { get; set; }

    public Guid? IdentityUserFriendlyId { get; set; }

    public bool IsPaid { get; set; }

    public long? CustomerId { get; set; }

    public ProductInfo PaymentPlan { get; set; }

    public CustomerRecord Customer { get; set; }
}
