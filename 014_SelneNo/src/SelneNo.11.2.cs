/// <summary>
/// Gathers several independent internal types. A factory hands out new CAD section entities. A CAD
/// style entity builds its typed attribute entries in its constructor and reads or writes them
/// through getter and setter pairs. An encoder parses fixed-layout image-fill records from a stream
/// into a fill style. A parser turns a 12-byte big-endian buffer into a ratio record. A
/// chunked-image enumerator keeps parsing state in one shared file-info object: the size stored by
/// ReadChunkHeader is what the chunk readers later consume, and the alpha position saved by
/// ReadAlphaChunk is used and cleared by ReadLossyFrame. A histogram counts doubles in half-unit
/// bins.
/// </summary>
[Label]
internal sealed class EmptyRecordFactory: IPageProvider {
	public EmptyRecordFactory(){
}
	/// <summary>
	/// Builds a new CadSectionEntity2 on every call, so callers never share one page instance.
	/// </summary>
	public CadEntity5 GetPage(){
		return new CadSectionEntity2();
}
}

[Label]
internal sealed partial class MLeaderStyleEntity: CadEntity8 {
	/// <summary>
	/// Sets the object type first, then asks CadAttributeFactory.aseg for one entry per attribute
	/// code, passing this entity and the same looked-up string each time. Every stored result is
	/// cast to the concrete entry type its field holds, so a different returned type would throw
	/// InvalidCastException here. Calls whose result is discarded still run, but this class keeps
	/// no field or accessor for those entries.
	/// </summary>
	public MLeaderStyleEntity(){
		SetObjectType( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.MLEADERSTYLE );
		bmrn = (CadStringEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad005, this, StringTable.GetString( 1522673690 ) );
		bmro = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad179, this, StringTable.GetString( 1522673690 ) );
		bmrp = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad170, this, StringTable.GetString( 1522673690 ) );
		bmrq = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad171, this, StringTable.GetString( 1522673690 ) );
		bmrr = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad172, this, StringTable.GetString( 1522673690 ) );
		bmrs = (CadInt32EntityProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, this, StringTable.GetString( 1522673690 ) );
		bmrt = (CadDoubleProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, this, StringTable.GetString( 1522673690 ) );
		bmrl = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad173, this, StringTable.GetString( 1522673690 ) );
		bmru = (CadInt32EntityProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091, this, StringTable.GetString( 1522673690 ) );
		bmrm = (CadStringEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad340, this, StringTable.GetString( 1522673690 ) );
		bmrv = (CadInt32EntityProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad092, this, StringTable.GetString( 1522673690 ) );
		bmrw = (CadBoolEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290, this, StringTable.GetString( 1522673690 ) );
		bmrx = (CadDoubleProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad042, this, StringTable.GetString( 1522673690 ) );
		bmry = (CadBoolEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad291, this, StringTable.GetString( 1522673690 ) );
		bmrz = (CadDoubleProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad043, this, StringTable.GetString( 1522673690 ) );
		bmrk = (CadStringEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad003, this, StringTable.GetString( 1522673690 ) );
		bmsa = (CadStringEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad341, this, StringTable.GetString( 1522673690 ) );
		bmsb = (CadDoubleProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad044, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad300, this, StringTable.GetString( 1522673690 ) );
		bmsc = (CadStringEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad342, this, StringTable.GetString( 1522673690 ) );
		bmsd = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad174, this, StringTable.GetString( 1522673690 ) );
		bmse = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad178, this, StringTable.GetString( 1522673690 ) );
		bmsf = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad175, this, StringTable.GetString( 1522673690 ) );
		bmsg = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad176, this, StringTable.GetString( 1522673690 ) );
		bmsh = (CadInt32EntityProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad093, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad045, this, StringTable.GetString( 1522673690 ) );
		bmsi = (CadBoolEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad292, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad297, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad046, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad343, this, StringTable.GetString( 1522673690 ) );
		bmsj = (CadInt32EntityProperty)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad094, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad047, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad049, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad140, this, StringTable.GetString( 1522673690 ) );
		bmsk = (CadBoolEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad293, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad141, this, StringTable.GetString( 1522673690 ) );
		bmsl = (CadBoolEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad294, this, StringTable.GetString( 1522673690 ) );
		bmsm = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad177, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad142, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad295, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad296, this, StringTable.GetString( 1522673690 ) );
		CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad143, this, StringTable.GetString( 1522673690 ) );
		bmsn = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad271, this, StringTable.GetString( 1522673690 ) );
		bmso = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad272, this, StringTable.GetString( 1522673690 ) );
		bmsp = (CadShortEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad273, this, StringTable.GetString( 1522673690 ) );
		bmsq = (CadBoolEntry)CadAttributeFactory.aseg( SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad298, this, StringTable.GetString( 1522673690 ) );
}
	/// <summary>
	/// Returns the bmsq entry object itself rather than its value, unlike the other getters.
	/// </summary>
	public CadBoolEntry GetExtraData(){
		return bmsq;
}
	/// <summary>
	/// Replaces the bmsq reference, whereas every other setter writes a value into the entry that
	/// already exists. Passing null makes GetExtraData return null.
	/// </summary>
	public void SetExtraData( CadBoolEntry value ){
		bmsq= value;

}

	/// <summary>
	/// Reads the short value of the entry made for code 273. The accessors below follow the same
	/// pattern, each tied to the field set from one constructor call.
	/// </summary>
	public short GetBlockScale(){
		return bmsp.GetValue52();
}
	public void SetBlockScale( short value ){
		bmsp.SetValue( value );

}

	public short GetArrowSize(){
		return bmso.GetValue52();
}
	public void SetArrowSize( short value ){
		bmso.SetValue( value );

}

	public short GetLineType(){
		return bmsn.GetValue52();
}
	public void SetLineType( short value ){
		bmsn.SetValue( value );

}

	public short GetTextStyle(){
		return bmsm.GetValue52();
}
	public void SetTextStyle( short value ){
		bmsm.SetValue( value );

}

	/// <summary>
	/// Backed by bmsb, the double entry made for code 044.
	/// </summary>
	public double GetLandingGap(){
		return bmsb.GetValue52();
}
	public void SetLandingGap( double value ){
		bmsb.SetValue( value );

}

	/// <summary>
	/// Backed by bmsc, the string entry made for code 342.
	/// </summary>
	public string GetDescription(){
		return bmsc.GetValue52();
}
	public void SetDescription( string value ){
		bmsc.SetValue( value );

}

	public string GetName(){
		return bmsa.GetValue52();
}
	public void SetName( string value ){
		bmsa.SetValue( value );

}

	public bool GetTextAlignLeft(){
		return bmry.GetValue52();
}
	public void SetTextAlignLeft( bool value ){
		bmry.SetValue( value );

}

	public double GetDoglegLength(){
		return bmrz.GetValue52();
}
	public void SetDoglegLength( double value ){
		bmrz.SetValue( value );

}

	public double GetScaleFactor(){
		return bmrx.GetValue52();
}
	public void SetScaleFactor( double value ){
		bmrx.SetValue( value );

}

	public bool GetOverrideLeader(){
		return bmsk.GetValue52();
}
	public void SetOverrideLeader( bool value ){
		bmsk.SetValue( value );

}

	public bool GetAnnotative(){
		return bmsl.GetValue52();
}
	public void SetAnnotative( bool value ){
		bmsl.SetValue( value );

}

	/// <summary>
	/// Backed by bmsj, the Int32 entry made for code 094.
	/// </summary>
	public int GetColorIndex(){
		return bmsj.GetValue52();
}
	public void SetColorIndex( int value ){
		bmsj.SetValue( value );

}

	public bool GetHasBreaks(){
		return bmsi.GetValue52();
}
	public void SetHasBreaks( bool value ){
		bmsi.SetValue( value );

}

	public int GetLineWeight(){
		return bmsh.GetValue52();
}
	public void SetLineWeight( int value ){
		bmsh.SetValue( value );

}

	public short GetMaxLeaderSegments(){
		return bmsg.GetValue52();
}
	public void SetMaxLeaderSegments( short value ){
		bmsg.SetValue( value );

}

	public short GetFirstSegmentAngle(){
		return bmsf.GetValue52();
}
	public void SetFirstSegmentAngle( short value ){
		bmsf.SetValue( value );

}

	public short GetSecondSegmentAngle(){
		return bmse.GetValue52();
}
	public void SetSecondSegmentAngle( short value ){
		bmse.SetValue( value );

}

	public short GetLeaderTextAngle(){
		return bmsd.GetValue52();
}
	public void SetLeaderTextAngle( short value ){
		bmsd.SetValue( value );

}

	public int GetLayerHandle(){
		return bmrv.GetValue52();
}
	public void SetLayerHandle( int value ){
		bmrv.SetValue( value );

}

	public bool GetEnabled(){
		return bmrw.GetValue52();
}
	public void SetEnabled( bool value ){
		bmrw.SetValue( value );

}

	public int GetLinetypeHandle(){
		return bmru.GetValue52();
}
	public void SetLinetypeHandle( int value ){
		bmru.SetValue( value );

}

	public int GetPlotStyleHandle(){
		return bmrs.GetValue52();
}
	public void SetPlotStyleHandle( int value ){
		bmrs.SetValue( value );

}

	public double GetBreakGap(){
		return bmrt.GetValue52();
}
	public void SetBreakGap( double value ){
		bmrt.SetValue( value );

}

	public short GetContentType(){
		return bmrp.GetValue52();
}
	public void SetContentType( short value ){
		bmrp.SetValue( value );

}

	public short GetTextAttachment(){
		return bmrq.GetValue52();
}
	public void SetTextAttachment( short value ){
		bmrq.SetValue( value );

}

	public short GetBlockConnection(){
		return bmrr.GetValue52();
}
	public void SetBlockConnection( short value ){
		bmrr.SetValue( value );

}

	/// <summary>
	/// Backed by bmrk, the string entry made for code 003.
	/// </summary>
	public string GetStyleHandle(){
		return bmrk.GetValue52();
}
	public void SetStyleHandle( string value ){
		bmrk.SetValue( value );

}

	public short GetTextLeftAttachment(){
		return bmrl.GetValue52();
}
	public void SetTextLeftAttachment( short value ){
		bmrl.SetValue( value );

}

	/// <summary>
	/// Returns a string because bmrm was cast to CadStringEntry when it was made for code 340.
	/// </summary>
	public string GetTextRightAttachment(){
		return bmrm.GetValue52();
}
	public void SetTextRightAttachment( string value ){
		bmrm.SetValue( value );

}

	/// <summary>
	/// Backed by bmrn, the first entry made in the constructor, for code 005.
	/// </summary>
	public string GetTextStyleName(){
		return bmrn.GetValue52();
}
	public void SetTextStyleName( string value ){
		bmrn.SetValue( value );

}
}

