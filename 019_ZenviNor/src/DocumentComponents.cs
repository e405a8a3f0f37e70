/// <summary>
/// Holds one settings object and several table objects. All are created in the constructor and
/// never reassigned. Each getter always returns the same instance, so none returns null. Changes
/// made through one getter's result are seen by every caller that holds this object.
/// </summary>
internal sealed class DocumentComponents
{
	private RunLengthTable2 dimensionStyles;

	private RunLengthTable2 lineTypes;

	private RunLengthTable2 blocks;

	private RunLengthTable2 layers;

	private RunLengthTable2 views;

	private RunLengthTable2 viewports;

	private ChannelBuffers plotStyles;

	private CodeTables appIds;

	private RunLengthTable textStyles;

	private DimensionPair3 settings;

	public DocumentComponents()
	{
		settings = new DimensionPair3();
		textStyles = new RunLengthTable();
		dimensionStyles = new RunLengthTable2();
		lineTypes = new RunLengthTable2();
		blocks = new RunLengthTable2();
		layers = new RunLengthTable2();
		views = new RunLengthTable2();
		viewports = new RunLengthTable2();
		plotStyles = new ChannelBuffers();
		appIds = new CodeTables();
	}

	public DimensionPair3 GetSettings()
	{
		return settings;
	}

	public RunLengthTable GetTextStyles()
	{
		return textStyles;
	}

	public RunLengthTable2 GetDimensionStyles()
	{
		return dimensionStyles;
	}

	public RunLengthTable2 GetLineTypes()
	{
		return lineTypes;
	}

	public RunLengthTable2 GetBlocks()
	{
		return blocks;
	}

	public RunLengthTable2 GetLayers()
	{
		return layers;
	}

	public RunLengthTable2 GetViews()
	{
		return views;
	}

	public RunLengthTable2 GetViewports()
	{
		return viewports;
	}

	public ChannelBuffers GetPlotStyles()
	{
		return plotStyles;
	}

	public CodeTables GetAppIds()
	{
		return appIds;
	}
}
