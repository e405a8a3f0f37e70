/*
 * Renders a CAD drawing held as an EldeTix. It turns the drawing into pages, computes page bounds
 * and clip rectangles, and walks entity arrays into drawn items. Page setup runs first: the bounds
 * override calls fqcf, which stores layoutSettings and layoutCollection, and the later draw
 * methods read both. Drawing and bounds passes push each entity array on fpzw and each entity on
 * entityStack, so visibility, viewport and matrix logic can see the current nesting. The transform
 * matrix is cached in fqac and cleared whenever the viewport, table, dimension, custom matrix,
 * insert stack or whole-space flag changes. Drawn items are cached per entity handle and matrix
 * key during one draw pass.
 */
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.Fonts.Shx;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable.Styles;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using System.IO;
using ZenviNor.Fonts;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Types.ProxyGraphics;
using ZenviNor.FileFormats.Cad.CadTables;
using HatchPattern = ZenviNor.FileFormats.SHX.HatchPattern;
using ZenviNor.ImageOptions.VectorRasterizationOptionsParts;
using ZenviNor.Internal;
using ZenviNor.Internal.Units;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.SHX;
using ZenviNor.Primitives;

#pragma warning disable

namespace ZenviNor.Rasterizer
{
    /// <summary>
    /// Holds the mutable state of one render run. Only the three layer lists are guarded by
    /// layersLock; every other field is read and written without locking.
    /// </summary>
    internal sealed class dje_z3YUKQ4EDSZ97DUZS35V4KZ36DCQTQMHDY53DX4FRS4RCMUZUMKD96CX3CEJYXKP4R3_ejd : nru
    {
        private CadTableEntity currentTable;

        private CadDimensionBase currentDimension;

        /// <summary>
        /// Parent rasterizer when this one is nested. Its matrix, with Y flipped, is prepended to
        /// this one's, and the base output step in __n293d3a8b7acac78b3c6efb39 is skipped while it
        /// is set.
        /// </summary>
        internal readonly dje_z3YUKQ4EDSZ97DUZS35V4KZ36DCQTQMHDY53DX4FRS4RCMUZUMKD96CX3CEJYXKP4R3_ejd fpzm;

        /// <summary>
        /// Nesting path of the entity being processed. Stack.ToArray returns top first, so index 0
        /// is the current entity and the last index is the outermost container.
        /// </summary>
        private Stack<CadEntityBase> entityStack = null;
        private int drawMode = 1;
        /// <summary>
        /// Layer whitelist rebuilt by fqcu from qhf.dazi. An empty list means no whitelist, and
        /// fqci then falls back to the hidden, frozen and non-plotted lists.
        /// </summary>
        internal List<string> fpzp = null;
        /// <summary>
        /// Inserts currently being expanded. fqcc and fqcd push and pop them and also clear the
        /// cached matrix.
        /// </summary>
        private readonly Stack<CadInsertObject> insertStack = null;
        private bnw currentContext = null;
        private sow currentLayout;
        private bool isLegacyFormat;
        private CadViewport currentViewport;
        /// <summary>
        /// Space mode of the current page. ResolveSpaceMode sets it first, and the bounds override
        /// may then replace it with qhf.dazq().
        /// </summary>
        internal CadEntitySpaceMode fpzv;
        /// <summary>
        /// Entity arrays being walked, innermost on top. CanDrawViewport reads the top array to
        /// find sibling viewports; fqco and fqcs push on entry and pop on exit.
        /// </summary>
        internal Stack<CadEntityBase[]> fpzw;
        /// <summary>
        /// Ratio parsed from the PSPACESCALE header value in the constructor; stays 1 when that
        /// value cannot be parsed.
        /// </summary>
        private float paperSpaceScale = 1f;

        private readonly object layersLock = new object();

        /// <summary>
        /// Rebuilt by fqce from the layer table, always as new list objects, so a reference handed
        /// out earlier keeps its old contents.
        /// </summary>
        private List<string> hiddenLayers = new List<string>();
        private List<string> frozenLayers = new List<string>();
        private List<string> nonPlottedLayers = new List<string>();
        /// <summary>
        /// Cached transform matrix, computed lazily by __n5989f56676b5171a3a2a6cb9 and set to null
        /// by every state change that can alter it.
        /// </summary>
        protected bwi fqac = null;
        private bwi customMatrix = null;
        private vow attributeMap = new vow();
        private sow layoutSettings = null;
        private zqx layoutCollection = null;
        /// <summary>
        /// Layers gathered from viewports that CanDrawViewport skips. It is cleared before and
        /// after each draw pass.
        /// </summary>
        internal List<string> fqah = new List<string>();
        /// <summary>
        /// Extra layer names that fqci treats like frozen layers.
        /// </summary>
        internal List<string> fqai = new List<string>();
        /// <summary>
        /// SHX fonts loaded by LoadShxFonts, in order: code-page fonts, then file fonts, then
        /// stream fonts.
        /// </summary>
        internal jm[] fqaj;
        /// <summary>
        /// Enables the origin shift applied in the bounds override when coordinates lie far from
        /// zero.
        /// </summary>
        internal bool fqak = true;
        internal bool fqal = false;
        /// <summary>
        /// Page-relative ratio computed at the start of a draw pass; it is nonzero only when
        /// ObjectsPrecision is Low.
        /// </summary>
        internal double fqam = 0.0;
        private bool drawsWholeSpace = false;
        /// <summary>
        /// Cache of drawn items. It exists only inside the using block of a draw pass and is
        /// disposed when that pass ends.
        /// </summary>
        private uwm renderCache = null;
        /// <summary>
        /// Set when the active viewport table entry has RenderMode 2. It turns on reordering
        /// through izh in fqco and makes __nd11aed6733e364c6cfbd1d62 return false.
        /// </summary>
        internal bool fqap = false;
        private izh renderOrder = null;
        private qrf drawOffset;
        private jkj transformHelper;
        private sow filterLayout;
        private exw plotStyles;

        /// <summary>
        /// Builds a rasterizer nested in obj. obj's matrix is then composed into this one's, and
        /// the base output step is left to obj.
        /// </summary>
        public dje_z3YUKQ4EDSZ97DUZS35V4KZ36DCQTQMHDY53DX4FRS4RCMUZUMKD96CX3CEJYXKP4R3_ejd(EldeTix image, izj cpws, dje_z3YUKQ4EDSZ97DUZS35V4KZ36DCQTQMHDY53DX4FRS4RCMUZUMKD96CX3CEJYXKP4R3_ejd obj)
            : this(image, cpws)
        {
            this.fpzm = obj;
        }