/// <summary>
/// Fills a CmxFillStyle from one of two fixed binary layouts; the fill type given to the
/// constructor is applied only in EncodeWithTag.
/// </summary>
internal sealed class FillStyleReader2: IEncoder<SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle> {
	private readonly SelneNo.FileFormats.Cmx.ObjectModel.Enums.FillTypes fillType;
	public FillStyleReader2( SelneNo.FileFormats.Cmx.ObjectModel.Enums.FillTypes type ){
		fillType= type;
}
	/// <summary>
	/// Always uses the basic layout, with no version check.
	/// </summary>
	public void Encode( StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle style ){
		ReadImageFill( state, style );
}
	/// <summary>
	/// Parses only when version is 1, using the extended layout; any other version reads nothing
	/// and leaves the stream where it was. The size argument is not used.
	/// </summary>
	public void EncodeWithQuality( StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle style, byte version, int size ){
		if( version == 1 )
			ReadImageFillExtended( state, style );
}
	/// <summary>
	/// Sets the fill type held by this reader, then hands the style to bzub on the state's context.
	/// </summary>
	public void EncodeWithTag( StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle style, ushort tag ){
		style.FillType = fillType;
		state.GetContext().bzub( style );
}
	/// <summary>
	/// Reads 25 bytes in this order: a 2-byte image index, 4-byte width and height, three 2-byte
	/// values in hundredths, 2-byte flags, one skipped byte, then two 2-byte color indices and one
	/// discarded 2-byte value.
	/// </summary>
	private void ReadImageFill( StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle style ){
		ushort imageIndex=state.GetReader().ReadUInt16 ();
		int rawWidth=state.GetReader().ReadInt32 ();
		int rawHeight=state.GetReader().ReadInt32 ();
		// Offsets are stored in hundredths, so a raw 150 becomes 1.5.
		float tileOffsetX=state.GetReader().ReadUInt16 ()/ 100f;
		float tileOffsetY=state.GetReader().ReadUInt16 ()/ 100f;
		float rcpOffset=state.GetReader().ReadUInt16 ()/ 100f;
		ushort flags=state.GetReader().ReadUInt16 ();
		state.GetStream().Seek( 1L, System.IO.SeekOrigin.Current );
		// Flag bit 4 picks the scale of width and height: divide by 100 when set, by 1000
		// otherwise. For example, a raw width of 2500 gives 25 or 2.5.
		bool isRelative=( flags & 4 )> 0;
		float patternWidth, patternHeight;
		if( isRelative){
			patternWidth= rawWidth/ 100f;
			patternHeight= rawHeight/ 100f;
}
		else{
			patternWidth= rawWidth/ 1000f;
			patternHeight= rawHeight/ 1000f;
}
		ushort color1Index=state.GetReader().ReadUInt16 ();
		ushort color2Index=state.GetReader().ReadUInt16 ();
		state.GetReader().ReadUInt16 ();
		// Both color indices look up the list returned by brxo(), so an index beyond that list
		// fails inside its indexer.
		style.Color1= state.GetCache().brxo()[color1Index];
		style.Color2= state.GetCache().brxo()[color2Index];
		SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill imageFill=GetOrCreateImageFill( style );
		// Images is replaced only when the cached entry for imageIndex is non-null; otherwise any
		// images already on the fill are kept.
		if( state.GetCache().brye()[imageIndex]!= null)imageFill.Images= state.GetCache().brye()[imageIndex].ToArray();
		imageFill.TileOffsetX= tileOffsetX;
		imageFill.TileOffsetY= tileOffsetY;
		imageFill.RcpOffset= rcpOffset;
		imageFill.PatternWidth= patternWidth;
		imageFill.PatternHeight= patternHeight;
		imageFill.IsRelative= isRelative;
		// Flag bit 1 maps to offset type 1 and a clear bit maps to 0; bit 2 sets Rotate180.
		imageFill.OffsetType=(SelneNo.FileFormats.Cmx.ObjectModel.Enums.TileOffsetTypes)((( flags & 1 )> 0)? 1: 0);
		imageFill.Rotate180=( flags & 2 )> 0;
}
	/// <summary>
	/// Same field order as ReadImageFill, except 3 more bytes are skipped after the image index (28
	/// bytes in all) and absolute sizes use a different divisor.
	/// </summary>
	private void ReadImageFillExtended( StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle style ){
		ushort imageIndex=state.GetReader().ReadUInt16 ();
		state.GetStream().Seek( 3L, System.IO.SeekOrigin.Current );
		int rawWidth=state.GetReader().ReadInt32 ();
		int rawHeight=state.GetReader().ReadInt32 ();
		float tileOffsetX=state.GetReader().ReadUInt16 ()/ 100f;
		float tileOffsetY=state.GetReader().ReadUInt16 ()/ 100f;
		float rcpOffset=state.GetReader().ReadUInt16 ()/ 100f;
		ushort flags=state.GetReader().ReadUInt16 ();
		state.GetStream().Seek( 1L, System.IO.SeekOrigin.Current );
		bool isRelative=( flags & 4 )> 0;
		float patternWidth, patternHeight;
		if( isRelative){
			patternWidth= rawWidth/ 100f;
			patternHeight= rawHeight/ 100f;
}
		else{
			// When flag bit 4 is clear, the divisor is 254000, so a raw width of 254000 gives 1.0,
			// where the basic layout would give 254.
			patternWidth= rawWidth/ 254000f;
			patternHeight= rawHeight/ 254000f;
}
		ushort color1Index=state.GetReader().ReadUInt16 ();
		ushort color2Index=state.GetReader().ReadUInt16 ();
		state.GetReader().ReadUInt16 ();
		style.Color1= state.GetCache().brxo()[color1Index];
		style.Color2= state.GetCache().brxo()[color2Index];
		SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill imageFill=GetOrCreateImageFill( style );
		if( state.GetCache().brye()[imageIndex]!= null)imageFill.Images= state.GetCache().brye()[imageIndex].ToArray();
		imageFill.TileOffsetX= tileOffsetX;
		imageFill.TileOffsetY= tileOffsetY;
		imageFill.RcpOffset= rcpOffset;
		imageFill.PatternWidth= patternWidth;
		imageFill.PatternHeight= patternHeight;
		imageFill.IsRelative= isRelative;
		imageFill.OffsetType=(SelneNo.FileFormats.Cmx.ObjectModel.Enums.TileOffsetTypes)((( flags & 1 )> 0)? 1: 0);
		imageFill.Rotate180=( flags & 2 )> 0;
}
	/// <summary>
	/// Reuses the style's existing image fill so fields not set by the readers survive; it creates
	/// and attaches a new one only when none exists.
	/// </summary>
	private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill GetOrCreateImageFill( SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle style ){
		SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill imageFill=style.ImageFill;
		if( imageFill == null)style.ImageFill= imageFill= new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill();
		return imageFill;
}
}

