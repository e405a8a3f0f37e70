/*
 * Bundles the state used while producing form fields. It holds a running number counter, a record
 * of names already issued, a shared registry, a color table and a float limit. Most other lookups
 * are forwarded to the converter and input objects passed to the constructor, so it depends on
 * them staying valid.
 */
using System.Collections.Generic;
using System;

internal sealed class FormFieldContext
{
    private int counter;
    [Index]
    private readonly aqi converter;
    private readonly xa cache;
    private readonly osr input;
    private readonly Dictionary<string, object> usedNames;
    private readonly Registry sharedState = new Registry();
    /// <summary>
    /// Stays at float.MinValue until MinimumValue(float) is called.
    /// </summary>
    private float minimumValue = float.MinValue;
    private readonly ColorTable settings = new ColorTable();

    public FormFieldContext(aqi converter, osr input)
    {
        this.converter = converter;
        cache = new xa();
        this.input = input;
        usedNames = new Dictionary<string, object>();
    }

    /// <summary>
    /// The counter is incremented before it is returned, so the first call yields 1; ReleaseNumber
    /// undoes one increment, so a paired call leaves the counter where it was.
    /// </summary>
    internal int NextNumber()
    {
        int result = default(int);
        result = counter + 1;
        counter = result;
        return result;
    }

    internal void ReleaseNumber()
    {
        counter--;
    }

    /// <summary>
    /// An empty baseName becomes "AcroFormField". The first request for a name returns it unchanged
    /// and records it; a repeat with no = 3 returns "AcroFormField_3". The suffixed name is not
    /// recorded, so its uniqueness rests on callers passing distinct numbers.
    /// </summary>
    internal string MakeUniqueName(string baseName, int no)
    {
        if (!TextUtilities.HasText(baseName))
        {
            baseName = "AcroFormField";
        }

        if (!usedNames.ContainsKey(baseName))
        {
            usedNames.Add(baseName, null);
            return baseName;
        }

        return string.Format("{0}_{1}", baseName, no);
    }

    internal void SetProperty(LogLevel3 acroForm, string fieldId)
    {
        input.__n2bf12d9851bfb231cea5be56().__n9191d37d23091104fdce607a(acroForm, LogCategory.FormField, fieldId);
    }

    public osr Parent()
    {
        return input;
    }

    internal ResourceCache Resources()
    {
        return converter.xje();
    }

    internal nod Annotations()
    {
        return converter.xjc();
    }

    internal WatermarkRegistry Layout()
    {
        return converter.xja();
    }

    internal bam Catalog()
    {
        return converter.xjb();
    }

    internal FileMetadata Streams()
    {
        return converter.xis();
    }

    internal FormFieldCollection2 Dictionary()
    {
        return converter.xiy();
    }

    internal EncryptionRef Fields()
    {
        return converter.xit();
    }

    internal xa Cache()
    {
        return cache;
    }

    internal PdfConformance DocumentInfo()
    {
        return input.cadc();
    }

    internal bool IsReady()
    {
        return input.cacv();
    }

    internal string Name()
    {
        return converter.xiw();
    }

    internal Registry SharedState()
    {
        return sharedState;
    }

    internal float MinimumValue()
    {
        return minimumValue;
    }

    internal void MinimumValue(float pageHeight)
    {
        minimumValue = pageHeight;
    }

    public ColorTable Settings()
    {
        return settings;
    }
}
