/*
 * Wraps a slide control as a node in a comparison tree. Position and size are read from the
 * control's frame each time they are asked for, and every geometry setter throws, so the node
 * cannot move or resize the control. Change type, style changes, style target, child nodes and a
 * bounds rectangle are kept in fields that comparison code reads and writes through paired
 * accessors. Children are added by appending to the current child list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.Slides;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class ControlChangeItem : ByteMeasure
{
    private readonly IControl control;
    private List<StyleChangeInfo> styleChanges;
    private GalnoRas.Comparison.Options.ChangeType changeType;
    private ChartTitleStyle styleTarget;
    private List<ComparisonNode3> children;
    private RectangleF bounds;
    /// <summary>
    /// The bounds rectangle is built once, from the frame's values at construction time. Later
    /// frame changes show up in GetLeft and GetWidth but not in ReadBounds unless WriteBounds is
    /// called again. Because control.Frame is read here, a null control throws at construction.
    /// </summary>
    internal ControlChangeItem(IControl control)
    {
        // The style-change list, the child list and ChangeType.None are set before anything else,
        // so later AttachChild calls and readers never see null lists.
        this.WriteStyleChanges(new List<StyleChangeInfo>());
        this.control = control;
        this.WriteChangeType(GalnoRas.Comparison.Options.ChangeType.None);
        this.WriteChildren(new List<ComparisonNode3>());
        this.WriteBounds(new System.Drawing.RectangleF(control.Frame.X, control.Frame.Y, control.Frame.Width, control.Frame.Height));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override List<StyleChangeInfo> ReadStyleChanges()
    {
        return this.styleChanges;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteStyleChanges(List<StyleChangeInfo> value)
    {
        this.styleChanges = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override byte[] GetImageData()
    {
        // Reads through the control's substitute picture to its raw image bytes; a null link
        // anywhere in that chain throws NullReferenceException.
        return this.control.SubstitutePictureFormat.Picture.Image.BinaryData;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override float GetHeight()
    {
        return this.control.Frame.Height;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetHeight(float value)
    {
        // Geometry is read-only through this node: each of the four setters throws
        // InvalidOperationException instead of changing the frame.
        throw new System.InvalidOperationException("can't set Height Control");
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayText()
    {
        return "Control";
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override GalnoRas.Comparison.Options.ChangeType ReadChangeType()
    {
        return this.changeType;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteChangeType(GalnoRas.Comparison.Options.ChangeType value)
    {
        this.changeType = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override float GetWidth()
    {
        return this.control.Frame.Width;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetWidth(float value)
    {
        throw new System.InvalidOperationException("can't set Width Control");
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override float GetLeft()
    {
        return this.control.Frame.X;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetLeft(float value)
    {
        throw new System.InvalidOperationException("can't set X Control");
    }
    /// <summary>
    /// Returns the frame's Y coordinate, the same value used as Y when the bounds rectangle is
    /// built.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override float Bottom()
    {
        return this.control.Frame.Y;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetBottom(float value)
    {
        throw new System.InvalidOperationException("can't set Y Control");
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override ChartTitleStyle ReadStyleTarget()
    {
        return this.styleTarget;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override void WriteStyleTarget(ChartTitleStyle value)
    {
        this.styleTarget = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override List<ComparisonNode3> ReadChildren()
    {
        return this.children;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteChildren(List<ComparisonNode3> value)
    {
        this.children = value;
    }
    /// <summary>
    /// Appends to whatever list ReadChildren currently returns, with no duplicate check. After
    /// WriteChildren swaps the list, new children go into the new list.
    /// </summary>
    internal override void AttachChild(ComparisonNode3 child)
    {
        this.ReadChildren().Add(child);
    }
    /// <summary>
    /// Exposes the wrapped control itself, typed as object.
    /// </summary>
    internal override object ReadSource()
    {
        return this.control;
    }
    /// <summary>
    /// Uses the control's Name as the key, so two controls with the same name produce the same key.
    /// </summary>
    internal override string GetKey()
    {
        return this.control.Name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override System.Drawing.RectangleF ReadBounds()
    {
        return this.bounds;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void WriteBounds(System.Drawing.RectangleF value)
    {
        this.bounds = value;
    }
}