internal sealed class DefaultConfig {
	public DefaultConfig(){
}}

/// <summary>
/// Holds three color bytes that all start at 0.
/// </summary>
internal sealed class ColorTriplet {
	private byte red;
	private byte green;
	private byte blue;
	public ColorTriplet(){
}
	public byte GetRed(){
		return red;
}
	public void SetRed( byte value ){
		red= value;

}

	public byte GetGreen(){
		return green;
}
	public void SetGreen( byte value ){
		green= value;

}

	public byte GetBlue(){
		return blue;
}
	public void SetBlue( byte value ){
		blue= value;

}

	/// <summary>
	/// Copies each channel through the accessors. The channels are independent, so the order of the
	/// calls does not change the result. A null argument throws NullReferenceException.
	/// </summary>
	public void CopyFrom( ColorTriplet other ){
		SetRed( other.GetRed() );
		SetBlue( other.GetBlue() );
		SetGreen( other.GetGreen() );
}
}

/// <summary>
/// Parses one fixed-size big-endian chunk into a RatioRecord.
/// </summary>
[Label]
internal sealed class RecordParser: IChunkReader2 {
	public RecordParser(){
}
	/// <summary>
	/// Reports 1064 as a constant, independent of any data.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount(){
		return 1064;
}
	/// <summary>
	/// Needs at least 12 bytes: a 4-byte integer at offset 0 and an 8-byte double at offset 4.
	/// Bytes after offset 11 are ignored.
	/// </summary>
	public BinaryRecord ReadChunk( byte[] data ){
		RatioRecord record=new RatioRecord ();
		// The record is created before this check so the exception can carry it, even though it is
		// still empty.
		if( data.Length< 12)throw new PsdFormatException( StringTable.GetString( 1522749030 ), record );
		record.Index= BigEndianConverter.ReadBigEndianInt32( data, 0 );
		record.Weight= BigEndianConverter.ReadBigEndianDouble( data, 4 );
		return record;
}
}

