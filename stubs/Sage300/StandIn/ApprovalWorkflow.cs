/*
 * Stand-in for the Sage-side work of the approval view WW0990 (submit a batch for approval,
 * approve it), shared by the framework and COM stand-ins.
 */
using System;

namespace Sage300.StandIn
{
    public static class ApprovalWorkflow
    {
        public static void Process(ViewCursor cursor)
        {
            throw new NotImplementedException("WW0990 is not written yet.");
        }
    }
}
