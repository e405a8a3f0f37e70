/*
 * Stores the per-scale state of a multileader's context data: leader lines, arrowhead, dogleg and
 * landing settings, text content and placement, block content placement and scale, and style
 * indices. No value here carries a parameter attribute; each sits behind a plain Get/Set pair that
 * accepts any value, including null, as given. The constructor passes the type-name constant to
 * fokl and gives every list and point field a new empty instance, leaving numbers at zero, flags
 * false and strings null. Accept hands the object to a visitor's Visit overload for this type.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    [ComVisible(false)]
    public class CadAcDbMLeaderObjectContextData : CadAcDbAnnotScaleObjectContextData
    {
        /// <summary>
        /// GetLeaderLines returns this same list, so adding through the getter changes the object,
        /// while SetLeaderLines swaps the whole list.
        /// </summary>
        private List<CadEntityData2> leaderLines;
        private double arrowheadSize;
        private Cad3DPoint contentBasePosition;
        private double doglegLength;
        private double landingGap;
        private double textHeight;
        /// <summary>
        /// Arrowhead, line type, color and weight are kept as raw short codes with no range check.
        /// </summary>
        private short arrowheadType;
        private short leaderLineTypeIndex;
        private short leaderLineColorIndex;
        private short leaderLineWeight;
        private bool textAlwaysLeft;
        /// <summary>
        /// This is null after construction, as are textStyleName and descriptionText, because the
        /// constructor sets no string; code reading them must allow for null.
        /// </summary>
        private string textLabel;
        private Cad3DPoint textLocation;
        private string textStyleName;
        private Cad3DPoint blockContentPosition;
        private Cad3DPoint blockContentNormal;
        /// <summary>
        /// Block scale is held as three separate doubles, each 0 until set, not as a point.
        /// </summary>
        private double blockScaleX;
        private double blockScaleY;
        private double blockScaleZ;
        private double blockRotationAngle;
        private short blockConnectionType;
        private short contentType;
        private short textAttachmentType;
        private short textAttachmentDirection;
        private short textAttachmentPoint;
        private double textRotation;
        /// <summary>
        /// This is stored as int, while the other color and style indices here are short.
        /// </summary>
        private int textColorIndex;
        private bool enableLanding;
        private bool enableDogleg;
        private short textAngleType;
        private bool textIsDefault;
        private double textWidth;
        /// <summary>
        /// This is 0 until SetScaleFactor is called; the constructor does not set it.
        /// </summary>
        private double scaleFactor;
        private bool enableAnnotationScale;
        /// <summary>
        /// This list is empty after construction, like breakSizes, and both are returned by
        /// reference from their getters.
        /// </summary>
        private List<double> dashLengths;
        private bool hasTextFrame;
        private bool showBorder;
        private bool showConnection;
        private string descriptionText;
        private Cad3DPoint blockContentOffset;
        private Cad3DPoint leaderTailPosition;
        private Cad3DPoint leaderHeadPosition;
        private double leaderArrowheadRotation;
        private short arrowheadStyle;
        private List<double> breakSizes;
        private Cad3DPoint textDirectionPoint;
        private Cad3DPoint textNormal;
        private Cad3DPoint leaderBasePoint;
        private bool isOverride;
        /// <summary>
        /// Style indices and textStyleName are set independently; nothing here keeps an index and a
        /// name consistent.
        /// </summary>
        private short textStyleIndex;
        private short blockStyleIndex;

        #region Constructors

        /// <summary>
        /// Create an instance of object context data.
        /// </summary>
        public CadAcDbMLeaderObjectContextData()
        {
            // Registers this class's type-name constant through fokl before any field is filled.
            this.fokl(CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS);
            // Each list and point field gets its own fresh instance, so their getters never return
            // null on a new object; scalar, flag and string fields keep their defaults.
            this.SetLeaderLines(new List<CadEntityData2>());
            this.SetContentBasePosition(new Cad3DPoint());
            this.SetTextLocation(new Cad3DPoint());
            this.SetBlockContentPosition(new Cad3DPoint());
            this.SetBlockContentNormal(new Cad3DPoint());
            this.SetDashLengths(new List<double>());
            this.SetBlockContentOffset(new Cad3DPoint());
            this.SetLeaderTailPosition(new Cad3DPoint());
            this.SetLeaderHeadPosition(new Cad3DPoint());
            this.SetBreakSizes(new List<double>());
            this.SetTextDirectionPoint(new Cad3DPoint());
            this.SetTextNormal(new Cad3DPoint());
            this.SetLeaderBasePoint(new Cad3DPoint());
        }

        #endregion

        #region Methods
        /// <summary>
        /// Each pair below reads or overwrites one field directly, with no copying, check or
        /// notification; a list getter returns the stored list itself.
        /// </summary>
        internal List<CadEntityData2> GetLeaderLines() { return this.leaderLines; }
        internal void SetLeaderLines(List<CadEntityData2> value) { this.leaderLines = value; }
        internal double GetArrowheadSize() { return this.arrowheadSize; }
        internal void SetArrowheadSize(double value) { this.arrowheadSize = value; }
        internal Cad3DPoint GetContentBasePosition() { return this.contentBasePosition; }
        internal void SetContentBasePosition(Cad3DPoint value) { this.contentBasePosition = value; }
        internal double GetDoglegLength() { return this.doglegLength; }
        internal void SetDoglegLength(double value) { this.doglegLength = value; }
        internal double GetLandingGap() { return this.landingGap; }
        internal void SetLandingGap(double value) { this.landingGap = value; }
        internal double GetTextHeight() { return this.textHeight; }
        internal void SetTextHeight(double value) { this.textHeight = value; }
        internal short GetArrowheadType() { return this.arrowheadType; }
        internal void SetArrowheadType(short value) { this.arrowheadType = value; }
        internal short GetLeaderLineTypeIndex() { return this.leaderLineTypeIndex; }
        internal void SetLeaderLineTypeIndex(short value) { this.leaderLineTypeIndex = value; }
        internal short GetLeaderLineColorIndex() { return this.leaderLineColorIndex; }
        internal void SetLeaderLineColorIndex(short value) { this.leaderLineColorIndex = value; }
        internal short GetLeaderLineWeight() { return this.leaderLineWeight; }
        internal void SetLeaderLineWeight(short value) { this.leaderLineWeight = value; }
        internal bool GetTextAlwaysLeft() { return this.textAlwaysLeft; }
        internal void SetTextAlwaysLeft(bool value) { this.textAlwaysLeft = value; }
        internal string GetTextLabel() { return this.textLabel; }
        internal void SetTextLabel(string value) { this.textLabel = value; }
        internal Cad3DPoint GetTextLocation() { return this.textLocation; }
        internal void SetTextLocation(Cad3DPoint value) { this.textLocation = value; }
        internal string GetTextStyleName() { return this.textStyleName; }
        internal void SetTextStyleName(string value) { this.textStyleName = value; }
        internal Cad3DPoint GetBlockContentPosition() { return this.blockContentPosition; }
        internal void SetBlockContentPosition(Cad3DPoint value) { this.blockContentPosition = value; }
        internal Cad3DPoint GetBlockContentNormal() { return this.blockContentNormal; }
        internal void SetBlockContentNormal(Cad3DPoint value) { this.blockContentNormal = value; }
        internal double GetBlockScaleX() { return this.blockScaleX; }
        internal void SetBlockScaleX(double value) { this.blockScaleX = value; }
        internal double GetBlockScaleY() { return this.blockScaleY; }
        internal void SetBlockScaleY(double value) { this.blockScaleY = value; }
        internal double GetBlockScaleZ() { return this.blockScaleZ; }
        internal void SetBlockScaleZ(double value) { this.blockScaleZ = value; }
        internal double GetBlockRotationAngle() { return this.blockRotationAngle; }
        internal void SetBlockRotationAngle(double value) { this.blockRotationAngle = value; }
        internal short GetBlockConnectionType() { return this.blockConnectionType; }
        internal void SetBlockConnectionType(short value) { this.blockConnectionType = value; }
        internal short GetContentType() { return this.contentType; }
        internal void SetContentType(short value) { this.contentType = value; }
        internal short GetTextAttachmentType() { return this.textAttachmentType; }
        internal void SetTextAttachmentType(short value) { this.textAttachmentType = value; }
        internal short GetTextAttachmentDirection() { return this.textAttachmentDirection; }
        internal void SetTextAttachmentDirection(short value) { this.textAttachmentDirection = value; }
        internal short GetTextAttachmentPoint() { return this.textAttachmentPoint; }
        internal void SetTextAttachmentPoint(short value) { this.textAttachmentPoint = value; }
        internal double GetTextRotation() { return this.textRotation; }
        internal void SetTextRotation(double value) { this.textRotation = value; }
        internal int GetTextColorIndex() { return this.textColorIndex; }
        internal void SetTextColorIndex(int value) { this.textColorIndex = value; }
        internal bool GetEnableLanding() { return this.enableLanding; }
        internal void SetEnableLanding(bool value) { this.enableLanding = value; }
        internal bool GetEnableDogleg() { return this.enableDogleg; }
        internal void SetEnableDogleg(bool value) { this.enableDogleg = value; }
        internal short GetTextAngleType() { return this.textAngleType; }
        internal void SetTextAngleType(short value) { this.textAngleType = value; }
        internal bool GetTextIsDefault() { return this.textIsDefault; }
        internal void SetTextIsDefault(bool value) { this.textIsDefault = value; }
        internal double GetTextWidth() { return this.textWidth; }
        internal void SetTextWidth(double value) { this.textWidth = value; }
        internal double GetScaleFactor() { return this.scaleFactor; }
        internal void SetScaleFactor(double value) { this.scaleFactor = value; }
        internal bool GetEnableAnnotationScale() { return this.enableAnnotationScale; }
        internal void SetEnableAnnotationScale(bool value) { this.enableAnnotationScale = value; }
        internal List<double> GetDashLengths() { return this.dashLengths; }
        internal void SetDashLengths(List<double> value) { this.dashLengths = value; }
        internal bool GetHasTextFrame() { return this.hasTextFrame; }
        internal void SetHasTextFrame(bool value) { this.hasTextFrame = value; }
        internal bool GetShowBorder() { return this.showBorder; }
        internal void SetShowBorder(bool value) { this.showBorder = value; }
        internal bool GetShowConnection() { return this.showConnection; }
        internal void SetShowConnection(bool value) { this.showConnection = value; }
        internal string GetDescriptionText() { return this.descriptionText; }
        internal void SetDescriptionText(string value) { this.descriptionText = value; }
        internal Cad3DPoint GetBlockContentOffset() { return this.blockContentOffset; }
        internal void SetBlockContentOffset(Cad3DPoint value) { this.blockContentOffset = value; }
        internal Cad3DPoint GetLeaderTailPosition() { return this.leaderTailPosition; }
        internal void SetLeaderTailPosition(Cad3DPoint value) { this.leaderTailPosition = value; }
        internal Cad3DPoint GetLeaderHeadPosition() { return this.leaderHeadPosition; }
        internal void SetLeaderHeadPosition(Cad3DPoint value) { this.leaderHeadPosition = value; }
        internal double GetLeaderArrowheadRotation() { return this.leaderArrowheadRotation; }
        internal void SetLeaderArrowheadRotation(double value) { this.leaderArrowheadRotation = value; }
        internal short GetArrowheadStyle() { return this.arrowheadStyle; }
        internal void SetArrowheadStyle(short value) { this.arrowheadStyle = value; }
        internal List<double> GetBreakSizes() { return this.breakSizes; }
        internal void SetBreakSizes(List<double> value) { this.breakSizes = value; }
        internal Cad3DPoint GetTextDirectionPoint() { return this.textDirectionPoint; }
        internal void SetTextDirectionPoint(Cad3DPoint value) { this.textDirectionPoint = value; }
        internal Cad3DPoint GetTextNormal() { return this.textNormal; }
        internal void SetTextNormal(Cad3DPoint value) { this.textNormal = value; }
        internal Cad3DPoint GetLeaderBasePoint() { return this.leaderBasePoint; }
        internal void SetLeaderBasePoint(Cad3DPoint value) { this.leaderBasePoint = value; }
        internal bool GetIsOverride() { return this.isOverride; }
        internal void SetIsOverride(bool value) { this.isOverride = value; }
        internal short GetTextStyleIndex() { return this.textStyleIndex; }
        internal void SetTextStyleIndex(short value) { this.textStyleIndex = value; }
        internal short GetBlockStyleIndex() { return this.blockStyleIndex; }
        internal void SetBlockStyleIndex(short value) { this.blockStyleIndex = value; }
        #endregion

        /// <summary>
        /// Reports the object-type code that matches the type-name constant passed to fokl in the
        /// constructor.
        /// </summary>
        internal override AcDbObjectType GetObjectType() => AcDbObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS;

        /// <summary>
        /// Double dispatch: a call through a base reference lands in this override, where this is
        /// typed as CadAcDbMLeaderObjectContextData. The compiler therefore binds the Visit
        /// overload for that class, and the visitor receives the concrete type.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
