/// <summary>
/// Resolves an entity handle to a value router.
/// </summary>
internal interface IResolver2 {

	IValueRouter Resolve(EntityHandle2 text);
}
