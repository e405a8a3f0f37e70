/// <summary>
/// Opens the given text with a stream store and returns layout information.
/// </summary>
internal interface IFileOpener {

	LayoutInfo5 Open(string text, IStreamStore wrappingBox);
}
