namespace ZenviNor.FileFormats.Cad
{
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using ZenviNor.CoreExceptions;
    using ZenviNor.FileFormats.Cad.CadConsts;
    using ZenviNor.FileFormats.Cad.CadObjects;
    using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Dictionaries;
    using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
    using ZenviNor.FileFormats.Cad.CadObjects.Layouts;
    using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
    using ZenviNor.FileFormats.Cad.CadObjects.Viewport;
    using ZenviNor.FileFormats.Cad.CadParameters;
    using ZenviNor.FileFormats.Cad.CadTables;
    using ZenviNor.FileFormats.Cad.CadTables.Tablerecords;
    using ZenviNor.FileFormats.Cad.Dwg;
    using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
    using ZenviNor.FileFormats.Cad.Dwg.AcDsObjects;
    using ZenviNor.FileFormats.Cad.CadObjects.Mesh;
    using ZenviNor.FileFormats.Cad.CadObjects.SpatialFilter;

    /// <summary>
    /// AutoCAD (AutoCAD native file (*.dwg)) image.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class DwgImage : EldeTix
	{
		private CadDictionary extensions;

		internal CadAcadVersion acadVersion;

		internal bool isEnabled = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="DwgImage"/> class.
		/// </summary>
		public DwgImage(CadAcadVersion cadVersion = CadAcadVersion.AC1032)
		{
			// Set Binary flag
			IsBinary = true;

            // The order matters: the blank entity list has to exist before the reader fills in the
            // sections, and entities are initialized after that.
            if (isEnabled)
            {
                // Create entity list as blank
                EntityList = new CadEntityList2();

                // Fill attributes of blank image with actual values
                DwgReaderBase.Create(this, cadVersion).ReadSections();

                InitializeEntities();
            }
		}

        private static string InvalidFileNameChars = new string(System.IO.Path.GetInvalidFileNameChars());

        private static readonly HashSet<string> SupportedRasterImageExtensions
            = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".jpg", ".jpeg", ".png", ".bmp", ".tif", ".tiff", ".gif" };

        #region Public Methods

        public void AddEntity(CadEntityBase entity)
        {
            // Entities that already have an owner are ignored silently, and so is every entity
            // when the paper-space layout is missing. Only unowned entities go into both the
            // entity list and the model-space block.
            if (string.IsNullOrEmpty(entity.SoftOwner) && Layouts[DDLayouts.PaperSpace] != null)
            {
                // The handle is assigned before the entity is added, so model space never holds an
                // entity without a handle.
                EnsureEntityHandle(entity);

                var poly = entity as CadPolyline;
                if (poly != null)
                {
                    NormalizePolyLine(poly);
                }

                var modelSpaceBlock = BlockEntities[CadSymbolTableNames.STN_MODELSPACE];
                EntityList.Add(entity);
                modelSpaceBlock.AddEntity(entity);
            }
        }

