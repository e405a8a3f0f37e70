/*
 * Holds three elements and converts them to and from a three-entry argument list. FromObject
 * returns an existing instance unchanged, builds one from any other non-null value via
 * ArgumentList.bqfx, and returns null for null. ToPayload writes the three elements back in the
 * same order.
 */
using System;

internal sealed class SettingsPayload : Element
{
	private readonly FirstValue firstValue;

	private readonly KeyContext keyContext;

	private readonly ThirdValue thirdValue;

	public SettingsPayload(FirstValue graph, KeyContext subtotalMode, ThirdValue value)
	{
		firstValue = graph;
		keyContext = subtotalMode;
		thirdValue = value;
	}

	private SettingsPayload(ArgumentList respData)
	{
		// Any count other than three throws, with the count appended to the message.
		if (respData.agts() != 3)
		{
			throw new ArgumentException(StringTable.buhs(-1670114456) + respData.agts());
		}
		firstValue = FirstValue.amqg(respData[0]);
		keyContext = KeyContext.akjg(respData[1]);
		thirdValue = ThirdValue.tah(respData[2]);
	}

	public static SettingsPayload FromObject(object value)
	{
		if (value is SettingsPayload)
		{
			return (SettingsPayload)value;
		}
		if (value != null)
		{
			return new SettingsPayload(ArgumentList.bqfx(value));
		}
		return null;
	}

	public FirstValue GetFirstPart()
	{
		return firstValue;
	}

	public KeyContext GetSecondPart()
	{
		return keyContext;
	}

	public ThirdValue GetThirdPart()
	{
		return thirdValue;
	}

	public byte[] GetThirdBytes()
	{
		return thirdValue.tai();
	}

	public override ArgumentListBase ToPayload()
	{
		return new EnvelopeWriter(new Element[3] { firstValue, keyContext, thirdValue });
	}
}
