/// <summary>
/// Returns the state change notifier.
/// </summary>
internal interface IRootProvider {

	StateChangeNotifier GetNotifier();
}
