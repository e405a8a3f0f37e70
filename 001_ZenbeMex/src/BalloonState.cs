/*
 * Holds balloon display settings whose defaults are set where the fields are declared; the empty
 * constructor adds nothing, so a new instance starts disabled, aligned Outside, 0.576 wide and
 * with no author colors.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using System.Collections.Generic;

internal sealed class BalloonState
{
    private bool isEnabled;
    private bool showRevisions;
    private bool showComments;
    private ShowInBalloons showInBalloons;
    private readonly TabLeader2[] leaders = new TabLeader2[] { TabLeader2.ewkn, TabLeader2.ewko, TabLeader2.ewkp, TabLeader2.ewkq, TabLeader2.ewkr, TabLeader2.ewkl, TabLeader2.ewkm };
    private HorizontalAlignment alignment = HorizontalAlignment.Outside;
    private float balloonWidth = 0.576f;
    /// <summary>
    /// Per-author colors keyed by author string, starting empty.
    /// </summary>
    private readonly Dictionary<string, ColorValue2> authorColors = new Dictionary<string, ColorValue2>();
    private ColorValue2 primaryColor = ColorConverter3.epqs;
    private ColorValue2 secondaryColor = ColorConverter3.epqu;
    private ColorValue2 tertiaryColor = ColorConverter3.epqt;
    public BalloonState()
    {
    }
}
