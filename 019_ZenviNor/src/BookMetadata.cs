/*
 * Holds nine book fields and converts them to and from a PropertyDictionary of typed values.
 * BuildPropertyBag writes every field under a fixed text key, and ReadPropertyBag applies
 * whichever entries of the expected type are present, so a round trip through GetPropertyBag and
 * LoadPropertyBag restores all fields. The setters are private, so after construction the fields
 * change only through LoadPropertyBag.
 */
using System;

internal sealed class BookMetadata
{
	private string title;

	private string subtitle;

	private string author;

	private string publisher;

	private string isbn;

	private int edition;

	private bool hidden;

	private int pageCount;

	private int revision;

	/// <summary>
	/// Bag keys: each field maps to one key string, and both writing and reading use it, so
	/// renaming a key leaves fields stored under the old key unread.
	/// </summary>
	private readonly string titleKey = "versionLabel";

	private readonly string subtitleKey = "originInfo";

	private readonly string authorKey = "conversionErrors";

	private readonly string publisherKey = "sourceHost";

	private readonly string isbnKey = "statusInfo";

	private readonly string editionKey = "layerCount";

	private readonly string hiddenKey = "warping";

	private readonly string pageCountKey = "layoutIndex";

	private readonly string revisionKey = "unsupportedObjectsCount";

	/// <summary>
	/// String fields start empty rather than null; edition, page count and revision keep the int
	/// default 0 and hidden stays false.
	/// </summary>
	internal BookMetadata()
	{
		SetTitle(string.Empty);
		SetSubtitle(string.Empty);
		SetAuthor(string.Empty);
		SetPublisher(string.Empty);
		SetIsbn(string.Empty);
	}

	/// <summary>
	/// Null or empty strings are stored as string.Empty, so the string getters return no null for
	/// values set here; the numbers and the flag are kept as given.
	/// </summary>
	internal BookMetadata(string title, string subtitle, string author, string publisher, string isbn, int edition, bool hidden, int pageCount, int revision)
	{
		SetTitle(string.IsNullOrEmpty(title) ? string.Empty : title);
		SetSubtitle(string.IsNullOrEmpty(subtitle) ? string.Empty : subtitle);
		SetAuthor(string.IsNullOrEmpty(author) ? string.Empty : author);
		SetPublisher(string.IsNullOrEmpty(publisher) ? string.Empty : publisher);
		SetIsbn(string.IsNullOrEmpty(isbn) ? string.Empty : isbn);
		SetEdition(edition);
		SetHidden(hidden);
		SetPageCount(pageCount);
		SetRevision(revision);
	}

	internal string GetTitle()
	{
		return title;
	}

	private void SetTitle(string value)
	{
		title = value;
	}

	internal string GetSubtitle()
	{
		return subtitle;
	}

	private void SetSubtitle(string value)
	{
		subtitle = value;
	}

	internal string GetAuthor()
	{
		return author;
	}

	private void SetAuthor(string value)
	{
		author = value;
	}

	internal string GetPublisher()
	{
		return publisher;
	}

	private void SetPublisher(string value)
	{
		publisher = value;
	}

	internal string GetIsbn()
	{
		return isbn;
	}

	private void SetIsbn(string value)
	{
		isbn = value;
	}

	internal int GetEdition()
	{
		return edition;
	}

	private void SetEdition(int value)
	{
		edition = value;
	}

	internal bool GetHidden()
	{
		return hidden;
	}

	private void SetHidden(bool value)
	{
		hidden = value;
	}

	internal int GetPageCount()
	{
		return pageCount;
	}

	private void SetPageCount(int value)
	{
		pageCount = value;
	}

	internal int GetRevision()
	{
		return revision;
	}

	private void SetRevision(int value)
	{
		revision = value;
	}

	internal PropertyDictionary GetPropertyBag()
	{
		return BuildPropertyBag();
	}

