/*
 * Keeps a gradient's name, title, width, color stops and opacity stops as plain fields and
 * converts them to and from a ClassDefinition record whose child structures are matched by key
 * class name. FromDocument reads a record into a new instance and keeps that record, so a later
 * ApplyChanges writes the edited fields back into the same structures in place. BuildDocument,
 * ApplyLayout and the static CreateDocument instead produce a fresh set of five structures in a
 * fixed order: name, title, width, color container, opacity container. The Import methods and
 * setters replace whole stop lists rather than appending to them.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class GradientDocument
{
    /// <summary>
    /// The record this instance reads from and writes back to; the constructor gives it a default
    /// record, and FromDocument replaces it with the caller's source.
    /// </summary>
    private ClassDefinition document;
    private List<ShapeStyle> colorStops = new List<ShapeStyle>();
    private List<SeriesStyle> opacityStops = new List<SeriesStyle>();
    private string name;
    private double width;
    private string title;

    /// <summary>
    /// The stop lists start empty, and the backing document gets empty stop containers; callers
    /// fill the lists through FromDocument, a setter or an Import method.
    /// </summary>
    public GradientDocument()
    {
        // The title must be set before the next line, because CreateDocument reads it through
        // GetTitle.
        this.SetTitle(StringDecoder.DecodeString(312975271));
        // The default record carries a width of 4096, but the width field itself keeps its default
        // of 0 until it is set.
        this.document = GradientDocument.CreateDocument(StringDecoder.DecodeString(312981914), GetTitle(), 4096, new IGradientStop[0], new TransparencyPoint[0]) as ClassDefinition;
    }

    public List<ShapeStyle> GetColorStops()
    {
        return this.colorStops;
    }

    public void SetColorStops(List<ShapeStyle> value)
    {
        this.colorStops = value;
    }

    public List<SeriesStyle> GetOpacityStops()
    {
        return this.opacityStops;
    }

    public void SetOpacityStops(List<SeriesStyle> value)
    {
        this.opacityStops = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    internal double GetWidth()
    {
        return this.width;
    }

    internal void SetWidth(double value)
    {
        this.width = value;
    }

    internal string GetTitle()
    {
        return this.title;
    }

    internal void SetTitle(string value)
    {
        this.title = value;
    }

    /// <summary>
    /// Matches each structure by its key class name and ignores unknown keys. A known key carrying
    /// a different record type makes its cast throw. With duplicate keys the last one wins, because
    /// each stop container replaces the list. A stop list stays empty when its container is absent.
    /// </summary>
    public static GradientDocument FromDocument(ClassDefinition source)
    {
        // The new instance first builds its own default record, which is dropped when the source
        // is assigned below.
        GradientDocument gradient = new GradientDocument();
        {
            foreach (var item in source.GetStructures())
            {
                // The same five key names are compared in ApplyChanges and written by every
                // builder, so all of them must stay in step.
                var key = item.GetKeyName().GetClassName();
                if (key == StringDecoder.DecodeString(312975050))
                {
                    StringValueItem textItem = (StringValueItem)item;
                    gradient.SetName(textItem.GetText());
                }
                else
                {
                    if (key == StringDecoder.DecodeString(312980216))
                    {
                        EnumTypeRecord enumItem = (EnumTypeRecord)item;
                        gradient.SetTitle(enumItem.GetEnumName().GetClassName());
                    }
                    else
                    {
                        if (key == StringDecoder.DecodeString(312980111))
                        {
                            NumericAttribute numericItem = (NumericAttribute)item;
                            gradient.SetWidth(numericItem.GetValue());
                        }
                        else
                        {
                            if (key == StringDecoder.DecodeString(312980098))
                            {
                                ContainerRecord colorContainer = (ContainerRecord)item;
                                gradient.SetColorStops(new List<ShapeStyle>());
                                foreach (KeyedStreamBlock colorBlock in colorContainer.Types)
                                {
                                    // Each child block is cast to ClassDefinition, so a block of
                                    // any other type throws InvalidCastException.
                                    gradient.GetColorStops().Add(ShapeStyle.FromCollection((ClassDefinition)colorBlock));
                                }
                            }
                            else
                            {
                                if (key == StringDecoder.DecodeString(312980121))
                                {
                                    ContainerRecord opacityContainer = (ContainerRecord)item;
                                    gradient.SetOpacityStops(new List<SeriesStyle>());
                                    foreach (KeyedStreamBlock opacityBlock in opacityContainer.Types)
                                    {
                                        gradient.GetOpacityStops().Add(SeriesStyle.FromSeriesCollection((ClassDefinition)opacityBlock));
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        // Keeping the caller's record rather than a copy is what lets ApplyChanges edit that
        // record in place.
        gradient.document = source;
        return gradient;
    }

    public void ApplyChanges()
    {
        if (this.document == null)
        {
            return;
        }

        // Only structures already present are updated. A missing key is not added, and structures
        // with unknown keys are left untouched; ApplyLayout, by contrast, replaces the whole set.
        for (int n = 0; n < this.document.GetStructures().Length; n++)
        {
            var item = this.document.GetStructures()[n];
            var key = item.GetKeyName().GetClassName();
            if (key == StringDecoder.DecodeString(312975050))
            {
                ((StringValueItem)item).SetText(this.GetName());
            }
            else
            {
                if (key == StringDecoder.DecodeString(312980216))
                {
                    ((EnumTypeRecord)item).SetEnumName(new ClassIdentifier(this.GetTitle()));
                }
                else
                {
                    if (key == StringDecoder.DecodeString(312980111))
                    {
                        ((NumericAttribute)item).SetValue(this.GetWidth());
                    }
                    else
                    {
                        if (key == StringDecoder.DecodeString(312980098))
                        {
                            ContainerRecord colorContainer = (ContainerRecord)item;
                            // The existing container object is reused. Its Types array is replaced
                            // by blocks built from the current color list, so anything holding
                            // that container sees the new stops.
                            this.BuildColorStops(colorContainer);
                        }
                        else
                        {
                            if (key == StringDecoder.DecodeString(312980121))
                            {
                                ContainerRecord opacityContainer = (ContainerRecord)item;
                                this.BuildOpacityStops(opacityContainer);
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Builds the same five-structure record as BuildDocument, but from explicit arguments. Empty
    /// arrays give empty stop containers, and the null container argument makes each builder create
    /// a new keyed container.
    /// </summary>
    public static KeyedStreamBlock CreateDocument(string name, string title, double width, IGradientStop[] colorStops, TransparencyPoint[] opacityStops)
    {
        ClassIdentifier bounds = new ClassIdentifier(StringDecoder.DecodeString(312975224));
        ClassIdentifier transformationMatrix = new ClassIdentifier(StringDecoder.DecodeString(312980286));
        var patchShadingTypeIds = StringDecoder.DecodeString(312974460);
        var nameItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975050)));
        nameItem.SetText(name);
        // The same key identifier fills the first two slots, and the title becomes the enum name,
        // which FromDocument reads back through GetEnumName.
        var titleItem = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(title));
        var widthItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312980111)));
        widthItem.SetValue(width);
        var patchShadingTypes = new KeyedStreamBlock[]
        {
            nameItem,
            titleItem,
            widthItem,
            BuildColorStops(colorStops, null),
            BuildOpacityStops(opacityStops, null)
        };
        // Bounds, transformation matrix and type ids are the same fixed values in every builder in
        // this class.
        return new ClassDefinition(bounds, transformationMatrix, patchShadingTypeIds, patchShadingTypes);
    }

    /// <summary>
    /// Uses the instance fields and leaves the stored record untouched, so the result is
    /// independent of ApplyChanges.
    /// </summary>
    public KeyedStreamBlock BuildDocument()
    {
        ClassIdentifier bounds = new ClassIdentifier(StringDecoder.DecodeString(312975224));
        ClassIdentifier transformationMatrix = new ClassIdentifier(StringDecoder.DecodeString(312980286));
        var patchShadingTypeIds = StringDecoder.DecodeString(312974460);
        var nameItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975050)));
        nameItem.SetText(this.GetName());
        var titleItem = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(this.GetTitle()));
        var widthItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312980111)));
        widthItem.SetValue(this.GetWidth());
        var patchShadingTypes = new KeyedStreamBlock[]
        {
            nameItem,
            titleItem,
            widthItem,
            this.BuildColorStops(null),
            this.BuildOpacityStops(null)
        };
        return new ClassDefinition(bounds, transformationMatrix, patchShadingTypeIds, patchShadingTypes);
    }

    /// <summary>
    /// Replaces every structure of the target with the five built from this instance, dropping any
    /// structure with an unknown key. It works on any record, not only the stored one.
    /// </summary>
    public void ApplyLayout(ClassDefinition target)
    {
        var nameItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975050)));
        nameItem.SetText(this.GetName());
        var titleItem = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(this.GetTitle()));
        var widthItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312980111)));
        widthItem.SetValue(this.GetWidth());
        var patchShadingTypes = new KeyedStreamBlock[]
        {
            nameItem,
            titleItem,
            widthItem,
            this.BuildColorStops(null),
            this.BuildOpacityStops(null)
        };
        target.SetStructures(patchShadingTypes);
    }

    /// <summary>
    /// Reuses the given container or creates one under the opacity key, then replaces its Types
    /// wholesale with one series block per point, in input order. An empty array yields an empty
    /// container, and a null array throws in the foreach.
    /// </summary>
    private static ContainerRecord BuildOpacityStops(TransparencyPoint[] points, ContainerRecord container)
    {
        ContainerRecord returnValue = container == null
            ? new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312980121)))
            : container;
        var blocks = new List<KeyedStreamBlock>();
        foreach (TransparencyPoint point in points)
        {
            blocks.Add(SeriesStyle.CreateSeries(point.Opacity, point.Location, point.MedianPointLocation));
        }

        returnValue.Types = blocks.ToArray();
        return returnValue;
    }

    private ContainerRecord BuildOpacityStops(ContainerRecord container)
    {
        // The SeriesStyle array is used as TransparencyPoint[] through array covariance, so
        // SeriesStyle must stay a reference type convertible to TransparencyPoint.
        TransparencyPoint[] points = this.GetOpacityStops().ToArray();
        return GradientDocument.BuildOpacityStops(points, container);
    }

    /// <summary>
    /// Works like the opacity builder, except that every stop is written with the
    /// PointKind2.UserStop kind.
    /// </summary>
    private static ContainerRecord BuildColorStops(IGradientStop[] stops, ContainerRecord container)
    {
        ContainerRecord returnValue = container == null
            ? new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312980098)))
            : container;
        var blocks = new List<KeyedStreamBlock>();
        foreach (IGradientStop stop in stops)
        {
            blocks.Add(ShapeStyle.BuildStyleItem(stop.Color, stop.Location, stop.MedianPointLocation, PointKind2.UserStop));
        }

        returnValue.Types = blocks.ToArray();
        return returnValue;
    }

    private ContainerRecord BuildColorStops(ContainerRecord container)
    {
        // The same covariance rule applies here: ShapeStyle must stay a reference type convertible
        // to IGradientStop.
        IGradientStop[] stops = this.GetColorStops().ToArray();
        return GradientDocument.BuildColorStops(stops, container);
    }

    /// <summary>
    /// Produces a ready-made two-stop record: a random GUID as the name and width 0. Color runs
    /// from black at location 0 to white at 4096, and opacity from 100 at 0 to 50 at 4096, each
    /// with median 50. Each call yields a different name.
    /// </summary>
    internal static ClassDefinition CreateSampleDocument()
    {
        Guid guid = Guid.NewGuid();
        ClassIdentifier bounds = new ClassIdentifier(StringDecoder.DecodeString(312975224));
        ClassIdentifier transformationMatrix = new ClassIdentifier(StringDecoder.DecodeString(312980286));
        var patchShadingTypeIds = StringDecoder.DecodeString(312974460);
        var nameItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975050)));
        nameItem.SetText(guid.ToString());
        var titleItem = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(StringDecoder.DecodeString(312975271)));
        var widthItem = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312980111)));
        widthItem.SetValue(0);
        var patchShadingTypes = new KeyedStreamBlock[]
        {
            nameItem,
            titleItem,
            widthItem,
            new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312980098)))
            {
                Types = new KeyedStreamBlock[]
                {
                    ShapeStyle.BuildStyleItem(Color.Black, 0, 50, PointKind2.UserStop),
                    ShapeStyle.BuildStyleItem(Color.White, 4096, 50, PointKind2.UserStop)
                }
            },
            new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312980121)))
            {
                Types = new KeyedStreamBlock[]
                {
                    SeriesStyle.CreateSeries(100, 0, 50),
                    SeriesStyle.CreateSeries(50, 4096, 50)
                }
            }
        };
        return new ClassDefinition(bounds, transformationMatrix, patchShadingTypeIds, patchShadingTypes);
    }

    /// <summary>
    /// Replaces the color list with new ShapeStyle copies of the given stops, forcing the UserStop
    /// kind; an empty array gives an empty list.
    /// </summary>
    public void ImportColorStops(IGradientStop[] stops)
    {
        List<ShapeStyle> initColors = new List<ShapeStyle>(stops.Length);
        for (int n = stops.Length, index = 0; index < n; index++)
        {
            initColors.Add(new ShapeStyle
            {
                Color = stops[index].Color,
                Location = stops[index].Location,
                Type = PointKind2.UserStop,
                MedianPointLocation = stops[index].MedianPointLocation
            });
        }

        this.SetColorStops(initColors);
    }

    /// <summary>
    /// Replaces the opacity list with new SeriesStyle objects built from each point's opacity,
    /// location and median, in input order.
    /// </summary>
    public void ImportOpacityStops(TransparencyPoint[] points)
    {
        List<SeriesStyle> initColors = new List<SeriesStyle>(points.Length);
        for (int n = 0; n < points.Length; n++)
        {
            initColors.Add(new SeriesStyle
            {
                Opacity = points[n].Opacity,
                Location = points[n].Location,
                MedianPointLocation = points[n].MedianPointLocation
            });
        }

        this.SetOpacityStops(initColors);
    }
}
