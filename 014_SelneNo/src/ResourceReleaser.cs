/// <summary>
/// On managed release, calls cxyk on a BridgeInvoker with an opened resource, a fixed string key
/// and this instance as the sole argument.
/// </summary>
internal sealed class ResourceReleaser : PartialArgbLoader4
{
    protected override void ReleaseManagedResources()
    {
        var args = new object[] { this };

        BridgeInvoker configuration = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
        var resource = Resources.OpenResource();
        var nnfh = "4>SfO1,CV0";
        configuration.cxyk(resource, nnfh, args);
    }
}
