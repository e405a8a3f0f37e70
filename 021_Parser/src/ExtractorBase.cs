/// <summary>
/// Base for named extractors: both ExtractText overloads wrap the text in NamedOptions with the
/// default format key and pass it to inherited processing, with or without settings; GetCount
/// returns null unless overridden.
/// </summary>
internal abstract class ExtractorBase : ContentReaderBase<NamedOptions>
{
    public abstract string GetName();

    public string ExtractText(string text, ParserSettings2 settings)
    {
        return ProcessTarget(new NamedOptions(text, FormatKey.Default), settings);
    }

    public string ExtractText(string text)
    {
        return ProcessTargetDefault(new NamedOptions(text, FormatKey.Default));
    }

    public virtual int? GetCount(FormatKey key, ParserSettings2 settings)
    {
        return null;
    }
}
