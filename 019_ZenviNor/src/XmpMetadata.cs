/*
 * Stores XMP properties in a property bag, routing each value to a typed holder according to its
 * key. SetText dispatches names by comparing their lowercased form with known keys, and the typed
 * setters write those same keys directly.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using ZenviNor.CadExceptions;

internal sealed class XmpMetadata : PropertyBag2
{
	internal string GetFirstValue()
	{
		// Reads the key that SetCreatorTool writes.
		return (string)this[ResourceStrings2.GetString(-923409056)];
	}

	/// <summary>
	/// Null or empty names throw. The three date keys go to SetElfValue, the keywords key becomes a
	/// one-item Bag array, the rating key goes to SetXshValue, and any other name goes to the base
	/// bag; the original name, not the lowercased one, is stored.
	/// </summary>
	public override void SetText(string name, string value)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException(ResourceStrings2.GetString(-923409040), ResourceStrings2.GetString(-923409083));

		string key = name.ToLower();
		if (key == ResourceStrings2.GetString(-923409118)
			|| key == ResourceStrings2.GetString(-923409091)
			|| key == ResourceStrings2.GetString(-923409130))
		{
			SetElfValue(name, value);
		}
		else if (key == ResourceStrings2.GetString(-923408671))
		{
			var item = new MarkupElement(
			  XmpArrayKind.Bag
			);
			item.AddItem(value);
			SetNested(name, item);
		}
		else if (key == ResourceStrings2.GetString(-923408644))
		{
			SetXshValue(name, value);
		}
		else
		{
			base.SetText(name, value);
		}
	}

	public void SetCreateDate(DateTime value)
	{
		// DateTime overloads wrap the value in FlexibleDateTime, while string overloads reject
		// null or empty text and pass it to SetElfValue as SetText does.
		SetRaw(ResourceStrings2.GetString(-923409118), new FlexibleDateTime(value));
	}

	public void SetCreateDate(string value)
	{
		if (string.IsNullOrEmpty(value))
			throw new ArgumentNullException(ResourceStrings2.GetString(-923408693));
		SetElfValue(ResourceStrings2.GetString(-923409118), value);
	}

	private void SetCreator(XmpValueObject value)
	{
		SetRaw(ResourceStrings2.GetString(-923408688), value);
	}

	public void SetCreator(string value)
	{
		SetCreator(new XmpValueObject(value));
	}

	public void SetKeywords(string[] value)
	{
		// The whole array becomes one Bag under the keywords key that SetText also handles.
		var item = new MarkupElement(
		  XmpArrayKind.Bag, value);
		SetNested(ResourceStrings2.GetString(-923408671), item);
	}

	public void SetCreatorTool(string value)
	{
		SetRaw(ResourceStrings2.GetString(-923409056), new NameHolder(value));
	}

	public void SetModifyDate(DateTime value)
	{
		SetRaw(ResourceStrings2.GetString(-923409091), new FlexibleDateTime(value));
	}

	public void SetModifyDate(string value)
	{
		if (string.IsNullOrEmpty(value))
			throw new ArgumentNullException(ResourceStrings2.GetString(-923408726));
		SetElfValue(ResourceStrings2.GetString(-923409091), value);
	}

	public void SetMetadataDate(DateTime value)
	{
		SetRaw(ResourceStrings2.GetString(-923409130), new FlexibleDateTime(value));
	}

	public void SetLabel(string value)
	{
		if (string.IsNullOrEmpty(value))
			throw new ArgumentNullException(ResourceStrings2.GetString(-923408705));
		// Writes under the same key that SetMetadataDate uses.
		SetElfValue(ResourceStrings2.GetString(-923409130), value);
	}

	public void SetRating(int value)
	{
		// Accepts 0 through 5 inclusive; -1 or 6 throws ArgumentOutOfRangeException.
		if (value < 0 || value > 5)
			throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-923408764), 0, 5));
		SetRaw(ResourceStrings2.GetString(-923408644), new RecordId(value));
	}
}
