/// <summary>
/// Handles the `Fn` operation. Exactly one argument is expected, and it must be numeric; its value
/// goes to the plot properties' pen through `edih`. A non-numeric first argument, or any other
/// argument count, instead produces a formatted message through `ApplyTitle`.
/// </summary>
internal sealed class PltSelectPenHandler : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Fn;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
		if (properties == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923462644));
		}
		plotObject = null;
		int penNumber = 0;
		int argumentCount = 0;
		foreach (CacheDescriptorBase argument in this.GetObjects())
		{
			// Every argument is counted, but only the first is type-checked. The cast below
			// truncates its value to an integer pen number.
			argumentCount++;
			if (argumentCount == 1)
			{
				NumericValue numericValue = argument as NumericValue;
				if (numericValue == null)
				{
					this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), argumentCount, argument));
					return;
				}
				penNumber = (int)numericValue.GetValue();
			}
		}
		if (argumentCount == 1)
		{
			properties.GetPen().edih(penNumber);
			return;
		}
		this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), argumentCount));
	}

}
