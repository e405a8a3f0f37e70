/*
 * Holds the "shmd" setting as a channel, a mode and an opacity. IndexOf reads index/value pairs
 * and ToString writes them back in the same pair form. Accept pushes them onto the body's display
 * mode layer setting, or uninitializes that setting when disabled.
 */
using System.Text;

internal sealed class IndexedColorSetting : NumericFormatBase
{
	private int _channel;
	private int _mode;
	private float _opacity;

	public override string GetName()
	{
		return "shmd";
	}

	public int GetFillType()
	{
		return _channel;
	}

	public void SetFillType(int value)
	{
		_channel = value;
	}

	public int GetColorModel()
	{
		return _mode;
	}

	public void SetColorModel(int value)
	{
		_mode = value;
	}

	public float GetScale()
	{
		return _opacity;
	}

	public void SetScale(float value)
	{
		_opacity = value;
	}

	public override int IndexOf(string value)
	{
		if (value.Length > 2)
		{
			StringTokenizer tokenizer = new StringTokenizer(value.Substring(2), ",");
			// Tokens come in pairs, an index then a value; SetValue maps 1, 2 and 3 to channel,
			// mode and opacity and ignores other indices.
			while (tokenizer.HasMoreTokens())
			{
				int num = int.Parse(tokenizer.NextToken());
				float value2 = float.Parse(tokenizer.NextToken(), DefaultFormat);
				SetValue(num, value2);
			}
			// Enables the setting even if no pairs were read.
			IsEnabled = true;
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		if (!IsEnabled)
		{
			state.GetBody().GetDisplayModeLayerSetting().Uninitialize();
			return;
		}
		// Channel 1-4 and mode 1-6 map to enum values one lower, or to Full and Normal when the
		// line cap is not colour; values outside those ranges leave the layer setting unchanged.
		if (_channel >= 1 && _channel <= 4)
		{
			ChannelMode2 channel = (ChannelMode2)(_channel - 1);
			if (state.GetBody().GetLineCap().IsColor())
			{
				state.GetBody().GetDisplayModeLayerSetting()
					.SetChannel(channel);
			}
			else
			{
				state.GetBody().GetDisplayModeLayerSetting()
					.SetChannel(ChannelMode2.Full);
			}
		}
		if (_mode >= 1 && _mode <= 6)
		{
			EncodedName mode = (EncodedName)(_mode - 1);
			if (state.GetBody().GetLineCap().IsColor())
			{
				state.GetBody().GetDisplayModeLayerSetting()
					.SetMode(mode);
			}
			else
			{
				state.GetBody().GetDisplayModeLayerSetting()
					.SetMode(EncodedName.Normal);
			}
		}
		// Opacity above 32767, or NaN, skips the update; below 1 it is clamped to 1, and the
		// stored clamp makes ToString emit it.
		if (!(_opacity <= 32767f))
		{
			return;
		}
		if (_opacity < 1f)
		{
			_opacity = 1f;
		}
		state.GetBody().GetDisplayModeLayerSetting()
			.SetOpacity(_opacity);
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder("shmd");
		if (IsEnabled)
		{
			// Only positive fields are written, so channel 2 and mode 3 give "shmd1,2,2,3;".
			if (_channel > 0)
			{
				stringBuilder.Append(1);
				stringBuilder.Append(',');
				stringBuilder.Append(_channel);
			}
			if (_mode > 0)
			{
				if (_channel > 0)
				{
					stringBuilder.Append(',');
				}
				stringBuilder.Append(2);
				stringBuilder.Append(',');
				stringBuilder.Append(_mode);
			}
			if (_opacity > 0f)
			{
				if (_channel > 0 || _mode > 0)
				{
					stringBuilder.Append(',');
				}
				stringBuilder.Append(3);
				stringBuilder.Append(',');
				stringBuilder.Append(FormatSingle(_opacity, null));
			}
		}
		stringBuilder.Append(';');
		return stringBuilder.ToString();
	}

	private void SetValue(int index, float value)
	{
		switch (index)
		{
		case 1:
			_channel = (int)value;
			break;
		case 2:
			_mode = (int)value;
			break;
		case 3:
			_opacity = value;
			break;
		}
	}
}
