/*
 * Adds a per-request challenge header and verifies the server's reply. ApplyRequestHeader stores a
 * check string built from the current time and a new GUID. VerifyResponse requires that exact
 * string echoed in a response header, with its parts parsing back to the same time and GUID, plus
 * a signature header that verifies over the response body followed by the time and GUID bytes.
 * Every failed check throws HttpStatusException with status 401. Verification always uses the
 * values from the most recent ApplyRequestHeader on this instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;

internal sealed class ChallengeResponseHandler : IRequestPart
{

	public ChallengeResponseHandler() { }
	public string Normalize(string inputUrl)
	{
		return inputUrl;
	}

	public void ApplyRequestHeader(WebRequest request, Stream requestStream)
	{
		_checkString = CreateCheckString();
		request.Headers.Add(StringResolver.Lookup(-1098467307), _checkString);
	}

	public void VerifyResponse(HttpWebResponse response, Stream responseStream)
	{
		// The stream must be a MemoryStream, otherwise the cast throws; its whole buffer is taken
		// as the response body.
		CheckResponse(response, ((MemoryStream)responseStream).ToArray());
	}
	
	private string CreateCheckString()
	{
		_checkGuid = Guid.NewGuid();
		_checkStringDatetime = DateTime.Now;
		// The GUID is written in its default 36-character hyphenated form.
		string checkString = _checkStringDatetime.ToString(StringResolver.Lookup(-1098467303)) + StringResolver.Lookup(-1098457817) 
		                          + _checkGuid.ToString();
		return checkString;
	}


	private void CheckResponse(HttpWebResponse response, byte[] responseData)
	{
		string responseCheckString = response.GetResponseHeader(StringResolver.Lookup(-1098467307));
		
		if (string.IsNullOrEmpty(responseCheckString) 
		    || !responseCheckString.Equals(_checkString, StringComparison.Ordinal))
		{
			throw new HttpStatusException(401, StringResolver.Lookup(-1098467224));
		}

		// The time is compared in its formatted form, so precision finer than the format is
		// ignored.
		if (!ExtractCheckParametersFromString(responseCheckString, out DateTime respDate, out Guid respGuid) 
		    || respDate.ToString(StringResolver.Lookup(-1098467303)) != _checkStringDatetime.ToString(StringResolver.Lookup(-1098467303)) 
		    || respGuid != _checkGuid)
		{
			throw new HttpStatusException(401, StringResolver.Lookup(-1098467224));
		}
		
		if (responseData == null)
		{
			throw new HttpStatusException(401, StringResolver.Lookup(-1098467224));
		}
		

		
		// The signed data is the raw response bytes followed by the UTF-8 formatted time and then
		// the UTF-8 GUID, without the separator used in the header.
		byte[] hashingData = GetHashingData();
		byte[] hashingDataForCheck = ConcatBytes(responseData, hashingData);
		string responseHash = response.GetResponseHeader(StringResolver.Lookup(-1098449917));
		if (string.IsNullOrEmpty(responseHash) 
		    || !SignatureVerifier.VerifySignature(responseHash, hashingDataForCheck))
		{
			throw new HttpStatusException(401, StringResolver.Lookup(-1098467224));
		}
	}

	/// <summary>
	/// Splits on commas and drops empty pieces. The first piece that parses with the time format in
	/// the current culture becomes date; the first other piece that parses as a GUID becomes guid;
	/// pieces that fit neither are ignored. It returns true only when both differ from their
	/// default values.
	/// </summary>
	private bool ExtractCheckParametersFromString(string responseCheckString, out DateTime date, out Guid guid)
	{
		date = default;
		guid = default;
		if (string.IsNullOrEmpty(responseCheckString))
		{
			return false;
		}

		string[] items = responseCheckString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string item in items)
		{
			if (date == default && DateTime.TryParseExact(item, StringResolver.Lookup(-1098467303), CultureInfo.CurrentCulture,
				    DateTimeStyles.None, out date))
			{
				continue;
			}

			if (guid != default)
				continue;
			
			try
			{
				guid = new Guid(item);
			}
			catch
			{
			}
		}

		return (date != default && guid != default);
	}

	/// <summary>
	/// Array.Resize allocates a new array and copies into it, so the caller's array is left
	/// unchanged. The result holds array's bytes, then addingArray's.
	/// </summary>
	private byte[] ConcatBytes(byte[] array, byte[] addingArray)
	{
		int initialSize = array.Length;
		Array.Resize(ref array, array.Length + addingArray.Length);
		Array.Copy(addingArray, 0, array, initialSize, addingArray.Length);
		return array;
	}
	private byte[] GetHashingData()
	{
		byte[] data = new byte[0];
		
		byte[] _date = System.Text.Encoding.UTF8.GetBytes(_checkStringDatetime.ToString(StringResolver.Lookup(-1098467303))); 
		data = ConcatBytes(data, _date);
		
		byte[] _guid = System.Text.Encoding.UTF8.GetBytes(_checkGuid.ToString());
		data = ConcatBytes(data, _guid);
		return data;
	}

	private string _checkString;
	private Guid _checkGuid;
	private DateTime _checkStringDatetime;
}
