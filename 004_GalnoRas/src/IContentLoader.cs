/*
 * Cloneable loader reporting a content type, load state and FocusSettings metadata; it takes its
 * source as a StreamSlice and builds Content from load options and WatermarkerSettings.
 */
using System;

internal interface IContentLoader
{
    System.Type ContentType();

    bool IsLoaded();

    FocusSettings Metadata();

    GalnoRas.Watermark.Contents.Content LoadContent(GalnoRas.Watermark.Options.LoadOptions p0, GalnoRas.Watermark.WatermarkerSettings p1);

    IContentLoader Clone();

    void SetSource(StreamSlice p0);
}
