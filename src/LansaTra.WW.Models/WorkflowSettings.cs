/*
 * Holds the approval workflow settings: the approval type, the level count, and per-level
 * approvers and amount limits keyed by level number.
 */
using System.Collections.Generic;
using LansaTra.WW.Models.Enums;

namespace LansaTra.WW.Models
{
    public class WorkflowSettings
    {
        public ApprovalTypeEnum ApprovalType { get; set; }

        public int ApprovalLevels { get; set; }

        public Dictionary<int, List<string>> Approvers { get; set; }

        public Dictionary<int, decimal> LevelLimits { get; set; }

        public WorkflowSettings()
        {
            Approvers = new Dictionary<int, List<string>>();
            LevelLimits = new Dictionary<int, decimal>();
        }

        public bool AnyApprovers
        {
            get
            {
                // Only levels 1 to 3 are checked, regardless of ApprovalLevels; a level that is
                // missing or has an empty list counts as having no approvers.
                for (var i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
                {
                    if (Approvers.ContainsKey(i) && (Approvers[i].Count > 0))
                        return true;
                }
                return false;
            }
        }
    }
}
