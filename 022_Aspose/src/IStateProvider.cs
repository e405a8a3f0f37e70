/// <summary>
/// Returns a LinkCollection through GetState.
/// </summary>
internal interface IStateProvider {
    LinkCollection GetState();
}
