using System;
using Aspose.Css.Model.Type;

#region Classes

/// <summary>
/// Writing mode converter
/// </summary>
internal sealed class WritingModeConverter : EnumConverterBase<WritingMode>
{

	#region Public Methods

	/// <summary>
	/// Convert types to the string.
	/// </summary>
	/// <param name="writingMode"></param>
	/// <returns></returns>
	/// <exception cref="ArgumentException">writingMode</exception>
	public override string ToString(WritingMode writingMode)
	{
		switch (writingMode)
		{
			case WritingMode.HorizontalTb:
				return StringTable.GetString(1522936935);
			case WritingMode.VerticalRl:
				return StringTable.GetString(1522936915);
			case WritingMode.VerticalLr:
				return StringTable.GetString(1522936909);
			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Tries the convert.
	/// </summary>
	/// <param name="writingMode">The writing mode.</param>
	/// <param name="typedWritingMode">The typed writing mode.</param>
	/// <returns></returns>
	public override bool TryParse(string writingMode, out WritingMode typedWritingMode)
	{
		string lowered = writingMode.ToLower();
		if (lowered == StringTable.GetString(1522936935))
		{
			typedWritingMode = WritingMode.HorizontalTb;
			return true;
		}
		if (lowered == StringTable.GetString(1522936915))
		{
			typedWritingMode = WritingMode.VerticalRl;
			return true;
		}
		if (lowered == StringTable.GetString(1522936909))
		{
			typedWritingMode = WritingMode.VerticalLr;
			return true;
		}
		typedWritingMode = default(WritingMode);
		return false;
	}

	#endregion
}

#endregion
