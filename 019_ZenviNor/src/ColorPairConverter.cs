/// <summary>
/// Converts ColorPair values into ItemPair3 through their ARGB values, swapping the roles so each
/// pair's secondary color becomes the primary item and its primary color the secondary item. A null
/// pair or null array gives null; arrays convert element by element into a same-length array.
/// </summary>
internal static class ColorPairConverter
{
public static ItemPair3 ToPair(this ColorPair pair)
{ItemPair3 result = null;
if (pair != null)
{
result = new ItemPair3();
result.SetPrimaryItem(Color2.FromArgb(pair.GetSecondaryColor().ToArgb()));
result.SetSecondaryItem(Color2.FromArgb(pair.GetPrimaryColor().ToArgb()));
}
return result;}
public static ItemPair3[] ToPairs(ColorPair[] pairs)
{ItemPair3[] result = null;
if (pairs != null)
{
result = new ItemPair3[pairs.Length];
for (int i = 0; i < result.Length; ++i)
{ColorPair pair = pairs[i];
ItemPair3 item = new ItemPair3();
item.SetPrimaryItem(Color2.FromArgb(pair.GetSecondaryColor().ToArgb()));
item.SetSecondaryItem(Color2.FromArgb(pair.GetPrimaryColor().ToArgb()));
result[i] = item;
}
}
return result;}
}
