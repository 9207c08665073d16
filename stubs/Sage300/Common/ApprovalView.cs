/*
 * Stand-in for the Sage-side approval view WW0990 as the framework opens it: its process submits
 * or approves the batch (see Sage300.StandIn.ApprovalWorkflow), and a failure becomes its message.
 */
using System;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage300.StandIn;

namespace Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository
{
    public class ApprovalView : BusinessEntity
    {
        public ApprovalView(ViewCursor cursor, Context context)
            : base(cursor, context)
        {
        }

        public override void Process()
        {
            try
            {
                ApprovalWorkflow.Process(Cursor);
            }
            catch (Exception e)
            {
                Errors.Add(new EntityError { Message = e.Message, Priority = Priority.Error });
            }
        }
    }
}
