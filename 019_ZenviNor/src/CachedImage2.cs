/*
 * Wraps a metafile whose records are read from DataStreamContainer when first needed and written
 * back out by a record writer. bjhb marks the records as loaded: CacheContainer and SetSettings
 * set it, IsCached reports it, and GetSupportedNames and Resize load through CacheData before
 * reading records. bjha holds a TaggedBlock whose settings carry the view and clip bounds. GetDpiX
 * and GetDpiY read scaled width and height from them, and ApplyBounds, SetBounds and Resize change
 * them. Rotation, palette changes and the aspect-ratio resize throw NotImplementedException.
 */
using System;
using ZenviNor;

internal sealed partial class CachedImage2 : DrawableElement
{
    /// <summary>
    /// The view rectangle's third and fourth arguments are size × 100 - 1, so width 10 gives 999.
    /// Clip bounds are scaled from it with 1 × 1 tile and grid sizes, and the settings go into a
    /// new TaggedBlock kept in bjha.
    /// </summary>
    public CachedImage2(int width, int height)
    {
        ImageLayerState image = new ImageLayerState();
        Rectangle rectangle = new Rectangle(0, 0, (width * 100) - 1, (height * 100) - 1);
        Size chunkSize = new Size(1, 1);
        Size chunkOffset = new Size(1, 1);
        image.SetClipBounds(ViewportScaling.ScaleRectangle(rectangle, chunkSize, chunkOffset));
        image.SetViewBounds(rectangle);
        image.SetTileSize(chunkSize);
        image.SetGridSize(chunkOffset);
        image.SetBlendMode(ImageFormatKind.Emf);

        this.bjha = new TaggedBlock();
        this.bjha.SetSettings(image);
    }

    public TaggedBlock GetDataSource() =>
        this.bjha;

    public void SetDataSource(TaggedBlock value) =>
        this.bjha = value;

