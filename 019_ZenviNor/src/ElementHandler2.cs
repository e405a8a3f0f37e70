/// <summary>
/// Callback signature that receives a StateChangeNotifier and returns nothing.
/// </summary>
delegate void ElementHandler2(StateChangeNotifier notifier);
