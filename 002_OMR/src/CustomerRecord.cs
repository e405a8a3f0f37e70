using System;

/// <summary>
/// Contact data for the customer linked to a subscription.
/// </summary>
internal sealed class CustomerRecord
{
    public string Email { get; set; }

    public DateTime RegistrationDate { get; set; }
}
