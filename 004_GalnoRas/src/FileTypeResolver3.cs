/*
 * Maps file names to FileType values by extension, using a dictionary filled once from
 * FileType.AllTypes.
 */
using System.Collections.Generic;
using GalnoRas.Search.Results;
using FileType = GalnoRas.Search.Results.FileType;

internal sealed class FileTypeResolver3 {
    private readonly Dictionary<string, FileType> fileTypesByExtension = new Dictionary<string, FileType>();

    internal FileTypeResolver3() {
        // The loop starts at index 1, so the first entry of AllTypes gets no mapping.
        for (var index = 1; index < FileType.AllTypes.Length; index++) {
            AddFileType(FileType.AllTypes[index]);
        }
    }

    public FileType ResolveFileType(string fileName) {
        var dotIndex = fileName.LastIndexOf('.');
        if (dotIndex < 0) {
            return FileType.Unknown;
        }

        // The dot is kept, so "Scan.TIFF" looks up ".tiff" and keys must be stored in that form; a
        // name ending in a dot looks up ".".
        var extension = fileName.Substring(dotIndex, fileName.Length - dotIndex).ToLowerInvariant();
        if (!fileTypesByExtension.ContainsKey(extension)) {
            return FileType.Unknown;
        }

        return fileTypesByExtension[extension];
    }

    private void AddFileType(FileType fileType) {
        // Dictionary.Add throws ArgumentException if two types share an extension.
        fileTypesByExtension.Add(fileType.Extension, fileType);
    }
}
