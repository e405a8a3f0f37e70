using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Viewport class.
/// </summary>
/// <remarks>
/// This class holds the viewport entity and writes it to DXF files.
/// </remarks>
[LabelAttribute]
internal sealed class CadViewport : CadEntity5
{
    /// <summary>
    /// ambient color index
    /// </summary>
    private CadShortEntry _ambientColorIndex;

    /// <summary>
    /// background color
    /// </summary>
    private CadInt32EntityProperty _backgroundColor;

    /// <summary>
    /// background color name
    /// </summary>
    private CadStringEntry _backgroundColorName;

    /// <summary>
    /// UCS x-axis
    /// </summary>
    private CadPoint _ucsXAxis;

    /// <summary>
    /// UCS y-axis
    /// </summary>
    private CadPoint _ucsYAxis;

    /// <summary>
    /// front clip distance
    /// </summary>
    private CadDoubleProperty _frontClipDistance;

    /// <summary>
    /// back clip object name
    /// </summary>
    private CadStringEntry _backClipObjectName;

    /// <summary>
    /// view center
    /// </summary>
    private CadPoint _viewCenter;

    /// <summary>
    /// zoom flags
    /// </summary>
    private CadShortEntry _zoomFlags;

    /// <summary>
    /// default lighting flag
    /// </summary>
    private CadBoolEntry _defaultLightingEnabled;

    /// <summary>
    /// render mode flags
    /// </summary>
    private CadShortEntry _renderModeFlags;

    /// <summary>
    /// UCS per viewport
    /// </summary>
    private CadShortEntry _ucsPerViewport;

    /// <summary>
    /// elevation distance
    /// </summary>
    private CadDoubleProperty _elevationDistance;

    /// <summary>
    /// back clip distance
    /// </summary>
    private CadDoubleProperty _backClipDistance;

    /// <summary>
    /// frozen layer names
    /// </summary>
    private List<CadStringEntry> _frozenLayerNames;

    /// <summary>
    /// grid major increment
    /// </summary>
    private CadShortEntry _gridMajorIncrement;

    /// <summary>
    /// snap spacing
    /// </summary>
    private CadPoint2D _snapSpacing;

    /// <summary>
    /// view height
    /// </summary>
    private CadDoubleProperty _viewHeight;

    /// <summary>
    /// UCS origin
    /// </summary>
    private CadPoint _ucsOrigin;

    /// <summary>
    /// orthographic type
    /// </summary>
    private CadShortEntry _orthographicType;

    /// <summary>
    /// lens length
    /// </summary>
    private CadDoubleProperty _lensLength;

    /// <summary>
    /// text
    /// </summary>
    private CadStringEntry _text;

    /// <summary>
    /// UCS base name
    /// </summary>
    private CadStringEntry _ucsBaseName;

    /// <summary>
    /// ortho base name
    /// </summary>
    private CadStringEntry _orthoBaseName;

    /// <summary>
    /// render mode
    /// </summary>
    private CadShortEntry _renderMode;

    /// <summary>
    /// shade plot id
    /// </summary>
    private CadStringEntry _shadePlotId;

    /// <summary>
    /// shade plot mode
    /// </summary>
    private CadShortEntry _shadePlotMode;

    /// <summary>
    /// snap angle
    /// </summary>
    private CadDoubleProperty _snapAngle;

    /// <summary>
    /// view direction
    /// </summary>
    private CadPoint2D _viewDirection;

    /// <summary>
    /// snap base point
    /// </summary>
    private CadPoint2D _snapBase;

    /// <summary>
    /// status flags
    /// </summary>
    private CadShortEntry _statusFlags;

    /// <summary>
    /// sun id
    /// </summary>
    private CadStringEntry _sunId;

    /// <summary>
    /// twist angle
    /// </summary>
    private CadDoubleProperty _twistAngle;

    /// <summary>
    /// UCS per viewport flag
    /// </summary>
    private CadShortEntry _ucsPerViewportFlag;

    /// <summary>
    /// lens offset
    /// </summary>
    private CadDoubleProperty _lensOffset;

    /// <summary>
    /// insertion width
    /// </summary>
    private CadDoubleProperty _insertionWidth;

    /// <summary>
    /// view target
    /// </summary>
    private CadPoint2D _viewTarget;

    /// <summary>
    /// viewport scale
    /// </summary>
    private CadDoubleProperty _viewportScale;

    /// <summary>
    /// grid spacing
    /// </summary>
    private CadPoint _gridSpacing;

    /// <summary>
    /// frozen layer object name
    /// </summary>
    private CadStringEntry _frozenLayerObjectName;

    /// <summary>
    /// visual style name
    /// </summary>
    private CadStringEntry _visualStyleName;

