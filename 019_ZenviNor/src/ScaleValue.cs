/// <summary>  A scale given as a percentage. </summary>
internal sealed partial class ScaleValue : FilterKind2
{
    /// <summary>  Identifies the class command. </summary>
    /// <value>   A number. </value>
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetCode()
    {
        return 10;
    }

    /// <summary>  Gets the scale. </summary>
    /// <value>   The scale. </value>
    internal double GetScale()
    {
        return GetPrimary();
    }

    /// <summary>  Creates a solid fill whose alpha follows the scale. </summary>
    /// <param name="defaultRep">   The default rep. </param>
    /// <param name="colors">       The colors. </param>
    /// <param name="obj">          The object. </param>
    /// <returns>   A solid fill. </returns>
    internal override Brush3 CreateShape(ArgbColor3 defaultRep, PenSettings colors, ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject obj)
    {
        // A scale of 100 gives alpha 255 and 50 gives 127, because the cast truncates; only alpha
        // changes, and RGB comes from the default.
        double num = 255.0;
        int x = (int)(num * GetScale() / 100.0);
        ArgbColor3 defaultTrans = new ArgbColor3(x, defaultRep.Red2(), defaultRep.Green2(), defaultRep.Blue2());
        return new SolidFill(defaultTrans);
    }

    /// <summary>  Creates a copy from another object of this kind. </summary>
    /// <param name="other">  another object. </param>
    /// <param name="newObj">  The created object. </param>
    /// <returns>  True if the object was created, false otherwise. </returns>
    protected override bool TryCreate(FilterKind2 other, out FilterKind2 newObj)
    {
        newObj = null;
        if (other is ScaleValue that)
        {
            newObj = new ScaleValue(that.GetScale());
            return true;
        }

        return false;
    }

    protected override bool TryCreate(int classIdentifier, double[] dParams, out FilterKind2 newObj)
    {
        newObj = null;
        // Only parameters tagged with this class's code of 10 are accepted.
        if (classIdentifier != GetCode())
        {
            return false;
        }

        // Without parameters the default constructor is used; otherwise only the first parameter
        // is taken.
        if (dParams.Length == 0)
        {
            newObj = new ScaleValue();
        }
        else
        {
            newObj = new ScaleValue(dParams[0]);
        }

        return true;
    }
}
