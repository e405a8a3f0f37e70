/// <summary>
/// Settings object that starts with exactly one frame at origin zero, sized to the given rectangle.
/// It stores the frame list's sources under a fixed key and then attaches OnChanged2 to the frame
/// list's change event.
/// </summary>
[StringValue]
internal sealed class FrameSettings : SettingsBase2
{
    private int index;
    private ItemList2<NotifyingSettingsModel> frames;
    public FrameSettings(ZenviNor.Rectangle bounds)
    {
        SetIndex(0);
        SetFrames(new ItemList2<NotifyingSettingsModel>());
        NotifyingSettingsModel model = new NotifyingSettingsModel();
        // The bounds' X and Y are dropped: a rectangle at (10, 20) of size 640x480 gives {0, 0,
        // 640, 480}.
        model.GetFrame().GetRegion().SetValues(new System.Collections.Generic.List<double>() { 0d, 0d, (double)bounds.Width, (double)bounds.Height });
        GetFrames().AddItem(model);
        SetValue(ResourceStrings2.GetString(-923343856), GetFrames().ExtractSources());
        // The handler is attached last, so adding the first frame and storing the initial value
        // both happen before OnChanged2 is attached.
        SubscribeToChanges();
    }

    public int GetIndex()
    {
        return index;
    }

    private void SetIndex(int value)
    {
        index = value;
    }

    public ItemList2<NotifyingSettingsModel> GetFrames()
    {
        return frames;
    }

    private void SetFrames(ItemList2<NotifyingSettingsModel> value)
    {
        frames = value;
    }

    private void SubscribeToChanges()
    {
        GetFrames().AddHandler(new System.EventHandler(OnChanged2));
    }
}
