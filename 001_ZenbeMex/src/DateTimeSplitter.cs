/*
 * Holds a color as hue, saturation and lightness fractions and converts to and from ColorValue2
 * RGB by two routes. One is floating point, through the ColorValue2 constructor and HslToRgb; the
 * other is integer arithmetic on a 0–240 scale with rounding, through FromRgb and ToRgbRounded.
 * Each route has its own HueToRgb overload. Distance unpacks two packed RGB ints and compares them
 * through the floating route.
 */
using System;

sealed class DateTimeSplitter
{
    double hue;
double saturation;
double lightness;

    /// <summary>
    /// Goes through the setters, so each component is passed with bounds 0 and 1 to MathUtil.efpg;
    /// the ColorValue2 constructor assigns the fields directly instead.
    /// </summary>
    public DateTimeSplitter(double hue, double saturation, double lightness)
{
this.SetHue(hue);
this.SetSaturation(saturation);
SetLightness(lightness);}

    public DateTimeSplitter(ColorValue2 color)
{
// Hue is found in sixths of a turn and then divided by 6, and grays get hue and saturation 0. Pure
// red gives max 1, min 0, lightness 0.5, saturation 1/(1+0)=1 and hue 0; pure green gives hue
// 0+2=2, so 1/3.
var red=color.GetRed()/255D;var green=color.GetGreen()/255D;var blue=color.GetBlue()/255D;var max=Math.Max(Math.Max(red,green),blue);var min=Math.Min(Math.Min(red,green),blue);var mid=(max+min)/2D; lightness=mid; hue=mid;saturation=mid;if(max==min){hue=0;saturation=0;}else{double delta=max-min;saturation=lightness>0.5?delta/(2-max-min):delta/(max+min);if(red==max)hue=(green-blue)/delta+(green<blue?6:0);else if(green==max)hue=(blue-red)/delta+2;else if(blue==max)hue=(red-green)/delta+4;}hue/=6;}

    public static DateTimeSplitter FromRgb(ColorValue2 color)
{
    int max,min,hue;

    var red=color.GetRed();var green=color.GetGreen();var blue=color.GetBlue();

    max=Math.Max(Math.Max(red,green),blue);
    min=Math.Min(Math.Min(red,green),blue);

    // Adding half the divisor before dividing rounds to nearest. Pure red gives lightness
    // (61200+255)/510=120 and saturation (61200+127)/255=240; the green and blue deltas are both
    // 40, so hue is 0. Grays get hue 160.
    int saturation;var lightness=((max+min)*240+255)/510;if(max==min){saturation=0;hue=160;}
    else{if(lightness<=120)saturation=((max-min)*240+(max+min)/2)/(max+min);
    else saturation=((max-min)*240+(510-max-min)/2)/(510-max-min);
    var redDelta=((max-red)*40+(max-min)/2)/(max-min);var greenDelta=((max-green)*40+(max-min)/2)/(max-min);var blueDelta=((max-blue)*40+(max-min)/2)/(max-min);if(red==max)hue=blueDelta-greenDelta;else if(green==max)hue=80+redDelta-blueDelta;else hue=160+greenDelta-redDelta;if(hue<0)hue+=240;if(hue>240)hue-=240;}return new DateTimeSplitter((double)hue/240,(double)saturation/240,(double)lightness/240);
}

    public ColorValue2 ToRgb()
{
return HslToRgb(this.GetHue(),this.GetSaturation(),this.GetLightness());
}

    public static ColorValue2 HslToRgb(double hue,double saturation,double lightness)
{
    double red, green, blue;

    // With hue 0, saturation 1 and lightness 0.5, temp2 is 1 and temp1 is 0. Red samples hue 1/3
    // (giving 1), green samples 0 (giving 0), and blue samples −1/3, wrapped to 2/3 (giving 0), so
    // the result is (255,0,0) after truncation.
    if(lightness==0){red=0;green=0;blue=0;}
    else if(saturation==0){red=lightness;green=lightness;blue=lightness;}
    else{var temp2=(lightness<0.5)?lightness*(1+saturation):lightness+saturation-lightness*saturation;var temp1=2*lightness-temp2;red=HueToRgb(temp1,temp2,hue+1/3D);green=HueToRgb(temp1,temp2,hue);blue=HueToRgb(temp1,temp2,hue-1/3D);}return ColorValue2.dicc((int)(255*red),(int)(255*green),(int)(255*blue));

}

    public static double Distance(int first,int second)
{
DateTimeSplitter firstHsl,secondHsl;double distance;

// Packed ints carry red in bits 0–7, green in bits 8–15 and blue in bits 16–23.
var red1=first&255;var green1=(first&65280)>>8;var blue1=(first&16711680)>>16;var red2=second&255;var green2=(second&65280)>>8;var blue2=(second&16711680)>>16;
firstHsl=new DateTimeSplitter(ColorValue2.dicc(red1,green1,blue1));secondHsl=new DateTimeSplitter(ColorValue2.dicc(red2,green2,blue2));

// Hue counts only when neither color is gray, because grays carry hue 0 whatever their shade.
distance=Math.Abs(firstHsl.GetSaturation()-secondHsl.GetSaturation())+Math.Abs(firstHsl.GetLightness()-secondHsl.GetLightness());if(!IsGray(red1,green1,blue1)&&!IsGray(red2,green2,blue2))distance+=Math.Abs(firstHsl.GetHue()-secondHsl.GetHue());return distance;
}

    private static bool IsGray(int red, int green, int blue)
{
return red==green&&green==blue;
}

    public ColorValue2 ToRgbRounded()
{
// Integer reverse of FromRgb: the ±80 hue offsets are a third of 240, and channels are mapped back
// to 0–255 with rounding.
int lightness,temp2;var hue=(int)(GetHue()*240D);lightness=(int)(GetLightness()*240D);var saturation=(int)(GetSaturation()*240D);int blue,green,red;if(saturation==0){var gray=lightness*255/240;blue=gray;green=gray;red=gray;}else{if(lightness<=120)temp2=(lightness*(240+saturation)+120)/240;else temp2=lightness+saturation-(lightness*saturation+120)/240;var temp1=2*lightness-temp2;red=(HueToRgb(temp1,temp2,hue+80)*255+120)/240;green=(HueToRgb(temp1,temp2,hue)*255+120)/240;blue=(HueToRgb(temp1,temp2,hue-80)*255+120)/240;}return ColorValue2.dicc(red,green,blue);

}

    private static int HueToRgb(int temp1,int temp2,int hue)
{
    if(hue<0)hue+=240;if(hue>240)hue-=240;if(hue<40)return temp1+((temp2-temp1)*hue+20)/40;if(hue<120)return temp2;if(hue<160)return temp1+((temp2-temp1)*(160-hue)+20)/40;return temp1;

}

    private static double HueToRgb(double temp1, double temp2, double hue)
{
    if (hue < 0D) hue++;
    if (hue > 1D) hue--;
    if (hue < 1D/6) return temp1 + (temp2 - temp1) * 6 * hue; else if (hue < 1D/2) return temp2; else if (hue < 2D/3) return temp1 + (temp2 - temp1) * ((2D/3) - hue) * 6; else return temp1;
}

    public double GetHue()
{
return hue;}public void SetHue(double value)
{
hue=MathUtil.efpg(value,0,1);}public double GetSaturation()
{
return saturation;}public void SetSaturation(double value)
{
saturation=MathUtil.efpg(value,0,1);}public double GetLightness()
{
return lightness;}public void SetLightness(double value)
{
lightness=MathUtil.efpg(value,0,1);}}
