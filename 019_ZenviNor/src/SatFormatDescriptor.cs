/*
 * Describes SAT support: it reports the SAT edition and file format, and gives a new
 * SatImageLoader as the probe on each call.
 */
using System.Collections.Generic;

internal sealed class SatFormatDescriptor : FormatLoaderBase
{
[System.Runtime.CompilerServices.SpecialName]
	public override ProductEdition[] GetSegments()
{
return new ProductEdition[]{ProductEdition.SAT};}
[System.Runtime.CompilerServices.SpecialName]
	public override List<ZenviNor.FileFormat> GetFormats()
{
return new List<ZenviNor.FileFormat>(){ZenviNor.FileFormat.SAT};}
	public override IImageLoader2 GetProbe()
{
IImageLoader2 loader = new SatImageLoader();return loader;}
}
