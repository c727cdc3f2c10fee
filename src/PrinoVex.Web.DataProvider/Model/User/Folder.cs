using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.DataProvider.Model.User
{
    /// <summary>
    /// Subclass with no members of its own; it exists only as a distinct entity type.
    /// </summary>
    public class Folder : ProcessedItem
    { }
}
