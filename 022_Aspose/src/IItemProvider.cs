/// <summary>
/// Returns an array of image sources.
/// </summary>
internal interface IItemProvider {
    ImageSource[] GetItems();
}
