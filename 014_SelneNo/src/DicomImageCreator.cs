using SelneNo.ImageOptions;using SelneNo.FileFormats.Dicom;internal sealed class DicomImageCreator:SelneNo.IImageCreator{public 
SelneNo.Image Create(SelneNo.StreamContainer stream,SelneNo.ImageOptionsBase createOptions,int width,int height){DicomOptions options=null;return new DicomImage(options,
width,height);}}
