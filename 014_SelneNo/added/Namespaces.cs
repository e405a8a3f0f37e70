// Namespaces the files import (using) whose types the tree does not hold: declared here, empty, so that the
// imports resolve.
namespace SelneNo.Coders
{
}
namespace SelneNo.CoreExceptions.Compressors
{
}
namespace SelneNo.Effects
{
}
namespace SelneNo.Evalute
{
}
namespace SelneNo.ExceptionHandling
{
}
namespace SelneNo.Exceptions
{
}
namespace SelneNo.Exceptions.FileFormats.Cmx
{
}
namespace SelneNo.Exceptions.FileFormats.Svg
{
}
namespace SelneNo.Exceptions.FileFormats.Web
{
}
namespace SelneNo.FileFormats.Apng
{
}
namespace SelneNo.FileFormats.Cdr.Collections
{
}
namespace SelneNo.FileFormats.Cdr.Exceptions
{
}
namespace SelneNo.FileFormats.Cdr.Objects.ChildChunks
{
}
namespace SelneNo.FileFormats.Cdr.Objects.ChildChunks.Types
{
}
namespace SelneNo.FileFormats.Cdr.Objects.StyleProperties
{
}
namespace SelneNo.FileFormats.Cmx.Records
{
}
namespace SelneNo.FileFormats.Dds
{
}
namespace SelneNo.FileFormats.Dicom.Dataset
{
}
namespace SelneNo.FileFormats.Dicom.FileMetaInformation
{
}
namespace SelneNo.FileFormats.Djvu.DataChunks.Shapes
{
}
namespace SelneNo.FileFormats.Dwg
{
}
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadContainers
{
}
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadInterfaces
{
}
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadParts
{
}
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadTables
{
}
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.Dxf.Tables
{
}
namespace SelneNo.FileFormats.Dxf.Code
{
}
namespace SelneNo.FileFormats.Dxf.Codecs
{
}
namespace SelneNo.FileFormats.Dxf.Sections
{
}
namespace SelneNo.FileFormats.Dxf.Sections.Blocks
{
}
namespace SelneNo.FileFormats.Dxf.Sections.Classes
{
}
namespace SelneNo.FileFormats.Dxf.Sections.Tables
{
}
namespace SelneNo.FileFormats.Dxf.Sections.Utility
{
}
namespace SelneNo.FileFormats.Dxf.Tags
{
}
namespace SelneNo.FileFormats.Dxf.Twf
{
}
namespace SelneNo.FileFormats.Emf.Dtyp
{
}
namespace SelneNo.FileFormats.Emf.Dtyp.ColorSpaceStructs
{
}
namespace SelneNo.FileFormats.Emf.Dtyp.CommonDataStructures
{
}
namespace SelneNo.FileFormats.Emf.Dtyp.LogicalBrushStyles
{
}
namespace SelneNo.FileFormats.Emf.Dtyp.Structures
{
}
namespace SelneNo.FileFormats.Emf.Emf.Records.Misc
{
}
namespace SelneNo.FileFormats.Emf.Emf.Records.Primitives
{
}
namespace SelneNo.FileFormats.Emf.MetaFileRecords.Records
{
}
namespace SelneNo.FileFormats.Emf.MetaFiles
{
}
namespace SelneNo.FileFormats.Emf.MetaHelpers
{
}
namespace SelneNo.FileFormats.Emf.MetaObjects
{
}
namespace SelneNo.FileFormats.Emf.MetaObjects.ClassReader
{
}
namespace SelneNo.FileFormats.Eps.Cmap
{
}
namespace SelneNo.FileFormats.Eps.Decoders
{
}
namespace SelneNo.FileFormats.Eps.PostScript
{
}
namespace SelneNo.FileFormats.Eps.PostScript.Core
{
}
namespace SelneNo.FileFormats.Eps.PostScript.Fonts
{
}
namespace SelneNo.FileFormats.Eps.Updated
{
}
namespace SelneNo.FileFormats.Gif
{
}
namespace SelneNo.FileFormats.Gif.Blocks
{
}
namespace SelneNo.FileFormats.Jpeg2000.Interface
{
}
namespace SelneNo.FileFormats.Jpeg2000.OpenJpeg
{
}
namespace SelneNo.FileFormats.Photoshop
{
}
namespace SelneNo.FileFormats.Photoshop.Blocks
{
}
namespace SelneNo.FileFormats.Photoshop.Blocks.Resource
{
}
namespace SelneNo.FileFormats.Svg.Fonts.OpenType
{
}
namespace SelneNo.FileFormats.Svg.Fonts.SVG
{
}
namespace SelneNo.FileFormats.Svg.Fonts.WOFF
{
}
namespace SelneNo.FileFormats.Svg.Fonts.WOFF2
{
}
namespace SelneNo.FileFormats.Svg.StyleEnums
{
}
namespace SelneNo.FileFormats.Svg.StyleModel
{
}
namespace SelneNo.FileFormats.Svg.Svg2.Fonts
{
}
namespace SelneNo.FileFormats.Svg.TransformedNodes
{
}
namespace SelneNo.FileFormats.Svg.Vectorization
{
}
namespace SelneNo.FileFormats.Tga
{
}
namespace SelneNo.FileFormats.Tiff.Filters
{
}
namespace SelneNo.FileFormats.Tiff.Filters.Jbig2.Segments
{
}
namespace SelneNo.FileFormats.Tiff.Filters.TiffFpx
{
}
namespace SelneNo.FileFormats.Tiff.PhotometricInterpretations
{
}
namespace SelneNo.FileFormats.Tiff.PhotometricInterpretations.BlackIsZero
{
}
namespace SelneNo.FileFormats.Tiff.TiffTagTypes.Gps
{
}
namespace SelneNo.FileFormats.Tiff.Utils
{
}
namespace SelneNo.FileFormats.Ttf
{
}
namespace SelneNo.FileFormats.Web
{
}
namespace SelneNo.FileFormats.Webp
{
}
namespace SelneNo.FileFormats.Wmf.MetaFileInformation
{
}
namespace SelneNo.FileFormats.Wmf.Objects.EscapeRecords
{
}
namespace SelneNo.FileFormats.Wmf.Objects.Interface
{
}
namespace SelneNo.FileFormats.Wmf.Records
{
}
namespace SelneNo.FlatArray.Exceptions
{
}
namespace SelneNo.FontParsing.OpenType.Serialization
{
}
namespace SelneNo.Fonts
{
}
namespace SelneNo.Fonts.FontForge
{
}
namespace SelneNo.Fonts.TrueType
{
}
namespace SelneNo.FormatConverters
{
}
namespace SelneNo.GarmenixBuilder.Dib
{
}
namespace SelneNo.Helpers
{
}
namespace SelneNo.IO
{
}
namespace SelneNo.IO.StreamExtensions
{
}
namespace SelneNo.ImagePalette
{
}
namespace SelneNo.Internal.Bitworks
{
}
namespace SelneNo.Internal.Bunch.Bytes
{
}
namespace SelneNo.Internal.Ext
{
}
namespace SelneNo.Internal.SixLabors.ImageSharp
{
}
namespace SelneNo.Internal.SixLabors.ImageSharp.Formats
{
}
namespace SelneNo.MemoryManagement
{
}
namespace SelneNo.Metadata
{
}
namespace SelneNo.Progress
{
}
namespace SelneNo.Shapes.Svg
{
}
namespace SelneNo.Watermark.Methods
{
}
namespace SelneNo.Watermark.Utils
{
}
namespace SelneNo.Xmp.Schemas.Dicom
{
}
namespace SelneNo.Xmp.Schemas.XmpBaseSchema
{
}
namespace SelneNo.Xmp.Schemas.Xmpbj
{
}
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects.Bitmap
{
}
namespace SelneNo.FileFormats.Wmf.Graphics
{
}
namespace SelneNo.FileFormats.Png
{
}
namespace SelneNo.FileFormats.Png.Chunks
{
}
namespace SelneNo.FileFormats.Psd.Layers
{
}
namespace SelneNo.FileFormats.Psd.Layers.LayerResources
{
}
namespace SelneNo.FileFormats.Psd.Layers.FillSettings
{
}
namespace SelneNo.FileFormats.Psd.Layers.Adjustments
{
}
namespace SelneNo.FileFormats.Psd.Layers.SmartObjects
{
}
namespace SelneNo.FileFormats.Psd.Layers.Resources.ImageResources
{
}
namespace SelneNo.FileFormats.Psd.Projective
{
}
namespace SelneNo.FileFormats.Emf.EmfPlus.Constants
{
}
namespace SelneNo.FileFormats.Emf.EmfPlus.Records.Constants
{
}
