/*
 * Holds mutable graphics state: transform, clip region, page unit and bounds. A new instance
 * starts with an identity matrix, an infinite region and the Display unit, while bounds keeps its
 * default value until SetBounds is called. The getters return the stored Matrix and Region
 * instances themselves, so changes to a returned object change this state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// State of graphics objects.
/// </summary>
internal sealed class RenderState3
{
    Matrix transform;
    Region clipRegion;
    GraphicsUnit pageUnit;
    SelneNo.Rectangle bounds;
    public RenderState3()
    {
        SetTransform(new Matrix());
        SetClipRegion(new Region());
        SetPageUnit(GraphicsUnit.Display);
    }
    /// <summary>
    /// Current transform.
    /// </summary>
    public Matrix GetTransform()
    {
        return transform;
    }
    
    public void SetTransform(Matrix value)
    {
        transform = value;
    }
    /// <summary>
    /// Clipping region.
    /// </summary>
    public Region GetClipRegion()
    {
        return clipRegion;
    }
    
    public void SetClipRegion(Region value)
    {
        clipRegion = value;
    }
    /// <summary>
    /// Units of measure of the page.
    /// </summary>
    public GraphicsUnit GetPageUnit()
    {
        return pageUnit;
    }
    
    public void SetPageUnit(GraphicsUnit value)
    {
        pageUnit = value;
    }
    
    public SelneNo.Rectangle GetBounds()
    {
        return bounds;
    }
    
    public void SetBounds(SelneNo.Rectangle value)
    {
        bounds = value;
    }
}
