using System;
using ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO;

/// <summary>
/// Specifies the path geometry and start point of a path.
/// The PathFigure can also contain segments.
/// </summary> 
internal sealed class PathFigureAdapter : TreeNode8
{
	private Vector3D2 startPoint;
	private bool? isClosed;
	private bool? isFilled;
	private PathGeometry3 segments;
	private PathFigure figure;

	#region Constructors and destructor

	/// <summary>
	/// Initializes a new instance of the <see cref="PathFigureAdapter" /> class.
	/// </summary>
    internal PathFigureAdapter(PathFigure path, TreeNode8 modelElementClass)
    : base(modelElementClass)
    {
    	if (path == null)
    		throw new ArgumentNullException(ResourceStrings2.GetString(-923397998));
        this.figure = path;
    }

	#endregion

	#region Public Methods

    /// <summary>
    /// Segments are built once and then cached. Only polyline segments are converted and other item
    /// types are skipped, so the result is null when no segment is usable.
    /// </summary>
    internal PathGeometry3 GetSegments()
    {
        //parse path data
        if (this.segments == null)
        {
			if (this.figure.Items != null && this.figure.Items.Length > 0)
			{
				foreach (object item in this.figure.Items)
				{
					NodeBase5 seg = null;

					if (item is PolyLineSegment)
					{
						seg = new PolyLineSegmentWrapper((PolyLineSegment)item, this).GetGeometry();
					}

					if (seg != null)
					{
						if (this.segments == null)
						{
							this.segments = new PathGeometry3();
							// The geometry copies the figure's closed flag when the first segment
							// is added.
							this.segments.SetClosed(this.IsClosed());
						}
						this.segments.AddChild(seg);
					}
				}
			}
        }

        return this.segments;
    }

	#endregion

	#region Public Properties

	/// <summary>
	/// Returns starting point.
	/// </summary>
	/// <returns></returns>
    internal Vector3D2 GetStartPoint()
    {
        // A missing or invalid start point is left null, so it is parsed again on each call.
        if (this.startPoint == null)
        {
			//parse start point
			if (!string.IsNullOrEmpty(this.figure.StartPoint))
			{
				PointParser parser = new PointParser();

                if (parser.IsValidName(this.figure.StartPoint))
					this.startPoint = parser.GetPoint();
			}
        }

        return this.startPoint;
    }

	/// <summary>
	/// Gets whether the path figure is closed.
	/// </summary>
	/// <returns></returns>
	internal bool IsClosed()
	{
		// The closed and filled flags are copied from the figure on first use and then cached.
		if (!this.isClosed.HasValue)
		    this.isClosed = this.figure.IsClosed;
		return this.isClosed.Value;
	}

	/// <summary>
	/// Gets whether the path is filled.
	/// </summary>
	/// <returns></returns>
	internal bool IsFilled()
	{
		if (!this.isFilled.HasValue)
			this.isFilled = this.figure.IsFilled;
		return this.isFilled.Value;
	}
	#endregion
}
