/*
 * Holds an email string and a registration DateTime through plain properties with no checks;
 * unset, the email is null and the date is DateTime.MinValue.
 */
using System;

internal sealed class RegistrationInfo
{
    private string email;
    private DateTime registrationDate;

    public RegistrationInfo()
    {
    }

    public string Email
    {
        get
        {
            return this.email;
        }
        set
        {
            this.email = value;
        }
    }

    public DateTime RegistrationDate
    {
        get
        {
            return this.registrationDate;
        }
        set
        {
            this.registrationDate = value;
        }
    }
}
