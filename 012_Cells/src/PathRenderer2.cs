/*
 * Draws one fixed custom shape built from static vertex, path, guide and formula tables. Render
 * takes the shape's bounds from RenderContext, saves the canvas state and turns on anti-aliasing.
 * It then reads six adjustment values, keyed 327 through 332, that override built-in defaults.
 * Those values and the static tables form a ShapeGeometry3, which a ShapeDrawing draws into the
 * bounds before pdx runs and the saved canvas state is restored.
 */
using System;

internal sealed class PathRenderer2 : ShapeBase2
{
	/// <summary>
	/// Sixteen points used as the geometry's vertex table; the default adjustment values in Render,
	/// such as -10080, 24300 and 4050, appear among these coordinates.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Drawing.Point[] avertexCoordinates =
	{
		new System.Drawing.Point(0, 0), new System.Drawing.Point(21600, 0),
		new System.Drawing.Point(21600, 21600), new System.Drawing.Point(0, 21600),
		new System.Drawing.Point(0, -10080), new System.Drawing.Point(24300, -10080),
		new System.Drawing.Point(24300, 31680), new System.Drawing.Point(0, 31680),
		new System.Drawing.Point(0, -3600), new System.Drawing.Point(27900, -3600),
		new System.Drawing.Point(27900, 27600), new System.Drawing.Point(0, 27600),
		new System.Drawing.Point(4050, -1800), new System.Drawing.Point(19800, -1800),
		new System.Drawing.Point(19800, 23400), new System.Drawing.Point(4050, 23400)
	};

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly ushort[] subPaths =
	{
		0
	};

	/// <summary>
	/// Seventeen points passed as the last argument of the ShapeGeometry3 constructor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Drawing.Point[] avalidGuides =
	{
		new System.Drawing.Point(3625, 7200), new System.Drawing.Point(3600, 7200),
		new System.Drawing.Point(3600, 3600),
		new System.Drawing.Point(750, 10800), new System.Drawing.Point(10800, 12075),
		new System.Drawing.Point(7750, 10800), new System.Drawing.Point(8400, 9600),
		new System.Drawing.Point(9000, 8400), new System.Drawing.Point(9000, 7200),
		new System.Drawing.Point(10800, 13650), new System.Drawing.Point(10800, 14250),
		new System.Drawing.Point(10800, 14850), new System.Drawing.Point(10800, 15450),
		new System.Drawing.Point(10800, 16050), new System.Drawing.Point(5, 7200),
		new System.Drawing.Point(25, 7200), new System.Drawing.Point(25, 3600)
	};

	/// <summary>
	/// Five path strings handed to the geometry together with the formula entries in gdPaths.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] wkPaths =
	{
		new SegmentType("M@0,0L@1,0L@1@2Q@1,21600,10800,21600L10800,21600Q0,21600,@0@2xe"),
		new SegmentType("M0,@2Q0,0,10800,0L10800,0Q21600,0,21600,@2l0,@0xe"),
		new SegmentType("M@3,@4Q@3,@6,10800,@6L10800,@6Q@5,@6,@5@4l0,@0xe"),
		new SegmentType("M@7,@8Q@7,@9,10800,@9L10800,@9Q@10,@9,@10@8l0,@0xe"),
		new SegmentType("M0,@1Q0,21600,10800,21600L10800,21600Q21600,21600,21600@1l0,0xe")
	};

	/// <summary>
	/// Assigned in Render only when the shape carries at least one adjustment. Until then it is
	/// null, and a later call with no adjustments reuses the last array.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int[] adjustValues;

