/*
 * Keeps a set of options and a collection of settings holders, and publishes their values into the
 * inherited parameter store under fixed keys. The constructor seeds one default holder, boundaries
 * of [5] and a gray index of 1. It then writes the options and palette values, and only after that
 * subscribes OnSourceChanged to both sources, so the initial writes come before any change
 * handling.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed partial class DocumentController : ParameterBag
{
    private ItemCollection4<SettingsHolder> documents;
    private HomePage options;

    public DocumentController()
    {
        options = new HomePage();
        documents = new ItemCollection4<SettingsHolder>();
        SettingsHolder defaultValue = new SettingsHolder();
        documents.Add(defaultValue);
        SetBoundaries(new List<int>(new int[] {5}));
        PublishIndex(1);
        SetValue("bmi", GetOptions().GetValues());
        SetValue("palette", documents.ToValueList());
        SubscribeToChanges();
    }

    public HomePage GetOptions()
    {
        return this.options;
    }

    private void SetOptions(HomePage value)
    {
        this.options = value;
    }

    public ItemCollection4<SettingsHolder> GetDocuments()
    {
        return this.documents;
    }

    public void ReplaceDocuments(ItemCollection4<SettingsHolder> value)
    {
        // The field keeps the same collection object and only its contents are replaced, so the
        // handler attached in the constructor still belongs to it. The palette value is
        // republished from the new list.
        documents.ReplaceWith(value);
        SetValue("palette", value.ToValueList());
    }

    public void PublishIndex(int value)
    {
        SetValue("grayIndex", value);
    }

    /// <summary>
    /// Builds a fresh snapshot under the four keys, with the boundaries copied into a list of
    /// objects rather than handed out as the stored list.
    /// </summary>
    internal override Dictionary<string, object> GetValues()
    {
        var t = new Dictionary<string, object>();
        t.Add("bmi", GetOptions().GetValues());
        t.Add("palette", documents.ToValueList());
        t.Add("boundaries", PdfValueSerializer.CopyToObjectList<int>(new List<object>(), GetBoundaries()));
        t.Add("grayIndex", GetGrayIndex());

        return t;
    }

    private void SubscribeToChanges()
    {
        GetOptions().AddHandler(new EventHandler(OnSourceChanged));
        GetDocuments().AddHandler(new EventHandler(OnSourceChanged));
    }
}
