/// <summary>
/// Derives two extra colours from two endpoint colours using integer channel arithmetic, which
/// truncates. In three-colour mode the first output is the channel average and the second is
/// FromArgb(0,0,0,0). Otherwise the outputs are the one-third and two-thirds blends: red 0 and 255
/// give 85 and 170.
/// </summary>
internal static class ColorBlender{public static void BlendColors(bool threeColorMode,SelneNo.Color
 color0,SelneNo.Color color1,out SelneNo.Color color2,out SelneNo.Color color3){if(threeColorMode){Average(color0,color1,out color2);color3=SelneNo.Color.FromArgb(0,0,0,0);}else{InterpolateThirds(
color0,color1,out color2,out color3);}}private static void InterpolateThirds(SelneNo.Color first,SelneNo.Color second,out SelneNo.Color nearFirst,out SelneNo.Color nearSecond){nearFirst=SelneNo.Color.FromArgb
((byte)((first.R*2+second.R)/3),(byte)((first.G*2+second.G)/3),(byte)((first.B*2+second.B)/3));nearSecond=SelneNo.Color.FromArgb((byte)((first.R+second.R*2)/3),(byte)((first.G+second.G*2)/3),(byte)((first.B+
second.B*2)/3));}private static void Average(SelneNo.Color first,SelneNo.Color second,out SelneNo.Color middle){middle=SelneNo.Color.FromArgb((byte)((first.
R+second.R)/2),(byte)((first.G+second.G)/2),(byte)((first.B+second.B)/2));}}
