/*
 * Turns an image object into an ImageFormat2 value by cutting the last seven characters off its
 * runtime class name and reading the rest as an enum member name.
 */
using System;

sealed class CodecKindResolver : DefaultOptions4 {
    internal CodecKindResolver(ImageBase image) {
        bhq = image;
    }
    internal ImageFormat2 ResolveKind() {
        String typeName = bhq.GetType().Name;
        if (typeName.Length < 7) {
            throw new CodecException2(typeName + StringTable.d(2013405612));
        }
        // A ten-character class name keeps only its first three characters.
        String kindName = typeName.Substring(0, typeName.Length - 7);
        // Checking first turns an unknown member name into CodecException2 before Enum.Parse runs.
        if (!Enum.IsDefined(typeof(ImageFormat2), kindName)) {
            throw new CodecException2(typeName + StringTable.d(2013405612));
        }
        return (ImageFormat2)Enum.Parse(typeof(ImageFormat2), kindName);
    }
}
