/*
 * Keeps three numbered slots, 0 to 2 (Red, Green and Blue), each seeded from the settings by index
 * when the object is built, and uses them to remap ARGB pixels. Each output channel is a clamped
 * linear mix of a constant and the input red, green and blue, scaled by 0.01. When IsEnabled is
 * true, the result is turned to gray, and editing one slot copies its buffer to the other two.
 * Every slot edit is written back to the settings through cbov.
 */
using ZenviNor;
using System;
using System.Collections.Generic;

[StringValue]
internal sealed partial class ChannelSet3 : ImageFilterBase
{
	internal ChannelSet3(PsdHeader header, ChunkDescriptor[] descriptors)
		: base(header, descriptors)
	{
		InitializeChannels();
	}

	public ShortSlots FirstChannel()
	{
		return channels[ChannelKind4.Red];
	}

	public ShortSlots ThirdChannel()
	{
		return channels[ChannelKind4.Blue];
	}

	public ShortSlots SecondChannel()
	{
		return channels[ChannelKind4.Green];
	}

	public override SampleBuffer2 GetChannel(int row)
	{
		// Only indexes 0, 1 and 2 exist; anything else, including negatives, throws.
		if (row >= 3 || row < 0)
		{
			throw new FormatException(ResourceStrings2.GetString(-923671787));
		}
		return channels[(ChannelKind4)row];
	}

	internal override Pair5<int[], Rectangle> AdjustPixels(Rectangle bounds, int[] data, Point point, Point stop)
	{
		elto(stop.X);
		eltk(point.X);
		elti(point.Y);
		eltm(stop.Y);
		Layout(bounds, data);
		for (int i = 0; i < data.Length; i++)
		{
			ColorConverter2.UnpackArgb(data[i], out byte r, out byte g, out byte b, out byte a);
			// The array starts out holding the input, so any channel the loop below does not reach
			// keeps its original byte.
			byte[] array = new byte[3]
			{
				r,
				g,
				b
			};
			for (int j = 0; j < channels.Count; j++)
			{
				ShortSlots slot = channels[(ChannelKind4)j];
				// The mix always reads the original r, g and b, never earlier outputs. With a
				// constant of 0 and a weight of 100 on a channel's own colour and 0 on the others,
				// that channel passes through unchanged. A constant of 10 adds 25.5 before
				// Convert.ToByte rounds the value clamped to 0..255.
				array[j] = Convert.ToByte(Math.Min(255.0, Math.Max(0.0, 0.01 * (double)(int)(slot.ReadShort() * 255 + slot.GetShortAt0() * r + slot.GetShortAt1() * g + slot.GetShortAt2() * b))));
			}
			data[i] = ColorConverter2.PackArgb(array[0], array[1], array[2], a);
		}
		if (IsEnabled())
		{
			// This step replaces the mixed colours and also resets alpha to 255.
			UpdatePixelsFlags(data);
		}
		return new Pair5<int[], Rectangle>(data, bounds);
	}

	private void InitializeChannels()
	{
		channels = new Dictionary<ChannelKind4, ShortSlots>();
		for (int i = 0; i < 3; i++)
		{
			ChannelKind4 key = (ChannelKind4)i;
			ShortSlots slot = new ShortSlots(GetSettings().cbou(i));
			channels.Add(key, slot);
			// The subscription is what sends later edits to the settings and, when enabled, to the
			// other slots.
			slot.AddValueChanged(new EventHandler<CodeEventArgs>(OnChannelChanged));
		}
	}

	private void UpdatePixelsFlags(int[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			ColorConverter2.UnpackRgb(data[i], out byte r, out byte g, out byte b);
			// Gray is the largest of the three channels, so (200, 50, 10) becomes (200, 200, 200).
			byte value = Math.Max(r, Math.Max(g, b));
			data[i] = ColorConverter2.PackArgb(value, value, value, 255);
		}
	}

	/// <summary>
	/// Finds the slot that raised the event and stores its buffer under that slot's key. Only when
	/// enabled does it then copy that same buffer into every other slot and store those too.
	/// </summary>
	private void OnChannelChanged(object sender, CodeEventArgs args)
	{
		KeyValuePair<ChannelKind4, ShortSlots> keyValuePair = default(KeyValuePair<ChannelKind4, ShortSlots>);
		byte[] array = null;
		foreach (KeyValuePair<ChannelKind4, ShortSlots> value in channels)
		{
			keyValuePair = value;
			if ((object)keyValuePair.Value != sender)
			{
				continue;
			}
			array = channels[keyValuePair.Key].GetBuffer();
			GetSettings().cbov((int)keyValuePair.Key, array);
			break;
		}
		if (!IsEnabled())
		{
			return;
		}
		foreach (KeyValuePair<ChannelKind4, ShortSlots> value2 in channels)
		{
			if ((object)value2.Value != sender)
			{
				value2.Value.SetBuffer(array);
				GetSettings().cbov((int)value2.Key, array);
			}
		}
	}
}
