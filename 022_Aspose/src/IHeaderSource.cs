/// <summary>
/// Returns an ImageFormatKey through GetHeader.
/// </summary>
internal interface IHeaderSource {
    ImageFormatKey GetHeader();
}
