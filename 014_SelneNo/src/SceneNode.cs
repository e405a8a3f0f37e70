using System;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Drawing;

/// <summary>
/// Scene node.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract partial class SceneNode : IDisposable
{

    /// <summary>
    /// The parent node.
    /// </summary>
    [JsonProperty]
    private SceneNode parent;

    /// <summary>
    /// Provides a set of properties that can hold custom data.
    /// </summary>
    [JsonProperty]
    private HeaderCollection attributes;

    /// <summary>
    /// Whether or not the node is disposed.
    /// </summary>
    private bool isDisposed;

    /// <summary>
    /// Accepts the specified visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    [PortingHint(true)]
    public abstract void Accept(ElementVisitor visitor);

    /// <summary>
    /// Initializes a new instance of the SceneNode class.
    /// </summary>
    [JsonConstructor]
    protected SceneNode()
    {
        // The attribute collection is created with this node as its owner, so every node starts
        // with one.
        this.attributes = new HeaderCollection(this);
        this.displayNode = true;
    }

    /// <summary>
    /// Gets a value indicating whether [display node].
    /// </summary>
    public bool IsDisplayed()
    {
        return this.displayNode;
    }

    /// <summary>
    /// Sets a value indicating whether [display node].
    /// </summary>
    public void SetDisplayed(bool value)
    {
        this.displayNode = value;
    }

    /// <summary>
    /// Gets the ID.
    /// </summary>
    public string GetId()
    {
        return this.id;
    }

    /// <summary>
    /// Sets the ID.
    /// </summary>
    public void SetId(string value)
    {
        this.id = value;
    }


    /// <summary>
    /// Only fields marked JsonProperty are serialized, because the class uses opt-in serialization.
    /// isDisposed and isDisplay are not stored, so a deserialized node starts undisposed and
    /// enabled.
    /// </summary>
    [JsonProperty]
    private bool displayNode = true;
    [JsonProperty]
    private string id = string.Empty;

    /// <summary>
    /// Gets the parent node.
    /// </summary>
    public SceneNode GetParent()
    {
        return this.parent;
    }

    /// <summary>
    /// Sets the parent node.
    /// </summary>
    public void SetParent(SceneNode value)
    {
        this.parent = value;
    }

    /// <summary>
    /// Get node attributes.
    /// </summary>
    /// <returns>Returns node attributes.</returns>
    public virtual HeaderCollection GetAttributes()
    {
        return this.attributes;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    public
    bool IsDisposed()
    {
        return this.isDisposed;
    }

    /// <summary>
    /// Whether the node is enabled.
    /// </summary>
    bool isDisplay = true;

    /// <summary>
    /// Gets a value indicating whether the node is enabled.
    /// </summary>
    public bool IsEnabled2()
    {
        return this.isDisplay;
    }

    /// <summary>
    /// Sets a value indicating whether the node is enabled.
    /// </summary>
    /// <param name="value">
    /// <c>true</c> if the node is enabled; otherwise, <c>false</c>.
    /// </param>
    public void SetEnabled(bool value)
    {
        this.isDisplay = value;
    }


    /// <summary>
    /// Causes the node to compute information that will be used during the drawing process.
    /// </summary>
    public virtual void Pack(ref PointF ptMin, ref PointF ptMax, TransformMatrix options)
    {
    }

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public void Dispose()
    {
        // Finalization is suppressed only after the disposal logic has run.
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Called when the node is loaded.
    /// </summary>
    protected virtual void OnLoad()
    {
    }

    /// <summary>
    /// Called when the node is unloaded.
    /// </summary>
    protected virtual void OnUnload()
    {
    }

    /// <summary>
    /// Throws if the node is disposed.
    /// </summary>
    protected void ThrowIfDisposed()
    {
        if (this.IsDisposed())
        {
            // The exception names the concrete runtime type, not SceneNode.
            throw new ObjectDisposedException(this.GetType().Name);
        }
    }
}
