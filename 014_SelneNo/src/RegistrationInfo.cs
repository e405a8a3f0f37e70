using System;

/// <summary>
/// Plain data holder for a registration email and date.
/// </summary>
internal sealed class RegistrationInfo
{
    public RegistrationInfo()
        {
        }

    public string Email { get; set; }
    public DateTime RegistrationDate { get; set; }
}
