/*
 * Plays a chord record against a renderer, drawing it from its bounding rectangle and two radial
 * points, and throws ArgumentException for any other record type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ChordRecordHandler : WmfRecordHandler
{
    public override void Play(WmfObject metaObject, bool select, IPositionable renderer)
    {
        WmfChord chord = metaObject as WmfChord;
        if (chord == null)
        {
            throw new ArgumentException(this.GetType().Name + " or derivatives can't process given meta object:" + metaObject.GetType().Name);
        }

        // In select mode only the position is set from the rectangle, and nothing is drawn.
        if (select)
        {
            renderer.SetPosition(chord.Rectangle);
            return;
        }

        renderer.GetDrawingManager().DrawChord(chord.Rectangle, chord.Radial1, chord.Radial2);
    }
}
