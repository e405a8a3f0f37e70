/*
 * Defines a buffer-processor contract that adds one operation taking a MemoryStream on top of the
 * two processor interfaces it extends, so an implementer must satisfy all three.
 */
using System.IO;

internal interface IMemoryBufferProcessor : SelneNo.IAdvancedBufferProcessor, SelneNo.IBufferProcessor
{
    void ProcessStream(MemoryStream buffer);
}
