/// <summary>
/// Reports readiness and checks a content processor, passing back a message through an out
/// parameter.
/// </summary>
internal interface IReadinessCheck {

	bool IsReady();

	bool Check(ContentProcessor processor, out string message);
}
