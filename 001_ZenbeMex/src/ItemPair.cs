/*
 * Two-part value, an obd on the left and a wtj on the right. It is built from both parts directly
 * or parsed from a two-element ValueList2, and converted back by GetDataHandle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Settings;

internal sealed class ItemPair : DocumentHandleBase
{
	private readonly obd leftValue;

	private readonly wtj rightValue;

	private ItemPair(ValueList2 values)
	{
		int num = values.Count;
		// Any count other than 2 throws ArgumentException with the actual count appended to the
		// message.
		if (num != 2)
		{
			throw new ArgumentException(StringTable.cgza(1246002690) + num, StringTable.cgza(1245982212));
		}
		Binding binding = Binding.eelf(values[0]);
		leftValue = new obd(binding.eelh(), binding.eeli());
		rightValue = wtj.ewel(values[1]);
	}

	public ItemPair(obd left, wtj right)
	{
		leftValue = left ?? throw new ArgumentNullException(StringTable.cgza(1245982193));
		rightValue = right ?? throw new ArgumentNullException(StringTable.cgza(1245982190));
	}

	public static ItemPair FromObject(object source)
	{
		if (source == null)
		{
			return null;
		}
		// Null input returns null, and an existing ItemPair is returned itself, not copied.
		if (source is ItemPair result)
		{
			return result;
		}
		return new ItemPair(ValueList2.brye(source));
	}

	public static ItemPair FromDocument(ValueSource2 source, bool explicitTag)
	{
		return new ItemPair(ValueList2.brye(source, explicitTag));
	}

	/// <summary>
	/// Differs from FromDocument only in using ValueList2.bryf instead of brye.
	/// </summary>
	public static ItemPair FromDocumentRaw(ValueSource2 source, bool explicitTag)
	{
		return new ItemPair(ValueList2.bryf(source, explicitTag));
	}

	public obd GetLeft()
	{
		return leftValue;
	}

	public wtj GetRight()
	{
		return rightValue;
	}

	public override Asn1Object GetDataHandle()
	{
		// Each call builds a new ItemList2.
		return new ItemList2(leftValue, rightValue);
	}
}
