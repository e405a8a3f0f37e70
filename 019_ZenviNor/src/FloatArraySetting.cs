/*
 * Holds the "lfxs" setting, a comma-separated float list that IndexOf parses and ToString writes
 * back. Accept applies it only to a ShapeDrawingTool body. It raises the colour adjustment's red
 * and blue, alpha and green, and the tool's ScaleX and rotation by their shortfall against the
 * first and second values, never lowering them. When anything grew, the options are replaced with
 * a factor-adjusted copy. In layout mode -1 the values first overwrite the body's opacity and
 * ScaleY.
 */
using System.Text;

internal sealed class FloatArraySetting : NumericFormatBase
{
	private float[] _collection;

	public override string GetName()
	{
		return "lfxs";
	}

	public override int IndexOf(string value)
	{
		if (value.Length > 2)
		{
			// Skips the first two characters; with two or fewer characters nothing changes.
			StringTokenizer tokenizer = new StringTokenizer(value.Substring(2), ",");
			_collection = new float[tokenizer.CountRemainingTokens()];
			int num = 0;
			while (tokenizer.HasMoreTokens())
			{
				_collection[num++] = float.Parse(tokenizer.NextToken(), DefaultFormat);
			}
			// Only a non-empty list enables the setting.
			if (_collection.Length != 0)
			{
				IsEnabled = true;
			}
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		if (!IsEnabled)
		{
			return;
		}
		ShapeDrawingTool tool = state.GetBody() as ShapeDrawingTool;
		if (tool == null)
		{
			return;
		}
		IColorAdjustment options = state.GetOptions();
		bool flag = false;
		if (tool.LayoutMode == -1)
		{
			if (_collection[0] > 0f)
			{
				state.GetBody().SetOpacity(LayoutMath.ScaleByPointZeroSeven(_collection[0]));
			}
			if (_collection.Length > 1 && _collection[1] > 0f)
			{
				state.GetBody().SetScaleY(LayoutMath.ScaleByPointZeroSeven(_collection[1]));
			}
			else
			{
				// Without a positive second value Accept returns here, skipping the orientation
				// and layout update at the end.
				return;
			}
			// Swaps so ScaleY is never below opacity.
			if (_collection.Length > 1 && state.GetBody().GetScaleY() < state.GetBody().GetOpacity())
			{
				float num = state.GetBody().GetScaleY();
				state.GetBody().SetScaleY(state.GetBody().GetOpacity());
				state.GetBody().SetOpacity(num);
			}
			if (state.GetBody().GetOpacity() > 0f)
			{
				// Grows only by the shortfall: a body opacity of 5 against a ScaleX of 3 adds 2 to
				// red, blue and ScaleX.
				float num2 = state.GetBody().GetOpacity() - tool.GetScaleX();
				if (num2 > 0f)
				{
					options.SetRed(options.GetRed() + num2);
					options.SetBlue(options.GetBlue() + num2);
					tool.SetScaleX(tool.GetScaleX() + num2);
					flag = true;
				}
			}
			if (state.GetBody().GetScaleY() > 0f)
			{
				float num3 = state.GetBody().GetScaleY() - tool.GetRotation();
				if (num3 > 0f)
				{
					options.SetAlpha(options.GetAlpha() + num3);
					options.SetGreen(options.GetGreen() + num3);
					tool.SetRotation(tool.GetRotation() + num3);
					flag = true;
				}
			}
		}
		else
		{
			// The swap writes into _collection, so the larger value stays first and later ToString
			// calls show it.
			if (!options.IsVisible() && _collection.Length > 1 && _collection[0] < _collection[1])
			{
				float num = _collection[0];
				_collection[0] = _collection[1];
				_collection[1] = num;
			}
			if (_collection[0] > 0f)
			{
				float num2 = LayoutMath.ScaleByPointZeroSeven(_collection[0]) - options.GetRed();
				if (num2 > 0f)
				{
					options.SetRed(options.GetRed() + num2);
					options.SetBlue(options.GetBlue() + num2);
					tool.SetScaleX(tool.GetScaleX() + num2);
					flag = true;
				}
			}
			if (_collection.Length > 1 && _collection[1] > 0f)
			{
				float num3 = LayoutMath.ScaleByPointZeroSeven(_collection[1]) - options.GetAlpha();
				if (num3 > 0f)
				{
					options.SetAlpha(options.GetAlpha() + num3);
					options.SetGreen(options.GetGreen() + num3);
					tool.SetRotation(tool.GetRotation() + num3);
					flag = true;
				}
			}
		}
		if (flag)
		{
			// The cast throws InvalidCastException if WithFactor returns anything but a
			// CadStyleRecord.
			options = (CadStyleRecord)options.WithFactor((int)state.GetContext().GetFactor());
			state.SetOptions(options);
		}
		tool.SetOrientation(1);
		tool.UpdateLayout(tool.LayoutMode);
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder("lfxs");
		if (IsEnabled)
		{
			if (_collection != null)
			{
				foreach (float item in _collection)
				{
					stringBuilder.Append(FormatSingle(item, null));
					stringBuilder.Append(',');
				}
				// Drops the trailing comma; a disabled setting prints just "lfxs;".
				if (stringBuilder[stringBuilder.Length - 1] == ',')
				{
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
				}
			}
		}
		stringBuilder.Append(';');
		return stringBuilder.ToString();
	}
}
