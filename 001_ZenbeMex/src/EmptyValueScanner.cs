/// <summary>
/// Decides whether a shape tree holds a color that ColorInterpolator.ahlm rejects, or a texture for
/// which ByteTransform.abpe holds. Scan uses a new scanner for each call, lets anchor.ywf dispatch
/// to the Visit overloads, and returns the found flag as those visits leave it. The texture, framed
/// and gradient visits reach the base Visit only if their own checks found nothing.
/// </summary>
internal sealed class EmptyValueScanner : IShapeVisitor
{
	private bool found = false;

	private EmptyValueScanner()
	{
		this.SetFound(false);
	}

	public static bool Scan(AnchorResult anchor)
	{
		EmptyValueScanner scanner = new EmptyValueScanner();
		anchor.ywf(scanner);
		return scanner.IsFound();
	}

	public override void Visit(ShadingEffect effect)
	{
		this.SetFound(!ColorInterpolator.ahlm(effect.cezw()));
	}

	public override void Visit(TextureBrush brush)
	{
		if (this.CheckColors(brush.cwpq()))
		{
			return;
		}
		if (ByteTransform.abpe(brush.cwpo()))
		{
			this.SetFound(true);
		}
		else
		{
			base.Visit(brush);
		}
	}

	private bool CheckColors(ColorValue[] colors)
	{
		if (colors == null)
		{
			return false;
		}
		// Only odd indexes are tested: with 5 colors, i runs 0 and 1, checking colors[1] and
		// colors[3], and the unpaired last entry is skipped.
		for (int i = 0; i < colors.Length / 2; i++)
		{
			if (!ColorInterpolator.ahlm(colors[i * 2 + 1]))
			{
				this.SetFound(true);
				return true;
			}
		}
		return false;
	}

	public override void Visit(HatchBrush brush)
	{
		this.SetFound(!ColorInterpolator.ahlm(brush.ywe()) || !ColorInterpolator.ahlm(brush.ywd()));
	}

	public override void Visit(FramedShape shape)
	{
		if (this.CheckColors(shape.etyw()))
		{
			return;
		}
		this.SetFound(!ColorInterpolator.ahlm(shape.GetFill()) || !ColorInterpolator.ahlm(shape.GetBorder()));
		if (this.IsFound())
		{
			return;
		}
		base.Visit(shape);
	}

	public override void Visit(GradientBrush brush)
	{
		this.SetFound(!ColorInterpolator.ahlm(brush.bkez()));
		if (this.IsFound())
		{
			return;
		}
		// The bkey entries are checked only after bkez passes, and the etyw pairs only after all
		// of them pass.
		for (int i = 0; i < brush.bkey().Length; i++)
		{
			if (!ColorInterpolator.ahlm(brush.bkey()[i]))
			{
				this.SetFound(true);
				return;
			}
		}
		if (this.CheckColors(brush.etyw()))
		{
			return;
		}
		base.Visit(brush);
	}

	private bool CheckStops(GradientStop2[] stops)
	{
		for (int i = 0; i < stops.Length; i++)
		{
			if (!ColorInterpolator.ahlm(stops[i].bobv()))
			{
				this.SetFound(true);
				return true;
			}
		}
		return false;
	}

	private bool IsFound()
	{
		return found;
	}

	private void SetFound(bool value)
	{
		found = value;
	}
}
