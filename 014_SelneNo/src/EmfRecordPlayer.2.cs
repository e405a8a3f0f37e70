/// <summary>
/// Plays back EMF records onto an EmfCanvas. Drawing records become canvas calls, and object,
/// state, clip and transform records update the canvas's object table, render state or transform.
/// Records enter the single-record PlayRecord directly or through the list overload, and one
/// running record index is kept across all calls so that each nested EMF+ player receives the
/// position of its comment. When a comment carries EMF+ records and the render mode is not EmfOnly,
/// an EmfPlusPlayer draws them through a shared EmfPlusRenderer that captures into its own canvas;
/// that capture is ended, mapped by the EMF combined transform and appended to the main canvas when
/// the player reports a DC request or its end, or when the EMF end-of-file record is played. While
/// EMF+ content is active, plain EMF records are skipped unless the mode is EmfOnly or Dual, and
/// the suspended flag is shared with the renderer and passed to nested players and PolyDraw.
/// </summary>
internal sealed class EmfRecordPlayer
{
    
	/// <summary>
	/// Set only through SetSuspended, which updates the renderer's recording state in the same
	/// call; read for each nested EmfPlusPlayer and for PolyDraw.
	/// </summary>
	private bool isSuspended;
    
	private readonly SelneNo.FileFormats.Emf.Emf.Records.EmfMetafileHeader header;
    
	/// <summary>
	/// Target of every EMF drawing call and owner of the object table, transform and render state
	/// that the non-drawing records change; captured EMF+ output is appended to it as well.
	/// </summary>
	private readonly EmfCanvas emfCanvas;
    
	/// <summary>
	/// Built once in the constructor over the same canvas and progress source, so every EMF+
	/// comment in the metafile draws through this one renderer and its capture calls.
	/// </summary>
	private readonly EmfPlusRenderer plusRenderer;
    
	/// <summary>
	/// Fixed at construction; only the dual data type makes the first switch in PlayRecord filter
	/// records, any other value lets every record reach the later checks.
	/// </summary>
	private readonly SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType dataType;
    
	/// <summary>
	/// Not read by the EMF cases; passed unchanged to each EmfPlusPlayer.
	/// </summary>
	private SelneNo.ImageOptions.VectorRasterizationOptions rasterizationOptions;
    
	/// <summary>
	/// Set when an EMF+ comment is handled in a mode other than EmfOnly; cleared when nested
	/// playback throws, requests a DC or reaches its end. While set, records that are not
	/// EmfCommentEmfPlus are dropped unless the mode is EmfOnly or Dual.
	/// </summary>
	private bool emfPlusActive;
    
	/// <summary>
	/// Copied from the nested player after each successful EMF+ play and reset to false when that
	/// play throws.
	/// </summary>
	private bool isDualMode;
    
	/// <summary>
	/// Keeps the enum's default value unless the options are EmfRasterizationOptions; PlayRecord
	/// can switch it to EmfOnly, and that switch lasts for every later record.
	/// </summary>
	private SelneNo.FileFormats.Emf.EmfRenderMode renderMode;
    /// <summary>
    /// Starts at -1 so the first record played gets index 0; the increment happens before any
    /// filtering, so skipped records still take an index.
    /// </summary>
    private int recordIndex = -1;
    
	/// <summary>
	/// Stores the collaborators and builds the EMF+ renderer; the render mode is read only when the
	/// options are the EMF-specific type, any other options object leaves it at its default.
	/// </summary>
	public EmfRecordPlayer(SelneNo.FileFormats.Emf.Emf.Records.EmfMetafileHeader metafileHeader, EmfCanvas canvas, SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType metafileDataType, SelneNo.ImageOptions.VectorRasterizationOptions options, IProgressSource progress)
    {
        
		header = metafileHeader;
        
		emfCanvas = canvas;
        
		plusRenderer = new EmfPlusRenderer(canvas, progress);
        
		dataType = metafileDataType;
        
		rasterizationOptions = options;
        
		if (options is SelneNo.ImageOptions.EmfRasterizationOptions)
        {
            
			renderMode = ((SelneNo.ImageOptions.EmfRasterizationOptions) options).RenderMode;
        }
    }
    
	public bool IsSuspended()
    {
        
		return isSuspended;
    }
    
	/// <summary>
	/// Keeps the player's flag and the renderer's recording state in step; writing isSuspended
	/// alone would leave the renderer recording with the old value.
	/// </summary>
	public void SetSuspended(bool value)
    {
        
		isSuspended = value;
        
		plusRenderer.SetRecording(value);
    }
    
	/// <summary>
	/// Plays the records in list order through the single-record overload, so the index, the
	/// EmfOnly switch and the EMF+ state carry from one record to the next. The typed foreach casts
	/// each element to EmfRecord, and an element of another type throws InvalidCastException.
	/// </summary>
	public void PlayRecord(SelneNo.FileFormats.Emf.MetaObjectList records, bool emfOnly)
    {
        
		foreach (SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record in records)
        {
            
			PlayRecord(record, emfOnly);
        }
    }
    
