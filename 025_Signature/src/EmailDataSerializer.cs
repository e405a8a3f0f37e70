using System;
using System.Text.RegularExpressions;

using GalnoRas.Signature.Domain.Extensions;

/// <summary>
/// Provides methods for serializing and deserializing <see cref="IDataSerializer"/> data.
/// For internal use only.
/// </summary>
internal sealed class EmailDataSerializer : IDataSerializer
{
	#region Public Methods

	/// <summary>
	/// Serializes data into a string. Serialized data can vary and depend on supplied data.
	/// </summary>
	public string Serialize(object data)
	{
		// Input that is not an Email yields an empty string rather than an exception.
		string value = string.Empty;
		Email email = data as Email;
		if (email != null)
		{
			value = string.Format(StringDecryptor.GetString(-2029205176), email.Address, email.Subject, email.Body);
		}
		return value;
	}

	/// <summary>
	/// Deserializes the specified string to an instance of the specified type. 
	/// </summary>
	public T Deserialize<T>(string value) where T : class
	{
		// T needs a public parameterless constructor, or Activator throws. A non-Email T, or a
		// value the pattern does not match, comes back as a default instance.
		T resObject = (T)Activator.CreateInstance(typeof(T));

		if (resObject is Email)
		{
			// The pattern must accept what Serialize writes for Address, Subject and Body for a
			// round trip to work.
			Regex regex = new Regex(StringDecryptor.GetString(-2029205151));
			Match match = regex.Match(value);
			if (match.Success)
			{
				(resObject as Email).Address = match.Groups[StringDecryptor.GetString(-2029204784)].Value;
				(resObject as Email).Subject = match.Groups[StringDecryptor.GetString(-2029204795)].Value;
				(resObject as Email).Body = match.Groups[StringDecryptor.GetString(-2029204738)].Value;
			}
		}
		return resObject;
	}
	#endregion
}
