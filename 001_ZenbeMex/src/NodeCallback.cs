/// <summary>
/// Delegate invoked with one rhb node that returns nothing.
/// </summary>
internal delegate void NodeCallback(rhb node);
