/*
 * Groups one byk options object with four ChannelInfo3 instances, all created in the constructor.
 * The fields are readonly and the getters return those same instances, so callers change them in
 * place and every caller of a getter sees the same object.
 */
using Aspose.PSD.Common;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal sealed class LayerDataBundle
{
    private readonly ChannelInfo3 firstList;
    private readonly ChannelInfo3 secondList;
    private readonly ChannelInfo3 thirdList;
    private readonly ChannelInfo3 fourthList;
    private readonly byk options;

    public LayerDataBundle()
    {
        this.options = new byk();
        this.firstList = new ChannelInfo3();
        this.secondList = new ChannelInfo3();
        this.thirdList = new ChannelInfo3();
        this.fourthList = new ChannelInfo3();
    }

    public byk GetOptions()
    {
        return this.options;
    }

    public ChannelInfo3 GetFirstList()
    {
        return this.firstList;
    }

    public ChannelInfo3 GetSecondList()
    {
        return this.secondList;
    }

    public ChannelInfo3 GetThirdList()
    {
        return this.thirdList;
    }

    public ChannelInfo3 GetFourthList()
    {
        return this.fourthList;
    }
}
