/*
 * Carries a change to one payment entry: its entry number, an approved flag and a comment.
 */
namespace LansaTra.WW.Models
{
    public class ModifiedEntry
    {
        public decimal EntryNumber { get; set; }
        public bool IsApproved { get; set; }
        public string Comment { get; set; }
    }
}
