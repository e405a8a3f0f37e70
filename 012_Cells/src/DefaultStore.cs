/*
 * Builds header tables for signing. A base dictionary of attributes is copied into a new Hashtable
 * on each call, and content type, signing time and message digest are added from the parameters
 * only when the base lacks them. The base dictionary itself is never changed, so repeated calls
 * start from the same attributes.
 */
using System.Collections;
using System;

internal sealed class DefaultStore : PathAnchor
{
	private readonly System.Collections.IDictionary attributes = null;
	
	public DefaultStore()
	{
		this.attributes = StreamUtil.CreateDictionary();
	}
	
	/// <summary>
	/// A null KeyReader gives an empty base dictionary, the same as the parameterless constructor.
	/// </summary>
	public DefaultStore(KeyReader attributes)
	{
		if (attributes != null)
		{
			this.attributes = attributes.ToDictionary();
		}
		else
		{
			this.attributes = StreamUtil.CreateDictionary();
		}
	}
	
	protected System.Collections.Hashtable BuildHeaders(System.Collections.IDictionary parameters)
	{
		System.Collections.Hashtable table = new System.Collections.Hashtable(attributes);
		AddDefaults(parameters, table);
		return table;
	}
	
	private void AddDefaults(System.Collections.IDictionary parameters, System.Collections.IDictionary table)
	{
		// Content type is added only if the parameters supply one. A missing signing time is
		// filled with the current UTC time, so two calls can differ.
		if (parameters.Contains(StandardHeaders.ContentType) && !table.Contains(HeaderNames.ContentType))
		{
			ObjectIdentifier contentType = (ObjectIdentifier) parameters[StandardHeaders.ContentType];
			HeaderEntry iaid = new HeaderEntry(HeaderNames.ContentType, new RecordList(contentType));
			table[iaid.GetKey()] = iaid;
		}
		if (!table.Contains(HeaderNames.SigningTime))
		{
			HeaderEntry signingTime = new HeaderEntry(HeaderNames.SigningTime, new RecordList(new TimeValue(DateTime.UtcNow)));
			table[signingTime.GetKey()] = signingTime;
		}
		if (!table.Contains(HeaderNames.MessageDigest))
		{
			// The digest is read from the parameters whatever they hold. Entries already in the
			// base are never overwritten.
			byte[] messageDigest = (byte[]) parameters[StandardHeaders.Digest];
			HeaderEntry md = new HeaderEntry(HeaderNames.MessageDigest, new RecordList(new AsnOctetString(messageDigest)));
			table[md.GetKey()] = md;
		}
	}
	
	public KeyReader GetSource(System.Collections.IDictionary cparameters)
	{
		return new KeyReader(BuildHeaders(cparameters));
	}
}
