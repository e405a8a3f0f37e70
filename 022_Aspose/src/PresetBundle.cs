/*
 * A settings object with two bound properties, document and format. The constructor registers each
 * one in Bindings as a descriptor with getter and setter delegates, the property type and two name
 * strings. Create builds presets: it always makes a format with a secondary ValueBindingModel,
 * then fills it by kind. Kind 0 uses -1 values and no document, and kind 1 uses 1 and -2 values
 * with a 32-element document. Any other kind leaves those format fields unset and the document
 * null.
 */
using System;
using System.Collections.Generic;
internal sealed class PresetBundle : SettingsBase
{
    private DoubleListItem document;

    private PropertyBindings2 format;
    public PresetBundle()
    {
        // These locals are always null, so each conditional below always picks the method-group
        // delegate.
        Provider<object> documentGetter = null;
        Action<object> documentSetter = null;
        Provider<object> formatGetter = null;
        Action<object> formatSetter = null;
        // The descriptor's getter and setter delegates box and cast the value, so the binding can
        // work with plain objects.
        Bindings.Add(new BindingDescriptor((documentGetter == null ? new Provider<object>(GetDocumentObject) : documentGetter), (documentSetter == null ? new Action<object>(SetDocumentObject) : documentSetter), typeof(DoubleListItem), new string[]{StringTable.DecodeString(2109649154),
                StringTable.DecodeString(2109497394)}));
        Bindings.Add(new BindingDescriptor((formatGetter == null ? new Provider<object>(GetFormatObject) : formatGetter), (formatSetter == null ? new Action<object>(SetFormatObject) : formatSetter), typeof(PropertyBindings2), new string[]{StringTable.DecodeString(2109602885),
                StringTable.DecodeString(2109652216)}));
    }

    public DoubleListItem GetDocument()
    {
        return document;
    }

    public void SetDocument(DoubleListItem value)
    {
        document = value;
    }

    public PropertyBindings2 GetFormat()
    {
        return format;
    }

    public void SetFormat(PropertyBindings2 value)
    {
        format = value;
    }

    internal static PresetBundle Create(int kind)
    {
        PresetBundle bundle;
        // created and bundle refer to the same instance.
        PresetBundle created = new PresetBundle();
        PropertyBindings2 bindings = new PropertyBindings2();
        bindings.SetSecondaryObject(new ValueBindingModel());
        created.SetFormat(bindings);
        bundle = created;
        if (kind == 0)
        {
            // Kind 0 leaves IntOne null, uses -1 sentinels and false, and has no document.
            bundle.GetFormat().SetIntOne(null);
            bundle.GetFormat().SetValues(new List<double>(new double[] { -1d, -1d }));
            bundle.GetFormat().GetSecondaryObject().SetIntSetting(-1);
            bundle.GetFormat().GetSecondaryObject().SetDoubleSetting(new double?(-1d));
            bundle.GetFormat().GetSecondaryObject().SetBoolSetting(new bool?(false));
            bundle.SetDocument((DoubleListItem)null);
        }
        else if (kind == 1)
        {
            // Kind 1 sets IntOne to 1, uses -2 sentinels and false, and attaches a document.
            bundle.GetFormat().SetIntOne(new int?(1));
            bundle.GetFormat().SetValues(new List<double>(new double[] { -2d, -2d }));
            bundle.GetFormat().GetSecondaryObject().SetIntSetting(-2);
            bundle.GetFormat().GetSecondaryObject().SetDoubleSetting(new double?(-2d));
            bundle.GetFormat().GetSecondaryObject().SetBoolSetting(new bool?(false));
            DoubleListItem item = new DoubleListItem();
            // new double[32] gives a list of 32 zeros.
            item.SetValues(new List<double>(new double[32]));
            bundle.SetDocument(item);
        }

        return bundle;
    }

    private object GetDocumentObject()
    {
        return GetDocument();
    }

    private void SetDocumentObject(object value)
    {
        // A value of another type throws InvalidCastException, while null is accepted.
        SetDocument((DoubleListItem)value);
    }

    private object GetFormatObject()
    {
        return GetFormat();
    }

    private void SetFormatObject(object value)
    {
        SetFormat((PropertyBindings2)value);
    }
}
