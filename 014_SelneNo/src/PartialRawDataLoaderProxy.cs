/// <summary>
/// Implements SelneNo.IPartialRawDataLoader by packing each Process call's arguments into an object
/// array, with this proxy first. It hands that array to the invoker from Resources, together with a
/// stream from Resources.OpenResource() and a fixed key for each overload. The loader given to the
/// constructor is kept in a readonly field.
/// </summary>
internal sealed class PartialRawDataLoaderProxy : SelneNo.IPartialRawDataLoader
{
    private readonly  SelneNo.IPartialRawDataLoader loader;

    public PartialRawDataLoaderProxy(SelneNo.IPartialRawDataLoader loader) {
        this.loader = loader;
    }

    public void Process(SelneNo.Rectangle rect, byte[] data, SelneNo.Point start, SelneNo.Point end) {
        object[] args=new object[] {this, rect, data, start, end};
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), "S2E,\\1,CW!", args);
    }

    public void Process(SelneNo.Rectangle rect, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions loadOptions) {
        object[] args=new object[] {this, rect, data, start, end, loadOptions};
        Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(Resources.OpenResource(), ",rIM:1,CVu", args);
    }
}
