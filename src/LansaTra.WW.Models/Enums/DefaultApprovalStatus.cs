/*
 * Default approval outcomes, with no resource labels attached.
 */
namespace LansaTra.WW.Models.Enums
{
    public enum DefaultApprovalStatus : int
    {
        Approved = 0,
        NotApproved = 1,
        BasedOnAmount = 2

    }
}
