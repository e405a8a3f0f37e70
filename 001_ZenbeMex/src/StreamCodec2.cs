/*
 * Serves as the base for stream filters configured from a parameter dictionary. The constructor
 * stores the dictionary and document context, then reads the colors, bits-per-component and
 * columns entries into fields. Subclasses supply CanProcess, GetParameters and Process. The
 * predictor, unlike the other three settings, is read from the dictionary again on every
 * GetPredictor call.
 */
using ZenbeMex;
using System;
using System.IO;
using System.Text;

internal abstract class StreamCodec2
{
    private readonly Collection2 parameters;

    private DocumentContext5 context;

    internal abstract bool CanProcess();

    internal abstract Collection2 GetParameters();

    internal abstract Stream Process(Stream input);

    /// <summary>
    /// The defaults 1, 8 and 1 remain when an entry is absent or does not resolve to an
    /// IntegerObject. Field initializers run before the constructor body, so ReadParameters can
    /// overwrite them.
    /// </summary>
    private int colors = 1;

    private int bitsPerComponent = 8;

    private int columns = 1;

    internal StreamCodec2(Collection2 parameters, DocumentContext5 context)
    {
        this.parameters = parameters;
        // The context must be set before ReadParameters, which resolves each entry through it.
        SetContext(context);
        ReadParameters();
    }

    internal int GetColors()
    {
        return colors;
    }

    private void SetColors(int value)
    {
        colors = value;
    }

    internal PredictorType GetPredictor()
    {
        return ReadPredictor(parameters, GetContext());
    }

    internal int GetBitsPerComponent()
    {
        return bitsPerComponent;
    }

    private void SetBitsPerComponent(int value)
    {
        bitsPerComponent = value;
    }

    internal int GetColumns()
    {
        return columns;
    }

    private void SetColumns(int value)
    {
        columns = value;
    }

    protected DocumentContext5 GetContext()
    {
        return context;
    }

    private void SetContext(DocumentContext5 value)
    {
        context = value;
    }

    /// <summary>
    /// An absent entry gives PredictorType.None. An entry that does not resolve to an integer
    /// throws ArgumentException, whereas ReadParameters keeps the defaults for such entries. The
    /// integer is cast to the enum without a range check.
    /// </summary>
    internal static PredictorType ReadPredictor(Collection2 parameters, DocumentContext5 context)
    {
        PredictorType result = PredictorType.None;
        if (parameters.GetEntries().ContainsKey(StringTable.GetString(1246954226)))
        {
            IntegerObject value = ObjectResolver.Resolve(context, parameters.GetEntries()[StringTable.GetString(1246954226)]) as IntegerObject;
            int num;
            if (value != null)
            {
                num = (int)value.GetValue();
            }
            else
            {
                throw new ArgumentException(StringTable.GetString(1246954210));
            }

            result = (PredictorType)num;
        }

        return result;
    }

    private void ReadParameters()
    {
        // Each of the three entries is resolved and applied on its own, so one missing or
        // non-integer entry does not affect the others.
        if (parameters.GetEntries().ContainsKey(StringTable.GetString(1246954185)))
        {
            IntegerObject colorsValue = ObjectResolver.Resolve(GetContext(), parameters.GetEntries()[StringTable.GetString(1246954185)]) as IntegerObject;
            if (colorsValue != null)
            {
                SetColors((int)colorsValue.GetValue());
            }
        }

        if (parameters.GetEntries().ContainsKey(StringTable.GetString(1246909565)))
        {
            IntegerObject bitsValue = ObjectResolver.Resolve(GetContext(), parameters.GetEntries()[StringTable.GetString(1246909565)]) as IntegerObject;
            if (bitsValue != null)
            {
                SetBitsPerComponent((int)bitsValue.GetValue());
            }
        }

        if (parameters.GetEntries().ContainsKey(StringTable.GetString(1246905548)))
        {
            IntegerObject columnsValue = ObjectResolver.Resolve(GetContext(), parameters.GetEntries()[StringTable.GetString(1246905548)]) as IntegerObject;
            if (columnsValue != null)
            {
                SetColumns((int)columnsValue.GetValue());
            }
        }
    }
}