/// <summary>
/// Mutable holder of decoding parameters with no validation; every setter stores its argument
/// unchanged.
/// </summary>
internal sealed class ParameterBlock {
	private int sampleCount;
	private int channelCount;
	private int stride;
	private int height;
	private uint flags;
	private ComponentHolder[] segments;
	private int depth;
	private double scale;
	private uint checksum;
	/// <summary>
	/// Starts as a 100-element array of zeros. GetSamples returns this same array, so changes a
	/// caller makes to its elements are seen by every other holder of the reference.
	/// </summary>
	private double[] samples = new double[100];
	public ParameterBlock(){
}
	public int GetSampleCount(){
		return sampleCount;
}
	public void SetSampleCount( int value ){
		sampleCount= value;

}

	public int GetChannelCount(){
		return channelCount;
}
	public void SetChannelCount( int value ){
		channelCount= value;

}

	public int GetStride(){
		return stride;
}
	public void SetStride( int value ){
		stride= value;

}

	public int GetHeight(){
		return height;
}
	public void SetHeight( int value ){
		height= value;

}

	public uint GetFlags(){
		return flags;
}
	public void SetFlags( uint value ){
		flags= value;

}

	public ComponentHolder[] GetSegments(){
		return segments;
}
	public void SetSegments( ComponentHolder[] value ){
		segments= value;

}

