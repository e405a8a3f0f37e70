/*
 * Holds an email address and a registration date as plain read-write properties with no
 * validation; the date defaults to DateTime.MinValue.
 */
using System;
internal sealed class RegistrationInfo {
    private string email;
    private DateTime registrationDate;
    public string Email {
        get {
            return email;
        }
        set {
            email = value;
        }
    }
    public DateTime RegistrationDate {
        get {
            return registrationDate;
        }
        set {
            registrationDate = value;
        }
    }
}
