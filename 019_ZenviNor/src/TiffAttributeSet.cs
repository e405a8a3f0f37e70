/*
 * Holds seven numeric attributes and two flags, with each numeric field starting at the sentinel
 * -10. Values arrive through the setters or through IndexOf, which parses key/value token pairs
 * and routes them through SetValue. ToAttributeString writes them back with the same keys 1 to 7.
 * Accept turns the current values into formatter calls on the document state, picking the calls by
 * range checks on the fields, and passes the subclass's IsSpecial result to every call.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal abstract class TiffAttributeSet : NumericFormatBase
{
	private bool _isTiled;
	private bool _hasAlpha;

	[SpecialName]
	public abstract override string GetName();

	public abstract bool IsSpecial();

	/// <summary>
	/// -10 marks an unset value: ToAttributeString leaves out any field still equal to it, and the
	/// range checks in Accept exclude it.
	/// </summary>
	private int _fillOrder = -10;
	private int _strokeWidth = -10;
	private float _resolutionX = -10f;
	private float _resolutionY = -10f;
	private int _predictor = -10;
	private int _samplesPerPixel = -10;
	private int _bitsPerSample = -10;

	protected TiffAttributeSet()
	{
	}

	public virtual int GetStrokeWidth()
	{
		return _strokeWidth;
	}

	public virtual void SetStrokeWidth(int value)
	{
		_strokeWidth = value;
	}

	public virtual float GetResolutionX()
	{
		return _resolutionX;
	}

	public virtual void SetResolutionX(float value)
	{
		_resolutionX = value;
	}

	public virtual float GetResolutionY()
	{
		return _resolutionY;
	}

	public virtual void SetResolutionY(float value)
	{
		_resolutionY = value;
	}

	public virtual int GetFillOrder()
	{
		return _fillOrder;
	}

	public virtual void SetFillOrder(int value)
	{
		_fillOrder = value;
	}

	public virtual int GetPredictor()
	{
		return _predictor;
	}

	public virtual void SetPredictor(int value)
	{
		_predictor = value;
		UpdateIsTiled();
	}

	public virtual int GetSamplesPerPixel()
	{
		return _samplesPerPixel;
	}

	public virtual void SetSamplesPerPixel(int value)
	{
		_samplesPerPixel = value;
		UpdateHasAlpha();
	}

	public virtual int GetBitsPerSample()
	{
		return _bitsPerSample;
	}

	public virtual void SetBitsPerSample(int value)
	{
		_bitsPerSample = value;
	}

	public virtual bool GetHasAlpha()
	{
		return _hasAlpha;
	}

	public virtual void SetHasAlpha(bool value)
	{
		_hasAlpha = value;
		// Rewrites _samplesPerPixel to match the flag: true gives 3 and false gives 0, and
		// UpdateHasAlpha is not run here.
		if (_hasAlpha)
		{
			_samplesPerPixel = 3;
			return;
		}
		_samplesPerPixel = 0;
	}

	public virtual bool GetIsTiled()
	{
		return _isTiled;
	}

	public virtual void SetIsTiled(bool value)
	{
		_isTiled = value;
		// Mirrors SetHasAlpha: true forces _predictor to 1, the value UpdateIsTiled maps back to
		// tiled, and false sets 0.
		if (_isTiled)
		{
			_predictor = 1;
			return;
		}
		_predictor = 0;
	}

	/// <summary>
	/// Skips the first two characters, splits the rest with a separator from the resource table,
	/// and consumes tokens in pairs: an int key, then a float value parsed with DefaultFormat. Text
	/// of two characters or fewer changes nothing, and the result is always 0.
	/// </summary>
	public override int IndexOf(string text)
	{
		if (text.Length > 2)
		{
			StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801284));
			while (tokenizer.HasMoreTokens())
			{
				int key = int.Parse(tokenizer.NextToken());
				float value = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
				SetValue(key, value);
			}
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// Bit flags: 1 when _resolutionY is in 0..32767.998, 2 when tiled or alpha, 4 when
		// _bitsPerSample is in 0..65535. For example, _resolutionY 12 and _bitsPerSample 8 with
		// both flags off give 5, which selects the all-attributes call.
		int mask = 0;
		if (_resolutionY >= 0f && _resolutionY <= 32767.998f)
		{
			mask++;
		}
		if (_isTiled || _hasAlpha)
		{
			mask += 2;
		}
		if (_bitsPerSample >= 0 && _bitsPerSample <= 65535)
		{
			mask += 4;
		}
		bool flag = true;
		if (_strokeWidth == 1)
		{
			flag = false;
		}
		// Masks 5 to 7 contain bit 4 plus another bit, so everything goes in one call with
		// _resolutionY truncated to int. Mask 4 writes only the _bitsPerSample lookup, and 0
		// writes nothing in this chain, though WriteFlag below still runs.
		if (mask > 4)
		{
			state.GetBody().GetFormatter().WriteAllAttributes(CharsetLookup.LookupName(_bitsPerSample), _hasAlpha, _isTiled, (int)_resolutionY, flag, IsSpecial());
		}
		else if (mask == 4)
		{
			state.GetBody().GetFormatter().WriteCharset(CharsetLookup.LookupName(_bitsPerSample), IsSpecial());
		}
		else if (mask == 3)
		{
			state.GetBody().GetFormatter().WriteStyleAndSize(_isTiled, _hasAlpha, _resolutionY, IsSpecial());
		}
		else if (mask == 2)
		{
			state.GetBody().GetFormatter().WriteStyle(_isTiled, _hasAlpha, IsSpecial());
		}
		else if (mask == 1)
		{
			state.GetBody().GetFormatter().WriteSize(_resolutionY, IsSpecial());
		}
		state.GetBody().GetFormatter().WriteFlag(flag, IsSpecial());
		// _resolutionX from 0.1 to 576 is written only when _resolutionY is at most 0 or at least
		// 32767.998; at exactly 0 or 32767.998 both a size and this resolution are written.
		if (_resolutionX >= 0.1f && _resolutionX <= 576f)
		{
			if (_resolutionY <= 0f || _resolutionY >= 32767.998f)
			{
				state.GetBody().GetFormatter().WriteResolution(_resolutionX, IsSpecial());
			}
		}
		if (_samplesPerPixel >= -7 && _samplesPerPixel <= 7)
		{
			state.GetBody().GetFormatter().WriteSampleCount(_samplesPerPixel, IsSpecial());
		}
	}

	/// <summary>
	/// Appends each set field as key,value, drops one trailing comma and ends with ';'. For
	/// example, prefix "P" with only _fillOrder 2 and _bitsPerSample 8 set gives "P1,2,7,8;",
	/// because key 7 adds no comma of its own.
	/// </summary>
	public string ToAttributeString(string prefix)
	{
		StringBuilder builder = new StringBuilder(prefix);
		if (_fillOrder != -10)
		{
			builder.Append(1);
			builder.Append(',');
			builder.Append(_fillOrder);
			builder.Append(',');
		}
		if (_strokeWidth != -10)
		{
			builder.Append(2);
			builder.Append(',');
			builder.Append(_strokeWidth);
			builder.Append(',');
		}
		if (_resolutionX != -10f)
		{
			builder.Append(3);
			builder.Append(',');
			string resolutionX = FormatSingle(_resolutionX, NumericFormatBase.FourDigitFormat);
			builder.Append(resolutionX);
			builder.Append(',');
		}
		if (_resolutionY != -10f)
		{
			builder.Append(4);
			builder.Append(',');
			string resolutionY = FormatSingle(_resolutionY, NumericFormatBase.FourDigitFormat);
			builder.Append(resolutionY);
			builder.Append(',');
		}
		if (_predictor != -10)
		{
			builder.Append(5);
			builder.Append(',');
			builder.Append(_predictor);
			builder.Append(',');
		}
		if (_samplesPerPixel != -10)
		{
			builder.Append(6);
			builder.Append(',');
			builder.Append(_samplesPerPixel);
			builder.Append(',');
		}
		if (_bitsPerSample != -10)
		{
			builder.Append(7);
			builder.Append(',');
			builder.Append(_bitsPerSample);
		}
		if (builder[builder.Length - 1] == ',')
		{
			builder.Remove(builder.Length - 1, 1);
		}
		builder.Append(';');
		return builder.ToString();
	}

	private void SetValue(int key, float value)
	{
		// Truncates values toward zero for the integer fields, so 2.9 becomes 2, and ignores
		// unknown keys; keys 5 and 6 update the derived flags just as their setters do.
		switch (key)
		{
			case 1:
				_fillOrder = (int)value;
				return;
			case 2:
				_strokeWidth = (int)value;
				return;
			case 3:
				_resolutionX = value;
				return;
			case 4:
				_resolutionY = value;
				return;
			case 5:
				_predictor = (int)value;
				UpdateIsTiled();
				return;
			case 6:
				_samplesPerPixel = (int)value;
				UpdateHasAlpha();
				return;
			case 7:
				_bitsPerSample = (int)value;
				return;
			default:
				return;
		}
	}

	/// <summary>
	/// Only ever sets the flag: predictor 1 turns _isTiled on, and any other value leaves it
	/// unchanged, so only SetIsTiled(false) clears it.
	/// </summary>
	private void UpdateIsTiled()
	{
		if (_predictor == 1)
		{
			_isTiled = true;
		}
	}

	/// <summary>
	/// Samples per pixel from 1 to 7 turn _hasAlpha on; 0, negatives including -10, and 8 or more
	/// leave it unchanged.
	/// </summary>
	private void UpdateHasAlpha()
	{
		if (_samplesPerPixel > 0 && _samplesPerPixel < 8)
		{
			_hasAlpha = true;
		}
	}
}