    /// <summary>
    /// shade mode name
    /// </summary>
    private CadStringEntry _shadeModeName;

    /// <summary>
    /// vertex count
    /// </summary>
    private CadInt32EntityProperty _vertexCount;

    /// <summary>
    /// viewport id
    /// </summary>
    private CadShortEntry _viewportId;

    /// <summary>
    /// status count
    /// </summary>
    private CadInt32EntityProperty _statusCount;

    /// <summary>
    /// clipped flag
    /// </summary>
    private bool _isClipped;

    /// <summary>
    /// snap grid origin
    /// </summary>
    private CadPoint _snapGridOrigin;

    /// <summary>
    /// viewport style
    /// </summary>
    private CadStringEntry _viewportStyle;

    /// <summary>
    /// shade style name
    /// </summary>
    private CadStringEntry _shadeStyleName;

    /// <summary>
    /// view width
    /// </summary>
    private CadDoubleProperty _viewWidth;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadViewport"/> class.
    /// </summary>
    public CadViewport()
    {
        // The entity type is set before any field holder is created. The holders that follow are
        // all registered with this entity under the same string-table key.
        SetEntityType(CadEntityTypeName.VIEWPORT);
        // Points are built from their per-axis attributes and then attached to this entity with
        // SaveTo. A point is usable through the entity only after SaveTo.
        _viewCenter = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020,
            CadEntityAttribute.Cad030);
        _viewCenter.SaveTo(StringTable.GetString(1522672912), this);
        _viewWidth = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad040, this, StringTable.GetString(1522672912));
        // View height is stored through its private setter, so it can be reached through the
        // accessor pair used by GetViewHeight and SetViewHeight.
        SetViewHeightEntry((CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad041, this, StringTable.GetString(1522672912)));
        _statusFlags = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad068, this, StringTable.GetString(1522672912));
        _viewportId = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad069, this, StringTable.GetString(1522672912));
        _viewTarget = new CadPoint2D(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022);
        _viewTarget.SaveTo(StringTable.GetString(1522672912), this);
        _viewDirection = new CadPoint2D(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023);
        _viewDirection.SaveTo(StringTable.GetString(1522672912), this);
        _snapBase = new CadPoint2D(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024);
        _snapBase.SaveTo(StringTable.GetString(1522672912), this);
        _snapSpacing = new CadPoint2D(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025);
        _snapSpacing.SaveTo(StringTable.GetString(1522672912), this);
        _gridSpacing = new CadPoint(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036);
        _gridSpacing.SaveTo(StringTable.GetString(1522672912), this);
        _snapGridOrigin = new CadPoint(CadEntityAttribute.Cad017, CadEntityAttribute.Cad027, CadEntityAttribute.Cad037);
        _snapGridOrigin.SaveTo(StringTable.GetString(1522672912), this);
        _lensLength = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad042, this, StringTable.GetString(1522672912));
        _backClipDistance = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad043, this, StringTable.GetString(1522672912));
        _frontClipDistance = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad044, this, StringTable.GetString(1522672912));
        _lensOffset = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad045, this, StringTable.GetString(1522672912));
        _snapAngle = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad050, this, StringTable.GetString(1522672912));
        _twistAngle = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad051, this, StringTable.GetString(1522672912));
        _zoomFlags = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad072, this, StringTable.GetString(1522672912));
        // The frozen layer list starts empty, not null. A new viewport therefore writes no 331
        // groups.
        _frozenLayerNames = new List<CadStringEntry>();
        // Each scalar holder comes from the attribute factory for its attribute code and is cast
        // to the holder type this class expects. If the factory's type for that code changes, the
        // cast throws here.
        _statusCount = (CadInt32EntityProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad090, this, StringTable.GetString(1522672912));
        _viewportStyle = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad340, this, StringTable.GetString(1522672912));
        _text = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad001, this, StringTable.GetString(1522672912));
        _renderMode = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad281, this, StringTable.GetString(1522672912));
        _ucsPerViewportFlag = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad071, this, StringTable.GetString(1522672912));
        _ucsPerViewport = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad074, this, StringTable.GetString(1522672912));
        _ucsOrigin = new CadPoint(CadEntityAttribute.Cad110, CadEntityAttribute.Cad120, CadEntityAttribute.Cad130);
        _ucsOrigin.SaveTo(StringTable.GetString(1522672912), this);
        _ucsXAxis = new CadPoint(CadEntityAttribute.Cad111, CadEntityAttribute.Cad121, CadEntityAttribute.Cad131);
        _ucsXAxis.SaveTo(StringTable.GetString(1522672912), this);
        _ucsYAxis = new CadPoint(CadEntityAttribute.Cad112, CadEntityAttribute.Cad122, CadEntityAttribute.Cad132);
        _ucsYAxis.SaveTo(StringTable.GetString(1522672912), this);
        _ucsBaseName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad345, this, StringTable.GetString(1522672912));
        _orthoBaseName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad346, this, StringTable.GetString(1522672912));
        _orthographicType = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad079, this, StringTable.GetString(1522672912));
        _elevationDistance = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad146, this, StringTable.GetString(1522672912));
        _shadePlotMode = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad170, this, StringTable.GetString(1522672912));
        _gridMajorIncrement = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad061, this, StringTable.GetString(1522672912));
        _backClipObjectName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad332, this, StringTable.GetString(1522672912));
        _shadePlotId = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad333, this, StringTable.GetString(1522672912));
        _shadeStyleName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad348, this, StringTable.GetString(1522672912));
        _defaultLightingEnabled = (CadBoolEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad292, this, StringTable.GetString(1522672912));
        _renderModeFlags = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad282, this, StringTable.GetString(1522672912));
        _insertionWidth = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad141, this, StringTable.GetString(1522672912));
        _viewportScale = (CadDoubleProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad142, this, StringTable.GetString(1522672912));
        _ambientColorIndex = (CadShortEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad063, this, StringTable.GetString(1522672912));
        _backgroundColor = (CadInt32EntityProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad421, this, StringTable.GetString(1522672912));
        _backgroundColorName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad431, this, StringTable.GetString(1522672912));
        _sunId = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad361, this, StringTable.GetString(1522672912));
        _frozenLayerObjectName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad335, this, StringTable.GetString(1522672912));
        _visualStyleName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad343, this, StringTable.GetString(1522672912));
        _shadeModeName = (CadStringEntry) CadAttributeFactory.GetField(CadEntityAttribute.Cad344, this, StringTable.GetString(1522672912));
        _vertexCount = (CadInt32EntityProperty) CadAttributeFactory.GetField(CadEntityAttribute.Cad091, this, StringTable.GetString(1522672912));
    }

    /// <summary>
    /// Gets the view height value holder.
    /// </summary>
    private CadDoubleProperty GetViewHeightEntry()
    {
        return _viewHeight;
    }

    /// <summary>
    /// Sets the view height value holder.
    /// </summary>
    /// <param name="value">The value holder.</param>
    private void SetViewHeightEntry(CadDoubleProperty value)
    {
        _viewHeight = value;
    }

    /// <summary>
    /// Gets the ambient color index.
    /// </summary>
    public short GetAmbientColorIndex()
    {
        return _ambientColorIndex.GetValue52();
    }

    /// <summary>
    /// Sets the ambient color index.
    /// </summary>
    public void SetAmbientColorIndex(short value)
    {
        _ambientColorIndex.SetValue(value);
    }

    /// <summary>
    /// Gets the background color.
    /// </summary>
    public int GetBackgroundColor()
    {
        return _backgroundColor.GetValue52();
    }

    /// <summary>
    /// Sets the background color.
    /// </summary>
    public void SetBackgroundColor(int value)
    {
        _backgroundColor.SetValue(value);
    }

    /// <summary>
    /// Gets the background color name.
    /// </summary>
    public string GetBackgroundColorName()
    {
        return _backgroundColorName.GetValue52();
    }

    /// <summary>
    /// Sets the background color name.
    /// </summary>
    public void SetBackgroundColorName(string value)
    {
        _backgroundColorName.SetValue(value);
    }

    /// <summary>
    /// Gets the UCS x-axis.
    /// </summary>
    public CadPoint GetUcsXAxis()
    {
        // The stored point instance is returned, not a copy. Changes made through it reach the
        // values written to DXF.
        return _ucsXAxis;
    }

    /// <summary>
    /// Sets the UCS x-axis.
    /// </summary>
    public void SetUcsXAxis(CadPoint value)
    {
        // Only the field is replaced here. The replacement point is not passed through SaveTo,
        // unlike the one built in the constructor.
        _ucsXAxis = value;
    }

    /// <summary>
    /// Gets the UCS y-axis.
    /// </summary>
    public CadPoint GetUcsYAxis()
    {
        return _ucsYAxis;
    }

    /// <summary>
    /// Sets the UCS y-axis.
    /// </summary>
    public void SetUcsYAxis(CadPoint value)
    {
        _ucsYAxis = value;
    }

    /// <summary>
    /// Gets the front clip distance.
    /// </summary>
    public double GetFrontClipDistance()
    {
        return (double) _frontClipDistance.GetValue52();
    }

    /// <summary>
    /// Sets the front clip distance.
    /// </summary>
    public void SetFrontClipDistance(double value)
    {
        _frontClipDistance.SetValue(value);
    }

    /// <summary>
    /// Gets the back clip object name.
    /// </summary>
    public string GetBackClipObjectName()
    {
        return _backClipObjectName.GetValue52();
    }

    /// <summary>
    /// Sets the back clip object name.
    /// </summary>
    public void SetBackClipObjectName(string value)
    {
        _backClipObjectName.SetValue(value);
    }

    /// <summary>
    /// Gets the view center.
    /// </summary>
    public CadPoint GetViewCenter()
    {
        return _viewCenter;
    }

    /// <summary>
    /// Sets the view center.
    /// </summary>
    public void SetViewCenter(CadPoint value)
    {
        _viewCenter = value;
    }

    /// <summary>
    /// Gets the zoom flags.
    /// </summary>
    public short GetZoomFlags()
    {
        return _zoomFlags.GetValue52();
    }

    /// <summary>
    /// Sets the zoom flags.
    /// </summary>
    public void SetZoomFlags(short value)
    {
        _zoomFlags.SetValue(value);
    }

    /// <summary>
    /// Gets whether default lighting is enabled.
    /// </summary>
    public bool GetDefaultLightingEnabled()
    {
        return _defaultLightingEnabled.GetValue52();
    }

    /// <summary>
    /// Sets whether default lighting is enabled.
    /// </summary>
    public void SetDefaultLightingEnabled(bool value)
    {
        _defaultLightingEnabled.SetValue(value);
    }

    /// <summary>
    /// Gets the render mode flags.
    /// </summary>
    public short GetRenderModeFlags()
    {
        return _renderModeFlags.GetValue52();
    }

    /// <summary>
    /// Sets the render mode flags.
    /// </summary>
    public void SetRenderModeFlags(short value)
    {
        _renderModeFlags.SetValue(value);
    }

    /// <summary>
    /// Gets the UCS per viewport value.
    /// </summary>
    public short GetUcsPerViewport()
    {
        return _ucsPerViewport.GetValue52();
    }

    /// <summary>
    /// Sets the UCS per viewport value.
    /// </summary>
    public void SetUcsPerViewport(short value)
    {
        _ucsPerViewport.SetValue(value);
    }

    /// <summary>
    /// Gets the elevation distance.
    /// </summary>
    public double GetElevationDistance()
    {
        return (double) _elevationDistance.GetValue52();
    }

    /// <summary>
    /// Sets the elevation distance.
    /// </summary>
    public void SetElevationDistance(double value)
    {
        _elevationDistance.SetValue(value);
    }

    /// <summary>
    /// Gets the back clip distance.
    /// </summary>
    public double GetBackClipDistance()
    {
        return (double) _backClipDistance.GetValue52();
    }

    /// <summary>
    /// Sets the back clip distance.
    /// </summary>
    public void SetBackClipDistance(double value)
    {
        _backClipDistance.SetValue(value);
    }

    /// <summary>
    /// Gets the frozen layer names.
    /// </summary>
    public List<CadStringEntry> GetFrozenLayerNames()
    {
        // The live list is returned. Adding or removing entries changes which 331 groups are
        // written.
        return _frozenLayerNames;
    }

    /// <summary>
    /// Sets the frozen layer names.
    /// </summary>
    public void SetFrozenLayerNames(List<CadStringEntry> value)
    {
        // The list is kept by reference. Later changes to the caller's list show up in the written
        // output.
        _frozenLayerNames = value;
    }

    /// <summary>
    /// Gets the grid major increment.
    /// </summary>
    public short GetGridMajorIncrement()
    {
        return _gridMajorIncrement.GetValue52();
    }

    /// <summary>
    /// Sets the grid major increment.
    /// </summary>
    public void SetGridMajorIncrement(short value)
    {
        _gridMajorIncrement.SetValue(value);
    }

    /// <summary>
    /// Gets the snap spacing.
    /// </summary>
    public CadPoint2D GetSnapSpacing()
    {
        return _snapSpacing;
    }

    /// <summary>
    /// Sets the snap spacing.
    /// </summary>
    public void SetSnapSpacing(CadPoint2D value)
    {
        _snapSpacing = value;
    }

    /// <summary>
    /// Gets the view height.
    /// </summary>
    public double GetViewHeight()
    {
        // The value is read through the holder that the constructor installed with
        // SetViewHeightEntry.
        return (double) GetViewHeightEntry().GetValue52();
    }

    /// <summary>
    /// Sets the view height.
    /// </summary>
    public void SetViewHeight(double value)
    {
        // The new value is stored in the existing holder rather than replacing the holder. This
        // keeps the holder registered with the entity.
        GetViewHeightEntry().SetValue(value);
    }

    /// <summary>
    /// Gets the UCS origin.
    /// </summary>
    public CadPoint GetUcsOrigin()
    {
        return _ucsOrigin;
    }

    /// <summary>
    /// Sets the UCS origin.
    /// </summary>
    public void SetUcsOrigin(CadPoint value)
    {
        _ucsOrigin = value;
    }

    /// <summary>
    /// Gets the orthographic type.
    /// </summary>
    public short GetOrthographicType()
    {
        return _orthographicType.GetValue52();
    }

    /// <summary>
    /// Sets the orthographic type.
    /// </summary>
    public void SetOrthographicType(short value)
    {
        _orthographicType.SetValue(value);
    }

    /// <summary>
    /// Gets the lens length.
    /// </summary>
    public double GetLensLength()
    {
        return (double) _lensLength.GetValue52();
    }

    /// <summary>
    /// Sets the lens length.
    /// </summary>
    public void SetLensLength(double value)
    {
        _lensLength.SetValue(value);
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    public string GetText()
    {
        return _text.GetValue52();
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    public void SetText(string value)
    {
        _text.SetValue(value);
    }

    /// <summary>
    /// Gets the UCS base name.
    /// </summary>
    public string GetUcsBaseName()
    {
        return _ucsBaseName.GetValue52();
    }

    /// <summary>
    /// Sets the UCS base name.
    /// </summary>
    public void SetUcsBaseName(string value)
    {
        _ucsBaseName.SetValue(value);
    }

    /// <summary>
    /// Gets the ortho base name.
    /// </summary>
    public string GetOrthoBaseName()
    {
        return _orthoBaseName.GetValue52();
    }

    /// <summary>
    /// Sets the ortho base name.
    /// </summary>
    public void SetOrthoBaseName(string value)
    {
        _orthoBaseName.SetValue(value);
    }

    /// <summary>
    /// Gets the render mode.
    /// </summary>
    public short GetRenderMode()
    {
        return _renderMode.GetValue52();
    }

    /// <summary>
    /// Sets the render mode.
    /// </summary>
    public void SetRenderMode(short value)
    {
        _renderMode.SetValue(value);
    }

    /// <summary>
    /// Gets the shade plot id.
    /// </summary>
    public string GetShadePlotId()
    {
        return _shadePlotId.GetValue52();
    }

    /// <summary>
    /// Sets the shade plot id.
    /// </summary>
    public void SetShadePlotId(string value)
    {
        _shadePlotId.SetValue(value);
    }

    /// <summary>
    /// Gets the shade plot mode.
    /// </summary>
    public short GetShadePlotMode()
    {
        return _shadePlotMode.GetValue52();
    }

    /// <summary>
    /// Sets the shade plot mode.
    /// </summary>
    public void SetShadePlotMode(short value)
    {
        _shadePlotMode.SetValue(value);
    }

    /// <summary>
    /// Gets the snap angle.
    /// </summary>
    public double GetSnapAngle()
    {
        return (double) _snapAngle.GetValue52();
    }

    /// <summary>
    /// Sets the snap angle.
    /// </summary>
    public void SetSnapAngle(double value)
    {
        _snapAngle.SetValue(value);
    }

    /// <summary>
    /// Gets the view direction.
    /// </summary>
    public CadPoint2D GetViewDirection()
    {
        return _viewDirection;
    }

    /// <summary>
    /// Sets the view direction.
    /// </summary>
    public void SetViewDirection(CadPoint2D value)
    {
        _viewDirection = value;
    }

    /// <summary>
    /// Gets the snap base point.
    /// </summary>
    public CadPoint2D GetSnapBase()
    {
        return _snapBase;
    }

    /// <summary>
    /// Sets the snap base point.
    /// </summary>
    public void SetSnapBase(CadPoint2D value)
    {
        _snapBase = value;
    }

    /// <summary>
    /// Gets the status flags.
    /// </summary>
    public short GetStatusFlags()
    {
        return _statusFlags.GetValue52();
    }

    /// <summary>
    /// Sets the status flags.
    /// </summary>
    public void SetStatusFlags(short value)
    {
        _statusFlags.SetValue(value);
    }

    /// <summary>
    /// Gets the sun id.
    /// </summary>
    public string GetSunId()
    {
        return _sunId.GetValue52();
    }

    /// <summary>
    /// Sets the sun id.
    /// </summary>
    public void SetSunId(string value)
    {
        _sunId.SetValue(value);
    }

    /// <summary>
    /// Gets the twist angle.
    /// </summary>
    public double GetTwistAngle()
    {
        return (double) _twistAngle.GetValue52();
    }

    /// <summary>
    /// Sets the twist angle.
    /// </summary>
    public void SetTwistAngle(double value)
    {
        _twistAngle.SetValue(value);
    }

    /// <summary>
    /// Gets the UCS per viewport flag.
    /// </summary>
    public short GetUcsPerViewportFlag()
    {
        return _ucsPerViewportFlag.GetValue52();
    }

    /// <summary>
    /// Sets the UCS per viewport flag.
    /// </summary>
    public void SetUcsPerViewportFlag(short value)
    {
        _ucsPerViewportFlag.SetValue(value);
    }

    /// <summary>
    /// Gets the lens offset.
    /// </summary>
    public double GetLensOffset()
    {
        return (double) _lensOffset.GetValue52();
    }

    /// <summary>
    /// Sets the lens offset.
    /// </summary>
    public void SetLensOffset(double value)
    {
        _lensOffset.SetValue(value);
    }

    /// <summary>
    /// Gets the insertion width.
    /// </summary>
    public double GetInsertionWidth()
    {
        return (double) _insertionWidth.GetValue52();
    }

    /// <summary>
    /// Sets the insertion width.
    /// </summary>
    public void SetInsertionWidth(double value)
    {
        _insertionWidth.SetValue(value);
    }

    /// <summary>
    /// Gets the view target.
    /// </summary>
    public CadPoint2D GetViewTarget()
    {
        return _viewTarget;
    }

    /// <summary>
    /// Sets the view target.
    /// </summary>
    public void SetViewTarget(CadPoint2D value)
    {
        _viewTarget = value;
    }

    /// <summary>
    /// Gets the viewport scale.
    /// </summary>
    public double GetViewportScale()
    {
        return (double) _viewportScale.GetValue52();
    }

    /// <summary>
    /// Sets the viewport scale.
    /// </summary>
    public void SetViewportScale(double value)
    {
        _viewportScale.SetValue(value);
    }

    /// <summary>
    /// Gets the grid spacing.
    /// </summary>
    public CadPoint GetGridSpacing()
    {
        return _gridSpacing;
    }

    /// <summary>
    /// Sets the grid spacing.
    /// </summary>
    public void SetGridSpacing(CadPoint value)
    {
        _gridSpacing = value;
    }

    /// <summary>
    /// Gets the frozen layer object name.
    /// </summary>
    public string GetFrozenLayerObjectName()
    {
        return _frozenLayerObjectName.GetValue52();
    }

    /// <summary>
    /// Sets the frozen layer object name.
    /// </summary>
    public void SetFrozenLayerObjectName(string value)
    {
        _frozenLayerObjectName.SetValue(value);
    }

    /// <summary>
    /// Gets the visual style name.
    /// </summary>
    public string GetVisualStyleName()
    {
        return _visualStyleName.GetValue52();
    }

    /// <summary>
    /// Sets the visual style name.
    /// </summary>
    public void SetVisualStyleName(string value)
    {
        _visualStyleName.SetValue(value);
    }

    /// <summary>
    /// Gets the shade mode name.
    /// </summary>
    public string GetShadeModeName()
    {
        return _shadeModeName.GetValue52();
    }

    /// <summary>
    /// Sets the shade mode name.
    /// </summary>
    public void SetShadeModeName(string value)
    {
        _shadeModeName.SetValue(value);
    }

    /// <summary>
    /// Gets the vertex count.
    /// </summary>
    public int GetVertexCount()
    {
        return _vertexCount.GetValue52();
    }

    /// <summary>
    /// Sets the vertex count.
    /// </summary>
    public void SetVertexCount(int value)
    {
        _vertexCount.SetValue(value);
    }

    /// <summary>
    /// Gets the viewport id.
    /// </summary>
    public short GetViewportId()
    {
        return _viewportId.GetValue52();
    }

    /// <summary>
    /// Sets the viewport id.
    /// </summary>
    public void SetViewportId(short value)
    {
        _viewportId.SetValue(value);
    }

    /// <summary>
    /// Gets the status count.
    /// </summary>
    public int GetStatusCount()
    {
        return _statusCount.GetValue52();
    }

    /// <summary>
    /// Sets the status count.
    /// </summary>
    public void SetStatusCount(int value)
    {
        _statusCount.SetValue(value);
    }

    /// <summary>
    /// Gets whether the viewport is clipped.
    /// </summary>
    public bool GetIsClipped()
    {
        return _isClipped;
    }

    /// <summary>
    /// Sets whether the viewport is clipped.
    /// </summary>
    public void SetIsClipped(bool value)
    {
        _isClipped = value;
    }

    /// <summary>
    /// Gets the snap grid origin.
    /// </summary>
    public CadPoint GetSnapGridOrigin()
    {
        return _snapGridOrigin;
    }

    /// <summary>
    /// Sets the snap grid origin.
    /// </summary>
    public void SetSnapGridOrigin(CadPoint value)
    {
        _snapGridOrigin = value;
    }

    /// <summary>
    /// Gets the viewport style.
    /// </summary>
    public string GetViewportStyle()
    {
        return _viewportStyle.GetValue52();
    }

    /// <summary>
    /// Sets the viewport style.
    /// </summary>
    public void SetViewportStyle(string value)
    {
        _viewportStyle.SetValue(value);
    }

    /// <summary>
    /// Gets the shade style name.
    /// </summary>
    public string GetShadeStyleName()
    {
        return _shadeStyleName.GetValue52();
    }

    /// <summary>
    /// Sets the shade style name.
    /// </summary>
    public void SetShadeStyleName(string value)
    {
        _shadeStyleName.SetValue(value);
    }

    /// <summary>
    /// Gets the view width.
    /// </summary>
    public double GetViewWidth()
    {
        return (double) _viewWidth.GetValue52();
    }

    /// <summary>
    /// Sets the view width.
    /// </summary>
    public void SetViewWidth(double value)
    {
        _viewWidth.SetValue(value);
    }

    /// <summary>
    /// Gets the entity kind.
    /// </summary>
    public override EntityKind GetRule()
    {
        // The entity kind reported for every instance is Viewport.
        return EntityKind.Viewport;
    }

    /// <summary>
    /// Accepts the visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        // Dispatch goes to the visitor method that takes a viewport. The method is chosen
        // statically by the number in its name.
        visitor.VisitEntity30(this);
    }

    /// <summary>
    /// Writes the entity to Dxf.
    /// </summary>
    /// <param name="dxf">The Dxf writer.</param>
    /// <param name="streamContainer">The stream container.</param>
    internal override void WriteEntityData(CadDxfWriter dxf, StreamContainer streamContainer)
    {
        // The shared entity data is written first. The viewport fields follow it, so the order of
        // the calls in this method is the order of the groups in the file. DXF readers consume the
        // groups in sequence.
        WriteEntity(dxf, streamContainer, string.Empty, false);
        // This value goes out directly after the common entity data, ahead of every
        // viewport-specific group code. Both the code and the value come from the string table.
        dxf.PackValue(streamContainer, StringTable.GetString(1522881431), StringTable.GetString(1522672912),
            CadAcadVersion.NONE, 3, 1);
        // The view centre is written as codes 10, 20 and 30. The codes are formatted with the
        // invariant culture so their text does not depend on the machine's locale.
        dxf.PackValue(streamContainer, (10).ToString(CultureInfo.InvariantCulture), GetViewCenter().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (20).ToString(CultureInfo.InvariantCulture), GetViewCenter().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (30).ToString(CultureInfo.InvariantCulture), GetViewCenter().GetZ(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (40).ToString(CultureInfo.InvariantCulture), GetViewWidth(), CadAcadVersion.NONE, 3,
            1);
        dxf.PackValue(streamContainer, (41).ToString(CultureInfo.InvariantCulture), 
            GetViewHeight(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (68).ToString(CultureInfo.InvariantCulture), GetStatusFlags(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (69).ToString(CultureInfo.InvariantCulture), GetViewportId(), CadAcadVersion.NONE,
            3, 1);
        // The view target is a 2D point. Only codes 12 and 22 are written, with no Z group.
        dxf.PackValue(streamContainer, (12).ToString(CultureInfo.InvariantCulture), GetViewTarget().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (22).ToString(CultureInfo.InvariantCulture), GetViewTarget().GetY(),
            CadAcadVersion.NONE, 3, 1);
        // The view direction is also 2D. It is written as 13 and 23 only.
        dxf.PackValue(streamContainer, (13).ToString(CultureInfo.InvariantCulture), GetViewDirection().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (23).ToString(CultureInfo.InvariantCulture), GetViewDirection().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (14).ToString(CultureInfo.InvariantCulture), GetSnapBase().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (24).ToString(CultureInfo.InvariantCulture), GetSnapBase().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (15).ToString(CultureInfo.InvariantCulture), GetSnapSpacing().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (25).ToString(CultureInfo.InvariantCulture), GetSnapSpacing().GetY(),
            CadAcadVersion.NONE, 3, 1);
        // Grid spacing is a 3D point and writes 16, 26 and 36, while snap base and snap spacing
        // are 2D and write only their X and Y codes.
        dxf.PackValue(streamContainer, (16).ToString(CultureInfo.InvariantCulture), GetGridSpacing().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (26).ToString(CultureInfo.InvariantCulture), GetGridSpacing().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (36).ToString(CultureInfo.InvariantCulture), GetGridSpacing().GetZ(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (17).ToString(CultureInfo.InvariantCulture), GetSnapGridOrigin().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (27).ToString(CultureInfo.InvariantCulture), GetSnapGridOrigin().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (37).ToString(CultureInfo.InvariantCulture), GetSnapGridOrigin().GetZ(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (42).ToString(CultureInfo.InvariantCulture),
            GetLensLength(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (43).ToString(CultureInfo.InvariantCulture), GetBackClipDistance(), CadAcadVersion.NONE, 3,
            1);
        dxf.PackValue(streamContainer, (44).ToString(CultureInfo.InvariantCulture), GetFrontClipDistance(), CadAcadVersion.NONE,
            3, 1);
        dxf.PackValue(streamContainer, (45).ToString(CultureInfo.InvariantCulture), 
            GetLensOffset(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (50).ToString(CultureInfo.InvariantCulture),
            GetSnapAngle(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (51).ToString(CultureInfo.InvariantCulture), 
            GetTwistAngle(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (72).ToString(CultureInfo.InvariantCulture), GetZoomFlags(),
            CadAcadVersion.NONE, 3, 1);
        // Each frozen layer becomes its own group 331, in list order. An empty list writes no 331
        // groups at all. A null list, or a null entry in it, stops the write with an exception
        // partway through the entity.
        foreach (CadStringEntry frozenLayer in GetFrozenLayerNames())
        {
            dxf.PackValue(streamContainer, (331).ToString(CultureInfo.InvariantCulture), frozenLayer.GetValue52(),
                CadAcadVersion.NONE, 3, 1);
        }
        // The status count is written after all the 331 groups. It is not computed from the list
        // length.
        dxf.PackValue(streamContainer, (90).ToString(CultureInfo.InvariantCulture), GetStatusCount(),
            CadAcadVersion.NONE, 3, 1);
        // Unlike the PackValue calls, WriteAttribute takes the group from the attribute enum and
        // the entity table, not from a literal code. Changing one style into the other can change
        // the code that gets written.
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad340, GetViewportStyle(), StringTable.GetString(1522672912));
        dxf.PackValue(streamContainer, (1).ToString(CultureInfo.InvariantCulture), GetText(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (281).ToString(CultureInfo.InvariantCulture), 
            GetRenderMode(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (71).ToString(CultureInfo.InvariantCulture), 
            GetUcsPerViewportFlag(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (74).ToString(CultureInfo.InvariantCulture), 
            GetUcsPerViewport(), CadAcadVersion.NONE, 3, 1);
        // The UCS origin and its X and Y axes are written as the 110–132 code triples, in origin,
        // X axis, Y axis order.
        dxf.PackValue(streamContainer, (110).ToString(CultureInfo.InvariantCulture), GetUcsOrigin().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (120).ToString(CultureInfo.InvariantCulture), GetUcsOrigin().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (130).ToString(CultureInfo.InvariantCulture), GetUcsOrigin().GetZ(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (111).ToString(CultureInfo.InvariantCulture), GetUcsXAxis().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (121).ToString(CultureInfo.InvariantCulture), GetUcsXAxis().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (131).ToString(CultureInfo.InvariantCulture), GetUcsXAxis().GetZ(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (112).ToString(CultureInfo.InvariantCulture), GetUcsYAxis().GetX(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (122).ToString(CultureInfo.InvariantCulture), GetUcsYAxis().GetY(),
            CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (132).ToString(CultureInfo.InvariantCulture), GetUcsYAxis().GetZ(),
            CadAcadVersion.NONE, 3, 1);
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad345, GetUcsBaseName(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad346, GetOrthoBaseName(), StringTable.GetString(1522672912));
        dxf.PackValue(streamContainer, (79).ToString(CultureInfo.InvariantCulture), 
            GetOrthographicType(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (146).ToString(CultureInfo.InvariantCulture), 
            GetElevationDistance(), CadAcadVersion.NONE, 3, 1);
        dxf.PackValue(streamContainer, (170).ToString(CultureInfo.InvariantCulture), 
            GetShadePlotMode(), CadAcadVersion.NONE, 3, 1);
        // The grid major increment, and the fields after it up to the vertex count, are all
        // written through their attribute enums. Each one goes out once, in this fixed order.
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad061, GetGridMajorIncrement(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad332, GetBackClipObjectName(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad333, GetShadePlotId(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad348, GetShadeStyleName(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad292, GetDefaultLightingEnabled(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad282, GetRenderModeFlags(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad141, GetInsertionWidth(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad142, GetViewportScale(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad063, GetAmbientColorIndex(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad421, GetBackgroundColor(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad431, GetBackgroundColorName(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad361, GetSunId(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad335, GetFrozenLayerObjectName(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad343, GetVisualStyleName(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad344, GetShadeModeName(), StringTable.GetString(1522672912));
        dxf.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad091, GetVertexCount(), StringTable.GetString(1522672912));
        // Extended data is written last, after every viewport group, and is taken from the entity
        // header.
        dxf.WriteExtendedData(streamContainer, GetHeader());
    }
}
