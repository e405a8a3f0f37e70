/*
 * Renders a CGM metafile's command list through a fixed set of handlers, each of which claims
 * commands by element class and id. One ExecuteCommands pass serves both drawing and measuring.
 * TryGetBounds resets the min/max points, runs the pass with the flag set and reports what
 * UpdateBounds has gathered meanwhile. RasterizePages builds one page result per requested layout.
 */
using System.Collections.Generic;
using System.Linq;
using ZenviNor;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.ImageOptions;

/// <summary>
/// Represents raster functionality.
/// </summary>
internal sealed partial class CgmImageLoader : CgmLoaderBase
{
	/// <summary>
	/// Lookup takes the first match in this order, so a command claimed by two handlers goes to the
	/// earlier one.
	/// </summary>
	private readonly List<ICommandHandler> commandHandlers = new List<ICommandHandler>
                                                      {
                                                          new MetafileDescriptorHandler(),
                                                          new ColourCommandHandler(),
                                                          new PolylineHandler(),
                                                          new TextCommandHandler(),
                                                          new AttributeHandler()
                                                      };

	public CgmImageLoader(Image image, LoadOptions2 properties) : base(image, properties)
	{
	}
	private ZenviNor.FileFormats.Cgm.CgmImage CgmImage()
	{
		return (ZenviNor.FileFormats.Cgm.CgmImage)Image;
	}
	public override List<LayoutResult> RasterizePages(CadRasterizationOptions options)
	{
		var getRect = new CadPageRenderer();
		var results = new List<LayoutResult>();

		// With no layouts given, a single result for layout 1 is returned. Otherwise every entry
		// must parse to 1..9: "10" or "A" throws, and no results are returned.
		if (options.Layouts == null)
		{
			results.Add(new LayoutResult(1, getRect.GetRect(CgmImage(), options, 1), "Unknown layout."));
		}
		else
		{
			for (int i = 0; i < options.Layouts.Length; i++)
			{
				if (!int.TryParse(options.Layouts[i], out int value) || value < 1 || value > 9)
				{
					throw new ZenviNor.CadExceptions.ImageFormats.CadException(@"Incorrect layout.");
				}
				
				results.Add(new LayoutResult(value, getRect.GetRect(CgmImage(), options, value), value.ToString()));
			}
		}

		return results;
	}

	protected override DrawingGroup CreateDrawing(int layoutId)
	{
		DrawingGroup resultRenderPrimitive = ExecuteCommands(CgmImage().Data.Commands, false);

		return resultRenderPrimitive;
	}


	public DrawingGroup ExecuteCommands(IEnumerable<Command> commands, bool isGetBoundaryMethodFlag)
	{
		var compositeRenderObject = new DrawingGroup();

		foreach (var command in commands)
		{
			// Cancellation is checked before each command, so a long command list stops between
			// commands.
			this.GetCancellationToken().ThrowIfCancellationRequested();
			compositeRenderObject.AddRenderObject(FindHandler(command, isGetBoundaryMethodFlag));
		}

		// In boundary mode the group is still built but then discarded, and the bounds fields
		// carry the result.
		return isGetBoundaryMethodFlag ? null : compositeRenderObject;
	}

	internal DrawingElement FindHandler(Command cmd, bool callEvenIfPositionalsExcepted)
	{
		if (cmd == null)
			return null;

		DrawingElement resultRenderPrimitive = null;

		// Compares the command's (ElementClass, ElementId) pair with each handler's claimed pairs.
		// A command that no handler claims yields null.
		var r = commandHandlers.Find(
			rr => SequenceSearch.Contains<KeyValuePair<ClassCode, int>>(
				rr.ExplicitDrawingCodci(),
				new KeyValuePair<ClassCode, int>(cmd.ElementClass, cmd.ElementId)));

		if (r != null)
		{
			resultRenderPrimitive = r.Draw(cmd, this, callEvenIfPositionalsExcepted);
		}

		return resultRenderPrimitive;
	}

	public void UpdateBounds(List<BoundingPoint> positions)
	{
		foreach (BoundingPoint position in positions)
		{
			// A point with a NaN coordinate is skipped, because Math.Min and Math.Max would carry
			// the NaN into the bounds.
			if (double.IsNaN(position.X) || double.IsNaN(position.Y))
				continue;

			this.minPoint.X = System.Math.Min(this.minPoint.X, position.X);
			this.minPoint.Y = System.Math.Min(this.minPoint.Y, position.Y);
			this.maxPoint.X = System.Math.Max(this.maxPoint.X, position.X);
			this.maxPoint.Y = System.Math.Max(this.maxPoint.Y, position.Y);
		}
	}

    protected override bool TryGetBounds(int layoutId, out BoundingPoint point, out BoundingPoint point1)
    {
		// Starting from the extremes lets the first real point win both comparisons. With no
		// commands or no points, the min stays at MaxValue and the max at MinValue, yet true is
		// still returned.
		this.minPoint = new BoundingPoint(double.MaxValue, double.MaxValue);
        this.maxPoint = new BoundingPoint(double.MinValue, double.MinValue);
        if (CgmImage().Data.Commands.Count > 0)
        {
            ExecuteCommands(CgmImage().Data.Commands, true);
        }

		point = this.minPoint;
        point1 = this.maxPoint;

        return true;
    }
}
