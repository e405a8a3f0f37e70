/*
 * Builds a ChartAxis from the element the loader's current reader is on. The element name picks
 * the axis type, and for chart-ex axes the element's attributes are read first. Each child element
 * is then matched by name to a setter or a helper reader, and unmatched children go to csnv. After
 * the children, text rotation and minor gridline settings are adjusted. ReadAxisElements and
 * ReadCollection run the same kind of loop for nested elements, reading through
 * loader.CurrentContext.
 */
using System;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartAxisReader : ParserBase2
{
  private readonly DocumentLoader5 loader;

  private ChartAxisReader(DocumentLoader5 loader) => this.loader = loader;

  /// <summary>
  /// Precondition: the current element name must be one of the names GetAxisType accepts, otherwise
  /// construction throws ArgumentException before anything is read.
  /// </summary>
  public static ChartAxis ReadAxis(DocumentLoader5 loader, ChartGroupBase group, bool isPrimary)
  {
    // An instance is needed only so ReadCollection can reach the loader.
    ChartAxisReader axisReader = new ChartAxisReader(loader);
    TokenReader3 reader = loader.CurrentContext();
    string key = reader.aavj();
    ChartAxis axis = new ChartAxis(ChartAxisReader.GetAxisType(key), group, loader.abfp(), isPrimary);
    // When fdow is true, attribute 2 records whether the element name is the second of the two
    // Category names.
    if (axis.fdow())
      axis.fdmv().apyb((ChartAttributeKey) 2, (object) (key == StringTable.cgza(1247603464)));
    // Attributes are read only when aavt matches the DrawingMLChartEx namespace name, and any
    // attribute not matched goes to csnx.
    if (reader.aavt() == NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLChartEx, false))
    {
      while (reader.aavb())
      {
        string attributeName = reader.aavj();
        if (attributeName == StringTable.cgza(1247139446))
        {
          axis.fdmw(reader.aavn());
          // The attribute value is stored before group.AdvanceStage is called with fdmy, and that
          // result is then stored on the axis as well.
          axis.fdmw(group.AdvanceStage(axis.fdmy()));
        }
        else if (attributeName == StringTable.cgza(1247103430))
          axis.fdoo(reader.aavr());
        else
          ParserBase2.csnx(reader);
      }
      // Chart-ex axes start with false here; one child branch below passes true to the same call.
      axis.fdnb(false);
    }
    reader.aava();
    while (reader.aaux(key))
    {
      string name = reader.aavj();
      if (name == StringTable.cgza(1247603451))
        axis.fdmw(reader.dame(0));
      else if (name == StringTable.cgza(1247159308))
      {
        // CategoryType is changed to Automatic only when damf returns true; otherwise it is left
        // as it was.
        if (reader.damf(true))
          axis.CategoryType = AxisCategoryType.Automatic;
      }
      else if (name == StringTable.cgza(1247603440))
        llv.cpdi(loader, axis.fdng());
      else if (name == StringTable.cgza(1247603437))
        llv.cpdi(loader, axis.fdnm());
      else if (name == StringTable.cgza(1247603418))
      {
        // This branch and the next set the axis type explicitly, replacing the type chosen from
        // the element name.
        axis.fdmw(ChartAxisType.Category);
        llv.cpdi(reader, axis.Scaling);
      }
      else if (name == StringTable.cgza(1247603401))
      {
        axis.fdmw(ChartAxisType.Value);
        llv.cpdi(reader, axis);
      }
      else if (name == StringTable.cgza(1247603384))
      {
        // Sets the flag to true and hands the nested elements to ReadAxisElements.
        axis.fdnb(true);
        ChartAxisReader.ReadAxisElements(loader, axis);
      }
      else if (name == StringTable.cgza(1247603375))
        axis.TickLabels.Position = EnumFormatter.egtc(reader.dame(string.Empty));
      else if (name == StringTable.cgza(1247603358))
        llv.cpdi(loader, axis.Scaling);
      else if (name == StringTable.cgza(1247603336))
        axis.fdnb(reader.dame(0));
      else if (name == StringTable.cgza(1247603322))
        axis.Crosses = EnumFormatter.egsi(reader.dame(string.Empty));
      else if (name == StringTable.cgza(1247603316))
        axis.fdmw(EnumFormatter.egso(reader.dame(string.Empty)));
      else if (name == StringTable.cgza(1247603302))
        axis.fdoo(reader.damf(true));
      else if (name == StringTable.cgza(1247603281))
        axis.fdmw(llv.cpdk(reader));
      else if (name == StringTable.cgza(1247603485))
        ((ChartElement) axis).SetEffectList(ExtensionFactory.empw(loader));
      else if (name == StringTable.cgza(1247603276))
        axis.fdmw(EnumFormatter.egsd(reader.dame(string.Empty)));
      else if (name == StringTable.cgza(1247037779))
        axis.fdnb(llv.cpdi((ChartAxisFlags) axis, loader));
      else if (name == StringTable.cgza(1247139170) || name == StringTable.cgza(1247603024))
        axis.fdmw(llv.cpdj((ChartAxisFlags) axis, loader));
      else if (name == StringTable.cgza(1247603256))
        axis.fdmw(axisReader.ReadCollection(StringTable.cgza(1247603256)));
      else if (name == StringTable.cgza(1247603235))
        llv.cpdi(loader, axis.fdmv(), (ChartAttributeKey) 16, (ChartAttributeKey) 29);
      else if (name == StringTable.cgza(1247603222))
        axis.fdnb(axisReader.ReadCollection(StringTable.cgza(1247603222)));
      else if (name == StringTable.cgza(1247603193))
        llv.cpdi(loader, axis.fdmv(), (ChartAttributeKey) 17, (ChartAttributeKey) 30);
      else if (name == StringTable.cgza(1247603180))
        axis.MajorTickMark = EnumFormatter.egtd(reader.dame(string.Empty));
      else if (name == StringTable.cgza(1247603152))
        axis.MajorUnitScale = EnumFormatter.egte(reader.dame(string.Empty));
      else if (name == StringTable.cgza(1247603140))
        axis.MinorTickMark = EnumFormatter.egtd(reader.dame(string.Empty));
      else if (name == StringTable.cgza(1247603112))
        axis.MinorUnitScale = EnumFormatter.egte(reader.dame(string.Empty));
      else if (name == StringTable.cgza(1247603100))
        axis.fdmw(reader.damf(true));
      else if (name == StringTable.cgza(1247603072))
      {
        // Sets CrossesAt with 0.0 as default and forces Crosses to Custom. Because children are
        // handled in document order, a crosses element that comes later replaces Custom again.
        axis.CrossesAt = reader.dame(0.0);
        axis.Crosses = AxisCrosses.Custom;
      }
      else if (name == StringTable.cgza(1247603056))
        axis.fdnh().dupa(reader.dame(1.0));
      else if (name == StringTable.cgza(1247603040))
        axis.fdni().dupa(reader.dame(0.5));
      else if (name == StringTable.cgza(1247603008))
        axis.fdmv().apyb((ChartAttributeKey) 11, (object) reader.dame(100));
      else if (name == StringTable.cgza(1247602992))
        axis.fdmw(EnumFormatter.egsh(reader.dame(string.Empty)));
      else if (name == StringTable.cgza(1247602981))
        axis.fdmv().apyb((ChartAttributeKey) 28, (object) reader.dame(1));
      else if (name == StringTable.cgza(1247602954))
        axis.BaseTimeUnit = EnumFormatter.egte(reader.dame(string.Empty));
      else if (name == StringTable.cgza(1247602943))
      {
        // Setting this attribute also turns off automatic tick label spacing.
        axis.fdmv().apyb((ChartAttributeKey) 25, (object) reader.dame(1));
        axis.TickLabels.IsAutoSpacing = false;
      }
      else
        ParserBase2.csnv(reader);
    }
    // Both adjustments run after every child is read, so they see the final axis settings.
    ChartAxisReader.ApplyAxisTextRotation(axis);
    ChartAxisReader.NormalizeMinorGridlines(axis);
    return axis;
  }

  /// <summary>
  /// Loops while aaux accepts the same element name that ReadAxis handles with this call; only one
  /// child name is stored, and all others go to csnv.
  /// </summary>
  internal static void ReadAxisElements(DocumentLoader5 loader, ChartAxis axis)
  {
    TokenReader3 reader = loader.CurrentContext();
    while (reader.aaux(StringTable.cgza(1247603384)))
    {
      if (reader.aavj() == StringTable.cgza(1247603485))
        axis.fdmw(ExtensionFactory.empw(loader));
      else
        ParserBase2.csnv(reader);
    }
  }

  /// <summary>
  /// The same ChartDefaults instance, given -90 degrees only when fdov is true, is applied to both
  /// the fdom text and the display-unit text, each only if present.
  /// </summary>
  internal static void ApplyAxisTextRotation(ChartAxis axis)
  {
    ChartDefaults defaults = new ChartDefaults();
    if (axis.fdov())
      defaults.bxlm(AngleValue.bozy(-90.0));
    if (axis.fdom() != null)
      axis.fdom().edfo().duzo().bxlm(defaults);
    if (axis.DisplayUnit.fdix() == null)
      return;
    axis.DisplayUnit.fdix().edfo().duzo().bxlm(defaults);
  }

  private static void NormalizeMinorGridlines(ChartAxis axis)
  {
    // Returns without change unless MathUtil.adye holds for the gridline value and -1000.0.
    if (!MathUtil.adye(axis.fdnm().duzo().bxme().bpac(), -1000.0))
      return;
    axis.fdnm().duzo().bxlp((cuz) 8);
    axis.fdnm().duzo().bxlq(true);
  }

  private ChartCollection ReadCollection(string elementName)
  {
    // Reads through loader.CurrentContext on every step instead of keeping a reader, and returns
    // an empty collection if no child matches.
    ChartCollection collection = new ChartCollection();
    while (this.loader.CurrentContext().aaux(elementName))
    {
      string name = this.loader.CurrentContext().aavj();
      if (name == StringTable.cgza(1247603440))
        llv.cpdi(this.loader, collection.cepm());
      else if (name == StringTable.cgza(1247603485))
        collection.SetEffectList(ExtensionFactory.empw(this.loader));
      else
        ParserBase2.csnv(this.loader.CurrentContext());
    }
    return collection;
  }

  private static ChartAxisType GetAxisType(string elementName)
  {
    // Two names map to Category, one to Series and two to Value; any other name throws.
    if (elementName == StringTable.cgza(1247602925) || elementName == StringTable.cgza(1247603464))
      return ChartAxisType.Category;
    if (elementName == StringTable.cgza(1247602905))
      return ChartAxisType.Series;
    if (elementName == StringTable.cgza(1247602901))
      return ChartAxisType.Value;
    if (elementName == StringTable.cgza(1247602881))
      return ChartAxisType.Value;
    throw new ArgumentException(StringTable.cgza(1247602878));
  }
}
