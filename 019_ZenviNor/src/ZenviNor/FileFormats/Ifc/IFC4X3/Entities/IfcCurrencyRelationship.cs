namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// Provides rates of currency used at a given point in time as conversation between an entity of current currency in proportion to a currency for comparison. For this entity, currency is referred to currency, monetary unit, coinage or any subjective token of cash value. This entity can be used in cost estimation when the project comprises international work, and costing must include adjustment for the cost of currency exchange rates.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCurrencyRelationship : IfcResourceLevelRelationship
{
    /// <summary>
    /// <p>Defines a type of currency used in the current project in monetary terms and is used as a proportion in comparison to another currency for the purposes of currency exchange, which is a feature of international currency relationship for cost estimates. For example, in the European Union established by treaty, it has a single market where the common currency is the euro (€). Traditional symbols used to represent the English pound (£), the United States dollar ($), Japanese yen (¥), the Russian ruble (₽).</p>
    /// </summary>
    [zkb]
    public IfcMonetaryUnit RelatingMonetaryUnit
    {
        get;
        set;
    }


    /// <summary>
    /// <p>Defines a type of currency to compare with another currency for the purposes of currency exchange and international of currency relationship for cost estimates. This could be a type of one currency in proportion to difference from another type of currency.</p>
    /// </summary>
    [zkb]
    public IfcMonetaryUnit RelatedMonetaryUnit
    {
        get;
        set;
    }


    /// <summary>
    /// <p>Defines the exchange rate between a purposeful currency from consideration and the base currency. </p>
    /// </summary>
    [zkb]
    public IfcPositiveRatioMeasure ExchangeRate
    {
        get;
        set;
    }


    /// <summary>
    /// <p>Defines date time when the exchange rate have been determined, which is given for the date.</p>
    /// </summary>
    [zkb]
    public IfcDateTime RateDateTime
    {
        get;
        set;
    }


    /// <summary>
    /// <p>Identifies the library or service from which this information is obtained necessary to define measure value of exchange rate relationship.</p>
    /// </summary>
    [zkb]
    public IfcLibraryInformation RateSource
    {
        get;
        set;
    }

}
