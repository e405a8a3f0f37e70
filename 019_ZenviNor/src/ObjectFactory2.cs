/// <summary>
/// Factory handler whose creation method returns a new PlotMarkerTag on each call.
/// </summary>
internal sealed class ObjectFactory2 : ValueHandlerBase {
	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480(
	) {
		return  new PlotMarkerTag();
	}
}
