/*
 * Exposes an MPEG audio package through a single read-only member.
 */
using GalnoRas.Metadata.Formats.Mpeg;

internal interface IMpegAudioHolder
{
	MpegAudioPackage MpegAudio();
}
