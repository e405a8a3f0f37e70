/*
 * Turns a CGM image's command list into a node tree. Each command goes to the first handler in a
 * fixed list for which ahty matches that handler's ClassCodeCounts against the command's element
 * class and id. Handlers are passed this renderer, which exposes the shared TextAttributes through
 * GetState and SetState. Bounds are found by resetting two extreme points, running the same
 * commands in bounds-only mode and reading the points back; ExpandBounds widens them.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.ImageOptions;

#nullable disable
internal sealed partial class CgmRenderer : CadPageRenderer
{
  public CgmRenderer(Image image, FillMode fillMode)
    : base(image, fillMode)
  {
    this.dxeu = new TextAttributes();
    // Lookup follows this order, so when two handlers match the same class and id, the earlier one
    // wins.
    dxev = new List<CgmCommandBase>() {
        new PolylineConverter2(),
        new TextHandler2(),
        new CgmTextRenderer(),
        new PolygonElementConverter(),
        new CgmTextCommandHandler(),
        new ArcMath(),
        new CgmEllipseConverter(),
        new CommandTranslator(),
        new CgmCommandConverter(),
        new CharacterExpansionHandler(),
        new CommandConverter(),
        new TextAlignmentVisitor(),
        new TextColourCommandMapper(),
        new CgmTextPathHandler(),
        new ClassCodeDefaults(),
        new CgmRectangleConverter(),
        new CircularArcConverter(),
        new GraphicalPrimitiveHandler(),
        new CircularArcConverter2()
    };
  }

  internal TextAttributes GetState() => this.dxeu;

  internal void SetState(TextAttributes state) => this.dxeu = state;

  private CgmImage GetCgmImage() => (CgmImage) this.GetSourceImage();

  protected override VisitableNode2 CreatePage(int pageIndex)
  {
    return this.ProcessCommands(((CgmImage) this.GetSourceImage()).Data.Commands, false);
  }

  public VisitableNode2 ProcessCommands(IEnumerable<Command> commands, bool boundsOnly)
  {
    VisitableNode2 node = new VisitableNode2();
    foreach (Command command in commands)
    {
      GetCancellationToken();
      // Cancellation is checked before each command, so a long list stops between commands.
      this.GetCancellationToken().ThrowIfCancellationRequested();
      node.AddChild(this.ExecuteCommand(command, boundsOnly));
    }
    // In bounds-only mode the tree is still built, but null is returned.
    return !boundsOnly ? node : null;
  }

  internal NodeBase5 ExecuteCommand(Command command, bool boundsOnly)
  {
    if (command == null)
      return null;
    // emptyNode is never assigned, so a null command and a command with no matching handler both
    // yield null.
    VisitableNode3 emptyNode = null;
    CgmCommandBase handler = dxev.Find(c => EnumerableIterators.ahty<KeyValuePair<ClassCode, int>>(c.ClassCodeCounts(), new KeyValuePair<ClassCode, int>(command.ElementClass, (int) command.ElementId)));
    return handler != null ? handler.__n5a22b693a5c49566aaea3fab(command, this, boundsOnly) : (NodeBase5) emptyNode;
  }

  public void ExpandBounds(List<Vector3D2> points)
  {
    Vector3D2 current = new Vector3D2();
    foreach (Vector3D2 point in points)
    {
      current = point;
      // A point with NaN in either coordinate is skipped. From the reset start, a first point (3,
      // -2) makes both min and max (3, -2).
      if (double.IsNaN(current.GetX()))
        continue;
      if (!double.IsNaN(current.GetY()))
      {
        this.dxer.SetX(Math.Min(this.dxer.GetX(), current.GetX()));
        this.dxer.SetY(Math.Min(this.dxer.GetY(), current.GetY()));
        this.dxes.SetX(Math.Max(this.dxes.GetX(), current.GetX()));
        this.dxes.SetY(Math.Max(this.dxes.GetY(), current.GetY()));
      }
    }
  }

  protected override bool CalculateBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
  {
    // The extremes start inverted so that the first point sets both. With no commands they stay at
    // double.MaxValue and double.MinValue, and true is still returned; pageIndex is not used.
    this.dxer = new Vector3D2(double.MaxValue, double.MaxValue);
    this.dxes = new Vector3D2(double.MinValue, double.MinValue);
    if (((CgmImage) this.GetSourceImage()).Data.Commands.Count > 0)
      this.ProcessCommands(((CgmImage) this.GetSourceImage()).Data.Commands, true);
    min = this.dxer;
    max = this.dxes;
    return true;
  }

  public bool TryGetBoundsAt(int pageIndex, out Vector3D2 min, out Vector3D2 max) => this.GetPageBounds(pageIndex, out min, out max);

  internal override void __n51b57cacc4f362c6bf78da86(PenOptions penOptions) => DashPatternHelper.SetPenOptions(penOptions);
}