    public override bool IsCached
    {
        get
        {
            return this.bjhb;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ItemCollection7 GetSettings() =>
        base.GetSettings();

    /// <summary>
    /// Marks the records as loaded before storing them, so a later CacheData does not read the
    /// stream over records set here.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetSettings(ItemCollection7 value)
    {
        this.bjhb = true;
        base.SetSettings(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ImageFormat5 GetFileFormat() =>
        ImageFormat5.Emf;

    /// <summary>
    /// Returns int.MinValue when there is no data source or it has no settings; otherwise it
    /// returns the truncated width of the scaled bounds. GetDpiY does the same for height.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiX()
    {
        int bjko = int.MinValue;
        if (this.GetDataSource() != null)
        {
            if (this.GetDataSource().GetSettings() != null)
            {
                bjko = (int)ViewportScaling.GetScaledBounds(this.GetDataSource().GetSettings()).Width;
            }
        }

        return bjko;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDpiY()
    {
        int bjko = int.MinValue;
        if (this.GetDataSource() != null)
        {
            if (this.GetDataSource().GetSettings() != null)
            {
                bjko = (int)ViewportScaling.GetScaledBounds(this.GetDataSource().GetSettings()).Height;
            }
        }

        return bjko;
    }

    internal EntityAppearance GetPalette3() =>
        this.bjhc;

    internal void SetPalette(EntityAppearance value) =>
        this.bjhc = value;

    public override void CacheData() =>
        this.CacheContainer(false);

    /// <summary>
    /// VerifyNotDisposed runs first. Records are read into this object only while bjhb is false.
    /// The flag is set after ReadRecords returns, so a read that throws leaves it false and the
    /// next call reads again.
    /// </summary>
    internal void CacheContainer(bool readOption)
    {
        this.VerifyNotDisposed();
        if (!this.bjhb)
        {
            new RecordStreamReader4(this.DataStreamContainer, readOption).ReadRecords(this);
            this.bjhb = true;
        }
    }

    /// <summary>
    /// Loads records if needed, then collects names in first-seen order. Names come from each
    /// IndexHandleState's handle and from the LabelSettings2 owners of ControlRegister blocks
    /// inside each ContainerObject. Duplicates are skipped, and a null inner array is passed over.
    /// </summary>
    public override string[] GetSupportedNames()
    {
        if (!this.IsCached)
        {
            this.CacheData();
        }

        System.Collections.Generic.List<string> fonts = new System.Collections.Generic.List<string>();
        foreach (ShallowCopyable block in this.GetSettings())
        {
            if (block is IndexHandleState handleState)
            {
                string name = handleState.GetHandle().btjy();
                if (fonts.Contains(name))
                {
                    continue;
                }

                fonts.Add(name);
            }
            else if (block is ContainerObject containerObject)
            {
                CadEntityFlags[] blocks = containerObject.djwh();
                if (blocks != null)
                {
                    foreach (CadEntityFlags innerBlock in blocks)
                    {
                        if (innerBlock is ControlRegister register)
                        {
                            ContextHolder7 fontOptions = register.GetOwner();
                            if (fontOptions is LabelSettings2 labelSettings)
                            {
                                string name = labelSettings.GetText();
                                if (!fonts.Contains(name))
                                {
                                    fonts.Add(name);
                                }
                            }
                        }
                    }
                }
            }
        }

        return fonts.ToArray();
    }

    /// <summary>
    /// ApplyBounds and SetBounds make the same viewport call on bjha's settings and differ only in
    /// the third argument: true here, false in SetBounds.
    /// </summary>
    public override void ApplyBounds(Rectangle cropArea)
    {
        this.VerifyNotDisposed();
        ViewportScaling.SetViewport(this.bjha.GetSettings(), cropArea, true);
    }

    public override void SetBounds(Rectangle resizeArea)
    {
        this.VerifyNotDisposed();
        ViewportScaling.SetViewport(this.bjha.GetSettings(), resizeArea, false);
    }

    public override void Resize(int width, int height, ImageTransform resolutionSettings)
    {
        int idx;

        // Old sizes are read before SetBounds changes the viewport they come from. They give the
        // scale factors, so going from 200 to 100 gives 0.5.
        int oldWidth = this.GetDpiX();
        int oldHeight = this.GetDpiY();

        Rectangle image = new Rectangle(0, 0, width, height);
        this.SetBounds(image);
        this.CacheData();
        if (this.GetSettings().Count > 1)
        {
            double scaleWidth = width / (double)oldWidth;
            double scaleHeight = height / (double)oldHeight;

            Rectangle bounds = this.bjha.GetSettings().ClipBounds();
            int tjj0 = bounds.Left;
            bounds = this.bjha.GetSettings().ClipBounds();
            // The offsets keep the clip origin in place under scaling: Left 40 at scale 0.5 gives
            // 40 - 20 = 20. Each read uses the clip bounds as they are after SetBounds.
            int left = tjj0 - (int)(bounds.Left * scaleWidth);
            bounds = this.bjha.GetSettings().ClipBounds();
            int tjj1 = bounds.Top;
            bounds = this.bjha.GetSettings().ClipBounds();
            int top = tjj1 - (int)(bounds.Top * scaleHeight);

            TargetReference blockTransform = new TargetReference();
            blockTransform.SetSource(HandlerKey.ObjectPosition);
            blockTransform.SetTarget(hoa.Transformation);
            blockTransform.SetStyle(new AffineMatrix7((float)scaleWidth, 0f, 0f, (float)scaleHeight, left, top));

            // Every record is cast to ImageWrapper2, so a record of another type throws
            // InvalidCastException. The same transform object is inserted after each
            // NormalizedPoint record.
            for (idx = 0; idx < this.GetSettings().Count; idx++)
            {
                if (((ImageWrapper2)this.GetSettings()[idx]).GetSource() == HandlerKey.NormalizedPoint)
                {
                    this.GetSettings().Insert(idx + 1, blockTransform);
                }
            }

            // The same transform object is also inserted at index 1, after the loop has finished
            // scanning.
            this.GetSettings().Insert(1, blockTransform);
        }
    }

    public override void Resize(int width, int height, ExportOptions2 maintainAspectRatio) =>
        throw new System.NotImplementedException(ResourceStrings2.GetString(-923691220));

    public override void RotateFlip(RotateFlipType rotateFlipType) =>
        throw new System.NotImplementedException(ResourceStrings2.GetString(-923691220));

    public override void ApplyPalette(IColorPalette palette, bool defaultPalette) =>
        throw new System.NotImplementedException(ResourceStrings2.GetString(-923691259));

    /// <summary>
    /// Needs exactly three arguments: a Color, then two values Convert.ToInt32 accepts. A wrong
    /// count or any failed cast or conversion falls back to the base method. { Color.Red, 10, "20"
    /// } gives an IViewState with background red, width 10 and height 20.
    /// </summary>
    public override ImageBase CreateDataSource(object[] fillTypeArgs)
    {
        Color beginColor = Color.Empty;
        int beginScale = 0;
        int endScale = 0;

        if (fillTypeArgs.Length != 3)
        {
            return base.CreateDataSource(fillTypeArgs);
        }

        try
        {
            beginColor = (Color)fillTypeArgs[0];
        }
        catch
        {
            return base.CreateDataSource(fillTypeArgs);
        }

        try
        {
            beginScale = Convert.ToInt32(fillTypeArgs[1]);
        }
        catch (System.Exception)
        {
            return base.CreateDataSource(fillTypeArgs);
        }

        try
        {
            endScale = Convert.ToInt32(fillTypeArgs[2]);
        }
        catch (System.Exception)
        {
            return base.CreateDataSource(fillTypeArgs);
        }

        IViewState expressiveFillType = new IViewState();
        expressiveFillType.SetBackground(beginColor);
        expressiveFillType.SetWidth(beginScale);
        expressiveFillType.SetHeight(endScale);
        return expressiveFillType;
    }

    /// <summary>
    /// Only an IViewState is accepted and passed to PageRenderer4.RenderPage with ChunkHeader3.End;
    /// anything else throws ArgumentException.
    /// </summary>
    internal override CanvasBase BuildElement(WhiteColoredEntity element)
    {
        if (element is IViewState viewState)
        {
            return PageRenderer4.RenderPage(this, this.DataStreamContainer, ChunkHeader3.End, viewState);
        }

        throw new System.ArgumentException(ResourceStrings2.GetString(-923686685));
    }

    /// <summary>
    /// The fill type's loader must be an IViewState; otherwise ArgumentException is thrown.
    /// </summary>
    internal override ToleranceValue CreateRenderer(ImageBase fillType, FillMode fillMode, Rectangle bounds)
    {
        if (fillType.GetLoader() is IViewState viewState)
        {
            return new PageRenderer4(this, fillMode).__nd2cb02066bedf431c59bfe2a(viewState, bounds);
        }

        throw new System.ArgumentException(ResourceStrings2.GetString(-923686685));
    }

    /// <summary>
    /// When eocy is set, records are written to a temporary file, which is then rewound and
    /// compressed into the caller's stream. Otherwise records are written straight to the caller's
    /// stream.
    /// </summary>
    protected override void SaveData(System.IO.Stream stream)
    {
        System.IO.Stream temporaryStream = stream;
        string filePath = string.Empty;
        try
        {
            bool needCloneGif = this.eocy != null;
            if (needCloneGif)
            {
                filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                temporaryStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
            }

            using (StreamContainer container = new StreamContainer(temporaryStream))
            {
                MetafileRecordWriter2 exportOptions = new MetafileRecordWriter2(container);
                exportOptions.Save(this);
            }

            if (needCloneGif)
            {
                temporaryStream.Position = 0L;
                StreamCompression.Compress(temporaryStream, stream, ResourceStrings2.GetString(-923693779));
            }
        }
        finally
        {
            // Cleanup runs only when a temporary stream was created. It disposes the stream and
            // deletes the file, and it ignores any error so that a cleanup failure does not
            // replace an earlier exception.
            try
            {
                if (temporaryStream != stream)
                {
                    temporaryStream.Dispose();
                    System.IO.File.Delete(filePath);
                }
            }
            catch
            {
            }
        }
    }
}