	public int GetDepth(){
		return depth;
}
	public void SetDepth( int value ){
		depth= value;

}

	public double GetScale(){
		return scale;
}
	public void SetScale( double value ){
		scale= value;

}

	public double[] GetSamples(){
		return samples;
}
	public void SetSamples( double[] value ){
		samples= value;

}

	public uint GetChecksum(){
		return checksum;
}
	public void SetChecksum( uint value ){
		checksum= value;

}
}

/// <summary>
/// Enumerates decoded frames from a chunked image stream. Parsing progress lives in the stream
/// position and in fileInfo, so the private readers depend on being called in stream order.
/// </summary>
internal sealed class WebPFrameEnumerator2: System.Collections.Generic.IEnumerator<DecodingState>, System.IDisposable, System.Collections.IEnumerator {
	/// <summary>
	/// Chains to the main constructor with no target image.
	/// </summary>
	public WebPFrameEnumerator2( System.IO.Stream stream, SelneNo.LoadOptions loadOptions ): this( stream, null, loadOptions ){
}
	private readonly WebpFileInfo fileInfo=new WebpFileInfo ();
	private readonly System.IO.Stream stream;
	private readonly SelneNo.FileFormats.Webp.WebPImage image;
	private readonly BitStreamReader3 reader;
	private SelneNo.LoadOptions loadOptions;
	bool strictMode;
	DecodingState current;
	/// <summary>
	/// Throws for a null stream. Image may be null, but the frame readers call image.dobu() and
	/// need it set.
	/// </summary>
	public WebPFrameEnumerator2( System.IO.Stream stream, SelneNo.FileFormats.Webp.WebPImage image, SelneNo.LoadOptions loadOptions ){
		if( stream == null)throw new System.Exception( StringTable.GetString( 1522766417 ) );
		this.stream= stream;
		this.image= image;
		reader= new BitStreamReader3 ( this.stream );
		this.loadOptions= loadOptions;
		// Strict mode is on only when options are given and their recovery mode is None; null
		// options leave it off.
		strictMode= loadOptions != null && loadOptions.DataRecoveryMode == SelneNo.DataRecoveryMode.None;
}
	object System.Collections.IEnumerator.Current{ get{
		return Current;
}

}
	public DecodingState Current{ get{
		return current;
}

}
	private void SetCurrent( DecodingState value ){
		current= value;

}