	/// <summary>
	/// A null bag is ignored and leaves every field as it was.
	/// </summary>
	internal void LoadPropertyBag(PropertyDictionary propertyBag)
	{
		if (propertyBag == null)
		{
			return;
		}
		ReadPropertyBag(propertyBag);
	}

	/// <summary>
	/// Writes all nine fields: strings as StringValue2, the three counts as NumericValue2 and the
	/// flag as BooleanValue. Empty strings are written too, so the bag always has nine entries.
	/// </summary>
	protected PropertyDictionary BuildPropertyBag()
	{
		System.Collections.Generic.Dictionary<TypedValue, TypedValue> dictionary = new System.Collections.Generic.Dictionary<TypedValue, TypedValue>();
		dictionary.Add(new TextValueKey(titleKey), new StringValue2(GetTitle()));
		dictionary.Add(new TextValueKey(this.subtitleKey), new StringValue2(GetSubtitle()));
		dictionary.Add(new TextValueKey(authorKey), new StringValue2(GetAuthor()));
		dictionary.Add(new TextValueKey(publisherKey), new StringValue2(GetPublisher()));
		dictionary.Add(new TextValueKey(isbnKey), new StringValue2(GetIsbn()));
		dictionary.Add(new TextValueKey(editionKey), new NumericValue2(GetEdition()));
		dictionary.Add(new TextValueKey(hiddenKey), new BooleanValue(GetHidden()));
		dictionary.Add(new TextValueKey(pageCountKey), new NumericValue2(GetPageCount()));
		dictionary.Add(new TextValueKey(revisionKey), new NumericValue2(GetRevision()));
		return new PropertyDictionary(dictionary);
	}

	/// <summary>
	/// A bag that cannot be read as a dictionary raises an exception. Within a dictionary, a
	/// missing key or a value of the wrong type leaves that field unchanged, so a partial bag is
	/// merged over the current values.
	/// </summary>
	private void ReadPropertyBag(PropertyDictionary propertyBag)
	{
		System.Collections.Generic.Dictionary<TypedValue, TypedValue> dictionary;
		if (!TypedValue.TryGetDictionary(propertyBag, out dictionary))
		{
			throw new System.Exception("Encoded data can not be processed correctly.");
		}
		TypedValue value;
		int number;
		bool flag;
		string text;
		if (dictionary == null)
		{
			throw new System.Exception("Encoded data can not be processed correctly.");
		}
		// Each lookup builds a new TextValueKey from the same string that BuildPropertyBag used,
		// so a match needs keys that compare equal by their text.
		if (dictionary.TryGetValue(new TextValueKey(editionKey), out value) && TypedValue.TryGetInt(value, out number))
		{
			SetEdition(number);
		}
		if (dictionary.TryGetValue(new TextValueKey(pageCountKey), out value) && TypedValue.TryGetInt(value, out number))
		{
			SetPageCount(number);
		}
		if (dictionary.TryGetValue(new TextValueKey(revisionKey), out value) && TypedValue.TryGetInt(value, out number))
		{
			SetRevision(number);
		}
		if (dictionary.TryGetValue(new TextValueKey(isbnKey), out value) && TypedValue.TryGetString(value, out text))
		{
			SetIsbn(text);
		}
		if (dictionary.TryGetValue(new TextValueKey(titleKey), out value) && TypedValue.TryGetString(value, out text))
		{
			SetTitle(text);
		}
		if (dictionary.TryGetValue(new TextValueKey(this.subtitleKey), out value) && TypedValue.TryGetString(value, out text))
		{
			SetSubtitle(text);
		}
		if (dictionary.TryGetValue(new TextValueKey(authorKey), out value) && TypedValue.TryGetString(value, out text))
		{
			SetAuthor(text);
		}
		if (dictionary.TryGetValue(new TextValueKey(publisherKey), out value) && TypedValue.TryGetString(value, out text))
		{
			SetPublisher(text);
		}
		if (dictionary.TryGetValue(new TextValueKey(hiddenKey), out value) && TypedValue.TryGetBool(value, out flag))
		{
			SetHidden(flag);
		}
	}
}
