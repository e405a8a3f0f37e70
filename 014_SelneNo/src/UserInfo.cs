/*
 * Plain data holder that pairs an email address with a registration date through get and set
 * properties, with no validation.
 */
using SelneNo;
using System;

internal sealed class UserInfo
{
    private string email;
    private DateTime registrationDate;
    public string Email
    {
        get
        {
            return email;
        }

        set
        {
            email = value;
        }
    }

    public DateTime RegistrationDate
    {
        get
        {
            return registrationDate;
        }

        set
        {
            registrationDate = value;
        }
    }
}
