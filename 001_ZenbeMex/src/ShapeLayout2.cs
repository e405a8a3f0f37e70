using System;
using ZenbeMex;
/// <summary>
/// Holds shape information during image replacement.
/// </summary>
internal sealed class ShapeLayout2
    {
    /// <summary>
    /// Internal link to the shape.
    /// </summary>
    private readonly ZenbeMex.Drawing.ShapeBase shape;

    /// <summary>
    /// Size of the border in pixels.
    /// </summary>
    private int top;

    /// <summary>
    /// Size of the padding in pixels.
    /// </summary>
    private int left;

    /// <summary>
    /// Remaining height of the shape.
    /// </summary>
    private double reservedSpace;

    /// <summary>
    /// Remaining width of the shape.
    /// </summary>
    private double spacing;

    /// <summary>
    /// Container for the new contents.
    /// </summary>
    private ZenbeMex.CompositeNode parentNode;

    /// <summary>
    /// Indicates that padding has been used.
    /// </summary>
    private bool flagged;

    /// <summary>
    /// Byte array of the image that was used to replace the content.
    /// </summary>
    private byte[] imageData;

    /// <summary>
    /// Size of the new content.
    /// </summary>
    private Dimensions3 contentSize;

    /// <summary>
    /// Factor for fit the pictures based on larger side.
    /// </summary>
    private double scale = 1d;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeLayout2"/> class.
    /// </summary>
    /// <param name="shape">Picture shape.</param>
    /// <param name="top">Border size in pixels.</param>
    /// <param name="left">Padding size in pixels.</param>
    internal ShapeLayout2(ZenbeMex.Drawing.ShapeBase shape, int top, int left) {
        // Spacing and reserved space both start at 0.75 until a caller sets them.
        this.shape = shape;
        this.SetTop(top);
        this.SetLeft(left);
        this.SetSpacing(0.75);
        this.SetReservedSpace(0.75);
    }

    /// <summary>
    /// Sets the available height and updates the content size.
    /// </summary>
    /// <param name="height">Available height in points.</param>
    internal void SetAvailableHeight(double height)
    {
        // For example, a height of 100 with 0.75 reserved gives 100 - 0.75 - 0.75 = 98.5.
        var available = height - this.GetReservedSpace() - 0.75;
        // An available height under 12 is used only if the shape is already that small or smaller.
        // Otherwise the height is set to the 12-point floor.
        this.GetShape().Height = available >= 12.0 || this.GetShape().Height <=
            available ? available : 12.0;
        // The content size is taken from the shape after the resize, so it always matches the
        // height that was just set.
        this.SetContentSize(new Dimensions3(this.GetShape().Width,
            this.GetShape().Height));
    }

    /// <summary>
    /// The shape is fixed when the object is created. Everything else in this class can be changed
    /// later.
    /// </summary>
    internal ZenbeMex.Drawing.ShapeBase GetShape() {
        return this.shape;
    }

    /// <summary>
    /// Gets or sets a size of the border in pixels.
    /// </summary>
    internal int GetTop() {
        return this.top;
    }
    internal void SetTop(int value) {
        this.top = value;
    }

    /// <summary>
    /// Gets or sets a size of the padding in pixels.
    /// </summary>
    internal int GetLeft() {
        return this.left;
    }
    internal void SetLeft(int value) {
        this.left = value;
    }

    /// <summary>
    /// Gets or sets a remaining height of the shape.
    /// </summary>
    internal double GetReservedSpace() {
        return this.reservedSpace;
    }
    internal void SetReservedSpace(double value) {
        this.reservedSpace = value;
    }

    /// <summary>
    /// Gets or sets a remaining width of the shape.
    /// </summary>
    internal double GetSpacing() {
        return this.spacing;
    }
    internal void SetSpacing(double value) {
        this.spacing = value;
    }

    /// <summary>
    /// Gets or sets a factor for fit the pictures based on larger side.
    /// </summary>
    internal double GetScale() {
        return this.scale;
    }
    
    internal void SetScale(double value) {
        this.scale = value;
    }

    internal ZenbeMex.CompositeNode GetParentNode() {
        return this.parentNode;
    }
    internal void SetParentNode(ZenbeMex.CompositeNode value) {
        this.parentNode = value;
    }

    /// <summary>
    /// When no container has been given, the parent node is null.
    /// </summary>
    internal bool HasParentNode() {
        return this.GetParentNode() != null;
    }

    /// <summary>
    /// Gets or sets an indicator that padding has been used.
    /// </summary>
    internal bool IsFlagged() {
        return this.flagged;
    }
    internal void SetFlagged(bool value) {
        this.flagged = value;
    }

    /// <summary>
    /// Gets or sets a byte array of the image that was used to replace the 
    /// content.
    /// </summary>
    internal byte[] GetImageData() {
        return this.imageData;
    }
    internal void SetImageData(byte[] value) {
        this.imageData = value;
    }

    /// <summary>
    /// Gets or sets a size of the new content.
    /// </summary>
    internal Dimensions3 GetContentSize() {
        return this.contentSize;
    }
    internal void SetContentSize(Dimensions3 value) {
        this.contentSize = value;
    }
}
