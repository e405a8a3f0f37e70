/*
 * Plays a WMF round-rectangle record. The preparation pass only sets the playback position from
 * its rectangle, and the drawing pass renders it with corner sizes truncated to integers.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfRoundRectRenderer : WmfRecordHandler
{
    public override void Play(WmfObject record, bool preparingToPlayback, IPositionable playback)
    {
        var of = record as WmfRoundRect;
        if (of == null) throw new ArgumentException(this.GetType().Name + ": " + record.GetType().Name);

        if (preparingToPlayback)
        {
            playback.SetPosition(of.Rectangle);
        }
        else
        {
            playback.GetRenderer().DrawRoundRectangle(of.Rectangle, new Size((int)of.Width, (int)of.Height));
        }
    }
}
