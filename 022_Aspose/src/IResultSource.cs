/// <summary>
/// Fetches a FontFile result.
/// </summary>
internal interface IResultSource {
    FontFile Fetch();
}
