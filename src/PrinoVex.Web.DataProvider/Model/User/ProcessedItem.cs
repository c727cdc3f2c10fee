/*
 * Holds a concrete ProcessedItem type whose members all come from ProcessedItemBase.
 */
namespace PrinoVex.Web.DataProvider.Model.User
{
    public class ProcessedItem : ProcessedItemBase
    {
    }
}