        /// <summary>
        /// Adds a block definition to the drawing.
        /// </summary>
        /// <param name="blockName">Block name (must not be null or empty, max length 255 chars).</param>
        /// <param name="layerName">Block layer name.</param>
        public void AddBlock(string blockName, string layerName = "0")
        {
            if (string.IsNullOrEmpty(blockName))
                throw new ArgumentException("Block name can not be null or empty");

            if (blockName.Length > 255)
                throw new ArgumentException("Block name shouldn't be more then 255 character");

            // Characters not allowed in file names are refused in block names.
            if (InvalidFileNameChars.Any(blockName.Contains))
                throw new ArgumentException("Block name cannot contain following chars: " + InvalidFileNameChars);

            // Matched case-insensitively, so "Door" and "door" count as the same block.
            if (GetBlockTableRecordFromBlockName(blockName) != null)
                throw new ArgumentException("Block table already contains record name: " + blockName + ". Can not add additional with the same name");

            // The layer has to exist already, matched case-insensitively. Layers are never created
            // here.
            if (!Layers.GetLayersNames().Any(l => string.Equals(l, layerName, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("Layer tables not found layer name " + layerName + ". You can create a layer first");

            // record in BlocksTables (CadBlockTableObject)
            var blockObj = new CadBlockTableObject
            {
                ObjectHandle = NextObjectHandle(),
                SoftOwner = BlocksTables.CadSymbolTableGroupCodes.ObjectHandle,
                BlockName = blockName,
                IsAnonymous = false,
                BlockExplodability = 2
            };

            // block begin entity (CadBlockNameEntity)
            var blockBegin = new CadBlockNameEntity
            {
                ObjectHandle = NextObjectHandle(),
                LayerName = layerName,
                XDirMissingFlag = true
            };

            // block end entity (CadBlockNameEntity — ENDBLK)
            var blockEnd = new CadBlockNameEntity
            {
                ObjectHandle = NextObjectHandle(),
                SoftOwner = blockObj.ObjectHandle,
                LayerName = layerName,
                XDirMissingFlag = true
            };

            // container entity that holds both begin and end entity handles
            var blockContainer = new CadBlockEntity
            {
                BlockHandle = blockBegin.ObjectHandle,
                EndBlockHandle = blockEnd.ObjectHandle,
                EndBlockLayerName = layerName,
                LayerName = layerName,
                Name = blockName,
                SoftOwner = blockObj.ObjectHandle,
                CadBlockNameEntity = blockBegin,
                CadEndBlockNameEntity = blockEnd,
                CadBlockTableObject = blockObj
            };

            // The block goes into the block-entity map and the block table together, so the name
            // lookups in AddEntityToBlock and InsertBlock both find it.
            GetBlockEntities().Add(blockContainer.Name, blockContainer);
            BlocksTables.Add(blockObj);
        }

        /// <summary>
        /// Adds an entity to an existing block definition. Sets <see cref="CadEntityBase.SoftOwner"/>
        /// to the block's owner handle and adds the entity to the block's Entities collection.
        /// </summary>
        /// <param name="blockName">Target block name (must exist in this image).</param>
        /// <param name="entity">Entity to add (must be non-null and not already owned).</param>
        public void AddEntityToBlock(string blockName, CadEntityBase entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            CadBlockTableObject blockObj = GetBlockTableRecordFromBlockName(blockName);
            // A block has to be in both the block table and the block-entity map. If it is missing
            // from either one, the call is refused.
            BlockEntities.TryGetValue(blockName, out CadBlockEntity block);

            if (blockObj == null || block == null)
                throw new ArgumentException("Block '" + blockName + "' not found. Use AddBlock() first to create the block definition.");

            // An entity that already has an owner is refused, so one instance never belongs to two
            // containers.
            if (!string.IsNullOrEmpty(entity.SoftOwner))
                throw new ArgumentException("Entity already belongs to a different owner (SoftOwner is not empty). Use a new entity instance.");

            EnsureEntityHandle(entity);
            // The owner is the block-table record's handle, not the block entity's handle.
            entity.SoftOwner = blockObj.ObjectHandle;
            block.Entities.Add(entity);
        }

        /// <summary>
        /// Inserts a block into the drawing at specified points (places INSERT entities referencing the block).
        /// </summary>
        /// <param name="blockName">Block name previously added via AddBlock.</param>
        /// <param name="insertPoints">Insertion points. If none are given, the block is inserted at the origin.</param>
        public void InsertBlock(string blockName, params Cad3DPoint[] insertPoints)
        {
            // allow parameterless call -> default to single insertion at origin
            if (!insertPoints.Any())
            {
                // Passing no points means one insert at the origin. If the params array is passed
                // as null explicitly, Any() throws.
                insertPoints = new[] { new Cad3DPoint(0.0, 0.0, 0.0) };
            }

            CadBlockTableObject blockObj = GetBlockTableRecordFromBlockName(blockName);

            if (blockObj == null)
            {
                throw new ArgumentException("Block '" + blockName + "' not found. Use AddBlock() first to create the block definition.");
            }

            // Paper-space blocks and blocks tied to a layout are refused as INSERT targets.
            if (blockObj.BlockName.StartsWith("*Paper_Space") || !string.IsNullOrEmpty(blockObj.HardPointerToLayout))
            {
                throw new ArgumentException("Block '" + blockName + "' belongs to a layout and can not be inserted.");
            }

            foreach (var insertPoint in insertPoints)
            {
                var insertEntity = new CadInsertObject
                {
                    ObjectHandle = NextObjectHandle(),
                    Name = blockName,
                    InsertionPoint = insertPoint,
                    ExtrusionDirection = new Cad3DPoint(0.0, 0.0, 1.0)
                };

                // Each point gets its own INSERT entity and handle, and AddEntity places it in
                // model space.
                AddEntity(insertEntity);
            }
        }

        /// <summary>
        /// Adds a single OLE2Frame placeholder entity containing the provided raster image data.
        /// The image data is embedded as OLE BinaryData inside the CadOle2Frame. This generates
        /// an OLE2Frame entity visible in AutoCAD / ODA viewers.
        /// </summary>
        /// <param name="imageData">Raw image bytes (must be non-null and non-empty). Must be a complete 24-bit BMP file starting with the "BM" signature.</param>
        /// <param name="insertPoint">Insertion (lower-left) point. Defaults to origin.</param>
        /// <param name="width">Desired width in current drawing units. If null, a default relative size is used.</param>
        /// <param name="height">Desired height in current drawing units. If null, a default relative size is used.</param>
        /// <param name="lockAspectRatio">If true and both width & height provided, the aspect ratio will be preserved if they are not consistent.</param>
        public void AddOle2Frame(
            byte[] imageData,
            Cad3DPoint insertPoint = null,
            double? width = null,
            double? height = null,
            bool lockAspectRatio = false)
        {
            if (imageData == null || imageData.Length == 0)
            {
                throw new ArgumentException("imageData must be non-null and non-empty.", nameof(imageData));
            }

            // Validate BMP BITMAPFILEHEADER + read dimensions from BITMAPINFOHEADER.
            // A 14-byte BITMAPFILEHEADER precedes the BITMAPINFOHEADER in every BMP;
            // width/height live at offsets 18/22 of the file.
            if (imageData.Length < 30)
            {
                throw new ArgumentException("imageData is too small to be a valid BMP.", nameof(imageData));
            }
            if (imageData[0] != (byte)'B' || imageData[1] != (byte)'M')
            {
                throw new Exception("OLE2FRAME requires BMP OLE data.");
            }

            // The file-size field at offset 2 has to equal the array length exactly, so truncated
            // data or trailing bytes are rejected.
            uint bmpFileSize = BitConverter.ToUInt32(imageData, 2);
            if ((long)bmpFileSize != imageData.Length)
            {
                throw new FormatException(
                    $"OLE2FRAME does support BMP format only, but BMP file size ({bmpFileSize}) " +
                    $"does not match the provided data size ({imageData.Length}).");
            }

            // Width and height are signed at offsets 18 and 22. Zero or a negative value is
            // rejected, which also refuses top-down bitmaps that store a negative height.
            int bmpWidth  = BitConverter.ToInt32(imageData, 18);
            int bmpHeight = BitConverter.ToInt32(imageData, 22);
            if (bmpWidth <= 0 || bmpHeight <= 0)
            {
                throw new FormatException(
                    $"OLE2FRAME does support BMP format only, but BMP dimensions have to be " +
                    $"positive (width: {bmpWidth}, height: {bmpHeight}).");
            }

            // Bit count at offset 28. The length check of 30 above ensures this two-byte read
            // stays inside the array.
            ushort bits = BitConverter.ToUInt16(imageData, 28);
            if (bits != 24)
            {
                throw new NotSupportedException(
                    $"OLE2FRAME does support BMP format only, but BMP pixel format is " +
                    $"{bits}-bit (expected 24-bit).");
            }

            if (insertPoint == null)
                insertPoint = new Cad3DPoint(0, 0, 0);

            // compute default relative size if not provided (keeps the image small)
            double aspect = (double)bmpWidth / bmpHeight;
            // Aspect locking only fills in whichever side is missing, or checks a given pair
            // against width / height within 1e-4. Example: a 200x100 BMP with width 10 gets height
            // 5.
            if (lockAspectRatio)
            {
                if (width.HasValue && !height.HasValue)
                    height = width.Value / aspect;
                else if (height.HasValue && !width.HasValue)
                    width = height.Value * aspect;
                else if (width.HasValue && height.HasValue)
                {
                    // A mismatched pair throws instead of being adjusted to fit.
                    if (Math.Abs((width.Value / height.Value) - aspect) > 1e-4)
                    {
                        throw new ArgumentException("lockAspectRatio is true but provided width/height ratio does not preserve image aspect ratio.");
                    }
                }
            }

            // A missing or zero size falls back to 0.06 units per pixel. This runs after aspect
            // locking, so a zero given there still uses this default. Example: a 200x100 BMP gives
            // a 12 x 6 frame.
            if (!width.HasValue || width.Value == 0)
                width = bmpWidth * 0.06;
            if (!height.HasValue || height.Value == 0)
                height = bmpHeight * 0.06;

            // Prepare OLE header so viewers recognise this as an OLE object.
            var byteArr = OleImageDataConverter.ToOleData(this, imageData);
            var bytesNumber = BitConverter.GetBytes(byteArr.Length);

            // A fixed header goes before the length prefix and the OLE payload. Layout of
            // BinaryData: header, then a 4-byte length of byteArr from BitConverter in machine
            // byte order, then byteArr.
            byte[] oleHeader = new byte[] {
                0,1,0,0,1,0,0,0,1,0,0,0,
                0,0,1,0,0,0
            };

            // Example: with a 1000-byte payload the buffer is 18 + 4 + 1000 = 1022 bytes, and
            // BinaryDataLength2 records that total.
            byte[] bmpData = new byte[oleHeader.Length + bytesNumber.Length + byteArr.Length];
            Buffer.BlockCopy(oleHeader, 0, bmpData, 0, oleHeader.Length);
            Buffer.BlockCopy(bytesNumber, 0, bmpData, oleHeader.Length, bytesNumber.Length);
            Buffer.BlockCopy(byteArr, 0, bmpData, oleHeader.Length + bytesNumber.Length, byteArr.Length);

            var BinaryData = bmpData;
            var BinaryDataLength2 = bmpData.Length;

            var olecorners = new CadOle2Frame
            {
                LowerLeftCorner = insertPoint,
                LowerRightCorner = new Cad3DPoint(insertPoint.X + width.Value, insertPoint.Y),
                UpperLeftCorner = new Cad3DPoint(insertPoint.X, insertPoint.Y + height.Value),
                UpperRightCorner = new Cad3DPoint(insertPoint.X + width.Value, insertPoint.Y + height.Value),
                VersionNumber = 2,
                Unknown1 = 2,
                TileModeDescriptor = 1,
                Extents = 1,
                BinaryData = BinaryData,
                BinaryDataLength2 = BinaryDataLength2,
            };

            // Add as an entity into model space (AddEntity will assign ObjectHandle)
            AddEntity(olecorners);
        }

        /// <summary>
        /// Adds a raster image (RasterImage placeholder) to the drawing.
        /// This inserts a CadRasterImage into the model space which references the provided image path.
        /// Minimal support: stores path and basic placement/scale/rotation. Does not embed pixel data.
        /// </summary>
        /// <param name="imagePath">Full path to the image file (PNG/JPG/BMP/TIFF).</param>
        /// <param name="insertPoint">Insertion point. If null, origin is used.</param>
        /// <param name="scale">Uniform scale (1.0 preserves actual size). If 0 the image will be placed at zero scale.</param>
        /// <param name="rotation">Rotation in degrees (counter-clockwise).</param>
        /// <param name="brigtness">The brigtness value (0-100).</param>
        /// <param name="contrast">The contrast value (0-100).</param>
        /// <param name="fade">The fade value (0-100).</param>
        public void AddRasterImage(string imagePath, Cad3DPoint insertPoint = null, double scale = 1.0, short rotation = 0, short brigtness = 50, short contrast = 50, short fade = 0)
        {
            // Matching is by extension only and ignores case. The file name without its extension
            // becomes the image dictionary key, so a.png and a.jpg in different folders collide.
            var extension = System.IO.Path.GetExtension(imagePath);
            var imageFileName = System.IO.Path.GetFileNameWithoutExtension(imagePath);
            if (string.IsNullOrEmpty(extension) || !SupportedRasterImageExtensions.Contains(extension))
            {
                throw new NotSupportedException("extension of file is not supported: " + extension
                    + ". Supported extensions: " + string.Join(", ", SupportedRasterImageExtensions));
            }

            CadDictionary objectDictionary = GetOrCreateObjectDictionary();
            CadDictionary imageDictionary = GetOrCreateImageDictionary(objectDictionary);
            EnsureImageVariables(objectDictionary);

			// The duplicate check runs before anything is created, so a rejected call never uses
			// up a handle.
			if (imageDictionary.EntryNames.Contains(imageFileName))
            {
                throw new ArgumentException("duplicated file name for the image dictionary key");
            }

			// Out-of-range values are replaced, not rejected. A negative scale becomes 0, rotation
			// outside 0..359 becomes 0, brightness and contrast become 50, and fade becomes 50,
			// which differs from its default of 0.
			if (scale < 0)
                scale = 0.0;

            // normalize angle
            if (rotation < 0 || rotation > 359)
                rotation = 0;

			if (brigtness < 0 || brigtness > 100)
				brigtness = 50;

			if (contrast < 0 || contrast > 100)
				contrast = 50;

			if (fade < 0 || fade > 100)
				fade = 50;

			// compute U/V vectors: U along rotated X axis, V along rotated Y axis, scaled by SizeInPixel size
            var (U, V, sizeInPixel) = CalculateUandVvectors(scale, rotation);

            // create CadRasterImageDef that references source image file
            // assign ObjectHandles for new objects
            var imageDef = new CadRasterImageDef
            {
                ObjectHandle = NextObjectHandle(),
                SoftOwner = imageDictionary.ObjectHandle,
                ImageSizeU = 100,
                ImageSizeV = 100,
                FileName = imagePath,
                IsLoaded = true,
                ResolutionUnits = 2,
                DefaultSize1PixelU = sizeInPixel,
                DefaultSize1PixelV = sizeInPixel,
            };

            // register new image def
            imageDictionary.AddEntry(imageFileName, imageDef.ObjectHandle);

            // create image def reactor and add OBJECTS (so entry includes AcDbRasterImageDefReactor)
            var imageDefReactor = new CadRasterImageDefReactor { ObjectHandle = NextObjectHandle(), ClassVersion2 = 2 };

            // persist new objects
            InternalObjects.Add(imageDef);
            InternalObjects.Add(imageDefReactor);

            // create the CadRasterImage entity and attach to model space (pass owner for softPointer)

            var rasterImag = new CadRasterImage
            {
                ObjectHandle = NextObjectHandle(),
                InsertionPoint = insertPoint ?? new Cad3DPoint(0, 0),
                UVector = U,
                VVector = V,
                ImageSizeU = 100,
                ImageSizeV = 100,
                DisplayFlags = 7,
                ImageBrightness = brigtness,
                ImageContrast = contrast,
                Fade = fade,
                ClippingBoundaryType = 1,
                ClipBoundaryVertexList = new List<Cad2DPoint> {
                    new Cad2DPoint(-0.5, -0.5), // Корректируем координаты
                    new Cad2DPoint(99.5, 99.5)  // Добавляем смещение
                },
				ImageDefReference = imageDef.ObjectHandle,
                ImageDefReactorReference = imageDefReactor.ObjectHandle
            };

            // The reactor belongs to the raster image. This can only be set once the image has its
            // handle.
            imageDefReactor.SoftOwner = rasterImag.ObjectHandle;


            // The definition lists both the image dictionary and its reactor as reactors, and
            // Numreactors has to match the list count.
            imageDef.Reactors.Add(imageDictionary.ObjectHandle);//ADD HARD REF
            imageDef.Reactors.Add(imageDefReactor.ObjectHandle);//ADD HARD REF
            imageDef.Numreactors = imageDef.Reactors.Count;

            AddEntity(rasterImag);

            // Marks the object list as changed and rebuilds the object headers so the new
            // definition and reactor get written.
            internalObjectsChanged = true;
            RefreshDwgObjectsHeaders();
        }

        #endregion

        #region Additional methods

        internal void AddObject(CadBaseObject dwgObject)
        {
            InternalObjects.Add(dwgObject);
            internalObjectsChanged = true;
        }

        /// <summary>
        /// Keeps a handle the entity already has and assigns one only when it is empty.
        /// XDirMissingFlag is true when there is no hard owner.
        /// </summary>
        private void EnsureEntityHandle(CadEntityBase entity)
        {
            entity.Entmode = 2;
            entity.XDirMissingFlag = string.IsNullOrEmpty(entity.HardOwner);
            entity.ObjectHandle = string.IsNullOrEmpty(entity.ObjectHandle) ? NextObjectHandle() : entity.ObjectHandle;
        }

        /// <summary>
        /// Block names with a layer's name are refused, matched case-insensitively.
        /// </summary>
        private void ThrowIfInvalidNameOfBlock(string blockName)
        {
            if (string.IsNullOrEmpty(blockName))
                throw new ArgumentNullException("Block name should not be null or empty.");

            foreach (var item in InvalidFileNameChars)
            {
                if (blockName.Contains(item.ToString()))
                    throw new ArgumentException("Block name cannot contain following chars:" + InvalidFileNameChars);
            }

            if (blockName.Length > 255)
                throw new ArgumentException("Block name cannot be more thatn 255 char.");

            if (Layers.GetLayersNames().Any(l => string.Equals(l, blockName, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("Layer tables not found layer name " + blockName + ". Can not add additional with the same name");
        }

        /// <summary>
        /// Block names compare case-insensitively. Every record is scanned without stopping early,
        /// so if names differ only by case the last match wins; returns null when there is no
        /// match.
        /// </summary>
        private CadBlockTableObject GetBlockTableRecordFromBlockName(string blockName)
        {
            CadBlockTableObject blockObj = null;
            foreach (CadBlockTableObject item in BlocksTables)
            {
                if (string.Equals(item.BlockName, blockName, StringComparison.OrdinalIgnoreCase))
                {
                    blockObj = item;
                }
            }

            return blockObj;
        }

        /// <summary>
        /// Builds the raster image's U and V placement vectors from the scale and a rotation in
        /// whole degrees.
        /// </summary>
        private (Cad3DPoint U, Cad3DPoint V, double sizeInPixel) CalculateUandVvectors(double scale, short rotation)
        {
            // Compute pixel -> drawing units factor
            double inchPerPixel = 0;
            // Picks the per-pixel size for the drawing's unit type; any unit not listed falls back
            // to the Inch value.
            switch (this.UnitType)
            {
                case ZenviNor.ImageOptions.UnitType.Inch:
                    inchPerPixel = 0.010418120862703753;
                    break;
                case ZenviNor.ImageOptions.UnitType.Millimeter:
                    inchPerPixel = 0.2646202699126753;
                    break;
                case ZenviNor.ImageOptions.UnitType.Centimenter:
                    inchPerPixel = 0.026462026991267533;
                    break;
                case ZenviNor.ImageOptions.UnitType.Meter:
                    inchPerPixel = 0.0002646202699126753;
                    break;
                case ZenviNor.ImageOptions.UnitType.Foot:
                    inchPerPixel = 0.0008681767385586461;
                    break;
                case ZenviNor.ImageOptions.UnitType.Mile:
                    inchPerPixel = 1.644274126058042e-07;
                    break;
                default:
                    inchPerPixel = 0.010418120862703753;
                    break;
            }

            // convert degrees -> radians as double so Cos/Sin return double
            double rotationDegrees = rotation * (Math.PI / 180.0);
            // Per-pixel size in drawing units after scaling, which sets the length of U and V.
            // Example: Millimeter with scale 2 gives 0.2646202699126753 * 2 ≈ 0.529.
            double sizeInPixel = inchPerPixel * scale;
            double cos = Math.Cos(rotationDegrees);
            double sin = Math.Sin(rotationDegrees);
            // U and V are the image X and Y axes rotated by the same angle, so they stay
            // perpendicular and equal in length. Example: rotation 90 gives U ≈ (0, s, 0) and V ≈
            // (-s, 0, 0).
            Cad3DPoint U = new Cad3DPoint(sizeInPixel * cos, sizeInPixel * sin, 0);
            Cad3DPoint V = new Cad3DPoint(-sizeInPixel * sin, sizeInPixel * cos, 0);
            // The third value is a fixed number for every unit type and scale, not the sizeInPixel
            // computed above; callers use it for the image definition's default pixel size.
            return (U, V, 0.2646202699126753);
        }

        internal override CadDictionary GetObjectDictionary()
        {
            return GetOrCreateObjectDictionary();
        }

        private string GetHandleSeed()
        {
            var handleSeed = ((CadStringParameter)this.Header.HeaderProperties[CadHeaderAttribute.HANDSEED][0]).Value;
            return handleSeed;
        }

        private void SetHandleSeed(string handleSeed)
        {
            ((CadStringParameter)this.Header.HeaderProperties[CadHeaderAttribute.HANDSEED][0]).Value = handleSeed;
        }

        /// <summary>
        /// Hands out the current HANDSEED value and stores seed + 1 as uppercase hex, so the
        /// returned handle is never reissued while the seed only grows. Example: seed "1A" returns
        /// "1A" and leaves "1B". The seed must parse as base-16; a non-hex value makes
        /// Convert.ToInt64 throw, and a seed at long.MaxValue overflows.
        /// </summary>
        internal string NextObjectHandle()
        {
            var handle = GetHandleSeed();
            long nextHandle = Convert.ToInt64(GetHandleSeed(), 16) + 1;
            SetHandleSeed(nextHandle.ToString("X"));
            return handle;
        }

        #endregion
    }
}