	public WebpFileInfo GetHeader(){
		return fileInfo;
}
	/// <summary>
	/// Rewinds to position 0 and checks the two leading 32-bit constants. Because of the &amp;&amp;
	/// operator, the second read happens only when the first matches. Afterwards the stream sits
	/// just past both values.
	/// </summary>
	public bool IsValid(){
		return ReadRiffHeader()&& ReadWebpSignature();
}
	/// <summary>
	/// Delegates each step to the shared engine returned by GetSharedEngine, passing this
	/// enumerator, and casts the result to bool.
	/// </summary>
	public bool MoveNext(){
		return (bool)ScriptResourceLoader.GetSharedEngine().nsu( ScriptResourceLoader.GetResourceStream(), "1;guH`5TaH", new object[]{ this } );
}
	/// <summary>
	/// Clears only the current frame; the stream position and fileInfo are not rewound.
	/// </summary>
	public void Reset(){
		SetCurrent( null );
}
	/// <summary>
	/// Does nothing, so the caller stays responsible for the stream passed in.
	/// </summary>
	public void Dispose(){
}
	private void ClearCurrent(){
		SetCurrent( null );
}
	/// <summary>
	/// On a match it also stores the following 32-bit value as the file size; on a mismatch it
	/// returns false having read only 4 bytes.
	/// </summary>
	private bool ReadRiffHeader(){
		stream.Position= 0L;
		if( reader.ReadUInt32( true )!= 1380533830)return false;
		fileInfo.SetFileSize( reader.ReadInt32() );
		return true;
}
	/// <summary>
	/// Stores the 32-bit chunk type and then the chunk size. Every later reader takes the size from
	/// GetFrameOffsetX.
	/// </summary>
	private bool ReadChunkHeader( bool validate ){
		int chunkType=reader.ReadUInt32( true );
		fileInfo.SetVp8Format( (SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type)chunkType );
		// When validating, an undefined type returns false before the size is read, so the stream
		// stays just after the type.
		if( validate&& !System.Enum.IsDefined( typeof( SelneNo.FileFormats.Webp.Internal.Codec.Enums.Vp8Type), fileInfo.GetVp8Format()))return false;
		fileInfo.SetFrameOffsetX( reader.ReadInt32() );
		return true;
}
	private bool ReadWebpSignature(){
		return reader.ReadUInt32( true )== 1464156752;
}
	/// <summary>
	/// Records the stream position just after the one-byte header as the start of the payload, sets
	/// SegmentCount to the size minus that byte, and skips the rest. ReadLossyFrame later seeks
	/// back to the recorded position.
	/// </summary>
	private void ReadAlphaChunk(){
		byte[] header=reader.ReadBytes( 1 );
		fileInfo.SetPackedFormatByte( header[0] );
		fileInfo.SetHasAlpha( true );
		fileInfo.SetFilterLevel( (int)reader.GetStream().Position );
		int size=fileInfo.GetFrameOffsetX()- 1;
		fileInfo.SetSegmentCount( size );
		reader.GetStream().Position+= (long)size;
}
	/// <summary>
	/// Reads a 32-bit value followed by a 16-bit loop count.
	/// </summary>
	private void ReadAnimationHeader(){
		fileInfo.SetFrameOffsetY( reader.ReadUInt32() );
		fileInfo.SetAnimLoopCount( (short)reader.ReadUInt16() );
}
	/// <summary>
	/// Reads five 24-bit values: the first two are doubled and the next two get 1 added, so a
	/// stored 0 for the row becomes 1. Bit 1 of the flag byte is inverted into IsFirstPass and bit
	/// 0 becomes IsLastPass.
	/// </summary>
	private void ReadAnimationFrame(){
		ClearCurrent();
		DecodingState state=new DecodingState ( image.dobu() );
		state.SetStride( reader.ReadUInt24()* 2 );
		state.SetBlockCount( reader.ReadUInt24()* 2 );
		state.SetCurrentRow( reader.ReadUInt24()+ 1 );
		state.SetCurrentColumn( reader.ReadUInt24()+ 1 );
		state.SetSampleCount( reader.ReadUInt24() );
		System.Collections.BitArray bits=reader.ReadBitArray( 8 );
		state.SetIsFirstPass(!bits[1]);
		state.SetIsLastPass( bits[0]);
		SetCurrent( state );
		// The image width and height recorded for the file come from this frame's row and column
		// values.
		fileInfo.SetImageWidth( state.GetCurrentRow() );
		fileInfo.SetImageHeight( state.GetCurrentColumn() );
}
	/// <summary>
	/// Without animation the previous frame is cleared so decoding starts fresh; with animation
	/// Current is passed on to the next decode.
	/// </summary>
	private void ReadLossyFrame(){
		fileInfo.SetLossless( false );
		if(!fileInfo.GetHasAnimation())ClearCurrent();
		FrameDecoder2 frameDecoder=new FrameDecoder2 ( reader, fileInfo, image.dobu() );
		try {
			SetCurrent( frameDecoder.DecodeFrame( fileInfo.GetFrameOffsetX(), Current ) );
			// A positive FilterLevel means an alpha chunk was seen. The stream jumps back to its
			// payload, runs the alpha decoder on the new frame, and then returns to where frame
			// decoding stopped.
			if( fileInfo.GetFilterLevel()> 0){
				long position=stream.Position;
				stream.Position= (long)fileInfo.GetFilterLevel();
				PredictiveImageDecoder alphaDecoder=new PredictiveImageDecoder ( reader, fileInfo, image.dobu() );
				alphaDecoder.bbtt( Current );
				stream.Position= position;
}
			// Resetting both values keeps a later frame from reusing this alpha payload.
			fileInfo.SetSegmentCount( 0 );
			fileInfo.SetFilterLevel( 0 );
}
		finally {
			((System.IDisposable)frameDecoder).Dispose();
}
		reader.AlignToByte();
}
	private void ReadLosslessFrame(){
		fileInfo.SetLossless( true );
		if(!fileInfo.GetHasAnimation())ClearCurrent();
		// The end offset is fixed before decoding, so the stream lands exactly after the chunk
		// however many bytes the decoder read.
		long end=stream.Position+ fileInfo.GetFrameOffsetX();
		PredictiveImageDecoder decoder=new PredictiveImageDecoder ( stream, fileInfo, image.dobu() );
		SetCurrent( decoder.Decode( Current ) );
		stream.Position= end;
		reader.AlignToByte();
}
	/// <summary>
	/// Reads 4 bytes and uses the first as flags. Each 24-bit dimension is stored with 1 added, so
	/// a raw 399 becomes 400, and each is written to two fileInfo fields.
	/// </summary>
	private void ReadExtendedHeader(){
		byte[] header=reader.ReadBytes( 4 );
		fileInfo.SetFlagsByte( header[0] );
		int value=reader.ReadUInt24()+ 1;
		fileInfo.SetImageWidth( value );
		fileInfo.SetQuantizer( value );
		value= reader.ReadUInt24()+ 1;
		fileInfo.SetImageHeight( value );
		fileInfo.SetPartitionCount( value );
}
	/// <summary>
	/// Rejects a negative size or one larger than the bytes left. For example, with length 100 and
	/// position 90, a size of 10 passes and 11 throws InvalidDataException.
	/// </summary>
	private int CheckChunkSize( int size ){
		if( size< 0|| size> stream.Length- stream.Position)throw new System.IO.InvalidDataException();
		return size;
}
	/// <summary>
	/// Checks the chunk size before allocating, then reads that many bytes and wraps them as XMP
	/// data.
	/// </summary>
	private void ReadXmp(){
		fileInfo.SetFrameDuration( CheckChunkSize( fileInfo.GetFrameOffsetX() ) );
		byte[] data=new byte[ fileInfo.GetFrameDuration()];
		reader.GetStream().Read( data, 0, data.Length );
		fileInfo.XmpData= SelneNo.Xmp.XmpPacketWrapper.dpoo( data );
}
	/// <summary>
	/// Passes the chunk size along with the current stream position to the Exif reader.
	/// </summary>
	private void ReadExif(){
		fileInfo.SetFrameIndex( fileInfo.GetFrameOffsetX() );
		SelneNo.Exif.ExifData exifData=TiffExifReader.ReadExifFromStream( reader.GetStream(), fileInfo.GetFrameIndex() );
		fileInfo.ExifData= exifData;
}
	/// <summary>
	/// Moves an odd position up by one so the next chunk starts on an even offset; an even position
	/// is left alone.
	/// </summary>
	private void SkipPadding(){
		if( stream.Position% 2== 1L)stream.Position++;
}
	/// <summary>
	/// Keeps the whole payload of an unrecognised chunk after checking its size.
	/// </summary>
	private void ReadUnknownChunk(){
		fileInfo.SetRawPayload( reader.ReadBytes( CheckChunkSize( fileInfo.GetFrameOffsetX() ) ) );
}
}

