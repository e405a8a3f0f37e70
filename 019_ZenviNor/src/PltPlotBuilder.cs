/*
 * Turns a PLT plot combo into a node tree: a root container holding one ShapeGroup for each run of
 * consecutive objects that share a pen colour. Each group carries that pen, the combo's line style
 * and, for filled combos, clip and fill settings. RearrangeCombo may first flatten a combo of
 * combos into a single combo. Each object is then converted by the handler that
 * PltPlotHandlerRegistry returns for it, one level deeper, and added to the current group.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Converts a plot combo into a container grouped by pen
/// </summary>
sealed class PltPlotBuilder : PltPlotConverter
{
    /// <summary>
    /// The ConvertPlotObject
    /// </summary>
    /// <param name="pltPlotObject">The pltPlotObject<see cref="PltPlotObject"/></param>
    /// <param name="level">The level<see cref="int"/></param>
    /// <returns>The <see cref="NodeBase5"/></returns>
    public override NodeBase5 ConvertPlotObject(PltPlotObject pltPlotObject, int level)
    {
        PltPlotCombo pltPlotCombo = RearrangeCombo((PltPlotCombo)pltPlotObject);
        ArgbColor3 currentPen = GetColor(pltPlotObject);
        VisitableNode2 container = new VisitableNode2();
        ShapeGroup currentPenContainer = null;
        foreach (PltPlotObject objInCombo in pltPlotCombo.PlotObjects)
        {
            ArgbColor3 pen = GetColor(objInCombo);

            // The null check forces a group for the first object. After that, a new group starts
            // only when red, green or blue differ from the previous object's pen; alpha is
            // ignored. For example, the colours A, A, B, A give three groups: [A, A], [B] and [A].
            if (currentPenContainer == null || currentPen.Red2() != pen.Red2() || currentPen.Green2() != pen.Green2() || currentPen.Blue2() != pen.Blue2())
            {
                currentPen = pen;
                PenSettings seggmentPen = new PenSettings(currentPen);
                ApplyLineStyle(pltPlotCombo, ref seggmentPen);
                currentPenContainer = new ShapeGroup();
                currentPenContainer.SetPen(seggmentPen);
                container.AddChild(currentPenContainer);

                // Fill mode belongs to the whole combo, so every group in a filled combo gets the
                // same clip mode. Each group gets its own fill, built from its first object and
                // pen.
                if (pltPlotCombo.GetFillMode() != PltFillMode.None)
                {
                    currentPenContainer.SetClip(
                        pltPlotCombo.GetFillMode() == PltFillMode.Alternate ? PolygonFillMode.Alternate : PolygonFillMode.Winding);
                    currentPenContainer.SetFill(pltPlotCombo.GetState().GetFillBuilder().CreateFill(pen, seggmentPen, objInCombo));
                }
            }

            // An object that has no registered handler is left out of the output, but it can still
            // have opened a new pen group.
            PltPlotConverter strategy = PltPlotHandlerRegistry.GetHandler(objInCombo);
            if (strategy != null)
            {
                NodeBase5 pltPlotContainer = strategy.ConvertPlotObject(objInCombo, level + 1);
                currentPenContainer.AddChild(pltPlotContainer);
            }
        }
        return container;
    }

    private PltPlotCombo RearrangeCombo(PltPlotCombo plotCombo)
    {
        PltFillMode combo = plotCombo.GetFillMode();
        // Flattening happens only if the outer combo has no fill and a zero offset, and only if
        // every child is a combo whose fill mode differs from the outer one, which means every
        // child is filled.
        bool rearrange = combo == PltFillMode.None && plotCombo.GetState().GetOffset() == Offset2D.Zero;

        if (rearrange)
        {
            foreach (var plotObject in plotCombo.PlotObjects)
            {
                if (!(plotObject is PltPlotCombo))
                {
                    rearrange = false;
                    break;
                }

                if (plotObject.GetFillMode() == combo)
                {
                    rearrange = false;
                    break;
                }
            }
        }

        if (rearrange)
        {
            PltPlotCombo rearranged = null;
            // The cast is valid because the loop above has already confirmed that every child is a
            // PltPlotCombo. For example, children A(Winding: a1, a2) and B(Alternate: b1) give one
            // combo of a1, a2 and b1 with fill mode Winding, because only the fill mode of the
            // child that supplies the first object is kept.
            foreach (PltPlotCombo pltPlotCombo in plotCombo.PlotObjects)
            {
                foreach (PltPlotObject plotObject in pltPlotCombo.PlotObjects)
                {
                    if (rearranged == null)
                    {
                        rearranged = new PltPlotCombo(plotCombo.GetState(), plotObject);
                        rearranged.SetFillMode(pltPlotCombo.GetFillMode());
                    }
                    else
                    {
                        rearranged.AddObject(plotObject);
                    }
                }
            }

            return rearranged;
        }
        return plotCombo;
    }
}
