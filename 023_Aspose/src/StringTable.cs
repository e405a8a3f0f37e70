/// <summary>
/// Holds a fixed table of strings.
/// </summary>
internal static class StringTable
{
  #region private data and initialization static members

  /// <summary>
  /// Built once by the static constructor and shared by every caller through GetStrings.
  /// </summary>
  private static string[] _colorNames;

  static StringTable()
  {
    // The array is filled in the order shown, so each string's index is its position in this list.
    _colorNames = new[]
                    {
                      ResourceCache.Lookup(596702402), ResourceCache.Lookup(596689095), ResourceCache.Lookup(596689099), ResourceCache.Lookup(596688956), ResourceCache.Lookup(596688943), ResourceCache.Lookup(596688924),
                      ResourceCache.Lookup(596688897), ResourceCache.Lookup(596689011), ResourceCache.Lookup(596688995), ResourceCache.Lookup(596688976), ResourceCache.Lookup(596688960), ResourceCache.Lookup(596689841),
                      ResourceCache.Lookup(596689824), ResourceCache.Lookup(596689815), ResourceCache.Lookup(596689819), ResourceCache.Lookup(596689804), ResourceCache.Lookup(596689905), ResourceCache.Lookup(596689893),
                      ResourceCache.Lookup(596689896), ResourceCache.Lookup(596689886), ResourceCache.Lookup(596689860), ResourceCache.Lookup(596689864), ResourceCache.Lookup(596689727), ResourceCache.Lookup(596689698),
                      ResourceCache.Lookup(596689704), ResourceCache.Lookup(596689692), ResourceCache.Lookup(596689664), ResourceCache.Lookup(596689783), ResourceCache.Lookup(596689787), ResourceCache.Lookup(596689771),
                      ResourceCache.Lookup(596689758), ResourceCache.Lookup(596689730), ResourceCache.Lookup(596689588), ResourceCache.Lookup(596689575), ResourceCache.Lookup(596689580), ResourceCache.Lookup(596689556),
                      ResourceCache.Lookup(596689564), ResourceCache.Lookup(596689540), ResourceCache.Lookup(596689548), ResourceCache.Lookup(596689652), ResourceCache.Lookup(596689660), ResourceCache.Lookup(596689636),
                      ResourceCache.Lookup(596689644), ResourceCache.Lookup(596689620), ResourceCache.Lookup(596689628), ResourceCache.Lookup(596689604), ResourceCache.Lookup(596689612), ResourceCache.Lookup(596689460),
                      ResourceCache.Lookup(596689468), ResourceCache.Lookup(596689444), ResourceCache.Lookup(596689452), ResourceCache.Lookup(596689428), ResourceCache.Lookup(596689436), ResourceCache.Lookup(596689412),
                      ResourceCache.Lookup(596689420), ResourceCache.Lookup(596689524), ResourceCache.Lookup(596689532), ResourceCache.Lookup(596689508), ResourceCache.Lookup(596689516), ResourceCache.Lookup(596689492),
                      ResourceCache.Lookup(596689500), ResourceCache.Lookup(596689482), ResourceCache.Lookup(596690362), ResourceCache.Lookup(596690345), ResourceCache.Lookup(596690311), ResourceCache.Lookup(596690420),
                      ResourceCache.Lookup(596690404), ResourceCache.Lookup(596690412), ResourceCache.Lookup(596690388), ResourceCache.Lookup(596690396), ResourceCache.Lookup(596690372), ResourceCache.Lookup(596690380),
                      ResourceCache.Lookup(596695944), ResourceCache.Lookup(596690228), ResourceCache.Lookup(596690236), ResourceCache.Lookup(596690212), ResourceCache.Lookup(596690220), ResourceCache.Lookup(596690196),
                      ResourceCache.Lookup(596690204), ResourceCache.Lookup(596690180), ResourceCache.Lookup(596690188), ResourceCache.Lookup(596690292), ResourceCache.Lookup(596690300), ResourceCache.Lookup(596690276),
                      ResourceCache.Lookup(596690284), ResourceCache.Lookup(596690260), ResourceCache.Lookup(596690268), ResourceCache.Lookup(596690244), ResourceCache.Lookup(596690252), ResourceCache.Lookup(596690100),
                      ResourceCache.Lookup(596690108), ResourceCache.Lookup(596690084), ResourceCache.Lookup(596690092), ResourceCache.Lookup(596690076), ResourceCache.Lookup(596690050), ResourceCache.Lookup(596690163),
                      ResourceCache.Lookup(596690144), ResourceCache.Lookup(596690129), ResourceCache.Lookup(596690116), ResourceCache.Lookup(596689975), ResourceCache.Lookup(596689958), ResourceCache.Lookup(596689964),
                      ResourceCache.Lookup(596689937), ResourceCache.Lookup(596689923), ResourceCache.Lookup(596690034), ResourceCache.Lookup(596690016), ResourceCache.Lookup(596690015), ResourceCache.Lookup(596689995),
                      ResourceCache.Lookup(596690855), ResourceCache.Lookup(596690832), ResourceCache.Lookup(596690841), ResourceCache.Lookup(596690830), ResourceCache.Lookup(596690931), ResourceCache.Lookup(596690916),
                      ResourceCache.Lookup(596690900), ResourceCache.Lookup(596690881), ResourceCache.Lookup(596690737), ResourceCache.Lookup(596690722), ResourceCache.Lookup(596690719), ResourceCache.Lookup(596690698),
                      ResourceCache.Lookup(596690790), ResourceCache.Lookup(596690771), ResourceCache.Lookup(596690754), ResourceCache.Lookup(596690608), ResourceCache.Lookup(596690607), ResourceCache.Lookup(596690579),
                      ResourceCache.Lookup(596690567), ResourceCache.Lookup(596690676), ResourceCache.Lookup(596690680), ResourceCache.Lookup(596690669), ResourceCache.Lookup(596690641), ResourceCache.Lookup(596690625),
                      ResourceCache.Lookup(596690480), ResourceCache.Lookup(596690471), ResourceCache.Lookup(596690473), ResourceCache.Lookup(596690436), ResourceCache.Lookup(596690441), ResourceCache.Lookup(596690557),
                      ResourceCache.Lookup(596690542), ResourceCache.Lookup(596690519), ResourceCache.Lookup(596690501), ResourceCache.Lookup(596691382), ResourceCache.Lookup(596691387), ResourceCache.Lookup(596691360),
                      ResourceCache.Lookup(596691359), ResourceCache.Lookup(596691332), ResourceCache.Lookup(596691447), ResourceCache.Lookup(596691448), ResourceCache.Lookup(596691437), ResourceCache.Lookup(596691410),
                      ResourceCache.Lookup(596692634), ResourceCache.Lookup(596703107), ResourceCache.Lookup(596703216), ResourceCache.Lookup(596703225), ResourceCache.Lookup(596703209), ResourceCache.Lookup(596692942),
                      ResourceCache.Lookup(596703199), ResourceCache.Lookup(596703183), ResourceCache.Lookup(596692945), ResourceCache.Lookup(596703027), ResourceCache.Lookup(596703012), ResourceCache.Lookup(596702996),
                      ResourceCache.Lookup(596703001), ResourceCache.Lookup(596692784), ResourceCache.Lookup(596692616), ResourceCache.Lookup(596702989), ResourceCache.Lookup(596703098), ResourceCache.Lookup(596703086),
                      ResourceCache.Lookup(596703060), ResourceCache.Lookup(596692710), ResourceCache.Lookup(596701802), ResourceCache.Lookup(596703047), ResourceCache.Lookup(596703048), ResourceCache.Lookup(596702886),
                      ResourceCache.Lookup(596702870), ResourceCache.Lookup(596702875), ResourceCache.Lookup(596702863), ResourceCache.Lookup(596702960), ResourceCache.Lookup(596702947), ResourceCache.Lookup(596702932),
                      ResourceCache.Lookup(596702914), ResourceCache.Lookup(596702770), ResourceCache.Lookup(596702759), ResourceCache.Lookup(596702760), ResourceCache.Lookup(596702726), ResourceCache.Lookup(596702838),
                      ResourceCache.Lookup(596702843), ResourceCache.Lookup(596702828), ResourceCache.Lookup(596702801), ResourceCache.Lookup(596702799), ResourceCache.Lookup(596703679), ResourceCache.Lookup(596703648),
                      ResourceCache.Lookup(596703637), ResourceCache.Lookup(596703622), ResourceCache.Lookup(596703627), ResourceCache.Lookup(596703737), ResourceCache.Lookup(596703721), ResourceCache.Lookup(596703706),
                      ResourceCache.Lookup(596703695), ResourceCache.Lookup(596703551), ResourceCache.Lookup(596703520), ResourceCache.Lookup(596703509), ResourceCache.Lookup(596703491), ResourceCache.Lookup(596703603),
                      ResourceCache.Lookup(596703588), ResourceCache.Lookup(596703592), ResourceCache.Lookup(596703581), ResourceCache.Lookup(596703564), ResourceCache.Lookup(596703409), ResourceCache.Lookup(596703407),
                      ResourceCache.Lookup(596703391), ResourceCache.Lookup(596703360), ResourceCache.Lookup(596703477), ResourceCache.Lookup(596703459), ResourceCache.Lookup(596703443), ResourceCache.Lookup(596703428),
                      ResourceCache.Lookup(596703433), ResourceCache.Lookup(596703290), ResourceCache.Lookup(596703272), ResourceCache.Lookup(596703256), ResourceCache.Lookup(596703245), ResourceCache.Lookup(596703358),
                      ResourceCache.Lookup(596703331), ResourceCache.Lookup(596703316), ResourceCache.Lookup(596703298), ResourceCache.Lookup(596704178), ResourceCache.Lookup(596704167), ResourceCache.Lookup(596704168),
                      ResourceCache.Lookup(596704152), ResourceCache.Lookup(596691395), ResourceCache.Lookup(596691249), ResourceCache.Lookup(596691241), ResourceCache.Lookup(596691202), ResourceCache.Lookup(596691327),
                      ResourceCache.Lookup(596691304), ResourceCache.Lookup(596691289), ResourceCache.Lookup(596691121), ResourceCache.Lookup(596704141), ResourceCache.Lookup(596691075), ResourceCache.Lookup(596691196),
                      ResourceCache.Lookup(596691179), ResourceCache.Lookup(596691161), ResourceCache.Lookup(596690999), ResourceCache.Lookup(596690979), ResourceCache.Lookup(596690974), ResourceCache.Lookup(596690957),
                      ResourceCache.Lookup(596691067), ResourceCache.Lookup(596691031), ResourceCache.Lookup(596691011), ResourceCache.Lookup(596691902), ResourceCache.Lookup(596691882), ResourceCache.Lookup(596691840),
                      ResourceCache.Lookup(596691965), ResourceCache.Lookup(596691945), ResourceCache.Lookup(596691929), ResourceCache.Lookup(596691913), ResourceCache.Lookup(596691748), ResourceCache.Lookup(596691732),
                      ResourceCache.Lookup(596691716), ResourceCache.Lookup(596691828), ResourceCache.Lookup(596691812), ResourceCache.Lookup(596691796), ResourceCache.Lookup(596691780), ResourceCache.Lookup(596691636),
                      ResourceCache.Lookup(596691620), ResourceCache.Lookup(596691604), ResourceCache.Lookup(596691588), ResourceCache.Lookup(596691597), ResourceCache.Lookup(596691699), ResourceCache.Lookup(596691705),
                      ResourceCache.Lookup(596691665), ResourceCache.Lookup(596691510), ResourceCache.Lookup(596691488), ResourceCache.Lookup(596691485), ResourceCache.Lookup(596691466), ResourceCache.Lookup(596691583),
                      ResourceCache.Lookup(596691552), ResourceCache.Lookup(596691541), ResourceCache.Lookup(596691526), ResourceCache.Lookup(596691531), ResourceCache.Lookup(596692412), ResourceCache.Lookup(596692385),
                      ResourceCache.Lookup(596692370), ResourceCache.Lookup(596692359), ResourceCache.Lookup(596692360), ResourceCache.Lookup(596692477), ResourceCache.Lookup(596692462), ResourceCache.Lookup(596692435),
                      ResourceCache.Lookup(596692420), ResourceCache.Lookup(596692425), ResourceCache.Lookup(596692282), ResourceCache.Lookup(596692271), ResourceCache.Lookup(596692240), ResourceCache.Lookup(596692229),
                      ResourceCache.Lookup(596692342), ResourceCache.Lookup(596692347), ResourceCache.Lookup(596692332), ResourceCache.Lookup(596692305), ResourceCache.Lookup(596692290), ResourceCache.Lookup(596692151),
                      ResourceCache.Lookup(596692152), ResourceCache.Lookup(596692116), ResourceCache.Lookup(596692100), ResourceCache.Lookup(596692105), ResourceCache.Lookup(596692198), ResourceCache.Lookup(596692176),
                      ResourceCache.Lookup(596692175), ResourceCache.Lookup(596692029), ResourceCache.Lookup(596692011), ResourceCache.Lookup(596691993), ResourceCache.Lookup(596692085), ResourceCache.Lookup(596692066),
                      ResourceCache.Lookup(596692051), ResourceCache.Lookup(596692044), ResourceCache.Lookup(596692922), ResourceCache.Lookup(596692907), ResourceCache.Lookup(596692868), ResourceCache.Lookup(596692978),
                      ResourceCache.Lookup(596692962), ResourceCache.Lookup(596692780), ResourceCache.Lookup(596692740), ResourceCache.Lookup(596692852), ResourceCache.Lookup(596692835), ResourceCache.Lookup(596692817),
                      ResourceCache.Lookup(596692812), ResourceCache.Lookup(596692671), ResourceCache.Lookup(596692655), ResourceCache.Lookup(596692690), ResourceCache.Lookup(596692673), ResourceCache.Lookup(596692540),
                      ResourceCache.Lookup(596692522), ResourceCache.Lookup(596692486), ResourceCache.Lookup(596692594), ResourceCache.Lookup(596692577), ResourceCache.Lookup(596692572), ResourceCache.Lookup(596692554),
                      ResourceCache.Lookup(596701624), ResourceCache.Lookup(596701588), ResourceCache.Lookup(596701571), ResourceCache.Lookup(596701694), ResourceCache.Lookup(596701676), ResourceCache.Lookup(596701656),
                      ResourceCache.Lookup(596701492), ResourceCache.Lookup(596701475), ResourceCache.Lookup(596701470), ResourceCache.Lookup(596701451), ResourceCache.Lookup(596701540), ResourceCache.Lookup(596701520),
                      ResourceCache.Lookup(596701518), ResourceCache.Lookup(596701372), ResourceCache.Lookup(596701335), ResourceCache.Lookup(596701317), ResourceCache.Lookup(596701438), ResourceCache.Lookup(596701423),
                      ResourceCache.Lookup(596701393), ResourceCache.Lookup(596701389), ResourceCache.Lookup(596701243), ResourceCache.Lookup(596701225), ResourceCache.Lookup(596701184), ResourceCache.Lookup(596701309),
                      ResourceCache.Lookup(596701291), ResourceCache.Lookup(596701273), ResourceCache.Lookup(596702128), ResourceCache.Lookup(596702125), ResourceCache.Lookup(596702108), ResourceCache.Lookup(596702090),
                      ResourceCache.Lookup(596702200), ResourceCache.Lookup(596702166), ResourceCache.Lookup(596702145), ResourceCache.Lookup(596702015), ResourceCache.Lookup(596701992), ResourceCache.Lookup(596701978),
                      ResourceCache.Lookup(596701960), ResourceCache.Lookup(596702054), ResourceCache.Lookup(596702036), ResourceCache.Lookup(596702031), ResourceCache.Lookup(596701880), ResourceCache.Lookup(596701846),
                      ResourceCache.Lookup(596701831), ResourceCache.Lookup(596704254), ResourceCache.Lookup(596704224), ResourceCache.Lookup(596704210), ResourceCache.Lookup(596704196), ResourceCache.Lookup(596704054),
                      ResourceCache.Lookup(596704058), ResourceCache.Lookup(596704033), ResourceCache.Lookup(596704020), ResourceCache.Lookup(596704024), ResourceCache.Lookup(596704013), ResourceCache.Lookup(596704127),
                      ResourceCache.Lookup(596704099)
                    };
  }

  #endregion

  /// <summary>
  /// Returns the table of strings.
  /// </summary>
  public static string[] GetStrings()
  {
    // Returns the shared array itself, so a change made by one caller is seen by all later
    // callers.
    return _colorNames;
  }
}
