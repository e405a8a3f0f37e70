/*
 * Reset reads a byte field and then a byte value from the owner.
 */
using ZenviNor.FileFormats.Cad;

internal class TrailerWriter : ProxyCheckHandler {
    public override void Reset() {
        var type = this.GetOwner().ReadByteField();
        GetOwner().ReadByteValue();
    }
}
