using System;
using System.Drawing;

/// <summary>
/// Base class for drawing shape
/// </summary>
[Serializable()]
internal abstract class Annotation : SceneNode
{
    #region Constructor

    /// <summary>
    /// Sets the origin and name; the parameterless form leaves the origin empty and the name null.
    /// </summary>
    protected Annotation(PointF point, string name)
    {
        mPoint = point;
        mName = name;
    }

    protected Annotation()
    {
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets and sets degree at which Shape is rotated
    /// </summary>
    public float RotateAngle
    {
        get
        {
            // The angle is stored as given, with no normalisation.
            return mRotateAngle;
        }
        set
        {
            mRotateAngle = value;
        }
    }

    /// <summary>
    /// Gets and sets point at which the shape is located
    /// </summary>
    public PointF Origin
    {
        get
        {
            return mPoint;
        }
        set
        {
            mPoint = value;
        }
    }

    /// <summary>
    /// Abstract method for returning bounding box
    /// </summary>
    public abstract RectangleF BoundingBox
    {
        get;
    }

    /// <summary>
    /// Gets shape name
    /// </summary>
    public string Name
    {
        get
        {
            return mName;
        }
    }

    /// <summary>
    /// Name has no public setter; it can only be renamed from inside the assembly.
    /// </summary>
    internal void SetName(string name)
    {
        mName = name;
    }

    /// <summary>
    /// Gets and sets if the shape is enabled
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return mIsEnabled;
        }
        set
        {
            mIsEnabled = value;
        }
    }

    #region Action

    /// <summary>
    /// This flag is set by the CustomDraw setter, but SetCustomDrawn can change it on its own, so
    /// it may not match whether a delegate is assigned.
    /// </summary>
    internal bool IsCustomDrawn()
    {
        return mUseCustomDrawDelegate;
    }

    internal void SetCustomDrawn(bool value)
    {
        mUseCustomDrawDelegate = value;
    }

    /// <summary>
    /// Gets and sets the action
    /// </summary>
    public string Action
    {
        get
        {
            return mAction;
        }
        set
        {
            mAction = value;
        }
    }

    #endregion

    #region CustomDraw

    /// <summary>
    /// Gets and sets delegate for custom drawing
    /// </summary>
    public ShapeGroup2 CustomDraw
    {
        get
        {
            return mCustomDraw;
        }
        set
        {
            mCustomDraw = value;
            // Assigning null turns custom drawing off; any other value turns it on.
            mUseCustomDrawDelegate = (mCustomDraw != null) ? true : false;
        }
    }
    #endregion

    // Rotation angle of the shape
    private float mRotateAngle = 0;

    // Determines location of the shape
    private PointF mPoint = PointF.Empty;

    // Shape name
    private string mName;

    // If shape is enabled
    private bool mIsEnabled = true;

    // Action
    private string mAction = string.Empty;

    // For custom Drawing
    private ShapeGroup2 mCustomDraw;

    // Flag for using custom render delegate
    private bool mUseCustomDrawDelegate;

    # endregion
}
