/*
 * Pairs a cipher parameters object with a byte array; the constructor stores both references as
 * given, without null checks, and the two getters return them unchanged.
 */
#nullable enable

internal sealed class DataSourceWrapper : ICipherParameters
{
    private ICipherParameters source;
    private byte[] content;

    public DataSourceWrapper(ICipherParameters p1, byte[] p2) {
        source = p1;
        content = p2;
    }

    public byte[] Content() {
        DataSourceWrapper that = this;
        return that.content;
    }

    public ICipherParameters Source() {
        DataSourceWrapper that = this;
        return that.source;
    }
}
