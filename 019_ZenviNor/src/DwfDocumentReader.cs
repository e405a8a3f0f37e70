/*
 * Reads visible drawables and layers from a DWF whip stream and places them with a chosen matrix.
 * Every drawable-building call runs a fresh DwfWhipParser over the same stream. Through SetModel,
 * each such call also refreshes the cached model and layers, which LoadDocument and GetLayers
 * otherwise parse only once. BuildDrawables copies each visible drawable and applies a matrix
 * taken from the caller, the model's inverse or the drawable's own transform. It then gives the
 * copy a scale-only DwfWhipTransform.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

internal sealed class DwfDocumentReader
{
    private readonly IDocumentContainer descriptor;
    private readonly System.IO.Stream stream;
    private bool useModelTransform;
    private List<DwfWhipLayer> layers;
    private ModelHolder model;
    private bool isLoaded;
    private readonly Matrix43 transform;

    internal DwfDocumentReader(IDocumentContainer descriptor, System.IO.Stream stream, bool useModelTransform)
    {
        if (descriptor == null)
        {
            throw new ArgumentNullException("descriptor");
        }
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        this.descriptor = descriptor;
        this.stream = stream;
        this.useModelTransform = useModelTransform;
        // The matrix is fixed here, once, from GetLabel4 for a RotatableShape descriptor or a
        // default Matrix43 otherwise; GetScale and GetRotation read only this matrix, never the
        // parsed model.
        transform = (this.descriptor as RotatableShape) != null ? new Matrix43(((RotatableShape)(this.descriptor)).GetLabel4()) : new Matrix43();
    }

    internal List<DwfWhipDrawable> GetDrawables()
    {
        return BuildDrawables(GetTransform());
    }

    internal List<DwfWhipDrawable> GetDrawablesForView()
    {
        // With a model present, the null base transform makes BuildDrawables choose a matrix per
        // drawable; otherwise null (when useModelTransform is set) or a default Matrix43 is
        // passed.
        if (LoadDocument() != null)
        {
            return BuildDrawables(null);
        }
        Matrix43 viewTransform = useModelTransform ? null : new Matrix43();
        return BuildDrawables(viewTransform);
    }

    internal ModelHolder LoadDocument()
    {
        // isLoaded is set only by SetModel, so later calls return the cached model even when that
        // model is null.
        if (!isLoaded)
        {
            var parser = new DwfWhipParser(this.stream, this.useModelTransform);
            parser.CollectVisibleDrawables();
            SetModel(parser.GetState());
            this.layers = parser.Layers;
        }
        return model;
    }

    private void SetModel(ModelHolder value)
    {
        model = value;
        isLoaded = true;
    }

    internal Matrix43 GetTransform()
    {
        return transform;
    }

    internal double GetScale()
    {
        // Absolute value of element [0,0], so a matrix holding -2 there reports 2.
        return Math.Abs(GetTransform().GetElements()[0, 0]);
    }

    internal List<DwfWhipLayer> GetLayers()
    {
        if (layers == null)
        {
            var parser = new DwfWhipParser(stream, useModelTransform);
            parser.CollectVisibleDrawables();
            SetModel(parser.GetState());
            layers = parser.Layers;
        }
        return layers;
    }

    internal string GetTitle()
    {
        return descriptor.__n91bbdee497b060743cb8f289();
    }

    internal double GetRotation()
    {
        double sine = GetTransform().GetElements()[1, 0];
        // For [1,0] = 1 and [0,0] = 0, Math.Atan2 gives π/2, which is then passed to
        // RadiansToDegrees.
        return GeometryMath.RadiansToDegrees(Math.Atan2(sine, GetTransform().GetElements()[0, 0]));
    }

    internal double ComputeRotation()
    {
        var inverse = new Matrix43(LoadDocument().GetModel().Inverse().GetElements());
        return GeometryMath.RadiansToDegrees(Math.Atan2(inverse.GetElements()[1, 0], inverse.GetElements()[0, 0]));
    }

    private List<DwfWhipDrawable> BuildDrawables(Matrix43 baseTransform)
    {
        Matrix43 current;
        var parser = new DwfWhipParser(this.stream, this.useModelTransform);
        var drawables = parser.CollectVisibleDrawables();
        SetModel(parser.GetState());
        this.layers = parser.Layers;
        var result = new List<DwfWhipDrawable>();
        // With useModelTransform set and no model, an empty list is returned and no drawable is
        // copied.
        if (this.useModelTransform && LoadDocument() == null)
        {
            return result;
        }
        // Fallback for drawables without their own transform: the inverse of the model, or of a
        // default Matrix43 when there is no model.
        var fallback = new Matrix43((LoadDocument() == null ? new Matrix43() : LoadDocument().GetModel()).Inverse().GetElements());
        current = baseTransform;
        foreach (var drawable in drawables)
        {
            // A non-null base transform is applied unchanged to every drawable; only a null one
            // triggers the per-drawable choice.
            if (baseTransform == null)
            {
                if (useModelTransform && LoadDocument() != null)
                {
                    current = new Matrix43(LoadDocument().GetModel().Inverse().GetElements());
                }
                else
                {
                    current = drawable.fuww() == null || drawable.fuww().dhbh() == null ? fallback : new Matrix43(drawable.fuww().dhbh().Inverse().GetElements());
                }
            }
            var copy = drawable.__n0fe53fdf199cbc6232571cfa();
            copy.__na4d14f1509009e5750e72a59(current);
            // The transform stored on the copy keeps only the diagonal elements [0,0] and [1,1] of
            // the chosen matrix, at origin (0,0).
            copy.TransformMatrix = new DwfWhipTransform(new DwfWhipLogicalPoint(0.0, 0.0), current.GetElements()[0, 0], current.GetElements()[1, 1], 0L);
            result.Add(copy);
        }
        return result;
    }
}
