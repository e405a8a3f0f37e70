/*
 * Keeps a set of geometry entities together with view values (offsets, scale, precision, settings)
 * and derives a bounding box from them. GetShapes loads the entities from Source once, under a
 * lock, and SetSource clears the loaded flag so the next call reloads. GetBounds computes the box
 * through ComputeBounds and caches it. GetMinX and GetMaxY each copy one edge from that box on
 * first use. TranslateShapes and TransformShapes change entities in place, and the cached box and
 * edges keep their values until their setters replace them.
 */
using System;
using System.Threading;

internal class DrawingModel
{
	internal StateHolder shapes;
	/// <summary>
	/// Holds the most negative double as a marker for "not yet computed", and GetMinX fills it from
	/// the bounds. A real minimum equal to that value would be recomputed on every call.
	/// </summary>
	private double minX = - 1.7976931348623157E+308;
	/// <summary>
	/// Uses the same marker as minX and is filled from the W edge of the bounds, which
	/// ComputeBounds sets to the largest Y.
	/// </summary>
	private double maxY = - 1.7976931348623157E+308;
	private double offsetX;
	private double offsetY;
	private int precision;
	private Vector42 bounds;
	private RiaCollection cache;
	private object boundsLock = new object();
	private object minXLock = new object();
	private object maxYLock = new object();
	internal AbbsFactory Source;
	private bool shapesLoaded = false;
	private DrawingSettings settings = DrawingSettings.Default;
	private Container parent;
	private object shapesLock = new object();
	private double scale;
	public DrawingModel()
	{
		SetParent(default(Container));
		cache = new RiaCollection();
		shapes = new StateHolder();
	}

	internal virtual AbbsFactory GetSource()
	{
		return Source;
	}

	internal virtual void SetSource(AbbsFactory value)
	{
		Source = value;
		shapesLoaded = false;
	}

	internal DrawingSettings GetSettings()
	{
		return settings;
	}

	internal void SetSettings(DrawingSettings value)
	{
		settings = value;
	}

	public Container GetParent()
	{
		return parent;
	}

	public void SetParent(Container value)
	{
		parent = value;
	}

	/// <summary>
	/// Goes through GetShapes, so calling it can trigger loading from Source.
	/// </summary>
	public bool IsEmpty()
	{
		return GetShapes().GetStore().Count == 0;
	}

	public virtual StateHolder GetShapes()
	{
		// The flag is checked again inside the lock so that two threads arriving together create
		// the shapes only once. With no Source, the current holder is returned unchanged.
		if (GetSource() != null && !this.shapesLoaded)
		{
			object obj = shapesLock;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				if (!this.shapesLoaded)
				{
					shapes = Source.CreateAbbs();
					this.shapesLoaded = true;
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(obj);
			}
		}

		return shapes;
	}

	public double GetMinX()
	{
		if (this.minX == - 1.7976931348623157E+308)
		{
			object syncRoot = minXLock;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				if (this.minX == - 1.7976931348623157E+308)
				{
					minX = GetBounds().X;
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(syncRoot);
			}
		}

		return minX;
	}

	public void SetMinX(double value)
	{
		minX = value;
	}

	public double GetMaxY()
	{
		if (this.maxY == - 1.7976931348623157E+308)
		{
			object syncRoot = maxYLock;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				if (this.maxY == - 1.7976931348623157E+308)
				{
					maxY = GetBounds().W;
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(syncRoot);
			}
		}

		return maxY;
	}

	public void SetMaxY(double value)
	{
		maxY = value;
	}

	public double GetOffsetX()
	{
		return offsetX;
	}

	public void SetOffsetX(double value)
	{
		offsetX = value;
	}

	public double GetOffsetY()
	{
		return offsetY;
	}

