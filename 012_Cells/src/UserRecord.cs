/*
 * Holds a user's email and registration date in plain get/set properties without any validation.
 */
using System;

internal sealed class UserRecord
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
