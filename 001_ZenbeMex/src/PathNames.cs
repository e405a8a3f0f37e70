/// <summary>
/// Static Ilb path values arranged as a tree. Each one is built by appending a decoded fragment to
/// its parent's value, starting from Root. Static initializers run in declaration order, so every
/// entry must stay below the parent it extends. If it were moved above, it would read that parent
/// before it had been assigned.
/// </summary>
internal abstract class PathNames
{
  protected PathNames()
  {
  }

  public static readonly Ilb Root = new Ilb(iEb.i(-612737196));
  public static readonly Ilb RootA = new Ilb(PathNames.Root + iEb.i(-612737348));
  public static readonly Ilb RootAA = new Ilb(PathNames.RootA + iEb.i(-612737348));
  public static readonly Ilb RootAB = new Ilb(PathNames.RootA + iEb.i(-612737353));
  public static readonly Ilb RootAC = new Ilb(PathNames.RootA + iEb.i(-612737376));
  public static readonly Ilb RootAD = new Ilb(PathNames.RootA + iEb.i(-612737379));
  public static readonly Ilb RootAE = new Ilb(PathNames.RootA + iEb.i(-612737386));
  /// <summary>
  /// The same fragment is appended at several depths, so these entries differ only in which parent
  /// they extend.
  /// </summary>
  public static readonly Ilb RootAAA = new Ilb(PathNames.RootAA + iEb.i(-612737348));
  public static readonly Ilb RootAAF = new Ilb(PathNames.RootAA + iEb.i(-612737405));
  public static readonly Ilb RootABA = new Ilb(PathNames.RootAB + iEb.i(-612737348));
  public static readonly Ilb RootABF = new Ilb(PathNames.RootAB + iEb.i(-612737405));
  /// <summary>
  /// The three leaf suffixes are shared by the RootAAF and RootABF branches.
  /// </summary>
  public static readonly Ilb RootAAF1 = new Ilb(PathNames.RootAAF + iEb.i(-612737286));
  public static readonly Ilb RootAAF2 = new Ilb(PathNames.RootAAF + iEb.i(-612737289));
  public static readonly Ilb RootAAF3 = new Ilb(PathNames.RootAAF + iEb.i(-612737309));
  public static readonly Ilb RootABF1 = new Ilb(PathNames.RootABF + iEb.i(-612737286));
  public static readonly Ilb RootABF2 = new Ilb(PathNames.RootABF + iEb.i(-612737289));
  public static readonly Ilb RootABF3 = new Ilb(PathNames.RootABF + iEb.i(-612737309));
}