	public void SetOffsetY(double value)
	{
		offsetY = value;
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	public int GetPrecision()
	{
		return precision;
	}

	public void SetPrecision(int value)
	{
		precision = value;
	}

	public Vector42 GetBounds()
	{
		if (bounds == null)
		{
			object syncRoot = boundsLock;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				if (bounds == null)
				{
					Vector42 computed = new Vector42();
					ComputeBounds(computed);
					// Written with Volatile.Write only after ComputeBounds has filled it, so a
					// thread that sees bounds as non-null outside the lock reads a complete
					// vector.
					Volatile.Write(ref bounds, computed);
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(syncRoot);
			}
		}

		return bounds;
	}

	public void SetBounds(Vector42 value)
	{
		bounds = value;
	}

	internal RiaCollection GetCache()
	{
		return cache;
	}

	/// <summary>
	/// Fills X with the minimum X, Z with the maximum X, Y with the minimum Y and W with the
	/// maximum Y, and leaves a null vector alone. An empty store gives all zeros. For points (1,5)
	/// and (3,-2) the result is X=1, Z=3, Y=-2, W=5.
	/// </summary>
	internal void ComputeBounds(Vector42 first)
	{
		if (first != null)
		{
			double minimumX, maximumX, minimumY, maximumY, X, Y;
			if (GetShapes().GetStore().Count == 0)
			{
				minimumX = 0;
				minimumY = 0;
				maximumX = 0;
				maximumY = 0;
			}
			else
			{
				// If the store holds only entity types not listed below, these start values
				// remain, so the minimum ends up above the maximum.
				maximumX = double.MinValue;
				maximumY = double.MinValue;
				minimumX = double.MaxValue;
				minimumY = double.MaxValue;
				foreach (IGeometry entity in GetShapes().GetStore())
				{
					// Int32.MinValue marks "no coordinate". Entities of other types keep it and
					// are skipped at the check below, and a coordinate exactly equal to that value
					// is also ignored.
					X = Int32.MinValue;
					Y = Int32.MinValue;
					if (entity is CoordinatePoint)
					{
						X = ((CoordinatePoint)entity).GetX();
						Y = ((CoordinatePoint)entity).GetY();
					}
					else if (entity is Point2D2)
					{
						X = ((Point2D2)entity).GetX();
						Y = ((Point2D2)entity).GetY();
					}
					else if (entity is Triangle2D)
					{
						// The first two vertices go straight into the ranges. The third passes
						// through X and Y into the shared update below.
						UpdateRange(((Triangle2D)entity).GetX1(), ref minimumX, ref maximumX);
						UpdateRange(((Triangle2D)entity).GetX2(), ref minimumX, ref maximumX);
						UpdateRange(((Triangle2D)entity).GetY1(), ref minimumY, ref maximumY);
						UpdateRange(((Triangle2D)entity).GetY2(), ref minimumY, ref maximumY);
						X = ((Triangle2D)entity).GetX3();
						Y = ((Triangle2D)entity).GetY3();
					}

					if (X != Int32.MinValue && Y != Int32.MinValue)
					{
						UpdateRange(X, ref minimumX, ref maximumX);
						UpdateRange(Y, ref minimumY, ref maximumY);
					}
				}
			}

			first.X = minimumX;
			first.Z = maximumX;
			first.Y = minimumY;
			first.W = maximumY;
		}
	}

	/// <summary>
	/// Shifts every supported entity by (dx, dy). Point2D5 entries are moved here even though
	/// ComputeBounds does not read them.
	/// </summary>
	public void TranslateShapes(double dx, double dy)
	{
		foreach (IGeometry entity in GetShapes().GetStore())
		{
			CoordinatePoint point = entity as CoordinatePoint;
			if (point != null)
			{
				point.SetX(point.GetX() + dx);
				point.SetY(point.GetY() + dy);
			}
			else
			{
				Point2D2 entityPoint2D = entity as Point2D2;
				if (entityPoint2D != null)
				{
					entityPoint2D.SetX(entityPoint2D.GetX() + dx);
					entityPoint2D.SetY(entityPoint2D.GetY() + dy);
				}
				else
				{
					Triangle2D line = entity as Triangle2D;
					if (line != null)
					{
						line.SetX1(line.GetX1() + dx);
						line.SetY1(line.GetY1() + dy);
						line.SetX2(line.GetX2() + dx);
						line.SetY2(line.GetY2() + dy);
						line.SetX3(line.GetX3() + dx);
						line.SetY3(line.GetY3() + dy);
					}
					else
					{
						Point2D5 lineSegment2D = entity as Point2D5;
						if (lineSegment2D != null)
						{
							lineSegment2D.SetPosX(lineSegment2D.GetPosX() + dx);
							lineSegment2D.SetPosY(lineSegment2D.GetPosY() + dy);
						}
					}
				}
			}
		}
	}

	public void TransformShapes(AffineMatrix matrix)
	{
		double tempX, tempY;
		foreach (IGeometry entity in GetShapes().GetStore())
		{
			CoordinatePoint point = entity as CoordinatePoint;
			if (point != null)
			{
				var x = point.GetX();
				var y = point.GetY();
				TransformPoint(x, y, matrix, out tempX, out tempY);
				point.SetX(tempX);
				point.SetY(tempY);
			}
			else
			{
				Point2D2 entityPoint2D = entity as Point2D2;
				if (entityPoint2D != null)
				{
					TransformPoint(entityPoint2D.GetX(), entityPoint2D.GetY(), matrix, out tempX, out tempY);
					entityPoint2D.SetX(tempX);
					entityPoint2D.SetY(tempY);
				}
				else
				{
					Triangle2D line = entity as Triangle2D;
					if (line != null)
					{
						TransformPoint(line.GetX1(), line.GetY1(), matrix, out tempX, out tempY);
						line.SetX1(tempX);
						line.SetY1(tempY);
						TransformPoint(line.GetX2(), line.GetY2(), matrix, out tempX, out tempY);
						line.SetX2(tempX);
						line.SetY2(tempY);
						TransformPoint(line.GetX3(), line.GetY3(), matrix, out tempX, out tempY);
						line.SetX3(tempX);
						line.SetY3(tempY);
					}
					else
					{
						Point2D5 lineSegment2D = entity as Point2D5;
						if (lineSegment2D != null)
						{
							TransformPoint(lineSegment2D.GetPosX(), lineSegment2D.GetPosY(), matrix, out tempX, out tempY);
							lineSegment2D.SetPosX(tempX);
							lineSegment2D.SetPosY(tempY);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses only the A to D terms and adds no offset. With A=2, B=0, C=0 and D=2, the point (1,3)
	/// becomes (2,6).
	/// </summary>
	private static void TransformPoint(double x, double y, AffineMatrix matrix, out double X, out double Y)
	{
		X = x * matrix.GetA() + y * matrix.GetB();
		Y = x * matrix.GetC() + y * matrix.GetD();
	}

	/// <summary>
	/// Each axis is updated on its own, so a value equal to Int32.MinValue leaves both ends
	/// unchanged.
	/// </summary>
	private static void UpdateRange(double value, ref double minimum, ref double maximum)
	{
		if (value != Int32.MinValue)
		{
			if (value < minimum)
				minimum = value;
			if (value > maximum)
				maximum = value;
		}
	}

	/// <summary>
	/// Immutable holder of a scene node, a key and a byte array, all set once in the constructor.
	/// </summary>
	internal sealed class DrawingSettings
	{
		private byte[] data;
		private SceneNode2 style;
		private EquatableKey layout;

		public DrawingSettings(SceneNode2 xref, EquatableKey clip, byte[] arxrefuphysicalpath)
		{
			data = arxrefuphysicalpath;
			style = xref;
			layout = clip;
		}

		/// <summary>
		/// Shared default with a null node, null data and IntegerKey.Zero as the key. SetSettings
		/// replaces it for a single model.
		/// </summary>
		public static DrawingSettings Default = new DrawingSettings(null, IntegerKey.Zero, null);

		public SceneNode2 GetStyle()
		{
			return style;
		}

		public EquatableKey GetLayout()
		{
			return layout;
		}

		public byte[] GetData()
		{
			return data;
		}
	}
}
