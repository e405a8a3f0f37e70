/*
 * Reads Photoshop image resource blocks from a JPEG's APP13 segment, found by its "Photoshop
 * 3.0\0" signature through the segment helpers of the JpegSegmentWriter base. Every path that
 * collects such segments throws if it finds more than one. Resources returns an empty array when
 * the segment is missing. GetPhotoshopSegment returns the existing segment or writes a new one
 * holding only the signature.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Image;

internal class ImageResourceReader : JpegSegmentWriter, IImageResources, IAtomContainer
{
	public bool HasResources()
	{
		return Resources().Length != 0;
	}

	public ImageResourceBlock[] Resources()
	{
		return ReadImageResourceBlocks()?.ResourceBlocks().ToArray() ?? new ImageResourceBlock[0];
	}

	public bool HasPhotoshopSegment()
	{
		// Only checks for existence; unlike the other lookups it does not reject duplicate
		// segments.
		return FindSegment(JpegMarker.App13, "Photoshop 3.0\0") != null;
	}

	public void Reload()
	{
		List<SegmentEntry> segments = FindSegments(JpegMarker.App13, "Photoshop 3.0\0");
		if (segments.Count != 0)
		{
			EnsureSingleSegment(segments);
			// The length is refreshed only when exactly one segment exists; with none, nothing
			// happens.
			UpdateSegmentLength(segments[0]);
		}
	}

	protected SegmentEntry GetPhotoshopSegment()
	{
		List<SegmentEntry> segments = ReadSegments();
		List<SegmentEntry> photoshopSegments = FilterSegments(segments, JpegMarker.App13, "Photoshop 3.0\0");
		if (photoshopSegments.Count > 0)
		{
			EnsureSingleSegment(photoshopSegments);
			return photoshopSegments[0];
		}
		// The insert offset is chosen from the existing segments with reference to the APP0 and
		// APP1 markers.
		long offset = FindInsertOffset(segments, new List<JpegMarker> { JpegMarker.App0, JpegMarker.App1 });
		return WriteSegment(offset, JpegMarker.App13, JpegSegmentWriter.Utf8.GetBytes("Photoshop 3.0\0"));
	}

	protected PhotoshopDataSegment ReadImageResourceBlocks()
	{
		List<SegmentEntry> segments = FindSegments(JpegMarker.App13, "Photoshop 3.0\0");
		if (segments.Count > 0)
		{
			EnsureSingleSegment(segments);
			SegmentEntry segment = segments[0];
			ImageResourceSection section = new ImageResourceSection(ActiveStream());
			// The 14 bytes equal the signature length, 13 characters plus the terminating zero.
			// Blocks therefore start 14 bytes past GetPayloadEnd, and their length is the payload
			// length minus those 14.
			List<ImageResourceBlock> imageResources = section.ReadBlocks(segment.GetPayloadEnd() + 14, segment.GetPayloadLength() - 14);
			return new PhotoshopDataSegment(segment.Offset(), imageResources, segment.Length());
		}
		return null;
	}

	private void EnsureSingleSegment(List<SegmentEntry> segments)
	{
		if (segments.Count > 1)
		{
			throw new GalnoRasMetadataException("JPEG contains more than one Photoshop segment. Multiple Photoshop segments are not supported at this moment");
		}
	}
}
