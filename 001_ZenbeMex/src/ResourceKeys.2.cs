/// <summary>
/// Holds shared keys as static fields only. The protected constructor lets the type be derived from
/// but never created directly, since it is abstract.
/// </summary>
internal abstract class ResourceKeys
{
    #region Constructors

    protected ResourceKeys()
    {
    }

    #endregion

    #region Public Static Properties

    /// <summary>
    /// Every key below is derived from RootKey. Static fields initialize in textual order, so
    /// RootKey must stay first; if it moves below a derived key, that key reads null during type
    /// initialization.
    /// </summary>
    public static readonly Connection RootKey = new(ErrorMessages.d(-1278108092));

    public static readonly Connection VersionKey = RootKey.NCUiFd(ErrorMessages.d(-1277657751));

    public static readonly Connection ClassKey = RootKey.NCUiFd(ErrorMessages.d(-1277657633));

    public static readonly Connection TypeKey = RootKey.NCUiFd(ErrorMessages.d(-1278108106));

    public static readonly Connection NameKey = RootKey.NCUiFd(ErrorMessages.d(-1278108125));

    public static readonly Connection BlockKey = RootKey.NCUiFd(ErrorMessages.d(-1278115281));

    /// <summary>
    /// This is the same instance as BlockKey, not a separately derived key. It must stay after
    /// BlockKey, or it captures null.
    /// </summary>
    public static readonly Connection BlockAlias = BlockKey;

    public static readonly Connection ModuleKey = RootKey.NCUiFd(ErrorMessages.d(-1278108116));

    public static readonly Connection OwnerKey = RootKey.NCUiFd(ErrorMessages.d(-1278108135));

    public static readonly Connection UserKey = RootKey.NCUiFd(ErrorMessages.d(-1278108158));

    public static readonly Connection GroupKey = RootKey.NCUiFd(ErrorMessages.d(-1278108145));

    public static readonly Connection EntityKey = RootKey.NCUiFd(ErrorMessages.d(-1278107656));

    public static readonly Connection NodeKey = RootKey.NCUiFd(ErrorMessages.d(-1277657658));

    public static readonly Connection YieldKey = RootKey.NCUiFd(ErrorMessages.d(-1277657714));

    public static readonly Connection MethodKey = RootKey.NCUiFd(ErrorMessages.d(-1277426483));

    public static readonly Connection TableKey = RootKey.NCUiFd(ErrorMessages.d(-1277426491));

    public static readonly Connection KindKey = RootKey.NCUiFd(ErrorMessages.d(-1278107675));

    public static readonly Connection IndexKey = RootKey.NCUiFd(ErrorMessages.d(-1278107666));

    public static readonly Connection ValueKey = RootKey.NCUiFd(ErrorMessages.d(-1278107685));

    public static readonly Connection UnitKey = RootKey.NCUiFd(ErrorMessages.d(-1278107708));

    public static readonly Connection ExtentKey = RootKey.NCUiFd(ErrorMessages.d(-1278107727));

    public static readonly Connection FlagKey = RootKey.NCUiFd(ErrorMessages.d(-1278107718));

    public static readonly Connection JoinKey = RootKey.NCUiFd(ErrorMessages.d(-1278107737));

    public static readonly Connection PathKey = RootKey.NCUiFd(ErrorMessages.d(-1278107760));

    public static readonly Connection ParentKey = RootKey.NCUiFd(ErrorMessages.d(-1278107747));

    public static readonly Connection SourceKey = RootKey.NCUiFd(ErrorMessages.d(-1278107770));

    public static readonly Connection AttributeKey = RootKey.NCUiFd(ErrorMessages.d(-1278107789));

    public static readonly Connection ReturnKey = RootKey.NCUiFd(ErrorMessages.d(-1278107780));

    public static readonly Connection LengthKey = RootKey.NCUiFd(ErrorMessages.d(-1278107799));

    public static readonly Connection ItemKey = RootKey.NCUiFd(ErrorMessages.d(-1278107780));

    public static readonly Connection FieldKey = RootKey.NCUiFd(ErrorMessages.d(-1278107799));

    public static readonly Connection QueryKey = RootKey.NCUiFd(ErrorMessages.d(-1278107822));

    public static readonly Connection AliasKey = RootKey.NCUiFd(ErrorMessages.d(-1278107811));

    #endregion
}
