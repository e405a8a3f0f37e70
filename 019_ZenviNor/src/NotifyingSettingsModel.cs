/*
 * Settings model that starts at level 1 and index 0 with a new LevelContext and a
 * RectangleSettings built on an empty rectangle. It registers the properties of both children
 * under string keys through SetValue and subscribes its OnChanged handler to both. The constructor
 * order matters: each child must be set before its properties are read and before AttachHandlers
 * fetches it through the getters, which would return null otherwise.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class NotifyingSettingsModel : SettingsBase2
{
    private int level;
    private int index;
    private LevelContext itemList;
    private RectangleSettings frame;

    public NotifyingSettingsModel()
    {
        SetLevel(1);
        SetIndex(0);
        SetItemList(new LevelContext());
        SetValue("plgj8upu", GetItemList().GetProperties());
        SetFrame(new RectangleSettings(new Rectangle()));
        SetValue("akct858b", GetFrame().GetProperties());
        AttachHandlers();
    }

    public int GetLevel()
    {
        return this.level;
    }


    private void SetLevel(int value)
    {
        this.level = value;
    }


    public int GetIndex()
    {
        return this.index;
    }


    private void SetIndex(int value)
    {
        this.index = value;
    }


    public LevelContext GetItemList()
    {
        return this.itemList;
    }


    private void SetItemList(LevelContext value)
    {
        this.itemList = value;
    }


    public RectangleSettings GetFrame()
    {
        return this.frame;
    }


    private void SetFrame(RectangleSettings value)
    {
        this.frame = value;
    }


    private void AttachHandlers()
    {
        LevelContext currentItemList = GetItemList();
        currentItemList.AddHandler(new System.EventHandler(OnChanged));
        GetFrame().AddHandler(new System.EventHandler(OnChanged));
    }

}
