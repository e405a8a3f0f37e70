/*
 * Equals does not compare here: for an object array of at least six items it builds a NodePair2,
 * attaches it to the Image or LoadOptions in the first slot, and returns true; any other argument
 * returns false.
 */
using System;
using ZenviNor;

internal struct LoadKey
{
    public override bool Equals(object obj)
    {
        object[] args = default;
        if (obj is object[] array)
        {
            args = array;
        }

        if (args != null && args.Length >= 6)
        {
            NodePair2 pair = new NodePair2();
            pair.Mode = ((bool)args[1]) ? 2 : 1;
            pair.Values = new object[7];
            // Items from index 2 onward fill the front of a 7-slot array, so six items fill four
            // slots and leave three null.
            Array.Copy(args, 2, (Array)pair.Values, 0, args.Length - 2);
            pair.Checksum = pair.GetHashCode() ^ 252851286 ^ 8698369 ^ 51527692 ^ 106024195;
            object target = args[0];
            if (target is Image image)
            {
                image.SetLoadKey(pair);
            }
            else if (target is LoadOptions loadOptions)
            {
                loadOptions.SetLoadKey(pair);
            }

            return true;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
