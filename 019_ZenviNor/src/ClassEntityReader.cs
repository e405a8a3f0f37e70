/*
 * Fills a CadClassEntity from a stream of code/value pairs pulled from the format source; each
 * pair's attribute code picks which entity property receives its string, integer or boolean value.
 * Reading starts by pulling a fresh pair, so the constructor's initial value is replaced before
 * use. A Cad000 pair ends the loop, and that pair is kept for GetLastValue so the caller can
 * continue from it.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ClassEntityReader : CadObjectVisitor2
{
    private CadCodeValue currentValue;
    private ICadFileFormatInfo source;
    private CadCodeValue lastValue;
    public ClassEntityReader(ICadFileFormatInfo source, CadCodeValue initialValue)
    {
        this.source = source;
        this.currentValue = initialValue;
    }

    /// <summary>
    /// Returns the pair that ended the last Visit call, or the default value if Visit has not run.
    /// </summary>
    public CadCodeValue GetLastValue()
    {
        return this.lastValue;
    }

    public override void Visit(CadClassEntity entity)
    {
        // The first pair is pulled here, which overwrites whatever value the constructor stored.
        currentValue = source.GetVersion();
        bool reading = true;
        while (reading)
        {
            // If the same code appears twice, the later pair overwrites the earlier value on the
            // entity.
            switch (this.currentValue.Attribute)
            {
                case CadEntityAttribute.Cad000:
                    {
                        reading = false;
                        break;
                    }
                case CadEntityAttribute.Cad001:
                    entity.Name = this.currentValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad002:
                    entity.CppName = this.currentValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad003:
                    entity.ApplicationName = this.currentValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad090:
                    entity.ProxyCapabilitiesFlag = this.currentValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad091:
                    entity.CountForCustomClass = this.currentValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad280:
                    entity.WasProxy = this.currentValue.GetBoolValue();
                    break;
                case CadEntityAttribute.Cad281:
                    entity.IsEntity = this.currentValue.GetBoolValue();
                    break;
                // Codes not listed here are skipped without error, and reading goes on.
                default:
                    break;
            }

            // A new pair is pulled only while reading continues, so the terminating Cad000 pair is
            // never consumed past.
            if (reading == true)
            {
                currentValue = source.GetVersion();
            }
            else
            {
                lastValue = this.currentValue;
            }
        }
    }
}