        public dje_z3YUKQ4EDSZ97DUZS35V4KZ36DCQTQMHDY53DX4FRS4RCMUZUMKD96CX3CEJYXKP4R3_ejd(ZenviNor.Image image, izj cadRasterizationOptions, string seriliazationPath)
            : base(image, cadRasterizationOptions)
        {
            // The three stacks must exist before any drawing or bounds pass, because fqco, fqcs
            // and fqci push to them or read from them unconditionally.
            insertStack = new Stack<CadInsertObject>();
            entityStack = new Stack<CadEntityBase>();
            fpzw = new Stack<CadEntityBase[]>();

            fqaz(new jkj(this));
            SetOffset(new qrf());

            mad.ciqz(seriliazationPath);
            isLegacyFormat = IsLegacyFormat();
            // PSPACESCALE is read as "a:b" and the scale becomes b divided by a. For "1:4" both
            // halves parse, giving 4f / 1 = 4. Text with no colon, or halves that fail int parsing
            // such as "1:2:3", leaves the scale at 1.
            var pspacescale = lwh.cibl("PSPACESCALE", fqbu());
            if (pspacescale.Contains(":"))
            {
                var index = pspacescale.IndexOf(":");
                int first, second;
                if (int.TryParse(pspacescale.Substring(0, index), out first)
                    && int.TryParse(
                        pspacescale.Substring(index + 1, pspacescale.Length - 1 - index), out second))
                {
                    paperSpaceScale = ((float) second) / first;
                }
            }

            // Finds the active viewport table entry: either the single unnamed entry or one named
            // "*active" in any letter case. If nothing matches, the loop ends without touching
            // fqap.
            CadVportTableObject vport = null;
            for (int i = 0; i < this.fqbu().ViewPorts.Count; i++)
            {
                vport = (CadVportTableObject)this.fqbu().ViewPorts[i];
                if (vport.Name == null && this.fqbu().ViewPorts.Count == 1 || vport.Name != null && vport.Name.ToLowerInvariant().Equals("*active"))
                {
                    if (vport.RenderMode == 2)
                    {
                        this.fqap = true;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true unless the render-order mode set from RenderMode 2 is active.
        /// </summary>
        public override bool __nd11aed6733e364c6cfbd1d62() => (!this.fqap);

        /// <summary>
        /// Treats the drawing as legacy when the header is missing, when ACADVER is absent, or when
        /// the version is AC1009, AC1014, or AC1012 together with etrj() reporting ACAD2K. Only the
        /// first ACADVER parameter is examined.
        /// </summary>
        private bool IsLegacyFormat()
        {
            if (fqbu().Header == null)
            {
                return true;
            }

            List<CadParameter> acadver;
            if (fqbu().Header.HeaderProperties.TryGetValue(CadHeaderAttribute.ACADVER, out acadver))
            {
                var cadSt = (CadStringParameter)acadver[0];
                if (cadSt.Value == CadAcadVersion.AC1009.ToString() ||
                    (cadSt.Value == CadAcadVersion.AC1012.ToString() && fqbu().etrj() == VersionType.ACAD2K) ||
                    cadSt.Value == CadAcadVersion.AC1014.ToString())
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        public qrf fqaw() => drawOffset;

        private void SetOffset(qrf dyp) => drawOffset = dyp;

        public jkj fqay() => transformHelper;

        public void fqaz(jkj dyq) => transformHelper = dyq;

        public int fqba() => drawMode;

        public void fqbb(int ilm) => drawMode = ilm;

        /// <summary>
        /// Returns null when no plot styles are set yet; otherwise it asks the plot styles for
        /// their value.
        /// </summary>
        internal gyz fqbc() => fqca() == null ? (gyz)null : fqca().bbsg();

        public float fqbd() => paperSpaceScale;

        public void fqbe(float value) => paperSpaceScale = value;

        public bool fqbf() => isLegacyFormat;

        public CadViewport fqbg() => currentViewport;

        /// <summary>
        /// Setting the viewport drops the cached matrix, so the next matrix request recomputes it
        /// for the new viewport.
        /// </summary>
        internal void fqbh(CadViewport dcy)
        {
            currentViewport = dcy;
            fqac = null;
        }

        public bwi fqbi() => customMatrix;

        public void fqbj(bwi value)
        {
            customMatrix = value;
            fqac = null;
        }

        public CadInsertObject[] fqbk() => insertStack.ToArray();

        /// <summary>
        /// The lock only covers the read of the reference. Callers receive the list itself, which
        /// fqce never mutates after building and only replaces.
        /// </summary>
        public List<string> fqbl()
        {
            lock (layersLock)
            {
                return hiddenLayers;
            }
        }

        public List<string> fqbm() => frozenLayers;

        public List<string> fqbn() => nonPlottedLayers;

        public bnw fqbo() => currentContext;

        public void fqbp(bnw bIn) => currentContext = bIn;

        /// <summary>
        /// Returns the innermost insert being expanded, or null when none is.
        /// </summary>
        public CadInsertObject fqbq() => (insertStack.Count <= 0) ? null : insertStack.Peek();

        public CadTableEntity fqbr() => currentTable;

        public void fqbs(CadTableEntity value)
        {
            currentTable = value;
            fqac = null;
        }

        public sow fqbt() => currentLayout;

        /// <summary>
        /// Every drawing access in this class goes through this cast of cpwi() to EldeTix.
        /// </summary>
        public EldeTix fqbu() => (EldeTix)cpwi();

        /// <summary>
        /// In paper space, a paper-space entity on top of entityStack that is not a viewport, sits
        /// outside any insert, and belongs to a non-legacy drawing gets a matrix from isz.bsbl.
        /// That result overwrites the cache each call. Otherwise a cached matrix is reused if
        /// present.
        /// </summary>
        public bwi __n5989f56676b5171a3a2a6cb9()
        {
            if (entityStack.Count > 0)
            {
                CadEntityBase entity = entityStack.Peek();
                if (fpzv == CadEntitySpaceMode.PaperSpace)
                {
                    if (entity.SpaceMode == CadEntitySpaceMode.PaperSpace && fqbq() == null
                        && entity.TypeName != CadEntityTypeName.VIEWPORT && !fqbf())
                    {
                        fqac = isz.bsbl(this);
                    }
                }
            }

            if (fqac == null)
            {
                // The matrix is composed as the parent's matrix times a Y-flip scale of (1, -1,
                // 1), then isz.bsba, then the transform helper's matrix. A new bwi is used for a
                // missing parent matrix or a null helper matrix.
                bwi invertMatrix = new bwi();
                if (fpzm != null)
                {
                    invertMatrix = fpzm.__n5989f56676b5171a3a2a6cb9() * bwi.apls(1.0, -1.0, 1.0);
                }

                fqac = invertMatrix * isz.bsba(this, true, true, true) * (this.fqay().bvlb() ?? new bwi());
            }

            return fqac;
        }

        /// <summary>
        /// Stores a matrix directly. It stays in use until one of the state setters clears it.
        /// </summary>
        internal void __n72f3a8b1474f586c53b1703e(bwi value)
        {
            fqac = value;
        }

        internal override bool __n45fbd739135230fb89814a3b() => drawsWholeSpace;

        /// <summary>
        /// Changing the whole-space flag clears the cached matrix, because isz.bsba receives this
        /// rasterizer and may depend on it.
        /// </summary>
        internal override void __na62fd498bf338bceb3e50fd3(bool value)
        {
            drawsWholeSpace = value;
            fqac = null;
        }

        public CadDimensionBase fqbv() => currentDimension;

        public void fqbw(CadDimensionBase value)
        {
            currentDimension = value;
            fqac = null;
        }

        public vow fqbx() => attributeMap;

        public sow fqby() => filterLayout;

        public void fqbz(sow value) => filterLayout = value;

        public exw fqca() => plotStyles;

        private void SetPlotStyles(exw value) => plotStyles = value;

        /// <summary>
        /// Pushing or popping an insert changes the nesting that the matrix is built from, so the
        /// cache is cleared on both.
        /// </summary>
        public void fqcc(CadInsertObject insert)
        {
            insertStack.Push(insert);
            fqac = null;
        }

        public CadInsertObject fqcd()
        {
            fqac = null;
            return insertStack.Pop();
        }

        /// <summary>
        /// Fonts are loaded before any page size is computed. With layouts present and no filter,
        /// each index of enug becomes a page named by the Layouts key at the same position. With a
        /// filter, each requested name maps to its index by case-sensitive lookup. Unknown names
        /// are skipped, and a repeated name yields a repeated page.
        /// </summary>
        public override List<vws> __nef91889df45e7fff8b899cde(CadRasterizationOptions options)
        {
            List<vws> pages = new List<vws>();
            LoadShxFonts(options);
            zqx layouts = uvj.dujf(this);
            if (layouts != null && layouts.enug.Count > 0)
            {
                string[] layoutNames = new List<string>(fqbu().Layouts.Keys).ToArray();
                if (options.Layouts == null || options.Layouts.Length == 0)
                {
                    for (int i = 0; i < layouts.enug.Count; i++)
                    {
                        pages.Add(new vws(i, __nbc517c9469e6882ea92510de(fqbu(), options, i), layoutNames[i]));
                    }

                    return pages;
                }

                List<string> names = new List<string>(fqbu().Layouts.Keys);
                for (int i = 0; i < options.Layouts.Length; i++)
                {
                    // One name from vsj.dxsy is compared in lower case and always maps to index 0;
                    // every other name is looked up exactly as written.
                    int index = options.Layouts[i].ToLowerInvariant() == vsj.dxsy(879593497)
                        ? 0
                        : names.IndexOf(options.Layouts[i]);
                    if (index != -1)
                    {
                        pages.Add(new vws(index, __nbc517c9469e6882ea92510de(fqbu(), options, index), layoutNames[index]));
                    }
                }

                return pages;
            }

            // Legacy drawings without layouts always offer pages 0 and 1. A filter of zero names,
            // or more than two, yields both pages. Exactly one name yields page 0 if it equals the
            // page-0 name, otherwise page 1. Exactly two names yield both pages.
            if (isLegacyFormat)
            {
                if (options.Layouts == null || options.Layouts.Length == 0 || options.Layouts.Length > 2)
                {
                    pages.Add(new vws(0, __nbc517c9469e6882ea92510de(fqbu(), options, 0), vsj.dxsy(879593493)));
                    pages.Add(new vws(1, __nbc517c9469e6882ea92510de(fqbu(), options, 1), string.Empty));
                    return pages;
                }

                if (options.Layouts.Length == 1)
                {
                    if (options.Layouts[0] == vsj.dxsy(879593493))
                    {
                        pages.Add(new vws(0, __nbc517c9469e6882ea92510de(fqbu(), options, 0), vsj.dxsy(879593493)));
                        return pages;
                    }

                    pages.Add(new vws(1, __nbc517c9469e6882ea92510de(fqbu(), options, 1), string.Empty));
                    return pages;
                }

                pages.Add(new vws(0, __nbc517c9469e6882ea92510de(fqbu(), options, 0), vsj.dxsy(879593493)));
                pages.Add(new vws(1, __nbc517c9469e6882ea92510de(fqbu(), options, 1), string.Empty));
                return pages;
            }

            // Non-legacy drawings without layouts get a single page 0.
            pages.Add(new vws(0, __nbc517c9469e6882ea92510de(fqbu(), options, 0), vsj.dxsy(879593493)));
            return pages;
        }

        /// <summary>
        /// Uses the size stored in LayoutPageSizes under the name of the layout at pageIndex. When
        /// the index is out of range, the drawing has no layouts, or the name is not a key, the
        /// base size is used.
        /// </summary>
        public override SizeF __nbc517c9469e6882ea92510de(ZenviNor.Image image, VectorRasterizationOptions options, int pageIndex)
        {
            Dictionary<string, SizeF> pageSizes = options.LayoutPageSizes;
            EldeTix eldeTix = (EldeTix)image;
            if (eldeTix.Layouts != null)
            {
                List<string> names = new List<string>(eldeTix.Layouts.Keys);
                if (names.Count > pageIndex)
                {
                    string name = names[pageIndex];
                    if (pageSizes.ContainsKey(name))
                    {
                        return pageSizes[name];
                    }
                }
            }

            return base.__nbc517c9469e6882ea92510de(image, options, pageIndex);
        }

        /// <summary>
        /// Rebuilds the layer lists under layersLock while also locking the name list being
        /// enumerated. ColorId below zero marks a layer hidden, flag bit 1 marks it frozen, and a
        /// PlotFlag explicitly false marks it non-plotted. One layer may appear in several lists.
        /// </summary>
        internal void fqce()
        {
            lock (layersLock)
            {
                hiddenLayers = new List<string>();
                frozenLayers = new List<string>();
                nonPlottedLayers = new List<string>();
                List<string> layerNames = fqbu().etrt().GetLayersNames();
                lock (layerNames)
                {
                    foreach (string layerName in layerNames)
                    {
                        CadLayerTable layer = fqbu().etrt().GetLayer(layerName);
                        if (layer.ColorId < 0)
                        {
                            hiddenLayers.Add(layerName);
                        }

                        if ((layer.Flags & 1) == 1)
                        {
                            frozenLayers.Add(layerName);
                        }

                        if (layer.PlotFlag.HasValue && !layer.PlotFlag.Value)
                        {
                            nonPlottedLayers.Add(layerName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares a page. It resolves the space mode and layout, resets cpwa to a new point,
        /// takes the current layout from enuh (null without layouts), and refreshes the layer
        /// lists.
        /// </summary>
        internal void fqcf(int pageIndex, out sow layout, out zqx layouts)
        {
            ResolveSpaceMode(pageIndex, out layout, out layouts);
            cpwa = new Cad3DPoint();
            currentLayout = layouts == null ? null : layouts.enuh;
            fqce();
            int limit = 100000;
            // When scaling is enabled and MinPoint is farther than 100000 from zero on X or Y, or
            // the drawing is narrower or shorter than 1, drawing is offset by -MinPoint. For
            // example, MinPoint (250000, 10) gives an offset of (-250000, -10).
            if (fqbu().MinPoint != null && cpws() != null && !cpws().NoScaling)
            {
                if (Math.Abs(fqbu().MinPoint.X) > limit || Math.Abs(fqbu().MinPoint.Y) > limit
                    || fqbu().Height < 1 || fqbu().Width < 1)
                {
                    SetOffset(new qrf(-fqbu().MinPoint.X, -fqbu().MinPoint.Y));
                }
            }
        }

        /// <summary>
        /// Computes page bounds and must run before drawing, since it fills layoutSettings and
        /// layoutCollection for the draw methods. qhf may replace the space mode chosen by fqcf.
        /// </summary>
        protected override bool __nec755e81054e684364eb674d(int pageIndex, out qrf min, out qrf max)
        {
            fqcf(pageIndex, out layoutSettings, out layoutCollection);
            qhf data = new qhf(fqbu(), layoutCollection, layoutSettings, cpws());
            CadEntitySpaceMode? spaceMode = data.dazq();
            if (spaceMode.HasValue)
            {
                fpzv = data.dazq().Value;
            }

            // Whole-space drawing applies to model space, or to paper space whose entity list is
            // null or as long as etqr. It is turned off again below if any listed entity has a
            // SoftOwner other than dazm().
            __na62fd498bf338bceb3e50fd3(fpzv == CadEntitySpaceMode.ModelSpace
                || fpzv == CadEntitySpaceMode.PaperSpace && (data.dazg() == null || data.dazg().Length == fqbu().etqr.Count));
            if (fpzv == CadEntitySpaceMode.PaperSpace && data.dazm() != null && data.dazg() != null)
            {
                foreach (CadEntityBase entity in data.dazg())
                {
                    if (data.dazm() != entity.SoftOwner)
                    {
                        __na62fd498bf338bceb3e50fd3(false);
                        break;
                    }
                }
            }

            kde bounds = new kde(this, data, layoutSettings);
            min = bounds.__n15f111e1c2b14b36147b7770();
            max = bounds.__n2cb45a05f25e6a82aed97691();
            // For non-zero pages where etri() holds and the plot extents are beyond int.MaxValue,
            // layer and whitelist state is refreshed. Bounds are then recomputed by merging entity
            // bounds through fqcs, and the result is used only if it yields at least two points.
            if (pageIndex != 0 && fqbu().etri() && layoutSettings.dksz != null
                && HasHugeExtents(layoutSettings.dksz.MinExtents, layoutSettings.dksz.MaxExtents))
            {
                fqcu(data);
                fqce();
                List<qrf> extents = fqcs(data.dazg(), data.dazm(), true, false);
                if (extents != null && extents.Count > 1)
                {
                    min = extents[0];
                    max = extents[1];
                }
            }

            int limit = 100000;
            // Shifts far-off geometry toward the origin when all checked coordinates are
            // non-negative. Model space uses the computed min: min (150000, 200) exceeds 100000
            // and gives cpwa (-150000, -200, -z). Paper space instead tests and uses MinPoint.
            if (fqak && isz.bsbc(this, false) && fqbu().MinPoint != null && fqbu().MinPoint.X >= 0d
                && fqbu().MinPoint.Y >= 0d && min.dbyy() >= 0d && min.dbza() >= 0d)
            {
                if (fpzv == CadEntitySpaceMode.ModelSpace)
                {
                    if (min.dbyy() > limit || min.dbza() > limit)
                    {
                        cpwa = new Cad3DPoint(-min.dbyy(), -min.dbza(), -min.dbzc());
                    }
                }

                if (fpzv == CadEntitySpaceMode.PaperSpace)
                {
                    if (fqbu().MinPoint.X > limit || fqbu().MinPoint.Y > limit)
                    {
                        cpwa = new Cad3DPoint(-fqbu().MinPoint.X, -fqbu().MinPoint.Y, -fqbu().MinPoint.Z);
                    }
                }
            }

            return bounds.__n362c84750eda98c3e8e93ff7();
        }

        /// <summary>
        /// Only large positive coordinates count. Negative extents of any size return false.
        /// </summary>
        private bool HasHugeExtents(Cad3DPoint minExtents, Cad3DPoint maxExtents)
        {
            return minExtents.X > int.MaxValue || minExtents.Y > int.MaxValue
                || maxExtents.X > int.MaxValue || maxExtents.Y > int.MaxValue;
        }

        /// <summary>
        /// The iterator body runs only as the caller enumerates, and the final offset reset happens
        /// only when enumeration reaches the end. Each entity is drawn on its own through fqco with
        /// singleEntity, so a yielded value is null whenever that entity produced nothing.
        /// </summary>
        public override IEnumerable<aani> __n0b83f0c14e1ca0f22a7e89c6(int pageIndex)
        {
            fqac = null;
            SetPlotStyles(lwh.cibq(layoutSettings, cpww(), fqbu().etqq, cpws().CtbSources));
            qhf data = new qhf(fqbu(), layoutCollection, layoutSettings, cpws());
            fqcu(data);
            // Example: cpwo() of 2 on an 800 by 600 page gives 2 / 600. A zero cpwo() counts as 1.
            // The ratio is then zeroed unless quality is explicitly Low.
            fqam = (cpwo() == 0d ? 1d : cpwo())
                / Math.Min(
                    cpwq() != null ? cpwq().VectorRasterizationOptions.PageHeight : fqbu().Height,
                    cpwq() != null ? cpwq().VectorRasterizationOptions.PageWidth : fqbu().Width);
            if (cpws() == null || cpws().Quality == null || cpws().Quality.ObjectsPrecision != RasterizationQualityValue.Low)
            {
                fqam = 0d;
            }

            using (renderCache = new uwm())
            {
                int viewportCounter = 0;
                fqah.Clear();
                CadEntityBase[] entities = data.dazg();
                foreach (CadEntityBase entity in entities)
                {
                    yield return fqco(data.dazg(), data.dazm(), entity, ref viewportCounter);
                }

                fqah.Clear();
            }

            SetOffset(new qrf());
        }

        /// <summary>
        /// Same setup as the enumerating variant, but the whole entity array is drawn in one fqco
        /// call. The null that fqco returns for an empty result is replaced by an empty hny.
        /// </summary>
        protected override hny __n6ab755e1e97f6af372aff1a5(int pageIndex)
        {
            fqac = null;
            SetPlotStyles(lwh.cibq(layoutSettings, cpww(), fqbu().etqq, cpws().CtbSources));
            qhf data = new qhf(fqbu(), layoutCollection, layoutSettings, cpws());
            fqcu(data);
            fqam = (cpwo() == 0d ? 1d : cpwo())
                / Math.Min(
                    cpwq() == null ? fqbu().Height : cpwq().VectorRasterizationOptions.PageHeight,
                    cpwq() == null ? fqbu().Width : cpwq().VectorRasterizationOptions.PageWidth);
            if (cpws() == null || cpws().Quality == null || cpws().Quality.ObjectsPrecision != RasterizationQualityValue.Low)
            {
                fqam = 0d;
            }

            using (renderCache = new uwm())
            {
                int viewportCounter = 0;
                fqah.Clear();
                hny result = fqco(data.dazg(), data.dazm(), null, ref viewportCounter);
                fqah.Clear();
                SetOffset(new qrf());
                if (result == null)
                {
                    result = new hny();
                }

                return result;
            }
        }

        /// <summary>
        /// Clips paper-space layouts to their plot area unless ExportAllLayoutContent is set. The
        /// area is the plot limits, or the two window corners when PlotType is Window, adjusted by
        /// kde.bzkz. Clipping applies only when some max extent passes IsUsableExtent and the
        /// current bounds reach outside the area.
        /// </summary>
        protected override qla __n6a7c1a2af2a4ffc82c07d33e(int pageIndex, ref qrf min, ref qrf max)
        {
            zqx layouts = uvj.dujf(this);
            if (layouts != null && layouts.enug.Count > 0)
            {
                sow layout = null;
                List<string> names = new List<string>(fqbu().Layouts.Keys);
                if (pageIndex < layouts.enug.Count)
                {
                    layout = layouts.enui(names[pageIndex]);
                }

                if (layout != null && !layout.dktd && layout.dksz != null
                    && fpzv == CadEntitySpaceMode.PaperSpace && !cpws().ExportAllLayoutContent)
                {
                    Point3D lower = new Point3D(layout.dksz.MinLimits.X, layout.dksz.MinLimits.Y);
                    Point3D upper = new Point3D(layout.dksz.MaxLimits.X, layout.dksz.MaxLimits.Y);
                    if (layout.dksz.PlotType == CadPlotType.Window)
                    {
                        Cad2DPoint firstCorner = layout.dksz.PlotWindowArea1;
                        Cad2DPoint secondCorner = layout.dksz.PlotWindowArea2;
                        lower = new Point3D(firstCorner.X, firstCorner.Y);
                        upper = new Point3D(secondCorner.X, secondCorner.Y);
                    }

                    kde.bzkz(layout.dksz, ref lower, ref upper);

                    if (IsUsableExtent(layout.dksz.MaxExtents.X) || IsUsableExtent(layout.dksz.MaxExtents.Y)
                        || IsUsableExtent(layout.dksz.MaxExtents.Z))
                    {
                        if (max.dbyy() > upper.X || min.dbyy() < lower.X || max.dbza() > upper.Y || min.dbza() < lower.Y)
                        {
                            // Intersects the bounds with the plot area. Bounds (-10, 0)-(500, 300)
                            // against limits (0, 0)-(420, 297) give (0, 0)-(420, 297), returned as
                            // a rectangle of width 420 and height 297. If the intersection is
                            // empty, the unclipped bounds are kept.
                            qrf clippedMin = new qrf(Math.Max(min.dbyy(), lower.X), Math.Max(min.dbza(), lower.Y));
                            qrf clippedMax = new qrf(Math.Min(max.dbyy(), upper.X), Math.Min(max.dbza(), upper.Y));
                            if (clippedMin.dbyy() >= clippedMax.dbyy() || clippedMin.dbza() >= clippedMax.dbza())
                            {
                                clippedMin = min;
                                clippedMax = max;
                            }

                            min = clippedMin;
                            max = clippedMax;
                            return qla.dbkx(new nef(
                                (float)min.dbyy(),
                                (float)min.dbza(),
                                (float)(max.dbyy() - min.dbyy()),
                                (float)(max.dbza() - min.dbza())));
                        }
                    }
                }
            }

            return base.__n6a7c1a2af2a4ffc82c07d33e(pageIndex, ref min, ref max);
        }

        /// <summary>
        /// Fits the active viewport table entry to the page. If no entry matches the active test,
        /// vport ends as the last entry examined, so any non-empty table still yields a fit.
        /// </summary>
        protected override bool __n39997285aa8c5076fa8b1076(ref double scale, ref double offsetX, ref double offsetY)
        {
            CadVportTableObject vport = null;
            for (int i = 0; i < fqbu().ViewPorts.Count; i++)
            {
                vport = (CadVportTableObject)fqbu().ViewPorts[i];
                if (vport.Name == null && fqbu().ViewPorts.Count == 1
                    || vport.Name != null && string.Equals(vport.Name.ToLowerInvariant(), "*active"))
                {
                    break;
                }
            }

            if (vport != null)
            {
                // View width is height times aspect ratio. For height 100 and aspect 2 on an 800
                // by 600 page, scale = min(600/100, 800/200) = 4, which selects GrowToFit. offsetX
                // = -centerX + 800/8 places the view centre at the page centre.
                double viewHeight = vport.ViewHeight;
                double viewWidth = viewHeight * vport.ViewAspectRatio;
                scale = Math.Min(cpws().PageHeight / viewHeight, cpws().PageWidth / viewWidth);
                cpwl(scale < 1d ? ScaleType.ShrinkToFit : ScaleType.GrowToFit);
                offsetX = -vport.CenterPoint.X + cpws().PageWidth / (2d * scale);
                offsetY = -vport.CenterPoint.Y + cpws().PageHeight / (2d * scale);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports structural gaps before the base setup runs. Each failing check reports through
        /// __nb79722c67a55432b04d06382 with its own error code, and no check stops the ones after
        /// it.
        /// </summary>
        public override void __ndadf890a555e90a9066ce363(CadRasterizationOptions options)
        {
            try
            {
                // The points are built only to test that EXTMAX and EXTMIN exist with double
                // parameters. Any exception, such as a missing key or a failed cast giving null,
                // is reported as a missing header.
                new PointF(
                    (float)(fqbu().Header.HeaderProperties[CadHeaderAttribute.EXTMAX][0] as CadDoubleParameter).Value,
                    (float)(fqbu().Header.HeaderProperties[CadHeaderAttribute.EXTMAX][1] as CadDoubleParameter).Value);
                new PointF(
                    (float)(fqbu().Header.HeaderProperties[CadHeaderAttribute.EXTMIN][0] as CadDoubleParameter).Value,
                    (float)(fqbu().Header.HeaderProperties[CadHeaderAttribute.EXTMIN][1] as CadDoubleParameter).Value);
            }
            catch (Exception)
            {
                __nb79722c67a55432b04d06382(vsj.dxsy(879593697), RenderErrorCode.MissingHeader);
            }

            bool hasEmptyLayout = false;
            if (fqbu().Layouts != null)
            {
                // A null entry among the layout values is reported the same way as having no
                // layouts at all.
                foreach (CadLayout layout in fqbu().Layouts.Values)
                {
                    if (layout == null)
                    {
                        hasEmptyLayout = true;
                        break;
                    }
                }
            }

            if (fqbu().Layouts == null || fqbu().Layouts.Count == 0 || hasEmptyLayout)
            {
                __nb79722c67a55432b04d06382(vsj.dxsy(879593688), RenderErrorCode.MissingLayouts);
            }

            if (fqbu().Header == null || fqbu().Header.HeaderProperties.Count == 0)
            {
                __nb79722c67a55432b04d06382(vsj.dxsy(879593650), RenderErrorCode.MissingHeader);
            }

            if (fqbu().etrs() == null || fqbu().etrs().Keys.Count == 0)
            {
                __nb79722c67a55432b04d06382(vsj.dxsy(879593623), RenderErrorCode.MissingBlocks);
            }

            if (fqbu().DimensionStyles == null || fqbu().DimensionStyles.Keys.Count == 0)
            {
                __nb79722c67a55432b04d06382(vsj.dxsy(879595328), RenderErrorCode.MissingDimensionStyles);
            }

            if (fqbu().Styles == null || fqbu().Styles.Count == 0)
            {
                __nb79722c67a55432b04d06382(vsj.dxsy(879595315), RenderErrorCode.MissingStyles);
            }

            base.__ndadf890a555e90a9066ce363(options);
        }

        /// <summary>
        /// Accepts values with a magnitude strictly between 0 and 1e10, so zero and very large
        /// extents do not enable clipping.
        /// </summary>
        private static bool IsUsableExtent(double value)
        {
            return Math.Abs(value) > 0d && Math.Abs(value) < 1e+10;
        }

        /// <summary>
        /// Decides whether an entity is drawn. It returns false for null, Visible equal to 1,
        /// eutr() being true, or an owner mismatch. The owner test runs only when the handle, the
        /// owner and SoftOwner are all non-null.
        /// </summary>
        internal bool fqci(CadEntityBase entity, string owner)
        {
            if (entity == null || entity.Visible == 1)
            {
                return false;
            }

            if (entity.eutr())
            {
                return false;
            }

            if (entity.ObjectHandle != null && owner != null && entity.SoftOwner != null && owner != entity.SoftOwner)
            {
                return false;
            }

            // parents[0] is the entity itself and parents[1] its direct container. Legacy drawings
            // skip a paper-space entity directly inside a viewport while a current viewport is
            // set. Without layouts, they also skip entities whose outermost container belongs to
            // the other space.
            CadEntityBase[] parents = entityStack.ToArray();
            if (isLegacyFormat)
            {
                if (currentViewport != null && entity.SpaceMode == CadEntitySpaceMode.PaperSpace
                    && parents.Length > 1 && parents[1] is CadViewport)
                {
                    return false;
                }

                if (fqbu().Layouts == null || fqbu().Layouts.Count == 0)
                {
                    if (parents[parents.Length - 1].SpaceMode != fpzv)
                    {
                        return false;
                    }
                }
            }

            List<string> visibleLayers = fpzp;
            // Any ancestor that is a dimension replaces the whitelist with all layer names except
            // two names from vsj.dxsy, so dimension contents ignore the page whitelist.
            for (int i = parents.Length - 1; i >= 1; i--)
            {
                if (parents[i].TypeName == CadEntityTypeName.DIMENSION)
                {
                    visibleLayers = new List<string>(fqbu().etrt().GetLayersNames());
                    visibleLayers.Remove(vsj.dxsy(879595284));
                    visibleLayers.Remove(vsj.dxsy(879595492));
                    break;
                }
            }

            string layerName = entity.LayerName;
            // An attribute definition takes the layer of the first attribute that fqbx().dxlo
            // finds for it under the current insert.
            if (entity.TypeName == CadEntityTypeName.ATTDEF)
            {
                List<CadAttrib> attributes = fqbx().dxlo((CadAttDef)entity, fqbq());
                if (attributes.Count > 0)
                {
                    layerName = attributes[0].LayerName;
                }
            }

            // Entities on the layer named by vsj.dxsy(879614469) take their layer from the nearest
            // enclosing entity with a different layer. The walk stops at a viewport, and index 0
            // is the entity itself.
            if (!(entity is CadInsertObject) && layerName == vsj.dxsy(879614469))
            {
                for (int i = 0; i < parents.Length; i++)
                {
                    if (parents[i].TypeName == CadEntityTypeName.VIEWPORT)
                    {
                        break;
                    }

                    layerName = parents[i].LayerName;
                    if (layerName != vsj.dxsy(879614469))
                    {
                        break;
                    }
                }
            }

            // Viewports are never filtered by layer. Without a whitelist, other entities are
            // dropped on hidden, frozen or fqai layers. Non-plotted layers are dropped when
            // options are missing or VisibilityMode is AsPrint.
            if (visibleLayers.Count == 0 && entity.TypeName != CadEntityTypeName.VIEWPORT)
            {
                lock (layersLock)
                {
                    if (!(entity is CadInsertObject))
                    {
                        if (hiddenLayers.Contains(layerName) || frozenLayers.Contains(layerName) || fqai.Contains(layerName))
                        {
                            return false;
                        }

                        if ((cpws() == null || cpws().VisibilityMode == VisibilityMode.AsPrint)
                            && nonPlottedLayers.Contains(layerName))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // An insert is judged by its own layer only if that layer differs from the
                        // vsj.dxsy(879614469) name, or if it is the outermost insert in the stack.
                        // Hidden layers are not applied to inserts.
                        bool usesOwnLayer = false;
                        if (layerName != vsj.dxsy(879614469))
                        {
                            usesOwnLayer = true;
                        }
                        else
                        {
                            for (int i = parents.Length - 1; i >= 0; i--)
                            {
                                if (parents[i] is CadInsertObject)
                                {
                                    if (!ReferenceEquals(parents[i], entity))
                                    {
                                        break;
                                    }

                                    usesOwnLayer = true;
                                }
                            }
                        }

                        if (usesOwnLayer && (frozenLayers.Contains(layerName) || fqai.Contains(layerName)))
                        {
                            return false;
                        }

                        if (usesOwnLayer && (cpws() == null || cpws().VisibilityMode == VisibilityMode.AsPrint)
                            && nonPlottedLayers.Contains(layerName))
                        {
                            return false;
                        }
                    }
                }
            }

            // With a whitelist, a non-viewport entity is drawn only if its resolved layer is
            // listed.
            if (entity.TypeName != CadEntityTypeName.VIEWPORT && visibleLayers.Count != 0)
            {
                return visibleLayers.Contains(layerName);
            }

            return true;
        }

        /// <summary>
        /// Builds fqaj from three optional sources. Relative paths are resolved against the
        /// directory of fqbu().etqq, and files that do not exist are skipped. Each call replaces
        /// fqaj.
        /// </summary>
        private void LoadShxFonts(CadRasterizationOptions options)
        {
            List<jm> fonts = new List<jm>();
            if (options.ShxCodePages != null)
            {
                for (int i = 0; i < options.ShxCodePages.Count; i++)
                {
                    ShxCodePage codePage = options.ShxCodePages[i];
                    string fileName = codePage.FileName;
                    if (!Path.IsPathRooted(fileName))
                    {
                        fileName = string.Concat(Path.GetDirectoryName(fqbu().etqq), Path.DirectorySeparatorChar.ToString(), fileName);
                    }

                    if (File.Exists(fileName))
                    {
                        jm font = jm.aelg(fileName);
                        // Code-page fonts get the code from CodePagesConvertHelper and then take
                        // the second element produced by agq.ahow from the font's cxjt value.
                        if (font != null && font.aelf().cxjt() != null)
                        {
                            font.aelf().cxjs(CodePagesConvertHelper.GetCode(codePage.CodePage));
                            string[] parts = agq.ahow(font.aelf().cxjt());
                            if (parts != null)
                            {
                                font.aelf().cxjw(parts[1]);
                            }
                        }

                        fonts.Add(font);
                    }
                }
            }

            if (options.ShxFonts != null)
            {
                for (int i = 0; i < options.ShxFonts.Length; i++)
                {
                    string fileName = options.ShxFonts[i];
                    if (!Path.IsPathRooted(fileName))
                    {
                        fileName = string.Concat(Path.GetDirectoryName(fqbu().etqq), Path.DirectorySeparatorChar.ToString(), fileName);
                    }

                    if (File.Exists(fileName))
                    {
                        jm font = jm.aelg(fileName);
                        if (font != null)
                        {
                            font.aelj();
                            font.aelf().cxjr();
                            fonts.Add(font);
                        }
                    }
                }
            }

            if (options.ShxSources != null)
            {
                foreach (KeyValuePair<string, Stream> source in options.ShxSources)
                {
                    jm font = jm.aelg(source.Key, source.Value);
                    if (font != null)
                    {
                        font.aelj();
                        font.aelf().cxjr();
                        fonts.Add(font);
                    }
                }
            }

            fqaj = fonts.ToArray();
        }

        /// <summary>
        /// Non-viewports always pass. A viewport is skipped, and its lbg.cdpm layers are added to
        /// fqah, when it is the overall viewport or has id 1. It is also skipped when an old-style
        /// status is below 1 or bit 131072 of ViewPortStatus is set.
        /// </summary>
        private bool CanDrawViewport(CadEntityBase entity, ref int viewportCounter)
        {
            if (entity.TypeName == CadEntityTypeName.VIEWPORT)
            {
                CadViewport viewport = (CadViewport)entity;
                bool hasMainViewport = false;
                // Only for AC1015 headers, a sibling viewport with id 1 in the array currently
                // being walked rules out the overall-viewport case.
                if (fqbu().Header.AcadVersion == CadAcadVersion.AC1015)
                {
                    CadEntityBase[] siblings = fpzw.Peek();
                    for (int i = 0; i < siblings.Length; i++)
                    {
                        CadViewport sibling = siblings[i] as CadViewport;
                        if (sibling != null && sibling.ViewPortId == 1)
                        {
                            hasMainViewport = true;
                            break;
                        }
                    }
                }

                // Because && short-circuits, the counter only increases for viewports whose
                // lbg.cdpl value is within 1e-4 of 1. Only the first such viewport in a pass can
                // count as overall, and then only with id 0.
                bool isOverallViewport = Math.Abs(lbg.cdpl(viewport, this) - 1d) < 1e-4f
                    && ++viewportCounter == 1 && viewport.ViewPortId == 0 && !hasMainViewport;
                if (isOverallViewport
                    || viewport.ViewPortId == 1
                    || (!viewport.HasNewStatus && viewport.Status < 1)
                    || (viewport.HasNewStatus && (viewport.ViewPortStatus & 131072) > 0))
                {
                    fqah.AddRange(lbg.cdpm(viewport, fqbu().etrt()));
                    return false;
                }

                // A model-space viewport on a paper-space page is skipped when ftbn has a value.
                if (viewport.SpaceMode == CadEntitySpaceMode.ModelSpace && fpzv == CadEntitySpaceMode.PaperSpace
                    && viewport.ftbn.HasValue)
                {
                    return false;
                }

                // A viewport already present among the ancestors (index 1 and up) is not drawn
                // again inside itself.
                CadEntityBase[] parents = entityStack.ToArray();
                for (int i = 1; i < parents.Length; i++)
                {
                    CadViewport parentViewport = parents[i] as CadViewport;
                    if (parentViewport != null && ReferenceEquals(parentViewport, viewport))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Page 0 starts as model space and every other page as paper space. With layouts, the
        /// layout at pageIndex is looked up by name, and an out-of-range index leaves it null.
        /// </summary>
        private void ResolveSpaceMode(int pageIndex, out sow layout, out zqx layouts)
        {
            fpzv = pageIndex == 0 ? CadEntitySpaceMode.ModelSpace : CadEntitySpaceMode.PaperSpace;
            layouts = uvj.dujf(this);
            layout = null;
            if (layouts != null && layouts.enug.Count > 0)
            {
                List<string> names = new List<string>(fqbu().Layouts.Keys);
                if (pageIndex < layouts.enug.Count)
                {
                    layout = layouts.enui(names[pageIndex]);
                }
            }
            else
            {
                layouts = null;
                // Legacy page 0 stays model space and returns early when options are missing,
                // Layouts is null, or more than one name is requested.
                if (pageIndex == 0 && isLegacyFormat)
                {
                    if (cpws() == null || cpws().Layouts == null || cpws().Layouts.Length > 1)
                    {
                        fpzv = CadEntitySpaceMode.ModelSpace;
                        return;
                    }
                }

                // A single requested name on a legacy drawing sets the mode for any page index.
                // The vsj.dxsy(879593497) name gives model space and any other name gives paper
                // space.
                if (isLegacyFormat && cpws().Layouts != null && cpws().Layouts.Length == 1)
                {
                    fpzv = string.Equals(cpws().Layouts[0].ToLowerInvariant(), vsj.dxsy(879593497))
                        ? CadEntitySpaceMode.ModelSpace
                        : CadEntitySpaceMode.PaperSpace;
                }
            }
        }

        /// <summary>
        /// Builds the per-entity drawing state from nlq.copb and ecj.aycp; fqco computes it before
        /// each cache lookup or draw.
        /// </summary>
        public isy fqcm(CadEntityBase entity)
        {
            return new isy(nlq.copb(entity, this, null), ecj.aycp(entity, this));
        }

        /// <summary>
        /// Refreshes a cached item with the current entity's state, so a reused drawing gets this
        /// entity's values rather than those of the entity that filled the cache. Groups are walked
        /// recursively, and other item types are left unchanged.
        /// </summary>
        private void ApplyCachedState(aani item, isy state)
        {
            qla shape = item as qla;
            if (shape != null && shape.__n70f7130b9ec7b3072f9fdd60() != null)
            {
                shape.__n65141ade3475de661e279b19(shape.__n70f7130b9ec7b3072f9fdd60().azzp());
                shape.dbks(false);
                shape.__n70f7130b9ec7b3072f9fdd60().azzt(state.bsay());
                shape.__n70f7130b9ec7b3072f9fdd60().baad(new iqx(state.bsaw()));
                if (shape.__n614fad62ace65b259fd41ff2() is iqx)
                {
                    shape.__n054168f2521f748f1232d325(new iqx(state.bsaw()));
                }

                return;
            }

            aaro group = item as aaro;
            if (group != null)
            {
                for (int i = 0; i < group.__nd427cd7b269a7e3ae316b15d(); i++)
                {
                    ApplyCachedState(group[i], state);
                }
            }
        }

        /// <summary>
        /// Draws an array, or just singleEntity, under owner. fpzw is popped on the normal exit,
        /// the null-array exit and cancellation. An empty result returns null, not an empty hny.
        /// </summary>
        internal hny fqco(CadEntityBase[] entities, string owner, CadEntityBase singleEntity, ref int viewportCounter)
        {
            fpzw.Push(entities);
            hny result = new hny();
            if (entities == null)
            {
                fpzw.Pop();
                return result;
            }

            CadEntityBase[] toDraw = singleEntity == null ? entities : new CadEntityBase[] { singleEntity };
            // In render-order mode the list is reordered by a lazily created izh before drawing.
            if (fqap)
            {
                if (renderOrder == null)
                {
                    renderOrder = new izh(this);
                }

                toDraw = renderOrder.btsn(toDraw);
            }

            foreach (CadEntityBase entity in toDraw)
            {
                try
                {
                    // The entity is pushed before the checks so that fqci and CanDrawViewport see
                    // it at index 0. The finally block pops it even when the loop continues.
                    entityStack.Push(entity);
                    if (!fqci(entity, owner))
                    {
                        continue;
                    }

                    if (!CanDrawViewport(entity, ref viewportCounter))
                    {
                        continue;
                    }

                    jvw drawer = mad.cira(entity.TypeName);
                    if (drawer != null)
                    {
                        isy state = fqcm(entity);
                        // The cache key pairs the entity handle, or its UID when there is none,
                        // with the matrix string. The same entity drawn under another transform is
                        // therefore cached separately.
                        string matrixKey = string.Empty;
                        if (__n5989f56676b5171a3a2a6cb9() != null)
                        {
                            matrixKey = __n5989f56676b5171a3a2a6cb9().apmk();
                        }

                        string handle = entity.ObjectHandle != null ? entity.ObjectHandle : entity.GetUID();
                        aani item;
                        if (renderCache != null && handle != null && renderCache.duqq(handle, matrixKey))
                        {
                            item = renderCache.duqr(handle, matrixKey);
                            ApplyCachedState(item, state);
                        }
                        else
                        {
                            // A fresh draw that returns an hny is passed through the drawer's
                            // second step. Inserts, viewports, and items failing IsCacheable are
                            // never stored in the cache.
                            item = drawer.__n7487ef05bc0ab5b71e939cdf(entity, this, state);
                            if (item is hny)
                            {
                                item = drawer.__nb91e7b700039fd6373cedcff(item as hny);
                            }

                            if (renderCache != null && handle != null && !(entity is CadInsertObject)
                                && !(entity is CadViewport) && IsCacheable(item))
                            {
                                renderCache.duqs(handle, item, matrixKey);
                            }
                        }

                        if (item == null)
                        {
                            continue;
                        }

                        // The handle is stamped on the item whether it came from the cache or from
                        // a fresh draw.
                        if (handle != null)
                        {
                            item.eqds(handle);
                        }

                        drawer.__ne566cdd976d27fba22f8db9a(entity, item);
                        AddToResult(drawer, entity, item, result);
                    }
                }
                finally
                {
                    entityStack.Pop();
                }

                try
                {
                    // Cancellation is checked after each entity. fpzw is popped before rethrowing
                    // so the stack stays balanced.
                    cpwu().ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException)
                {
                    fpzw.Pop();
                    throw;
                }
            }

            fpzw.Pop();
            if (result.__nd427cd7b269a7e3ae316b15d() <= 0)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// When the drawer asks for flattening and the item's __n281de06521504defbe881327 value is
        /// null, the item is treated as a group and its children go straight into the result.
        /// Otherwise the item is added whole; either way each added item gets the layer attribute.
        /// </summary>
        private void AddToResult(jvw drawer, CadEntityBase entity, aani item, hny result)
        {
            string layerName = entity.LayerName;
            if (drawer.__n314cb5f29824753c7f6e1eb3() && ((hny)item).__n281de06521504defbe881327() == null)
            {
                aaro group = (aaro)item;
                for (int i = 0; i < group.__nd427cd7b269a7e3ae316b15d(); i++)
                {
                    aani child = group[i];
                    SetLayerAttribute(child, layerName, item.eqdr());
                    result.__ne2939b7bb64d2e9c372e99d1(child);
                }

                return;
            }

            SetLayerAttribute(item, layerName, item.eqdr());
            result.__ne2939b7bb64d2e9c372e99d1(item);
        }

        /// <summary>
        /// An item is not cacheable if it, or any item nested in it, carries the attribute key from
        /// vsj.dxsy(879598315).
        /// </summary>
        private bool IsCacheable(aani item)
        {
            if (item == null)
            {
                return false;
            }

            if (item.__nc3974f69f25f6dd6c35a1a16().auyw(vsj.dxsy(879598315)))
            {
                return false;
            }

            aaro group = item as aaro;
            if (group != null)
            {
                for (int i = 0; i < group.__nd427cd7b269a7e3ae316b15d(); i++)
                {
                    if (!IsCacheable(group[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Only a top-level rasterizer runs the base output step; nested ones leave it to their
        /// parent.
        /// </summary>
        protected override void __n293d3a8b7acac78b3c6efb39(hny result, qrf min, qrf max, dzj target)
        {
            if (fpzm == null)
            {
                base.__n293d3a8b7acac78b3c6efb39(result, min, max, target);
            }
        }

        /// <summary>
        /// Acts only when output options list layers or __n68004dd690c7a5c844b2fa2e() is true. The
        /// layer attribute is written only when it is absent, empty, or equal to the
        /// vsj.dxsy(879614469) name, so a more specific layer already set on a child is kept.
        /// </summary>
        private void SetLayerAttribute(aani item, string layerName, string handle)
        {
            if (cpwq() == null
                || !(cpwq().Layers != null && cpwq().Layers.Length != 0 || cpwq().__n68004dd690c7a5c844b2fa2e()))
            {
                return;
            }

            bool needsLayer = false;
            if (!item.__nc3974f69f25f6dd6c35a1a16().auyw(vsj.dxsy(879598701)))
            {
                needsLayer = true;
            }
            else if (string.IsNullOrEmpty(item.__nc3974f69f25f6dd6c35a1a16()[vsj.dxsy(879598701)]))
            {
                needsLayer = true;
            }
            else if (item.__nc3974f69f25f6dd6c35a1a16()[vsj.dxsy(879598701)] == vsj.dxsy(879614469))
            {
                needsLayer = true;
            }

            if (needsLayer)
            {
                item.__nc3974f69f25f6dd6c35a1a16().auyx(vsj.dxsy(879598701), layerName);
            }
        }

        /// <summary>
        /// Collects entity bounds with the same visibility and viewport tests as drawing. Plot
        /// styles are created first if missing, because fqbc and drawers may read them.
        /// </summary>
        public List<qrf> fqcs(CadEntityBase[] entities, string owner, bool mergeBounds, bool storeBounds)
        {
            if (fqca() == null)
            {
                SetPlotStyles(new exw(bnw.aoaf.aofu()));
            }

            fpzw.Push(entities);
            int viewportCounter = 0;
            List<qrf> bounds = new List<qrf>();
            if (entities == null)
            {
                fpzw.Pop();
                return bounds;
            }

            // The first pass skips rays. If it yields fewer than two points, a second pass over
            // rays only runs. For a drawing that holds nothing but a ray, pass one gives 0 points
            // and pass two supplies the bounds.
            bool raysOnly = false;
            bool done = true;
            do
            {
                viewportCounter = 0;
                foreach (CadEntityBase entity in entities)
                {
                    try
                    {
                        // Cancellation is checked before each entity, with fpzw popped before
                        // rethrowing.
                        cpwu().ThrowIfCancellationRequested();
                    }
                    catch (OperationCanceledException)
                    {
                        fpzw.Pop();
                        throw;
                    }

                    try
                    {
                        entityStack.Push(entity);
                        if (!fqci(entity, owner))
                        {
                            continue;
                        }

                        if (!CanDrawViewport(entity, ref viewportCounter))
                        {
                            continue;
                        }

                        if (!MatchesRayPass(entity, raysOnly))
                        {
                            continue;
                        }

                        jvw drawer = mad.cira(entity.TypeName);
                        if (drawer != null)
                        {
                            List<qrf> entityBounds = drawer.__nb2d705b51032a4867077caf8(entity, this);
                            if (entityBounds != null)
                            {
                                bounds.AddRange(entityBounds);
                                if (mergeBounds)
                                {
                                    // Merging reduces the list through kde.bzky, whose first two
                                    // entries are then used as a box. With storeBounds, each
                                    // entity also gets its own two-point box in Bounds.
                                    bounds = kde.bzky(bounds);
                                }

                                if (storeBounds)
                                {
                                    List<qrf> box = kde.bzky(entityBounds);
                                    entity.Bounds = new List<Cad3DPoint>();
                                    entity.Bounds.Add(new Cad3DPoint(box[0].dbyy(), box[0].dbza(), box[0].dbzc()));
                                    entity.Bounds.Add(new Cad3DPoint(box[1].dbyy(), box[1].dbza(), box[1].dbzc()));
                                }
                            }
                        }
                    }
                    finally
                    {
                        entityStack.Pop();
                    }
                }

                if (bounds.Count < 2)
                {
                    if (raysOnly)
                    {
                        done = true;
                    }
                    else
                    {
                        raysOnly = true;
                        done = false;
                    }
                }
                else
                {
                    done = true;
                }
            }
            while (!done);

            fpzw.Pop();
            return bounds;
        }

        /// <summary>
        /// Viewports take part in both passes. Other entities go in the ray pass only if they are
        /// rays, and in the first pass only if they are not.
        /// </summary>
        private bool MatchesRayPass(CadEntityBase entity, bool raysOnly)
        {
            if (entity.TypeName == CadEntityTypeName.VIEWPORT)
            {
                return true;
            }

            bool isRay = entity.TypeName == CadEntityTypeName.RAY;
            if (raysOnly)
            {
                return isRay;
            }

            return !isRay;
        }

        /// <summary>
        /// Rebuilds the whitelist as a fresh copy of qhf.dazi, or as an empty list when dazi is
        /// null. It also stores dazk as the filter layout.
        /// </summary>
        internal void fqcu(qhf data)
        {
            fpzp = new List<string>();
            if (data.dazi() != null)
            {
                fpzp.AddRange(data.dazi());
            }

            fqbz(data.dazk());
        }

        /// <summary>
        /// Walks the nesting from innermost outward. After reaching entity, or for an attribute any
        /// attribute definition, it returns the next enclosing insert or dimension, or null if
        /// there is none.
        /// </summary>
        internal CadEntityBase fqcv(CadEntityBase entity)
        {
            bool found = false;
            foreach (CadEntityBase parent in entityStack.ToArray())
            {
                if (ReferenceEquals(parent, entity) || entity is CadAttrib && parent is CadAttDef)
                {
                    found = true;
                }
                else if (found)
                {
                    if (parent is CadInsertObject || parent is CadDimensionBase)
                    {
                        return parent;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Pen options are adjusted only by lwh.cibg.
        /// </summary>
        internal override void __n635eb67da27b7ced73df25d3(PenOptions options)
        {
            lwh.cibg(options);
        }
    }
}