/// <summary>
/// Counts samples in bins keyed by twice the value, and tracks the lowest and highest bin seen.
/// </summary>
internal sealed class Histogram2 {
	private int minBin;
	private int maxBin;
	private System.Collections.Generic.Dictionary<int, int> counts;
	private int binSize;
	/// <summary>
	/// The limits start inverted at int.MaxValue and int.MinValue, so the first AddSample sets both
	/// of them.
	/// </summary>
	public Histogram2( int size ){
		SetCounts( new System.Collections.Generic.Dictionary<int, int>() );
		SetBinSize( size );
		minBin= int.MaxValue;
		maxBin= int.MinValue;
}
	public System.Collections.Generic.Dictionary<int, int> GetCounts(){
		return counts;
}
	private void SetCounts( System.Collections.Generic.Dictionary<int, int> value ){
		counts= value;

}

	public int GetBinSize(){
		return binSize;
}
	private void SetBinSize( int value ){
		binSize= value;

}

	/// <summary>
	/// Returns the bin it counted. For example, 1.3 goes to bin 2 and -1.3 to bin -2.
	/// </summary>
	public int AddSample( double sample ){
		int bin=ToBin( sample );
		int count;
		// Uses TryGetValue so an existing bin costs one lookup plus a store, and a new bin is
		// added with a count of 1.
		if( GetCounts().TryGetValue( bin, out count))GetCounts()[ bin]=++ count; else GetCounts().Add( bin, 1 );
		if( maxBin< bin)maxBin= bin;
		if( minBin> bin)minBin= bin;
		return bin;
}
	/// <summary>
	/// Adds counts into target under keys divided by twice the factor. With factor 3, keys 12 to 17
	/// become 2. Integer division truncates toward zero, so keys from -5 to 5 all land in 0.
	/// Existing target counts are added to, not replaced.
	/// </summary>
	public void MergeInto( int factor, System.Collections.Generic.Dictionary<int, int> target ){
		int key;
		foreach( System.Collections.Generic.KeyValuePair<int, int> entry in GetCounts()){
			key= entry.Key/( factor<< 1 );
			if( target.ContainsKey( key))target[ key]+= entry.Value; else target.Add( key, entry.Value );
}
}
	/// <summary>
	/// Halves each key to get back to sample units, then moves it away from zero by the offset.
	/// With offset 0.25, key 2 gives 1.25 and key -2 gives -1.25.
	/// </summary>
	public System.Collections.Generic.List<double> GetBinCenters( double offset ){
		System.Collections.Generic.List<double> centers=new System.Collections.Generic.List<double> ();
		foreach( System.Collections.Generic.KeyValuePair<int, int> entry in GetCounts())centers.Add( entry.Key/ 2.0+( entry.Key>= 0? offset: -offset ));
		return centers;
}
	/// <summary>
	/// When binSize is 0, the request is first capped at limit. The span of bins is |maxBin| plus
	/// |minBin| when minBin is negative, and at least 1. The result is the smaller of the request
	/// and that span; for example, bins from -4 to 6 give a span of 10. Call it only after at least
	/// one AddSample, because Math.Abs throws OverflowException on the starting maxBin of
	/// int.MinValue.
	/// </summary>
	public int ComputeBinCount( int requested, int limit ){
		requested= GetBinSize()== 0&& requested> limit?limit: requested;
		int range=System.Math.Abs( maxBin );
		if( minBin< 0)range-= minBin;
		if( range== 0)range++;
		if( requested<= range)return requested;
		return range;
}
	public int Passthrough( int value ){
		return value;
}
	/// <summary>
	/// Both branches equal twice the value, and the cast truncates toward zero, so each bin covers
	/// half a unit.
	/// </summary>
	private static int ToBin( double value ){
		return (int)( value >= 0? 2* value: -2* -value );
}
}
