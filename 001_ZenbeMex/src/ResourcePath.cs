/// <summary>
/// A fixed set of location strings. Instances exist only as the static fields below, because the
/// constructor is private.
/// </summary>
internal sealed class ResourcePath : Connection
{
    #region Constructors

    private ResourcePath(string value) : base(value)
    {
    }

    #endregion

    #region Private Static Properties

    /// <summary>
    /// Every path built from BaseLocation depends on this field being initialized first. Static
    /// initializers run in declaration order, so it must remain above RootPath and the paths that
    /// concatenate it. Moving it lower would make those paths start with null, which string
    /// concatenation treats as empty.
    /// </summary>
    private static readonly string BaseLocation = TCO.M.NCUiFd(ErrorMessages.d(-1277426491)).d();

    #endregion

    #region Public Static Properties

    /// <summary>
    /// This path is built from eCO.X.v() rather than BaseLocation, so it does not share the base
    /// location's prefix.
    /// </summary>
    public static readonly ResourcePath RootPath = new(eCO.X.v() + ErrorMessages.d(-1278332624));

    public static readonly ResourcePath DefaultPath = new(BaseLocation + ErrorMessages.d(-1278100756));

    public static readonly ResourcePath TempPath = new(BaseLocation + ErrorMessages.d(-1278100777));

    public static readonly ResourcePath NamePath = new(BaseLocation + ErrorMessages.d(-1278100808));

    public static readonly ResourcePath BinPath = new(BaseLocation + ErrorMessages.d(-1278100829));

    public static readonly ResourcePath BinAlias = new(BaseLocation + ErrorMessages.d(-1278100822));

    public static readonly ResourcePath ModulePath = new(BaseLocation + ErrorMessages.d(-1278097342));

    public static readonly ResourcePath OwnerPath = new(BaseLocation + ErrorMessages.d(-1278097331));

    public static readonly ResourcePath UserPath = new(BaseLocation + ErrorMessages.d(-1278097356));

    public static readonly ResourcePath GroupPath = new(BaseLocation + ErrorMessages.d(-1278097345));

    public static readonly ResourcePath EntityPath = new(BaseLocation + ErrorMessages.d(-1278097370));

    public static readonly ResourcePath NodePath = new(BaseLocation + ErrorMessages.d(-1278097392));

    public static readonly ResourcePath YieldPath = new(BaseLocation + ErrorMessages.d(-1277832922));

    public static readonly ResourcePath MethodPath = new(BaseLocation + ErrorMessages.d(-1278097382));

    public static readonly ResourcePath TablePath = new(BaseLocation + ErrorMessages.d(-1278097404));

    public static readonly ResourcePath KindPath = new(BaseLocation + ErrorMessages.d(-1278097394));

    public static readonly ResourcePath IndexPath = new(BaseLocation + ErrorMessages.d(-1278342677));

    public static readonly ResourcePath ValuePath = new(BaseLocation + ErrorMessages.d(-1278342699));

    public static readonly ResourcePath UnitPath = new(BaseLocation + ErrorMessages.d(-1278332613));

    public static readonly ResourcePath ExtentPath = new(BaseLocation + ErrorMessages.d(-1278332635));

    public static readonly ResourcePath FlagPath = new(BaseLocation + ErrorMessages.d(-1278342767));

    public static readonly ResourcePath JoinPath = new(BaseLocation + ErrorMessages.d(-1278342757));

    public static readonly ResourcePath PathRoot = new(BaseLocation + ErrorMessages.d(-1278342813));

    /// <summary>
    /// From here on, paths are the decoded string alone, with no BaseLocation prefix.
    /// </summary>
    public static readonly ResourcePath ParentPath = new(ErrorMessages.d(-1278332625));

    public static readonly ResourcePath SourcePath = new(ErrorMessages.d(-1278332662));

    public static readonly ResourcePath AttributePath = new(ErrorMessages.d(-1278332189));

    public static readonly ResourcePath ReturnPath = new(ErrorMessages.d(-1278332194));

    public static readonly ResourcePath LengthPath = new(ErrorMessages.d(-1278332236));

    public static readonly ResourcePath ItemPath = new(ErrorMessages.d(-1278332246));

    public static readonly ResourcePath FieldPath = new(ErrorMessages.d(-1278332288));

    public static readonly ResourcePath QueryPath = new(ErrorMessages.d(-1278332298));

    public static readonly ResourcePath AliasPath = new(ErrorMessages.d(-1278332308));

    public static readonly ResourcePath HomePath = new(ErrorMessages.d(-1278332350));

    #endregion

    #region Aliases

    /// <summary>
    /// Each alias is the same instance as its target. Each must follow its target in the file, or
    /// it captures null during static initialization.
    /// </summary>
    public static readonly ResourcePath DefaultPathAlias = DefaultPath;
    public static readonly ResourcePath TempPathAlias = TempPath;
    public static readonly ResourcePath NamePathAlias = NamePath;
    public static readonly ResourcePath BinPathAlias = BinPath;
    public static readonly ResourcePath BinAliasPath = BinAlias;
    public static readonly ResourcePath ModulePathAlias = ModulePath;
    public static readonly ResourcePath OwnerPathAlias = OwnerPath;
    public static readonly ResourcePath UserPathAlias = UserPath;
    public static readonly ResourcePath GroupPathAlias = GroupPath;
    public static readonly ResourcePath YieldPathAlias = ParentPath;
    public static readonly ResourcePath SourcePathAlias = SourcePath;

    #endregion
}
