/*
 * Stand-in for the Sage 300 .NET API (ACCPAC.Advantage): the enums that the module names.
 */
namespace ACCPAC.Advantage
{
    public enum ProductSeries
    {
        Standard,
        Premium
    }

    public enum DBLinkType
    {
        Company,
        System
    }
}
