/// <summary>
/// Handles itself through a given entity acceptor.
/// </summary>
internal interface IVisitable2 {

	void Handle(IEntityAcceptor acceptor);
}
