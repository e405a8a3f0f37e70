/*
 * Abstract processor base that holds a NodePayload and requires subclasses to apply settings from
 * a dictionary.
 */
#pragma warning disable 108

internal abstract class ProcessorSettingsBase : ProcessorBase
{
    protected NodePayload sourceArray;

    internal abstract void ApplySettings(System.Collections.IDictionary settings);
}

#pragma warning restore 108
