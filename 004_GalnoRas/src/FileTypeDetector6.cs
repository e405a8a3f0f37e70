/*
 * Detects a stream's file type with a detector that takes a password, passing an empty one when
 * the options are null or carry none. Any exception during detection leaves the result Undefined.
 * An Undefined result falls back to DetectFormat with the same stream and options; any other
 * result is mapped to a FileType.
 */
using System;
using System.IO;
using GalnoRas.Merger.Domain;
using GalnoRas.Merger.Domain.Options;

internal sealed class FileTypeDetector6 : FileTypeDetector9
{
    public override GalnoRas.Merger.Domain.FileType __nedf27dec2a94d30741d30d1e(Stream stream, ILoadOptions loadOptions)
    {
	    var detector = new FileFormatDetector();
	    var input = new StreamSource(stream);
	    var format = DocumentFormat2.Undefined;
	    try
	    {
			var newPassword = "";
			if (loadOptions != null && !String.IsNullOrEmpty(loadOptions.Password))
			    newPassword = loadOptions.Password;
			format = detector.DetectWithPassword(input, newPassword);
	    }
	    catch (Exception)	   
	    { }
	    if (format != DocumentFormat2.Undefined)
		    return FileTypeMapping.ToFileType(format);
	    return DetectFormat(stream, loadOptions);
    }
}