	/// <summary>
	/// Handles one record in four steps: a possible switch to EmfOnly, counting, filtering by data
	/// type and EMF+ state, and dispatch on the record type. Record types with no case, and the
	/// listed ignored types, leave the canvas and state unchanged.
	/// </summary>
	public void PlayRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, bool emfOnly)
    {
        
		// A true emfOnly switches the mode to EmfOnly for this and all later records, except
		// EmfPlusOnly, which is kept. For example, Dual with emfOnly true becomes EmfOnly, and
		// EmfPlusOnly with emfOnly true stays EmfPlusOnly.
		if (emfOnly && renderMode != SelneNo.FileFormats.Emf.EmfRenderMode.EmfPlusOnly)
        {
            
			renderMode = SelneNo.FileFormats.Emf.EmfRenderMode.EmfOnly;
        }
        
		// Counted before the filters below, so the index matches the record's position in the
		// stream even when this record is then dropped.
		recordIndex++;
        
		// For the dual data type, only comment records (which carry the extended payload) and the
		// end record go on to the dispatch below, unless the mode is EmfOnly or Dual. Every other
		// record returns here, before any drawing or state change.
		switch (dataType)
        {
		case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType.MetafileDataTypeEmfPlusDual:
            
			if (record.Type == SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_COMMENT || record.Type == SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EOF || renderMode == SelneNo.FileFormats.Emf.EmfRenderMode.EmfOnly || renderMode == SelneNo.FileFormats.Emf.EmfRenderMode.Dual)
            {
                
				break;
            }
            
			// Return instead of break ends the call: with the dual data type and the EmfPlusOnly
			// mode, an EMR_LINETO is dropped here and neither draws nor moves the current
			// position.
			return;
    	}
        
		// The test is on the record's class, not its type code: an ordinary EMR_COMMENT, and also
		// EMR_EOF, is dropped while emfPlusActive stays set outside EmfOnly and Dual. The EOF
		// palette and capture flush therefore run only after the EMF+ segment has been closed or
		// in those two modes.
		if (emfPlusActive && !(record is SelneNo.FileFormats.Emf.Emf.Records.EmfCommentEmfPlus) && ((renderMode != SelneNo.FileFormats.Emf.EmfRenderMode.EmfOnly && renderMode != SelneNo.FileFormats.Emf.EmfRenderMode.Dual)))
        {
            
			return;
        }
        
		switch (record.Type)
        {
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ALPHABLEND:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfAlphaBlend alphaBlend = (SelneNo.FileFormats.Emf.Emf.Records.EmfAlphaBlend) record;
                
				// Only RGB and palette color usage draw; any other usage value leaves the record
				// with no effect.
				if (alphaBlend.UsageSrc == SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors.DIB_RGB_COLORS || alphaBlend.UsageSrc == SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors.DIB_PAL_COLORS)
                {
                    
					// Both rectangles are built as x, y, width, height; the destination from the
					// Dest fields, the source from the Src fields, and both go to the canvas with
					// the source transform, blend function and background color.
					SelneNo.Rectangle destRect = new SelneNo.Rectangle(alphaBlend.XDest, alphaBlend.YDest, alphaBlend.CxDest, alphaBlend.CyDest);
                    
					SelneNo.Rectangle srcRect = new SelneNo.Rectangle(alphaBlend.XSrc, alphaBlend.YSrc, alphaBlend.CxSrc, alphaBlend.CySrc);
                    
					emfCanvas.AlphaBlendBitmap(alphaBlend.SourceBitmap, destRect, srcRect, alphaBlend.XformSr, alphaBlend.BlendFunction, alphaBlend.BkSrcArgb32Color);
                }
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_BITBLT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfBitBlt bitBlt = (SelneNo.FileFormats.Emf.Emf.Records.EmfBitBlt) record;
                
				// The record's fields go straight to the canvas, including the raster operation,
				// the source transform, the background color and the color usage.
				emfCanvas.BitBlt(bitBlt.SourceBitmap, bitBlt.XDest, bitBlt.YDest, bitBlt.CxDest, bitBlt.CyDest, bitBlt.BitBltRasterOperation, bitBlt.XSrc, bitBlt.YSrc, bitBlt.XformSrc, bitBlt.BkSrcArgb32Color, bitBlt.UsageSrc);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STRETCHBLT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfStretchBlt stretchBlt = (SelneNo.FileFormats.Emf.Emf.Records.EmfStretchBlt) record;
                
				// A STRETCHBLT without a source bitmap draws nothing, whatever raster operation it
				// carries.
				if (stretchBlt.SourceBitmap != null)
                {
                    
					System.Drawing.PointF destPoint = GraphicsConversions.ToDrawing(new SelneNo.PointF(stretchBlt.XDest, stretchBlt.YDest));
                    
					System.Drawing.SizeF destSize = GraphicsConversions.ToDrawing(new SelneNo.SizeF(stretchBlt.CxDest, stretchBlt.CyDest));
                    
					emfCanvas.DrawBitmap(stretchBlt.SourceBitmap, destPoint, destSize, stretchBlt.BitBltRasterOperation);
                }
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STRETCHDIBITS:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfStretchDiBits stretchDiBits = record as SelneNo.FileFormats.Emf.Emf.Records.EmfStretchDiBits;
                
				// The source rectangle stays in integer bitmap coordinates, while the destination
				// point and size are converted to System.Drawing float types for the canvas.
				System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(stretchDiBits.XSrc, stretchDiBits.YSrc, stretchDiBits.CxSrc, stretchDiBits.CySrc);
                
				System.Drawing.PointF destPoint = GraphicsConversions.ToDrawing(new SelneNo.PointF(stretchDiBits.XDest, stretchDiBits.YDest));
                
				System.Drawing.SizeF destSize = GraphicsConversions.ToDrawing(new SelneNo.SizeF(stretchDiBits.CxDest, stretchDiBits.CyDest));
                
				emfCanvas.StretchBitmap(stretchDiBits.SourceBitmap, srcRect, destPoint, destSize, stretchDiBits.BitBltRasterOperation);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXCLUDECLIPRECT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfExcludeClipRect excludeClip = (SelneNo.FileFormats.Emf.Emf.Records.EmfExcludeClipRect) record;
                
				// Clip records change the canvas clip only; nothing is drawn by any of them.
				emfCanvas.ExcludeClipRect(excludeClip.Clip);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTSELECTCLIPRGN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfExtSelectClipRgn selectClipRgn = (SelneNo.FileFormats.Emf.Emf.Records.EmfExtSelectClipRgn) record;
                
				// The region mode decides how the record's region data combines with the current
				// clip.
				emfCanvas.CombineClipRegion(selectClipRgn.RegionMode, selectClipRgn.RgnData);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_INTERSECTCLIPRECT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfIntersectClipRect intersectClip = (SelneNo.FileFormats.Emf.Emf.Records.EmfIntersectClipRect) record;
                
				emfCanvas.IntersectClipRect(intersectClip.Clip);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_OFFSETCLIPRGN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfOffsetClipRgn offsetClip = (SelneNo.FileFormats.Emf.Emf.Records.EmfOffsetClipRgn) record;
                
				// The clip is moved by the offset's X and Y components.
				emfCanvas.OffsetClip(offsetClip.Offset.X, offsetClip.Offset.Y);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SELECTCLIPPATH:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSelectClipPath selectClipPath = (SelneNo.FileFormats.Emf.Emf.Records.EmfSelectClipPath) record;
                
				// The path's clip is combined using the record's region mode, so this record
				// relies on a path built earlier by the path records.
				emfCanvas.SelectClipPath(selectClipPath.RegionMode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMETARGN:
            
			// Here the meta-region record clears the clip entirely.
			emfCanvas.ResetClip();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_COMMENT:
            {
                
				// Cast to the comment base type; only EMF+ comments are acted on, while public
				// comments and any other identifier have no effect.
				SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType comment = (SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType) record;
                
				switch (comment.CommentIdentifier)
                {
				case SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS:
                    
					// The identifier test repeats the case label, so only the mode decides: in
					// EmfOnly mode EMF+ content is ignored and emfPlusActive stays as it was.
					if (comment.CommentIdentifier == SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS && renderMode != SelneNo.FileFormats.Emf.EmfRenderMode.EmfOnly)
                    {
                        
						// Set before the payload test, so even an EMF+ comment with no records
						// starts dropping plain EMF records outside EmfOnly and Dual.
						emfPlusActive = true;
                        
						SelneNo.FileFormats.Emf.Emf.Records.EmfCommentEmfPlus commentPlus = (SelneNo.FileFormats.Emf.Emf.Records.EmfCommentEmfPlus) comment;
                        
						// A null or empty payload plays nothing and starts no capture.
						if (commentPlus.EmfPlusRecords != null && commentPlus.EmfPlusRecords.Length > 0)
                        {
                            
							// Capture starts before the batch is played, so the nested player's
							// drawing goes into the renderer's own canvas and not straight into
							// the EMF canvas.
							plusRenderer.BeginCanvasCapture();
                            
							// The nested player gets this comment's record index, the renderer,
							// the current suspended flag and the options passed in at
							// construction.
							EmfPlusPlayer converter = new EmfPlusPlayer(commentPlus.EmfPlusRecords, recordIndex, plusRenderer, IsSuspended(), rasterizationOptions);
                            
							try
                            {
                                
								// Any exception from playback is swallowed by the catch below: the
								// capture is ended and its result dropped, and the EMF+ state is
								// reset so later EMF records draw again.
								converter.Play();
                                
								isDualMode = converter.IsDualMode();
                            }
							catch
                            {
                                
								plusRenderer.EndCanvasCapture();
                                
								emfPlusActive = false;
                                
								isDualMode = false;
                            }
                            
							// A DC request or the end of EMF+ data closes the segment: clearing
							// the flag lets plain EMF records draw again, and the captured drawing
							// is flushed. Without either report the capture stays open into later
							// EMF+ comments or until EMR_EOF.
							if (converter.IsDcRequested() == true || converter.IsEndReached() == true)
							{
								emfPlusActive = false;
								Aspose.Rendering.GarmenixCanvas canvas = plusRenderer.EndCanvasCapture();
								
								// An empty capture is discarded rather than appended.
								if (canvas.GetItemCount() > 0)
								{
									// A captured canvas with no transform gets a new Transform2D,
									// so the multiply below has a matrix to act on.
									if (canvas.GetTransform() == null)
									{
										canvas.SetTransform(new Transform2D());
									}
									// Appending the EMF combined transform applies it after the
									// captured canvas's own transform, so EMF+ output goes through
									// the EMF mapping in force at this moment. For example, with a
									// capture transform of identity and an EMF mapping that scales
									// by 2, a captured point at (10,10) lands at (20,20).
									canvas.GetTransform().Multiply(emfCanvas.GetState().GetCombinedTransform(), System.Drawing.Drawing2D.MatrixOrder.Append);
									emfCanvas.AppendCanvas(canvas);
								}
							}
							
                        }
                    }
                    
					break;
				// Public comments are recognised and have no effect.
				case SelneNo.FileFormats.Emf.Emf.Records.EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_PUBLIC:
                    
					break;
				}
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EOF:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfEof eof = (SelneNo.FileFormats.Emf.Emf.Records.EmfEof) record;
                
				// The final palette from the end-of-file record becomes the state's palette; the
				// entries array is assigned by reference, so the palette and the record share it.
				SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette plt = new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette();
                plt.PaletteArgb32Entries = eof.PaletteArgb32Entries;
        		emfCanvas.GetState().SetPalette(plt);
				
                // Ending capture here flushes EMF+ output left open because no DC request or end
                // was reported; a null or empty result is skipped.
                Aspose.Rendering.GarmenixCanvas capturedCanvas = plusRenderer.EndCanvasCapture();
                if (capturedCanvas != null && capturedCanvas.GetItemCount() > 0)
                {
					if (capturedCanvas.GetTransform() == null)
					{
						capturedCanvas.SetTransform(new Transform2D());
					}
					// Same mapping as in the comment case: the EMF combined transform is appended
					// after the capture's own transform before the canvas is added.
					capturedCanvas.GetTransform().Multiply(emfCanvas.GetState().GetCombinedTransform(), System.Drawing.Drawing2D.MatrixOrder.Append);
					emfCanvas.AppendCanvas(capturedCanvas);
                }
                break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ANGLEARC:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc angleArc = (SelneNo.FileFormats.Emf.Emf.Records.EmfAngleArc) record;
                
				int radius = angleArc.Radius;
                
				// The bounds are the square around the center: center (50,40) with radius 10 gives
				// x 40, y 30, width and height 20. The current position is neither read nor
				// changed by this case.
				SelneNo.Rectangle bounds = new SelneNo.Rectangle(angleArc.Center.X - radius, angleArc.Center.Y - radius, radius * 2, radius * 2);
                
				emfCanvas.DrawArc(bounds, angleArc.StartAngle, angleArc.SweepAngle);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ARC:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfArc arc = (SelneNo.FileFormats.Emf.Emf.Records.EmfArc) record;
                
				// The bounding box and the start and end points go to the canvas as they are; the
				// current position is not touched.
				emfCanvas.DrawEllipseByPoints(arc.Box, arc.Start, arc.End);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ARCTO:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo arcTo = (SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo) record;
                
				SelneNo.Point end = arcTo.End;
                
				// The current position is kept as the transform origin; ARCTO draws the arc like
				// ARC and then moves that origin to the arc's end point.
				emfCanvas.DrawEllipseByPoints(arcTo.Box, arcTo.Start, end);
                
				emfCanvas.GetTransform().SetOrigin(end);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CHORD:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfChord chord = (SelneNo.FileFormats.Emf.Emf.Records.EmfChord) record;
                
				emfCanvas.DrawChordByPoints(chord.Box, chord.Start, chord.End);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ELLIPSE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfEllipse ellipse = (SelneNo.FileFormats.Emf.Emf.Records.EmfEllipse) record;
                
				emfCanvas.FillEllipse(ellipse.Box);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTTEXTOUTA:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfExtTextOutA textOutA = (SelneNo.FileFormats.Emf.Emf.Records.EmfExtTextOutA) record;
                
				SelneNo.FileFormats.Emf.Emf.Objects.EmfText text = textOutA.AEmrText;
                
				// Before drawing, a text with no reference point may take the top-left of the
				// record bounds; the helper below decides when.
				AdjustTextReference(textOutA.Bounds, text);
                
				emfCanvas.DrawText(text, textOutA.IGraphicsMode, textOutA.ExScale, textOutA.EyScale);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTTEXTOUTW:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfExtTextOutW textOutW = (SelneNo.FileFormats.Emf.Emf.Records.EmfExtTextOutW) record;
                
				SelneNo.FileFormats.Emf.Emf.Objects.EmfText text = textOutW.WEmrText;
                
				AdjustTextReference(textOutW.Bounds, text);
                
				// The graphics mode and the two scale factors come from the record and are passed
				// with the text.
				emfCanvas.DrawText(text, textOutW.IGraphicsMode, textOutW.ExScale, textOutW.EyScale);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FILLPATH:
            
			// FILLPATH commits the current path; STROKEPATH and STROKEANDFILLPATH have their own
			// calls further down.
			emfCanvas.CommitPath();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FILLRGN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfFillRgn fillRgn = (SelneNo.FileFormats.Emf.Emf.Records.EmfFillRgn) record;
                
				// The region is painted with the brush found at the record's object-table index.
				emfCanvas.PaintRegion(fillRgn.RgnData, fillRgn.IhBrush);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FRAMERGN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfFrameRgn frameRgn = (SelneNo.FileFormats.Emf.Emf.Records.EmfFrameRgn) record;
                
				// The record's width and height are passed with the region data and brush index.
				emfCanvas.PaintFrame(frameRgn.Width, frameRgn.Height, frameRgn.RgnData, frameRgn.IhBrush);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_LINETO:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfLineTo lineTo = (SelneNo.FileFormats.Emf.Emf.Records.EmfLineTo) record;
                
				// The current position is the transform origin: the line runs from it to the
				// record's point, which then becomes the new origin. For example, origin (0,0) and
				// LINETO (5,5) draw from (0,0) to (5,5) and leave (5,5) as the start of the next
				// LINETO.
				SelneNo.PointF start = emfCanvas.GetTransform().GetOrigin();
                
				SelneNo.PointF end = lineTo.Point;
                
				emfCanvas.DrawLine(start, end);
                
				// Read before drawing and written after it; swapping the order would draw a
				// zero-length line at the new point.
				emfCanvas.GetTransform().SetOrigin(end);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PAINTRGN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfPaintRgn paintRgn = (SelneNo.FileFormats.Emf.Emf.Records.EmfPaintRgn) record;
                
				// The region data goes to the canvas as clip region data; nothing is drawn by this
				// case.
				emfCanvas.SetClipRegionData(paintRgn.RgnData);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PIE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfPie pie = (SelneNo.FileFormats.Emf.Emf.Records.EmfPie) record;
                
				emfCanvas.FillPieByPoints(pie.Box, pie.Start, pie.End);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIER:
            {
                
				// The record's points are converted to floats and handed to DrawPolygon as one
				// list; the current position is not used.
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezier) record).APoints);
                
				emfCanvas.DrawPolygon(points);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIER16:
            {
                
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezier16) record).APoints);
                
				emfCanvas.DrawPolygon(points);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIERTO:
            {
                
				// The current position is prepended as the first point, so N record points become
				// N+1 canvas points. For example, origin (0,0) and points (1,1),(2,2),(3,3) give
				// four points.
				SelneNo.PointF[] points = PointSequenceHelper.PrependStartPoint(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezierTo) record).APoints, emfCanvas.GetTransform().GetOrigin());
                
				emfCanvas.DrawPolygon(points);
                
				// The last point becomes the new current position, so a following "to" record
				// continues from the end of this one.
				emfCanvas.GetTransform().SetOrigin(points[points.Length - 1]);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIERTO16:
            {
                
				SelneNo.PointF[] points = PointSequenceHelper.PrependStartPoint(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyBezierTo16) record).APoints, emfCanvas.GetTransform().GetOrigin());
                
				emfCanvas.DrawPolygon(points);
                
				// Same chaining as the 32-bit form: (3,3) from the example above would become the
				// next start point.
				emfCanvas.GetTransform().SetOrigin(points[points.Length - 1]);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYDRAW:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw polyDraw = (SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw) record;
                
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(polyDraw.APoints);
                
				// The per-point type bytes are passed with the points, together with the current
				// suspended flag.
				emfCanvas.PolyDraw(points, polyDraw.AbTypes, IsSuspended());
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYDRAW16:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw16 polyDraw = (SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw16) record;
                
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(polyDraw.APoints);
                
				emfCanvas.PolyDraw(points, polyDraw.AbTypes, IsSuspended());
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYGON:
            {
                
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon) record).APoints);
                
				// The record's points are converted to floats and passed as one closed shape to
				// DrawCurve.
				emfCanvas.DrawCurve(points);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYGON16:
            {
                
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolygon16) record).APoints);
                
				emfCanvas.DrawCurve(points);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINE:
            {
                
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyline) record).APoints);
                
				// A polyline neither reads nor updates the current position, unlike the
				// polyline-to records below.
				emfCanvas.DrawPolyline(points);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINE16:
            {
                
				SelneNo.PointF[] points = GeometryConverter.ToPointFs(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyline16) record).APoints);
                
				emfCanvas.DrawPolyline(points);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINETO:
            {
                
				// The current position is prepended as the first point, and the last point becomes
				// the new origin; for example, origin (2,2) with points (4,2),(4,6) draws
				// (2,2),(4,2),(4,6) and leaves (4,6).
				SelneNo.PointF[] points = PointSequenceHelper.PrependStartPoint(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolylineTo) record).APoints, emfCanvas.GetTransform().GetOrigin());
                
				emfCanvas.DrawPolyline(points);
                
				emfCanvas.GetTransform().SetOrigin(points[points.Length - 1]);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINETO16:
            {
                
				SelneNo.PointF[] points = PointSequenceHelper.PrependStartPoint(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolylineTo16) record).APoints, emfCanvas.GetTransform().GetOrigin());
                
				emfCanvas.DrawPolyline(points);
                
				emfCanvas.GetTransform().SetOrigin(points[points.Length - 1]);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYGON:
            {
                
				// Each inner array is one figure; all figures are wrapped together and filled in a
				// single call.
				SelneNo.PointF[][] polyPoints = GeometryConverter.ToPointFJagged(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolygon) record).APoints);
                
				emfCanvas.FillBeziers(new PathPointsBox(polyPoints));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYGON16:
            {
                
				SelneNo.PointF[][] polyPoints = GeometryConverter.ToPointFJagged(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolygon16) record).APoints);
                
				emfCanvas.FillBeziers(new PathPointsBox(polyPoints));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYLINE:
            {
                
				SelneNo.PointF[][] polyPoints = GeometryConverter.ToPointFJagged(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolyline) record).APoints);
                
				// Polypolylines wrap their figures the same way but are drawn, not filled.
				emfCanvas.DrawBeziers(new PathPointsBox(polyPoints));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYLINE16:
            {
                
				SelneNo.PointF[][] polyPoints = GeometryConverter.ToPointFJagged(((SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolyline16) record).APoints);
                
				emfCanvas.DrawBeziers(new PathPointsBox(polyPoints));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYTEXTOUTA:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfPolyTextOutA polyTextOut = (SelneNo.FileFormats.Emf.Emf.Records.EmfPolyTextOutA) record;
                
				// Each text element is drawn in order with the record's shared graphics mode and
				// scales; unlike EXTTEXTOUT, no reference adjustment is made first.
				foreach (SelneNo.FileFormats.Emf.Emf.Objects.EmfText text in polyTextOut.AEmrText)
                {
                    
					emfCanvas.DrawText(text, polyTextOut.IGraphicsMode, polyTextOut.ExScale, polyTextOut.EyScale);
                }
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYTEXTOUTW:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfPolyTextOutW polyTextOut = (SelneNo.FileFormats.Emf.Emf.Records.EmfPolyTextOutW) record;
                
				foreach (SelneNo.FileFormats.Emf.Emf.Objects.EmfText text in polyTextOut.WEmrText)
                {
                    
					emfCanvas.DrawText(text, polyTextOut.IGraphicsMode, polyTextOut.ExScale, polyTextOut.EyScale);
                }
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_RECTANGLE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfRectangle rectangle = (SelneNo.FileFormats.Emf.Emf.Records.EmfRectangle) record;
                
				SelneNo.RectangleF box = rectangle.Box;
                
				// The pen check reads the pen currently selected in the object table, so the
				// result depends on the last SELECTOBJECT that chose a pen.
				SelneNo.FileFormats.Emf.Emf.Objects.EmfBasePen usePen = emfCanvas.GetObjectTable().GetCurrentPen();
                
				// With a non-null current pen whose style has the null-pen bit set, width and
				// height each shrink by one; for example, a box of 0,0,100,50 is drawn as
				// 0,0,99,49. A null current pen leaves the box unchanged.
				if ((usePen != null) && ((usePen.PenStyle & SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_NULL) == SelneNo.FileFormats.Emf.Emf.Consts.EmfPenStyle.PS_NULL))
                {
                    
					box.Width -= 1;
                    
					box.Height -= 1;
                }
                
				emfCanvas.DrawRectangle(box);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ROUNDRECT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfRoundRect roundRect = (SelneNo.FileFormats.Emf.Emf.Records.EmfRoundRect) record;
                
				// The corner value gives the rounding size for the rectangle's corners.
				emfCanvas.DrawRoundedRectangle(roundRect.Box, roundRect.Corner);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETPIXELV:
            {
                
				SelneNo.PointF pixel = GeometryConverter.ToPointF(((SelneNo.FileFormats.Emf.Emf.Records.EmfSetPixelV) record).Pixel);
                
				// The pixel point moves the canvas position; this case draws no pixel color.
				emfCanvas.MoveTo(pixel);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STROKEANDFILLPATH:
            
			emfCanvas.StrokeAndFillPath();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STROKEPATH:
            
			emfCanvas.StrokePath();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEBRUSHINDIRECT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfCreateBrushIndirect createBrush = (SelneNo.FileFormats.Emf.Emf.Records.EmfCreateBrushIndirect) record;
                
				// Creation records store their object in the canvas object table at the record's
				// index, where later select and delete records find it by the same index.
				emfCanvas.GetObjectTable().SetObject(createBrush.IhBrush, createBrush.LogBrush);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATECOLORSPACE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfCreateColorSpace createColorSpace = (SelneNo.FileFormats.Emf.Emf.Records.EmfCreateColorSpace) record;
                
				emfCanvas.GetObjectTable().SetObject(createColorSpace.IhCS, createColorSpace.Lcs);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATECOLORSPACEW:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfCreateColorSpaceW createColorSpace = (SelneNo.FileFormats.Emf.Emf.Records.EmfCreateColorSpaceW) record;
                
				emfCanvas.GetObjectTable().SetObject(createColorSpace.IhCS, createColorSpace.Lcs);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEDIBPATTERNBRUSHPT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfCreateDibPatternBrushPt createPatternBrush = (SelneNo.FileFormats.Emf.Emf.Records.EmfCreateDibPatternBrushPt) record;
                
				// The pattern brush is stored as a wrapper that holds the color usage and the
				// bitmap buffer together, instead of the record itself.
				DeviceIndependentBitmapRecord dibRecord = new DeviceIndependentBitmapRecord();
                
				dibRecord.SetColorUsage(createPatternBrush.Usage);
                
				dibRecord.SetDibBitmap(createPatternBrush.BitmapBuffer);
                
				emfCanvas.GetObjectTable().SetObject(createPatternBrush.IhBrush, dibRecord);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEMONOBRUSH:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfCreateMonoBrush createMonoBrush = (SelneNo.FileFormats.Emf.Emf.Records.EmfCreateMonoBrush) record;
                
				emfCanvas.GetObjectTable().SetObject(createMonoBrush.IhBrush, createMonoBrush.BitmapBuffer);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEPALETTE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePalette createPalette = (SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePalette) record;
                
				emfCanvas.GetObjectTable().SetObject(createPalette.IhPal, createPalette.LogPalette);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEPEN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePen createPen = (SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePen) record;
                
				emfCanvas.GetObjectTable().SetObject(createPen.IhPen, createPen.LogPen);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTCREATEFONTINDIRECTW:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreateFontIndirectW createFont = (SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreateFontIndirectW) record;
                
				emfCanvas.GetObjectTable().SetObject(createFont.IhFonts, createFont.Elw);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTCREATEPEN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreatePen extCreatePen = (SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreatePen) record;
                
				SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPenEx logPenEx = extCreatePen.Elp;
                
				// The pen's bitmap buffer is attached to the pen object taken from the record
				// before storing, so one table entry carries both the pen and its pattern.
				logPenEx.BrushDibPattern = extCreatePen.BitmapBuffer;
                
				emfCanvas.GetObjectTable().SetObject(extCreatePen.IhPen, logPenEx);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_DELETECOLORSPACE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace deleteColorSpace = (SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace) record;
                
				// Deleting a color space uses the same table removal as any other object.
				emfCanvas.GetObjectTable().DeleteObject(deleteColorSpace.IhCS);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_DELETEOBJECT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteObject deleteObject = (SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteObject) record;
                
				// Removal by handle; later selection of this handle depends on what the object
				// table does with a deleted entry.
				emfCanvas.GetObjectTable().DeleteObject(deleteObject.ObjectHandle);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SELECTOBJECT:
            {
                
				int objectHandle = ((SelneNo.FileFormats.Emf.Emf.Records.EmfSelectObject) record).ObjectHandle;
                
				// Selection goes by handle; palette and color space selections below use the same
				// object-table call.
				emfCanvas.GetObjectTable().SelectObject(objectHandle);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SELECTPALETTE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSelectPalette selectPalette = (SelneNo.FileFormats.Emf.Emf.Records.EmfSelectPalette) record;
                
				emfCanvas.GetObjectTable().SelectObject(selectPalette.IhPal);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETCOLORSPACE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetColorSpace setColorSpace = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetColorSpace) record;
                
				emfCanvas.GetObjectTable().SelectObject(setColorSpace.IhCS);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETPALETTEENTRIES:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetPaletteEntries setEntries = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetPaletteEntries) record;
                
				// The palette to update is looked up by index in the object table and cast to a
				// log palette; its entries are updated in place.
				SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette palette = (SelneNo.FileFormats.Emf.Emf.Objects.EmfLogPalette) emfCanvas.GetObjectTable().GetObject(setEntries.IhPal);
                
				int[] newEntries = setEntries.Argb32PalEntries;
                
				int[] entries = palette.PaletteArgb32Entries;
                
				int start = setEntries.Start;
                
				int count = setEntries.NumberofEntries;
                
				// Range check in entries: start 250 with 10 entries against a 256-entry palette
				// gives 260, which is greater than 256, so it throws an EmfException.
				if (start + count > entries.Length)
                {
                    
					throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringTable.GetString(1522681434));
                }

				// BlockCopy counts bytes, so start and count are scaled by four bytes per int. For
				// example, start 3 and count 2 copy 8 bytes into bytes 12 to 19 of the stored
				// array, which are entries 3 and 4.
				System.Buffer.BlockCopy(newEntries, 0, entries, start * 4, count * 4);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ABORTPATH:
            
			// Path records map one to one onto canvas path calls; ABORTPATH resets the path under
			// construction.
			emfCanvas.ResetPath();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_BEGINPATH:
            
			emfCanvas.BeginPath();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CLOSEFIGURE:
            
			emfCanvas.ClosePath();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ENDPATH:
            
			// ENDPATH only closes the path definition; drawing or clipping with it comes from the
			// fill, stroke or clip-path records.
			emfCanvas.EndPath();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_COLORMATCHTOTARGETW:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfColorMatchToTargetW colorMatch = (SelneNo.FileFormats.Emf.Emf.Records.EmfColorMatchToTargetW) record;
                
				// The pending blob comes from the render state and is changed in place by the
				// cases below.
				EmfRenderState.PendingBlob gs = emfCanvas.GetState().GetPendingBlob();
                
				switch (colorMatch.DwAction)
                {
				case SelneNo.FileFormats.Emf.Emf.Consts.EmfColorSpace.CS_ENABLE:
                    
					// Enable marks the blob ready and records the name; the raw data is stored
					// only when the flags say embedded, so with other flags an earlier payload
					// stays.
					gs.SetIsReady(true);
                    
					gs.SetDataName(colorMatch.Name);
                    
					switch (colorMatch.DwFlags)
                    {
					case SelneNo.FileFormats.Emf.Emf.Consts.EmfColorMatchToTarget.COLORMATCHTOTARGET_EMBEDDED:
                        
						gs.SetPayload(colorMatch.RawData);
                        
						break;
                    }
                    
					break;
				case SelneNo.FileFormats.Emf.Emf.Consts.EmfColorSpace.CS_DISABLE:
                    
					// Disable only clears the ready flag; the name and payload set earlier remain.
					gs.SetIsReady(false);
                    
					break;
				case SelneNo.FileFormats.Emf.Emf.Consts.EmfColorSpace.CS_DELETE_TRANSFORM:
                    
					// Deleting the transform resets the blob only while ICM is not on; with ICM on
					// it is kept as it is.
					if (emfCanvas.GetState().GetIcmMode() != SelneNo.FileFormats.Emf.Emf.Consts.EmfIcmMode.ICM_ON)
                    {
                        
						gs.Reset();
                    }
                   
					break;
                }
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_MOVETOEX:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfMoveToEx moveTo = (SelneNo.FileFormats.Emf.Emf.Records.EmfMoveToEx) record;
                
				// The open figure is closed before the position moves, so the next drawing starts
				// a new figure at the record's offset.
				emfCanvas.ClosePath();
                
				emfCanvas.GetTransform().SetOrigin(moveTo.Offset);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PIXELFORMAT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfPixelFormat pixelFormat = (SelneNo.FileFormats.Emf.Emf.Records.EmfPixelFormat) record;
                
				// The pixel format descriptor is stored in the state; nothing is drawn.
				emfCanvas.GetState().SetPixelFormat(pixelFormat.Pfd);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_REALIZEPALETTE:
            
			emfCanvas.GetState().ResetPalette();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_RESTOREDC:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfRestoreDc restoreDc = (SelneNo.FileFormats.Emf.Emf.Records.EmfRestoreDc) record;
                
				// A saved-state index of zero throws an exception that leaves PlayRecord; any
				// failure inside RestoreState, by contrast, is swallowed and playback goes on with
				// the current state.
				if (restoreDc.SavedDc == 0)
                {
                    
					throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522681347), StringTable.GetString(1522681585));
                }
                
				try
                {
                    
					emfCanvas.RestoreState(restoreDc.SavedDc);
                }
				catch
                {
                }
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SAVEDC:
            
			// Pairs with RESTOREDC above, which brings back one of the states saved here.
			emfCanvas.SaveState();
            
			break;
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SCALEVIEWPORTEXTEX:
            {
                
				// Scaling records act only when the state uses scaling; otherwise the record is
				// ignored.
				if (!emfCanvas.GetState().UsesScaling())
                {
                    
					break;
                }
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfScaleViewportExtex scaleViewport = (SelneNo.FileFormats.Emf.Emf.Records.EmfScaleViewportExtex) record;
                
				// System.Drawing.Size is a value type, so this copy is changed and then written
				// back with SetViewportExtent.
				System.Drawing.Size dst = emfCanvas.GetState().GetViewportExtent();
                
				// Integer math multiplies before dividing: width 300 scaled by 2/3 gives 600/3 =
				// 200, and any remainder is cut toward zero. A zero denominator throws
				// DivideByZeroException.
				dst.Width = dst.Width * scaleViewport.XNum / scaleViewport.XDenom;
                
				dst.Height = dst.Height * scaleViewport.YNum / scaleViewport.YDenom;
                
				emfCanvas.GetState().SetViewportExtent(dst);
                break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SCALEWINDOWEXTEX:
            {
                
				if (!emfCanvas.GetState().UsesScaling())
                {

					break;
                }
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfScaleWindowExtex scaleWindow = (SelneNo.FileFormats.Emf.Emf.Records.EmfScaleWindowExtex) record;

				System.Drawing.Size dst = emfCanvas.GetState().GetWindowExtent();

				// Same integer scaling as the viewport case: width 1000 scaled by 1/4 gives 250,
				// and the copy is written back after both sides are scaled.
				dst.Width = dst.Width * scaleWindow.XNum / scaleWindow.XDenom;

				dst.Height = dst.Height * scaleWindow.YNum / scaleWindow.YDenom;
                
				emfCanvas.GetState().SetWindowExtent(dst);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETARCDIRECTION:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetArcDirection setArcDirection = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetArcDirection) record;
                
				// The arc direction value is cast to ArcDirection3 before it is stored.
				emfCanvas.GetState().SetBrush((ArcDirection3) setArcDirection.ArcDirection);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETBKCOLOR:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetBkColor setBkColor = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetBkColor) record;
                
				emfCanvas.GetState().SetTextColor(setBkColor.Argb32Color);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETBKMODE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetBkMode setBkMode = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetBkMode) record;
                
				emfCanvas.GetState().SetBackgroundMode(setBkMode.BackgroundMode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETBRUSHORGEX:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetBrushOrgEx setBrushOrg = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetBrushOrgEx) record;
                
				// The origin is converted to float and mapped through the combined transform
				// before it is stored as the state's current position; with a combined transform
				// that moves by (10,0), origin (5,5) is stored as (15,5).
				emfCanvas.GetState().SetCurrentPosition(emfCanvas.GetTransform().GetCombinedTransform().TransformPoint(PointSequenceHelper.ToPointF(setBrushOrg.Origin)));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETCOLORADJUSTMENT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetColorAdjustment setColorAdjustment = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetColorAdjustment) record;
                
				// The color adjustment from the record is stored in the state as it is.
				emfCanvas.GetState().SetColorAdjustment(setColorAdjustment.ColorAdjustment);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETICMMODE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmMode setIcmMode = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmMode) record;
                
				emfCanvas.GetState().SetIcmMode(setIcmMode.IcmMode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETICMPROFILEA:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmProfileA setProfile = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmProfileA) record;
                
				// The flags, name and raw data are packed into one DataPacket that the state
				// keeps; the A and W forms build it the same way.
				DataPacket profile = new DataPacket();
                
				profile.SetIndex(setProfile.DwFlags);
                
				profile.SetLabel(setProfile.Name);
                
				profile.SetData(setProfile.RawData);
                
				emfCanvas.GetState().SetObjectHandle(profile);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETICMPROFILEW:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmProfileW setProfile = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmProfileW) record;
                
				DataPacket profile = new DataPacket();
                
				profile.SetIndex(setProfile.DwFlags);
                
				profile.SetLabel(setProfile.Name);
                
				profile.SetData(setProfile.RawData);
                
				emfCanvas.GetState().SetObjectHandle(profile);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETLAYOUT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetLayout setLayout = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetLayout) record;
                
				emfCanvas.GetState().SetLayoutMode(setLayout.LayoutMode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETLINKEDUFIS:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetLinkedUfis setLinkedUfis = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetLinkedUfis) record;
                
				// The font identifiers from the record are stored in the state as they are.
				emfCanvas.GetState().SetUniversalFontIds(setLinkedUfis.Ufis);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMAPMODE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetMapMode setMapMode = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetMapMode) record;
                
				emfCanvas.GetState().SetMapMode(setMapMode.MapMode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMAPPERFLAGS:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetMapperFlags setMapperFlags = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetMapperFlags) record;
                
				emfCanvas.GetState().SetDeviceOffsetX(setMapperFlags.Flags);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMITERLIMIT:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetMiterLimit setMiterLimit = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetMiterLimit) record;
                
				emfCanvas.GetState().SetDeviceOffsetY(setMiterLimit.MiterLimit);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETPOLYFILLMODE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetPolyFillMode setPolyFillMode = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetPolyFillMode) record;
                // The record's fill mode is mapped through EmfModeMapper before it is stored.
                emfCanvas.GetState().SetFillMode(EmfModeMapper.MapFillMode(setPolyFillMode.PolygonFillMode));
                break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETROP2:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetRop2 setRop2 = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetRop2) record;
                
				emfCanvas.GetState().SetRasterOperation(setRop2.Rop2Mode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETSTRETCHBLTMODE:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetStrechBltMode setStretchMode = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetStrechBltMode) record;
                
				emfCanvas.GetState().SetStretchMode(setStretchMode.StretchMode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETTEXTALIGN:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextAlign setTextAlign = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextAlign) record;
                
				// The value stored here is the one AdjustTextReference reads back through
				// GetExtraSpaceX.
				emfCanvas.GetState().SetExtraSpaceX(setTextAlign.TextAlignmentMode);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETTEXTCOLOR:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextColor setTextColor = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextColor) record;
                
				emfCanvas.GetState().SetExtraSpaceY(setTextColor.Argb32Color);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETTEXTJUSTIFICATION:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextJustification setJustification = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextJustification) record;
                
				// A new pair is filled for each record: the break count goes in the Y offset and
				// the break extra in the X offset.
				EmfRenderState.OffsetPair justification = new EmfRenderState.OffsetPair();
                
				justification.SetOffsetY(setJustification.NBreakCount);
                
				justification.SetOffsetX(setJustification.NBreakExtra);
                
				emfCanvas.GetState().SetOffsetPair(justification);
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETVIEWPORTEXTEX:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetViewportExtEx setViewportExt = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetViewportExtEx) record;
                
				// Extents and origins are converted to System.Drawing types before storing; the
				// SCALE records above read these extents back.
				emfCanvas.GetState().SetViewportExtent(GraphicsConversions.ToDrawing(setViewportExt.Extent));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETVIEWPORTORGEX:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetViewportOrgEx setViewportOrg = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetViewportOrgEx) record;
                
				emfCanvas.GetState().SetViewportOrigin(GraphicsConversions.ToDrawing(setViewportOrg.Origin));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETWINDOWEXTEX:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetWindowExtEx setWindowExt = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetWindowExtEx) record;
                
				emfCanvas.GetState().SetWindowExtent(GraphicsConversions.ToDrawing(setWindowExt.Extent));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETWINDOWORGEX:
            {
                
				SelneNo.FileFormats.Emf.Emf.Records.EmfSetWindowOrgEx setWindowOrg = (SelneNo.FileFormats.Emf.Emf.Records.EmfSetWindowOrgEx) record;
                
				emfCanvas.GetState().SetWindowOrigin(GraphicsConversions.ToDrawing(setWindowOrg.Origin));
                
				break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_MODIFYWORLDTRANSFORM:
            {
                SelneNo.FileFormats.Emf.Emf.Records.EmfModifyWorldTransform modifyTransform = (SelneNo.FileFormats.Emf.Emf.Records.EmfModifyWorldTransform) record;
                switch (modifyTransform.ModifyWorldTransformMode)
                {
				// Identity resets the world transform; the other modes convert the record's xform
				// first.
				case SelneNo.FileFormats.Emf.Emf.Consts.EmfModifyWorldTransformMode.MWT_IDENTITY:
                    
					emfCanvas.GetTransform().ResetTransforms();
                    
					break;
				case SelneNo.FileFormats.Emf.Emf.Consts.EmfModifyWorldTransformMode.MWT_LEFTMULTIPLY:
                    {
                        Transform2D m = MatrixConverter2.ToTransform(modifyTransform.Xform);
                        // Left multiply prepends, so the record's matrix acts on each point before
                        // the current transform; right multiply appends, so it acts after. For
                        // example, with a current scale of 2 and a record translation of (5,0),
                        // prepend maps x to 2(x+5) and append maps x to 2x+5.
                        emfCanvas.GetTransform().MultiplyTransform(m, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                        break;
                    }
				case SelneNo.FileFormats.Emf.Emf.Consts.EmfModifyWorldTransformMode.MWT_RIGHTMULTIPLY:
                    {
                        Transform2D m = MatrixConverter2.ToTransform(modifyTransform.Xform);
                        emfCanvas.GetTransform().MultiplyTransform(m, System.Drawing.Drawing2D.MatrixOrder.Append);
                        break;
                    }
				case SelneNo.FileFormats.Emf.Emf.Consts.EmfModifyWorldTransformMode.MWT_SET:
                    {
                        Transform2D m = MatrixConverter2.ToTransform(modifyTransform.Xform);
                        // MWT_SET replaces the world transform outright with the record's matrix.
                        emfCanvas.GetTransform().SetTransform(m);
                        break;
                    }
				default:
                    // Any other mode throws NotSupportedException out of PlayRecord and stops the
                    // caller's loop.
                    throw new System.NotSupportedException();
                }
                break;
            }
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETWORLDTRANSFORM:
            {
                
				// SETWORLDTRANSFORM replaces the world transform the same way as the MWT_SET mode.
				Transform2D m1 = MatrixConverter2.ToTransform(((SelneNo.FileFormats.Emf.Emf.Records.EmfSetWorldTransform) record).Xform);
                
				emfCanvas.GetTransform().SetTransform(m1);
                break;
            }

		// These record types are accepted and change neither the canvas nor its state, the same as
		// the default case.
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_HEADER:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_RESIZEPALETTE:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTFLOODFILL:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FLATTENPATH:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_WIDENPATH:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_INVERTRGN:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_MASKBLT:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PLGBLT:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETDIBITSTODEVICE:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_GLSRECORD:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_GLSBOUNDEDRECORD:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_DRAWESCAPE:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTESCAPE:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SMALLTEXTOUT:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FORCEUFIMAPPING:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_NAMEDESCAPE:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_COLORCORRECTPALETTE:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_TRANSPARENTBLT:
            
		case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_GRADIENTFILL:
            
			break;

		// Record types with no case are ignored rather than reported.
		default:
            
			break;
		}
    }
    
	/// <summary>
	/// Gives a text with an empty reference point the top-left corner of the record bounds, but
	/// only when the combined transform is identity and the value set by EMR_SETTEXTALIGN shares no
	/// bit with mask 1. For example, bounds starting at (12,30) under an identity transform with
	/// that bit clear give the reference (12,30).
	/// </summary>
	private void AdjustTextReference(SelneNo.Rectangle bounds, SelneNo.FileFormats.Emf.Emf.Objects.EmfText text)
    {
        
		EmfRenderState state = emfCanvas.GetState();
        
		// An existing reference or any transform that is not identity leaves the text unchanged.
		if (!text.Reference.IsEmpty || !state.GetCombinedTransform().IsIdentity())
        {
            
			return;
        }
        
		// The value tested is what EMR_SETTEXTALIGN stores through SetExtraSpaceX; when it shares
		// a bit with mask 1 the reference stays empty.
		if (BitUtilities.Intersects(state.GetExtraSpaceX(), 1))
        {
            
			return;
        }
        
		text.Reference = new SelneNo.Point(bounds.X, bounds.Y);
    }
}