	/// <summary>
	/// Eleven formula entries passed to the geometry alongside adjustValues.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Guide[] gdPaths =
	{
		new Guide(0, 4),
		new Guide(1, 32772, 1, 21600, 16388, 5400),
		new Guide(1, 32772, 15, 21600, 16385, 54000),
		new Guide(1, 32773, 14, 21600, 16384, 0, 16386, 0),
		new Guide(1, 32773, 10, 21600, 16384, 0, 16386, 0),
		new Guide(1, 32773, 13, 21600, 16384, 0, 16391, 7200),
		new Guide(1, 32773, 9, 21600, 16384, 0, 16391, 7200),
		new Guide(1, 32773, 12, 21600, 16384, 0, 16386, 5400),
		new Guide(1, 32773, 11, 21600, 16385, 0, 16386, 5400),
		new Guide(1, 32773, 8, 21600, 16384, 0, 16386, 5400),
		new Guide(4, 16394, 21600, 21600, 0, 16389)
	};

	internal override void Render()
	{
		// Each bound is cast to int before the rectangle is built, so a left edge of 10.7 becomes
		// 10.
		int x = (int) RenderContext.rlq();
		int y = (int) RenderContext.rlr();
		int cx = (int) RenderContext.rlo();
		int cy = (int) RenderContext.rlp();
		System.Drawing.RectangleF rect = new System.Drawing.RectangleF(x, y, cx, cy);

		System.Drawing.Drawing2D.GraphicsState state;
		// The state is saved before anti-aliasing is turned on and restored at the end of Render,
		// so the smoothing change does not carry over to later drawing.
		state = Canvas3.lpx();

		Canvas3.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);

		var lst = RenderContext.rkv.amgj;

		// Defaults for the six adjustments, each used when the shape has no entry with the
		// matching key; guide6Val starts at 4050, the same as guide4Val.
		int guide1Val = -10080;
		int guide2Val = 24300;
		int guide3Val = -3600;
		int guide4Val = 4050;
		int guide5Val = -1800;
		int guide6Val = 4050;

		if (RenderContext.rkv.amgj.Count > 0)
		{
			// Each entry is matched against every key, so a later entry with a repeated key
			// overwrites an earlier one. Keys outside 327 to 332 are ignored.
			foreach (ShapeAdjustment aaa in lst)
			{
				if (aaa.aygn() == 327)
				{
					guide1Val = Convert.ToInt32(aaa.aygm());
				}
				if (aaa.aygn() == 328)
				{
					guide2Val = Convert.ToInt32(aaa.aygm());
				}
				if (aaa.aygn() == 329)
				{
					guide3Val = Convert.ToInt32(aaa.aygm());
				}
				if (aaa.aygn() == 330)
				{
					guide4Val = Convert.ToInt32(aaa.aygm());
				}
				if (aaa.aygn() == 331)
				{
					guide5Val = Convert.ToInt32(aaa.aygm());
				}
				if (aaa.aygn() == 332)
				{
					guide6Val = Convert.ToInt32(aaa.aygm());
				}
			}
			// The array is positional: element one comes from key 327 and element six from key
			// 332.
			this.adjustValues = new int[]
				{ guide1Val, guide2Val, guide3Val, guide4Val, guide5Val, guide6Val };
		}

		ShapeGeometry3 custom;

		// Rebuilt on every call, so a newly assigned adjustValues array takes effect at once.
		custom = new ShapeGeometry3(avertexCoordinates, subPaths, wkPaths, this.adjustValues, gdPaths, 21600, 21600, int.MinValue,
			int.MinValue, avalidGuides);
		// When arxc reports true, Color.White is passed to arwz before arxa is read for the
		// drawing below.
		if (RenderContext.rlv().arxc())
		{
			RenderContext.rlv().arwz(System.Drawing.Color.White);
		}

		ShapeDrawing item;

		item = new ShapeDrawing(ShapeKind5.CustomShape, x, y, cx, cy, RenderContext.rlw().nzp(), RenderContext.rlw().nzt(),
			RenderContext.rlv().arxa(), custom);
		// uet is called first with the rls value and then with the canvas, context and the
		// rectangle built from the cast bounds.
		item.uet((float) RenderContext.rls());
		item.uet(Canvas3, RenderContext, rect);

		// pdx runs after the shape is drawn but before the saved state is restored, so it still
		// runs with anti-aliasing on.
		this.pdx();

		Canvas3.lpn(state);
	}
}
