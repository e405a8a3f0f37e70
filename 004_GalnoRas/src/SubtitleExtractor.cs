/*
 * Pulls text subtitles out of Matroska clusters and attaches them to their tracks. Process runs
 * three steps, and the order matters: PrepareTracks builds the subtitles dictionary, ReadClusters
 * walks each cluster's children for blocks, and AssignSubtitles hands each collected list to its
 * track as an array. ReadClusters depends on the dictionary created in PrepareTracks, so it fails
 * if run first. A block is kept only if its track number is a key in the dictionary, and only
 * S_TEXT/UTF8 tracks get keys.
 */
#pragma warning disable

using global::System;
using global::System.Collections.Generic;
using global::System.Text;
using global::GalnoRas.Metadata.Formats.Video;

internal sealed class SubtitleExtractor
{
    private readonly List<MatroskaSubtitleTrack> tracks;

    private readonly List<ChildContainer> clusters;

    private readonly ulong timecodeScale;

    /// <summary>
    /// Keyed by track number and null until PrepareTracks runs.
    /// </summary>
    private Dictionary<ulong, System.Collections.Generic.List<MatroskaSubtitle>> subtitles;

    public SubtitleExtractor(System.Collections.Generic.List<MatroskaSubtitleTrack> tracks, System.Collections.Generic.List<ChildContainer> clusters, ulong timecodeScale)
    {
        this.tracks = tracks;
        this.clusters = clusters;
        this.timecodeScale = timecodeScale;
    }

    public void Process()
    {
        this.PrepareTracks();
        this.ReadClusters();
        this.AssignSubtitles();
    }

    private void PrepareTracks()
    {
        this.subtitles = new Dictionary<ulong, System.Collections.Generic.List<MatroskaSubtitle>>();
        foreach (MatroskaSubtitleTrack track in tracks)
        {
            switch (track.CodecID)
            {
                case "S_TEXT/UTF8":
                    // Dictionary.Add throws on a duplicate key, so two UTF-8 tracks with the same
                    // number stop processing here.
                    this.subtitles.Add(track.TrackNumber, new System.Collections.Generic.List<MatroskaSubtitle>());
                    break;

                // These codecs get no list, so AddSubtitle drops their blocks.
                case "S_TEXT/SSA":
                case "S_TEXT/ASS":
                case "S_TEXT/WEBVTT":
                case "S_TEXT/USF":
                case "S_IMAGE/BMP":
                case "S_VOBSUB":
                case "S_KATE":
                    break;
            }
        }
    }

    private void ReadClusters()
    {
        foreach (ChildContainer cluster in clusters)
        {
            UnsignedLongField timecodeField = cluster.FindChild(231L) as UnsignedLongField;
            // A cluster without a child 231 timecode field is treated as starting at 0.
            long clusterTimecode = (timecodeField != null) ? (long)timecodeField.Compute() : 0L;
            ulong timecode = (ulong)clusterTimecode;
            foreach (ResourceItem item in cluster.Children())
            {
                BinaryValue block = null;
                ulong duration = 0uL;
                // An item at 160 is a group: its block is child 161 and its optional duration is
                // child 155. An item at 163 is a bare block, so its duration stays 0.
                if (item.StartOffset() == 160L)
                {
                    ChildContainer group = item as ChildContainer;
                    if (group != null)
                    {
                        block = (group.FindChild(161L) as BinaryValue);
                        UnsignedLongField durationField = group.FindChild(155L) as UnsignedLongField;
                        if (durationField != null)
                        {
                            duration = durationField.Compute();
                        }
                    }
                }
                else if (item.StartOffset() == 163L)
                {
                    block = (item as BinaryValue);
                }
                if (block != null)
                {
                    this.AddSubtitle(block, duration, timecode);
                }
            }
        }
    }

    private void AddSubtitle(BinaryValue block, ulong duration, ulong clusterTimecode)
    {
        BlockData data = block.GetValue() as BlockData;
        if (data == null)
        {
            return;
        }
        ulong trackNumber = data.GetTrackNumber();
        // Blocks from tracks without a list are skipped silently.
        if (!this.subtitles.ContainsKey(trackNumber))
        {
            return;
        }
        // The start is the cluster timecode plus the block's own offset. For example, 1000 plus
        // 250 gives 1250 units, which TimeUtil.ToTimeSpan converts using timecodeScale.
        TimeSpan ts = TimeUtil.ToTimeSpan(clusterTimecode + (ulong)data.GetTimecode(), timecodeScale);
        TimeSpan ts2 = TimeUtil.ToTimeSpan(duration, timecodeScale);
        // Invalid UTF-8 bytes become replacement characters instead of throwing.
        string text = Encoding.UTF8.GetString(data.GetData());
        this.subtitles[trackNumber].Add(new MatroskaSubtitle(ts, ts2, text));
    }

    private void AssignSubtitles()
    {
        foreach (MatroskaSubtitleTrack matroskaSubtitleTrack in tracks)
        {
            System.Collections.Generic.List<MatroskaSubtitle> list;
            if (this.subtitles.TryGetValue(matroskaSubtitleTrack.TrackNumber, out list))
            {
                // Tracks that have no list never get SetSubtitles called. A UTF-8 track with no
                // blocks receives an empty array.
                matroskaSubtitleTrack.SetSubtitles(list.ToArray());
            }
        }
    }
}
