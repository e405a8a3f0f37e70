/*
 * Fills a DxfImage with a default drawing: header variables, a class list, symbol tables, object
 * dictionaries, model and paper space blocks with their layouts, and application ids. Populate is
 * the entry point. For AC1009 it writes only two header variables; otherwise PopulateFull runs a
 * fixed sequence of Add methods. Those methods share state only through the image. Table
 * group-code objects stored in fsfx through fsgd supply the SoftOwner handles of later entries.
 * The root dictionary in fsge[0] supplies the owner handle, and the EntrySoftOwners list, that the
 * other dictionary steps read and insert into. Because of this, the call order in PopulateFull is
 * part of the contract.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;
using System.Collections.Generic;
using System.Linq;

internal sealed class DxfDefaultsWriter
{

    /// <summary>
    /// The image every method reads from and writes to. It is never replaced after construction.
    /// </summary>
    private readonly DxfImage image;

    internal DxfDefaultsWriter(DxfImage image)
    {
        this.image = image;
    }

    /// <summary>
    /// Chooses between the legacy path and the full path by the version held in image.fsfw. Calling
    /// it twice on the same image would add header variables and dictionary entries a second time.
    /// </summary>
    internal void Populate()
    {
        // AC1009 gets only ACADVER and HANDSEED. No tables, dictionaries or blocks are built, so
        // none of the group-code fields are set on that path.
        if (this.image.fsfw == CadAcadVersion.AC1009)
        {
            this.AddLegacyHeader();
            return;
        }

        // Every other version goes through the full build. That build always writes AC1032 as
        // ACADVER, whatever fsfw held.
        this.PopulateFull();
    }

    private void AddLegacyHeader()
    {
        // The version string comes from the enum member name via ToString, so renaming the enum
        // member changes the written value.
        this.AddHeaderVariable(CadHeaderAttribute.ACADVER, CadEntityAttribute.Cad001, CadAcadVersion.AC1009.ToString());
        // HANDSEED uses the same resource string as the full header in AddHeaderVariables, so both
        // paths start from the same seed value.
        this.AddHeaderVariable(CadHeaderAttribute.HANDSEED, CadEntityAttribute.Cad005, ResourceStrings2.GetString(-923326934));
    }

    /// <summary>
    /// Order here carries dependencies. InitTableGroupCodes must precede every step that reads fsfx
    /// through fsgd. AddRootDictionary must precede every step that reads fsge[0], and
    /// AddLayerTableDictionary must precede AddLayerTableChildDictionary, which reads fsge[8].
    /// AddModelSpace and AddPaperSpace must precede AddLayoutDictionary, because it copies fsge
    /// into image.Objects.
    /// </summary>
    private void PopulateFull()
    {
        // Header variables are added first. They read nothing from the image besides
        // Header.HeaderProperties, so they do not depend on any other step.
        this.AddHeaderVariables();
        this.AddClasses();
        // This creates the group-code objects whose ObjectHandle values become SoftOwner for
        // viewport, layer, style, line type, dimension style, block record and app id entries.
        // Those steps read the fields directly and would fail on null if this ran later.
        this.InitTableGroupCodes();
        this.AddViewports();
        this.AddViews();
        this.AddUcsTable();
        // From here on, the dictionary steps insert handles into fsge[0].EntrySoftOwners at fixed
        // indexes. Reordering them changes which handle lines up with which name in the root's
        // EntryNames.
        this.AddRootDictionary();
        this.AddLayerTableDictionary();
        this.AddStandardEntryDictionary();
        this.AddDictionary7();
        this.AddDictionary3();
        this.AddDictionary4();
        this.AddDictionary5();
        this.AddDictionary1();
        this.AddLayerTableChildDictionary();
        this.AddDimensionStyles();
        this.AddLayers();
        this.AddLineTypes();
        this.AddTextStyles();
        // The three fsgj results are discarded. Only the calls are made, between the table steps
        // and the block steps.
        this.image.fsgj();
        this.image.fsgj();
        this.image.fsgj();
        this.AddModelSpace();
        this.AddPaperSpace();
        // This must run after AddModelSpace and AddPaperSpace, since it copies the whole fsge
        // array, including slots 10 and 11 set by those methods, into image.Objects.
        this.AddLayoutDictionary();
        this.AddAppIds();
    }

    /// <summary>
    /// Each call creates, registers and initializes a fresh group-code object. The first argument
    /// is stored as MaxTableEntriesCount. fsfy gets 5, matching the five names AddAppIds adds. fsgc
    /// gets 1, matching the single dimension style. Only fsgc receives a non-empty subclass string.
    /// </summary>
    private void InitTableGroupCodes()
    {
        this.image.fsfx = this.CreateTableGroupCodes(0, string.Empty);
        this.image.fsfy = this.CreateTableGroupCodes(5, string.Empty);
        this.image.fsfz = this.CreateTableGroupCodes(0, string.Empty);
        this.image.fsgb = this.CreateTableGroupCodes(0, string.Empty);
        this.image.fsga = this.CreateTableGroupCodes(0, string.Empty);
        this.image.fsgc = this.CreateTableGroupCodes(1, ResourceStrings2.GetString(-923302569));
        this.image.fsgd = this.CreateTableGroupCodes(0, string.Empty);
    }

    /// <summary>
    /// Builds the HEADER section as one entry per variable in image.Header.HeaderProperties. Each
    /// entry is a list of parameters keyed by group-code attribute: Cad070 values are passed as
    /// short, Cad040 values as double, and Cad290 values as bool. The DIM* values here match the
    /// ones set on the dimension style in AddDimensionStyles; for example, DIMASZ 0.18 equals
    /// Dimasz 0.18 and DIMALTF 25.4 equals Dimaltf 25.4. Keep the two lists in step when changing
    /// either.
    /// </summary>
    private void AddHeaderVariables()
    {
        this.AddHeaderVariable(CadHeaderAttribute.ACADVER, CadEntityAttribute.Cad001, CadAcadVersion.AC1032.ToString());
        this.AddHeaderVariable(CadHeaderAttribute.DWGCODEPAGE, CadEntityAttribute.Cad003, ResourceStrings2.GetString(-923288795));
        this.AddHeaderVariable(CadHeaderAttribute.LASTSAVEDBY, CadEntityAttribute.Cad001, ResourceStrings2.GetString(-923288779));
        this.AddHeaderVariable(CadHeaderAttribute.HANDSEED, CadEntityAttribute.Cad005, ResourceStrings2.GetString(-923326934));
        this.AddHeaderVariable(CadHeaderAttribute.ANGBASE, CadEntityAttribute.Cad050, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.ANGDIR, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.ATTMODE, CadEntityAttribute.Cad070, (short)1);
        this.AddHeaderVariable(CadHeaderAttribute.AUNITS, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.AUPREC, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.CECOLOR, CadEntityAttribute.Cad062, (short)256);
        this.AddHeaderVariable(CadHeaderAttribute.CELTSCALE, CadEntityAttribute.Cad040, 1D);
        this.AddHeaderVariable(CadHeaderAttribute.CELTYPE, CadEntityAttribute.Cad006, ResourceStrings2.GetString(-923311332));
        this.AddHeaderVariable(CadHeaderAttribute.CELWEIGHT, CadEntityAttribute.Cad370, (short)-1);
        this.AddHeaderVariable(CadHeaderAttribute.CLAYER, CadEntityAttribute.Cad008, ResourceStrings2.GetString(-923332216));
        this.AddHeaderVariable(CadHeaderAttribute.CMLJUST, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.CMLSCALE, CadEntityAttribute.Cad040, 20D);
        // CMLSTYLE, DIMSTYLE and TEXTSTYLE all use the same resource id, which is also the
        // StyleName given to the text style and dimension style created later.
        this.AddHeaderVariable(CadHeaderAttribute.CMLSTYLE, CadEntityAttribute.Cad002, ResourceStrings2.GetString(-923301110));
        this.AddHeaderVariable(CadHeaderAttribute.DIMSTYLE, CadEntityAttribute.Cad002, ResourceStrings2.GetString(-923301110));
        this.AddHeaderVariable(CadHeaderAttribute.TEXTSIZE, CadEntityAttribute.Cad040, 2.5D);
        this.AddHeaderVariable(CadHeaderAttribute.TEXTSTYLE, CadEntityAttribute.Cad007, ResourceStrings2.GetString(-923301110));
        this.AddHeaderVariable(CadHeaderAttribute.LUNITS, CadEntityAttribute.Cad070, (short)2);
        this.AddHeaderVariable(CadHeaderAttribute.LUPREC, CadEntityAttribute.Cad070, (short)4);
        this.AddHeaderVariable(CadHeaderAttribute.MIRRTEXT, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.EXTNAMES, CadEntityAttribute.Cad290, true);
        // Point-valued variables use the multi-value overload with the three coordinate codes
        // Cad010, Cad020 and Cad030 for x, y and z. Each produces one header entry holding three
        // parameters.
        this.AddHeaderVariable(CadHeaderAttribute.INSBASE, new Dictionary<CadEntityAttribute, object>
        {
        {
            CadEntityAttribute.Cad010,
            0D
        },
        {
            CadEntityAttribute.Cad020,
            0D
        },
        {
            CadEntityAttribute.Cad030,
            0D
        }
        });
        this.AddHeaderVariable(CadHeaderAttribute.INSUNITS, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.LTSCALE, CadEntityAttribute.Cad040, 1D);
        this.AddHeaderVariable(CadHeaderAttribute.LWDISPLAY, CadEntityAttribute.Cad290, false);
        this.AddHeaderVariable(CadHeaderAttribute.PDMODE, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.PDSIZE, CadEntityAttribute.Cad040, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.PLINEGEN, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.PSLTSCALE, CadEntityAttribute.Cad070, (short)1);
        this.AddHeaderVariable(CadHeaderAttribute.SPLINESEGS, CadEntityAttribute.Cad070, (short)8);
        this.AddHeaderVariable(CadHeaderAttribute.SURFU, CadEntityAttribute.Cad070, (short)6);
        this.AddHeaderVariable(CadHeaderAttribute.SURFV, CadEntityAttribute.Cad070, (short)6);
        this.AddHeaderVariable(CadHeaderAttribute.TDCREATE, CadEntityAttribute.Cad040, 2459990.56797197D);
        this.AddHeaderVariable(CadHeaderAttribute.TDUCREATE, CadEntityAttribute.Cad040, 2459990.48463868D);
        this.AddHeaderVariable(CadHeaderAttribute.TDUPDATE, CadEntityAttribute.Cad040, 2459990.56797201D);
        this.AddHeaderVariable(CadHeaderAttribute.TDUUPDATE, CadEntityAttribute.Cad040, 2459990.48463868D);
        this.AddHeaderVariable(CadHeaderAttribute.TDINDWG, CadEntityAttribute.Cad040, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.UCSORG, new Dictionary<CadEntityAttribute, object>
        {
        {
            CadEntityAttribute.Cad010,
            0D
        },
        {
            CadEntityAttribute.Cad020,
            0D
        },
        {
            CadEntityAttribute.Cad030,
            0D
        }
        });
        // UCSXDIR and UCSYDIR are the unit vectors (1,0,0) and (0,1,0). These are the same axes
        // given to UcsXAxis and UcsYAxis on both layouts.
        this.AddHeaderVariable(CadHeaderAttribute.UCSXDIR, new Dictionary<CadEntityAttribute, object>
        {
        {
            CadEntityAttribute.Cad010,
            1D
        },
        {
            CadEntityAttribute.Cad020,
            0D
        },
        {
            CadEntityAttribute.Cad030,
            0D
        }
        });
        this.AddHeaderVariable(CadHeaderAttribute.UCSYDIR, new Dictionary<CadEntityAttribute, object>
        {
        {
            CadEntityAttribute.Cad010,
            0D
        },
        {
            CadEntityAttribute.Cad020,
            1D
        },
        {
            CadEntityAttribute.Cad030,
            0D
        }
        });
        this.AddHeaderVariable(CadHeaderAttribute.DIMADEC, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALT, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALTD, CadEntityAttribute.Cad070, (short)2);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALTF, CadEntityAttribute.Cad040, 25.4D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALTRND, CadEntityAttribute.Cad040, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALTTD, CadEntityAttribute.Cad070, (short)2);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALTTZ, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALTU, CadEntityAttribute.Cad070, (short)2);
        this.AddHeaderVariable(CadHeaderAttribute.DIMALTZ, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMAPOST, CadEntityAttribute.Cad001, ResourceStrings2.GetString(-923336337));
        this.AddHeaderVariable(CadHeaderAttribute.DIMATFIT, CadEntityAttribute.Cad070, (short)3);
        this.AddHeaderVariable(CadHeaderAttribute.DIMAUNIT, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMASZ, CadEntityAttribute.Cad040, 0.18D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMAZIN, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMSAH, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMBLK, CadEntityAttribute.Cad001, string.Empty);
        this.AddHeaderVariable(CadHeaderAttribute.DIMLDRBLK, CadEntityAttribute.Cad001, string.Empty);
        this.AddHeaderVariable(CadHeaderAttribute.DIMCEN, CadEntityAttribute.Cad040, 0.09D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMCLRD, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMCLRE, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMCLRT, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMDEC, CadEntityAttribute.Cad070, (short)4);
        this.AddHeaderVariable(CadHeaderAttribute.DIMDLE, CadEntityAttribute.Cad040, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMDLI, CadEntityAttribute.Cad040, 0.38D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMDSEP, CadEntityAttribute.Cad070, (short)46);
        this.AddHeaderVariable(CadHeaderAttribute.DIMEXE, CadEntityAttribute.Cad040, 0.18D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMEXO, CadEntityAttribute.Cad040, 0.0625D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMFXLON, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMFXL, CadEntityAttribute.Cad040, 1D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMGAP, CadEntityAttribute.Cad040, 0.09D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMJUST, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMLFAC, CadEntityAttribute.Cad040, 1D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMLUNIT, CadEntityAttribute.Cad070, (short)2);
        this.AddHeaderVariable(CadHeaderAttribute.DIMLWD, CadEntityAttribute.Cad070, (short)-2);
        this.AddHeaderVariable(CadHeaderAttribute.DIMLWE, CadEntityAttribute.Cad070, (short)-2);
        this.AddHeaderVariable(CadHeaderAttribute.DIMPOST, CadEntityAttribute.Cad001, ResourceStrings2.GetString(-923309244));
        this.AddHeaderVariable(CadHeaderAttribute.DIMRND, CadEntityAttribute.Cad040, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMSCALE, CadEntityAttribute.Cad040, 1D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMSD1, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMSD2, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMSE1, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMSE2, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMSOXD, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTAD, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTDEC, CadEntityAttribute.Cad070, (short)4);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTFAC, CadEntityAttribute.Cad040, 1D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTIH, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTIX, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTM, CadEntityAttribute.Cad040, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTMOVE, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTOFL, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTOH, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTOL, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMLIM, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTOLJ, CadEntityAttribute.Cad070, (short)1);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTP, CadEntityAttribute.Cad040, 0D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTXT, CadEntityAttribute.Cad040, 0.18D);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTXTDIRECTION, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMTZIN, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMZIN, CadEntityAttribute.Cad070, (short)0);
        this.AddHeaderVariable(CadHeaderAttribute.DIMFRAC, CadEntityAttribute.Cad070, (short)0);
        // DIMLTYPE, DIMLTEX1 and DIMLTEX2 share one resource id, which is also the third name in
        // the line type list built by AddLineTypes.
        this.AddHeaderVariable(CadHeaderAttribute.DIMLTYPE, CadEntityAttribute.Cad006, ResourceStrings2.GetString(-923310866));
        this.AddHeaderVariable(CadHeaderAttribute.DIMLTEX1, CadEntityAttribute.Cad006, ResourceStrings2.GetString(-923310866));
        this.AddHeaderVariable(CadHeaderAttribute.DIMLTEX2, CadEntityAttribute.Cad006, ResourceStrings2.GetString(-923310866));
    }

    /// <summary>
    /// Replaces image.ClassEntities with a new list holding one class entry. Any class list already
    /// on the image is dropped.
    /// </summary>
    private void AddClasses()
    {
        DxfImage dxfImage = this.image;
        CadClassList cadClassList = new CadClassList();
        CadClassEntity cadClassEntity = new CadClassEntity()
        {
            ApplicationName = ResourceStrings2.GetString(-923288828),
            CountForCustomClass = 1,
            CppName = ResourceStrings2.GetString(-923312363)
        };
        // Name is taken from the enum member name via ToString, not from a resource string like
        // the other two fields.
        cadClassEntity.Name = CadObjectTypeName.LAYOUT.ToString();
        cadClassList.Add(cadClassEntity);
        dxfImage.ClassEntities = cadClassList;
    }

    /// <summary>
    /// Builds the VPORT table with exactly one entry. It is owned by fsfx, so InitTableGroupCodes
    /// must have run first.
    /// </summary>
    private void AddViewports()
    {
        List<CadVportTableObject> list = new List<CadVportTableObject>()
    {
        new CadVportTableObject
        {
            GridOnOff = 1,
            GridSpacing = new Cad2DPoint(10D, 10D),
            Name = ResourceStrings2.GetString(-923310845),
            SnapSpacing = new Cad2DPoint(0.5, 0.5),
            SoftOwner = this.image.fsfx.ObjectHandle,
            UpperRight = new Cad2DPoint(1D, 1D),
            ViewAspectRatio = 1D,
            ViewDirection = new Cad3DPoint(0D, 0D, 1D),
            ViewHeight = 10D
        }
    };
        // A new CadVportList replaces any existing one. Entries are added before fsgk is called on
        // them in the loop below.
        this.image.ViewPorts = new CadVportList();
        this.image.ViewPorts.AddRange(list.ToArray());
        this.image.ViewPorts.CadSymbolTableGroupCodes = this.image.fsfx;
        using (var enumerator = list.GetEnumerator())
            while (enumerator.MoveNext())
            {
                var cadVportTableObject = enumerator.Current;
                this.image.fsgk(cadVportTableObject);
            }
    }

    /// <summary>
    /// Creates one line type per name in the list, each through CreateLineType. The second name is
    /// the same resource id as CELTYPE, and the third matches the DIMLTYPE variables.
    /// </summary>
    private void AddLineTypes()
    {
        var lineTypes = new CadLineTypesDictionary();
        lineTypes.CadSymbolTableGroupCodes = this.image.fsgb;
        using (var enumerator = new List<string>()
    {
        ResourceStrings2.GetString(-923302082),
        ResourceStrings2.GetString(-923311332),
        ResourceStrings2.GetString(-923310866)
    }.GetEnumerator())
            while (enumerator.MoveNext())
            {
                var lineTypeName = enumerator.Current;
                // Add is keyed by the name; a repeated name in the list would be passed to Add
                // twice under the same key.
                lineTypes.Add(lineTypeName, this.CreateLineType(lineTypeName));
            }
        this.image.LineTypes = lineTypes;
    }

    /// <summary>
    /// Adds one layer. Its Name and PlotStyleHandle share the resource id used by CLAYER and by the
    /// block entities' LayerName, so those references resolve to this layer.
    /// </summary>
    private void AddLayers()
    {
        List<CadLayerTable> list = new List<CadLayerTable>()
    {
        new CadLayerTable
        {
            ColorId = 7,
            LineTypeName = ResourceStrings2.GetString(-923302082),
            LineWeight = -3,
            Name = ResourceStrings2.GetString(-923332216),
            PlotStyleHandle = ResourceStrings2.GetString(-923332216),
            SoftOwner = this.image.fsfz.ObjectHandle
        }
    };
        // This appends to the list already held by image.Layers instead of creating one. A null
        // Layers would throw here, and entries already present are kept ahead of the new one.
        CadLayersList layers = this.image.Layers;
        layers.AddRange(list.ToArray());
        layers.CadSymbolTableGroupCodes = this.image.fsfz;
        using (var enumerator = list.GetEnumerator())
            while (enumerator.MoveNext())
            {
                var cadLayerTable = enumerator.Current;
                this.image.fsgk(cadLayerTable);
            }
        this.image.Layers = layers;
    }

    /// <summary>
    /// Adds one text style owned by fsga. Like AddLayers, it appends to the existing image.Styles
    /// list, so that list must already exist on the image.
    /// </summary>
    private void AddTextStyles()
    {
        List<CadStyleTableObject> list = new List<CadStyleTableObject>()
    {
        new CadStyleTableObject
        {
            SoftOwner = this.image.fsga.ObjectHandle,
            PrimaryFontName = ResourceStrings2.GetString(-923288813),
            StyleName = ResourceStrings2.GetString(-923301110),
            WidthFactor = 1D
        }
    };
        CadStylesList styles = this.image.Styles;
        styles.AddRange(list.ToArray());
        using (var enumerator = list.GetEnumerator())
            while (enumerator.MoveNext())
            {
                var cadStyleTableObject = enumerator.Current;
                this.image.fsgk(cadStyleTableObject);
            }
        // The group codes are attached after the fsgk loop here, while AddLayers attaches them
        // before. Nothing between the two reads the codes, so either order gives the same list.
        styles.CadSymbolTableGroupCodes = this.image.fsga;
        this.image.Styles = styles;
    }

    /// <summary>
    /// VIEW gets an empty table. Its group-code object is created here rather than taken from a
    /// field, so no other step can reference its handle.
    /// </summary>
    private void AddViews()
    {
        DxfImage dxfImage = this.image;
        CadViewList cadViewList = new CadViewList();
        cadViewList.CadSymbolTableGroupCodes = this.CreateTableGroupCodes(0, string.Empty);
        dxfImage.Views = cadViewList;
    }

    /// <summary>
    /// UCS also gets an empty table with its own unshared group-code object, built the same way as
    /// in AddViews.
    /// </summary>
    private void AddUcsTable()
    {
        DxfImage dxfImage = this.image;
        CadUcsList cadUcsList = new CadUcsList();
        cadUcsList.CadSymbolTableGroupCodes = this.CreateTableGroupCodes(0, string.Empty);
        dxfImage.UCSs = cadUcsList;
    }

    /// <summary>
    /// Creates five app id entries, matching the 5 passed as MaxTableEntriesCount when fsfy was
    /// created. Each entry is registered through fsgk before it goes into the dictionary under its
    /// own name.
    /// </summary>
    private void AddAppIds()
    {
        List<string> list = new List<string>
    {
        ResourceStrings2.GetString(-923332221),
        ResourceStrings2.GetString(-923316841),
        ResourceStrings2.GetString(-923316816),
        ResourceStrings2.GetString(-923288351),
        ResourceStrings2.GetString(-923288327)
    };
        // A new dictionary replaces image.AppIdTables, so app ids already on the image are not
        // kept.
        CadAppIdDictionary cadAppIdDictionary = new CadAppIdDictionary();
        cadAppIdDictionary.CadSymbolTableGroupCodes = this.image.fsfy;
        using (List<string>.Enumerator enumerator = list.GetEnumerator())
            while (enumerator.MoveNext())
            {
                string appName = enumerator.Current;
                CadAppIdTableObject cadAppIdTableObject = new CadAppIdTableObject();
                cadAppIdTableObject.AppName = appName;
                cadAppIdTableObject.SoftOwner = this.image.fsfy.ObjectHandle;
                this.image.fsgk(cadAppIdTableObject);
                cadAppIdDictionary.Add(appName, cadAppIdTableObject);
            }

        this.image.AppIdTables = cadAppIdDictionary;
    }

    /// <summary>
    /// Creates the single dimension style, keyed and named with the same resource id as the
    /// DIMSTYLE header variable. Its numeric fields repeat the DIM* header defaults. Unlike table
    /// entries elsewhere, this object is not passed to fsgk here.
    /// </summary>
    private void AddDimensionStyles()
    {
        var cadDimensionDictionary = new CadDimensionDictionary();
        cadDimensionDictionary.Add(ResourceStrings2.GetString(-923301110), new CadDimensionStyleTable
        {
            Dimaltd = 2,
            Dimaltf = 25.4D,
            Dimalttd = 2,
            Dimaltu = 2,
            Dimasz = 0.18D,
            Dimatfit = 3,
            Dimcen = 0.09D,
            Dimdec = 4,
            Dimdli = 0.38D,
            Dimdsep = 46,
            Dimexe = 0.18D,
            Dimexo = 0.0625D,
            Dimfxl = 1D,
            Dimgap = 0.09D,
            Dimlfac = 1D,
            Dimlunit = 2,
            Dimlwd = -2,
            Dimlwe = -2,
            Dimpost = ResourceStrings2.GetString(-923309244),
            Dimscale = 1D,
            Dimtdec = 4,
            Dimtfac = 1D,
            Dimtolj = 1,
            Dimtxsty = ResourceStrings2.GetString(-923288367),
            Dimtxt = 0.18D,
            HandleDimstyle = ResourceStrings2.GetString(-923288360),
            SoftOwner = this.image.fsgc.ObjectHandle,
            StyleName = ResourceStrings2.GetString(-923301110)
        });
        cadDimensionDictionary.CadSymbolTableGroupCodes = this.image.fsgc;
        this.image.DimensionStyles = cadDimensionDictionary;
    }

    /// <summary>
    /// Creates the model-space block in three linked parts: a block record owned by fsgd, a block
    /// entity whose SoftOwner is that record's handle, and a layout stored in fsge[10]. The record
    /// is passed to fsgk before its ObjectHandle is copied into the entity, so that order must be
    /// kept.
    /// </summary>
    private void AddModelSpace()
    {
        CadBlockTableObject cadBlockTableObject = new CadBlockTableObject();
        cadBlockTableObject.BlockName = ResourceStrings2.GetString(-923316741);
        // The resource id given as HardPointerToLayout is the same one used as the first entry
        // soft owner in AddLayoutDictionary.
        cadBlockTableObject.HardPointerToLayout = ResourceStrings2.GetString(-923288401);
        cadBlockTableObject.SoftOwner = this.image.fsgd.ObjectHandle;
        this.image.fsgk(cadBlockTableObject);
        CadBlockEntity cadBlockEntity = new CadBlockEntity();
        cadBlockEntity.CadBlockTableObject = cadBlockTableObject;
        cadBlockEntity.Description = string.Empty;
        cadBlockEntity.EndBlockLayerName = ResourceStrings2.GetString(-923332216);
        cadBlockEntity.LayerName = ResourceStrings2.GetString(-923332216);
        cadBlockEntity.Name = ResourceStrings2.GetString(-923316741);
        cadBlockEntity.SoftOwner = cadBlockTableObject.ObjectHandle;
        // EndBlockHandle and BlockHandle come from two successive fsgj calls, end first and then
        // begin. Swapping the lines changes which value each one receives.
        cadBlockEntity.EndBlockHandle = this.image.fsgj();
        cadBlockEntity.BlockHandle = this.image.fsgj();
        // Appends to the image's existing block dictionary and block record list; neither is
        // created here. The key is the block name, so calling this twice would add the same key
        // again.
        CadBlockDictionary blockEntities = this.image.BlockEntities;
        blockEntities.Add(ResourceStrings2.GetString(-923316741), cadBlockEntity);
        this.image.BlockEntities = blockEntities;
        CadBlockRecordList blocksTables = this.image.BlocksTables;
        blocksTables.Add(cadBlockTableObject);
        blocksTables.CadSymbolTableGroupCodes = this.image.fsgd;
        this.image.BlocksTables = blocksTables;
        CadLayout cadLayout = new CadLayout();
        // The layout's block record handle is read back through the dictionary by block name. It
        // equals cadBlockTableObject.ObjectHandle, because that handle was copied into the
        // entity's SoftOwner above.
        cadLayout.BlockTableRecordHandle = this.image.BlockEntities[ResourceStrings2.GetString(-923316741)].SoftOwner;
        cadLayout.BottomSize = 20D;
        cadLayout.CurrentStyleSheet = string.Empty;
        cadLayout.CustomPrintScaleDenominator = 1D;
        cadLayout.CustomPrintScaleNumerator = 1D;
        cadLayout.LayoutName = ResourceStrings2.GetString(-923325973);
        cadLayout.LeftSideSize = 7.5D;
        cadLayout.MaxExtents = new Cad3DPoint(231.3D, 175.5D, 0D);
        cadLayout.MaxLimits = new Cad2DPoint(277D, 202.5D);
        cadLayout.MinExtents = new Cad3DPoint(25.7D, 19.5D, 0D);
        cadLayout.MinLimits = new Cad2DPoint(-20D, -7.5D);
        cadLayout.PageSetupName = string.Empty;
        cadLayout.PaperSize = ResourceStrings2.GetString(-923288394);
        // This is the only flag set that includes ModelType, UpdatePaper and Initializing. It is
        // what marks this layout as the model one, compared with the paper layout's
        // DrawViewportsFirst.
        cadLayout.PlotLayoutFlag = CadPlotLayoutFlag.UseStandardScale | CadPlotLayoutFlag.PlotPlotStyles | CadPlotLayoutFlag.PrintLineWeights | CadPlotLayoutFlag.ModelType | CadPlotLayoutFlag.UpdatePaper | CadPlotLayoutFlag.Initializing;
        // Paper is 210 by 297 in millimetres and is rotated 90 degrees counterclockwise. The
        // limits and extents above are given to match that rotation.
        cadLayout.PlotPaperSize = new CadSize(210D, 297D);
        cadLayout.PlotPaperUnits = CadPlotPaperUnits.PlotInMillimeters;
        cadLayout.PlotRotation = CadPlotRotation.Counterclockwise90Degrees;
        cadLayout.PlotType = CadPlotType.Extents;
        cadLayout.PlotViewName = string.Empty;
        cadLayout.PrinterOrConfigurationFileName = ResourceStrings2.GetString(-923295182);
        cadLayout.RightSideSize = 7.5D;
        cadLayout.ShadePlotCustomDpi = 300;
        cadLayout.ShadePlotMode = CadShadePlotMode.AsDisplayed;
        cadLayout.ShadePlotResolutionLevel = CadShadePlotResolutionLevel.Normal;
        cadLayout.SoftOwner = ResourceStrings2.GetString(-923288428);
        cadLayout.StandardScaleType = CadPlotStandardScaleType.ScaledToFit;
        cadLayout.StandardScaleTypeFactor = 1D;
        cadLayout.TopSize = 20D;
        cadLayout.UcsOrthographicType = CadLayoutUcsOrthographicType.IsNotOrthographic;
        cadLayout.UcsXAxis = new Cad3DPoint(1D, 0D, 0D);
        cadLayout.UcsYAxis = new Cad3DPoint(0D, 1D, 0D);
        this.image.fsgk(cadLayout);
        // Slot 10 of fsge is reserved for the model layout. AddLayoutDictionary later copies it
        // into image.Objects together with the dictionaries.
        this.image.fsge[10] = cadLayout;
    }

    /// <summary>
    /// Mirrors AddModelSpace for paper space, with its own block name, layout name and SoftOwner
    /// id, the DrawViewportsFirst flag set instead of the model flags, and fsge slot 11. Handle
    /// order and the append-to-existing behaviour are the same as there.
    /// </summary>
    private void AddPaperSpace()
    {
        CadBlockTableObject cadBlockTableObject = new CadBlockTableObject();
        cadBlockTableObject.BlockName = ResourceStrings2.GetString(-923316792);
        // This HardPointerToLayout id matches the second entry soft owner in AddLayoutDictionary,
        // and it is also the model layout's SoftOwner id.
        cadBlockTableObject.HardPointerToLayout = ResourceStrings2.GetString(-923288428);
        cadBlockTableObject.SoftOwner = this.image.fsgd.ObjectHandle;
        this.image.fsgk(cadBlockTableObject);
        CadBlockEntity cadBlockEntity = new CadBlockEntity();
        cadBlockEntity.CadBlockTableObject = cadBlockTableObject;
        cadBlockEntity.Description = string.Empty;
        cadBlockEntity.EndBlockLayerName = ResourceStrings2.GetString(-923332216);
        cadBlockEntity.LayerName = ResourceStrings2.GetString(-923332216);
        cadBlockEntity.Name = ResourceStrings2.GetString(-923316792);
        cadBlockEntity.SoftOwner = cadBlockTableObject.ObjectHandle;
        cadBlockEntity.EndBlockHandle = this.image.fsgj();
        cadBlockEntity.BlockHandle = this.image.fsgj();
        CadBlockDictionary blockEntities = this.image.BlockEntities;
        blockEntities.Add(ResourceStrings2.GetString(-923316792), cadBlockEntity);
        this.image.BlockEntities = blockEntities;
        CadBlockRecordList blocksTables = this.image.BlocksTables;
        blocksTables.Add(cadBlockTableObject);
        blocksTables.CadSymbolTableGroupCodes = this.image.fsgd;
        this.image.BlocksTables = blocksTables;
        CadLayout cadLayout = new CadLayout();
        cadLayout.BlockTableRecordHandle = this.image.BlockEntities[ResourceStrings2.GetString(-923316792)].SoftOwner;
        cadLayout.BottomSize = 20D;
        cadLayout.CurrentStyleSheet = string.Empty;
        cadLayout.CustomPrintScaleDenominator = 1D;
        cadLayout.CustomPrintScaleNumerator = 1D;
        cadLayout.LayoutName = ResourceStrings2.GetString(-923299862);
        cadLayout.LeftSideSize = 7.5D;
        cadLayout.MaxExtents = new Cad3DPoint(231.3D, 175.5D, 0D);
        cadLayout.MaxLimits = new Cad2DPoint(277D, 202.5D);
        cadLayout.MinExtents = new Cad3DPoint(25.7D, 19.5D, 0D);
        cadLayout.MinLimits = new Cad2DPoint(-20D, -7.5D);
        cadLayout.PageSetupName = string.Empty;
        cadLayout.PaperSize = ResourceStrings2.GetString(-923288394);
        cadLayout.PlotLayoutFlag = CadPlotLayoutFlag.UseStandardScale | CadPlotLayoutFlag.PlotPlotStyles | CadPlotLayoutFlag.PrintLineWeights | CadPlotLayoutFlag.DrawViewportsFirst;
        cadLayout.PlotPaperSize = new CadSize(210D, 297D);
        cadLayout.PlotPaperUnits = CadPlotPaperUnits.PlotInMillimeters;
        cadLayout.PlotRotation = CadPlotRotation.Counterclockwise90Degrees;
        cadLayout.PlotType = CadPlotType.Extents;
        cadLayout.PlotViewName = string.Empty;
        cadLayout.PrinterOrConfigurationFileName = ResourceStrings2.GetString(-923295182);
        cadLayout.RightSideSize = 7.5D;
        cadLayout.ShadePlotCustomDpi = 300;
        cadLayout.ShadePlotMode = CadShadePlotMode.AsDisplayed;
        cadLayout.ShadePlotResolutionLevel = CadShadePlotResolutionLevel.Normal;
        cadLayout.SoftOwner = ResourceStrings2.GetString(-923288421);
        cadLayout.StandardScaleType = CadPlotStandardScaleType.ScaledToFit;
        cadLayout.StandardScaleTypeFactor = 1D;
        cadLayout.TopSize = 20D;
        cadLayout.UcsOrthographicType = CadLayoutUcsOrthographicType.IsNotOrthographic;
        cadLayout.UcsXAxis = new Cad3DPoint(1D, 0D, 0D);
        cadLayout.UcsYAxis = new Cad3DPoint(0D, 1D, 0D);
        this.image.fsgk(cadLayout);
        this.image.fsge[11] = cadLayout;
    }

    /// <summary>
    /// Creates the root dictionary in fsge[0] with eight entry names but, at first, a single soft
    /// owner. The other dictionary steps insert their handles into this list at fixed positions
    /// until it has eight entries. Traced through PopulateFull, the final order is d1, layout, d3,
    /// the initial resource entry, d4, d5, root, d7, where each dN is the dictionary in fsge[N].
    /// </summary>
    private void AddRootDictionary()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            EntryNames = new List<string>
        {
            ResourceStrings2.GetString(-923295112),
            ResourceStrings2.GetString(-923298827),
            ResourceStrings2.GetString(-923288478),
            ResourceStrings2.GetString(-923288456),
            ResourceStrings2.GetString(-923288482),
            ResourceStrings2.GetString(-923299145),
            ResourceStrings2.GetString(-923292514),
            ResourceStrings2.GetString(-923292568)
        },
            EntrySoftOwners = new List<KeyValuePair<CadEntityAttribute, string>>
        {
            new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, ResourceStrings2.GetString(-923288524))
        },
            HardOwnerFlag = 1,
            SoftOwner = ResourceStrings2.GetString(-923332216)
        };
        // fsgk is called before dictionary.ObjectHandle is read on the following lines. Every
        // later dictionary step reads fsge[0].ObjectHandle as its SoftOwner.
        this.image.fsgk(dictionary);
        this.image.fsge[0] = dictionary;
        ((CadDictionary)this.image.fsge[0]).EntrySoftOwners.Insert(1, new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, dictionary.ObjectHandle));
    }

    /// <summary>
    /// Creates an empty dictionary in fsge[1], owned by the root. It is the last dictionary
    /// inserter to run before AddLayoutDictionary, so its Insert at 0 puts it first in the root's
    /// soft owner list.
    /// </summary>
    private void AddDictionary1()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[0].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[1] = dictionary;
        ((CadDictionary)this.image.fsge[0]).EntrySoftOwners.Insert(0, new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, dictionary.ObjectHandle));
    }

    /// <summary>
    /// Creates the layout dictionary in fsge[2], naming the two layouts and pointing at the same
    /// resource ids used as the blocks' HardPointerToLayout. It then appends every element of fsge
    /// to image.Objects, so it must run after both layouts are stored.
    /// </summary>
    private void AddLayoutDictionary()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            EntryNames = new List<string>
        {
            ResourceStrings2.GetString(-923325973),
            ResourceStrings2.GetString(-923299862)
        },
            EntrySoftOwners = new List<KeyValuePair<CadEntityAttribute, string>>
        {
            new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, ResourceStrings2.GetString(-923288401)),
            new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, ResourceStrings2.GetString(-923288428))
        },
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[0].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[2] = dictionary;
        ((CadDictionary)this.image.fsge[0]).EntrySoftOwners.Insert(1, new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, dictionary.ObjectHandle));
        // Builds a new array from the existing Objects plus all of fsge. Calling this method again
        // would append the same objects a second time.
        List<CadBaseObject> objects = new List<CadBaseObject>((IEnumerable<CadBaseObject>)this.image.Objects);
        objects.AddRange((IEnumerable<CadBaseObject>)this.image.fsge);
        this.image.Objects = objects.ToArray();
    }

    /// <summary>
    /// Creates an empty root-owned dictionary in fsge[3]. When it runs, the root list is [resource,
    /// root, d7]; inserting at 0 gives [d3, resource, root, d7].
    /// </summary>
    private void AddDictionary3()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[0].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[3] = dictionary;
        ((CadDictionary)this.image.fsge[0]).EntrySoftOwners.Insert(0, new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, dictionary.ObjectHandle));
    }

    /// <summary>
    /// Creates an empty dictionary in fsge[4]. Inserting at 2 turns [d3, resource, root, d7] into
    /// [d3, resource, d4, root, d7].
    /// </summary>
    private void AddDictionary4()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[0].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[4] = dictionary;
        ((CadDictionary)this.image.fsge[0]).EntrySoftOwners.Insert(2, new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, dictionary.ObjectHandle));
    }

    /// <summary>
    /// Creates an empty dictionary in fsge[5]. Inserting at 3 turns [d3, resource, d4, root, d7]
    /// into [d3, resource, d4, d5, root, d7].
    /// </summary>
    private void AddDictionary5()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[0].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[5] = dictionary;
        ((CadDictionary)this.image.fsge[0]).EntrySoftOwners.Insert(3, new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, dictionary.ObjectHandle));
    }

    /// <summary>
    /// Creates the dictionary in fsge[6], with one entry named by the standard-style resource id.
    /// It does not insert into the root's soft owner list, so it does not shift any other
    /// dictionary's position there.
    /// </summary>
    private void AddStandardEntryDictionary()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            EntryNames = new List<string>
        {
            ResourceStrings2.GetString(-923301110)
        },
            EntrySoftOwners = new List<KeyValuePair<CadEntityAttribute, string>>
        {
            new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, ResourceStrings2.GetString(-923288517))
        },
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[0].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[6] = dictionary;
    }

    /// <summary>
    /// Creates an empty dictionary in fsge[7]. It is the first inserter after the root, so Insert
    /// at 2 appends to [resource, root], giving [resource, root, d7].
    /// </summary>
    private void AddDictionary7()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[0].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[7] = dictionary;
        ((CadDictionary)this.image.fsge[0]).EntrySoftOwners.Insert(2, new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad350, dictionary.ObjectHandle));
    }

    /// <summary>
    /// Creates the dictionary in fsge[8], owned by the layer table group codes in fsfz rather than
    /// by the root, and holding one Cad360 entry. It does not touch the root's list.
    /// </summary>
    private void AddLayerTableDictionary()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            EntryNames = new List<string>
        {
            ResourceStrings2.GetString(-923288574)
        },
            EntrySoftOwners = new List<KeyValuePair<CadEntityAttribute, string>>
        {
            new KeyValuePair<CadEntityAttribute, string>(CadEntityAttribute.Cad360, ResourceStrings2.GetString(-923288549))
        },
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsfz.ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[8] = dictionary;
    }

    /// <summary>
    /// Creates an empty dictionary in fsge[9], owned by fsge[8]. It reads that slot's handle, so
    /// AddLayerTableDictionary must have run first.
    /// </summary>
    private void AddLayerTableChildDictionary()
    {
        CadDictionary dictionary = new CadDictionary
        {
            CloningFlag = 1,
            HardOwnerFlag = 1,
            SoftOwner = this.image.fsge[8].ObjectHandle
        };
        this.image.fsgk(dictionary);
        this.image.fsge[9] = dictionary;
    }

    /// <summary>
    /// Wraps a single group-code/value pair in a one-entry dictionary, so scalar and point
    /// variables are stored the same way.
    /// </summary>
    private void AddHeaderVariable(CadHeaderAttribute attribute, CadEntityAttribute code, object value)
    {
        Dictionary<CadEntityAttribute, object> values = new Dictionary<CadEntityAttribute, object>
    { {
        code,
        value
    } };
        this.AddHeaderVariable(attribute, values);
    }

    /// <summary>
    /// Converts each pair into a CadParameter through CadParameterFactory, in the dictionary's
    /// enumeration order, and stores the resulting list under the header attribute.
    /// </summary>
    private void AddHeaderVariable(CadHeaderAttribute attribute, Dictionary<CadEntityAttribute, object> values)
    {
        List<CadParameter> list = new List<CadParameter>();
        using (var enumerator = values.GetEnumerator())
            while (enumerator.MoveNext())
            {
                var keyValuePair = enumerator.Current;
                var parameter = CadParameterFactory.CreateParameter(keyValuePair.Key, keyValuePair.Value);
                list.Add(parameter);
            }

        this.image.Header.HeaderProperties.Add(attribute, list);
    }

    /// <summary>
    /// Builds one line type entry owned by fsgb and registers it with fsgk before returning it.
    /// Every line type gets alignment code 65 and an empty description; only the name differs.
    /// </summary>
    private CadLineTypeTableObject CreateLineType(string name)
    {
        CadLineTypeTableObject cadLineTypeTableObject = new CadLineTypeTableObject();
        cadLineTypeTableObject.AlignmentCode = 65;
        cadLineTypeTableObject.Description = string.Empty;
        cadLineTypeTableObject.Name = name;
        cadLineTypeTableObject.SoftOwner = this.image.fsgb.ObjectHandle;
        this.image.fsgk(cadLineTypeTableObject);
        return cadLineTypeTableObject;
    }

    /// <summary>
    /// Creates a table header object owned by the resource id shared with the layer name. fsgk is
    /// called before Init, and the caller gets the object after both have run. maxEntries is stored
    /// as a nullable short but always has a value here.
    /// </summary>
    private CadSymbolTableGroupCodes CreateTableGroupCodes(short maxEntries, string subClass)
    {
        CadSymbolTableGroupCodes cadSymbolTableGroupCodes = new CadSymbolTableGroupCodes();
        cadSymbolTableGroupCodes.SoftOwner = ResourceStrings2.GetString(-923332216);
        cadSymbolTableGroupCodes.MaxTableEntriesCount = new short?(maxEntries);
        cadSymbolTableGroupCodes.SubClass = subClass;
        this.image.fsgk(cadSymbolTableGroupCodes);
        cadSymbolTableGroupCodes.Init();
        return cadSymbolTableGroupCodes;
    }
}
