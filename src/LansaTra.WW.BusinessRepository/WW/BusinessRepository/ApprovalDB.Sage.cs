using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LansaTra.AccpacAPI;
using LansaTra.WW.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models;

namespace LansaTra.WW.BusinessRepository
{
    using Forms = Resources.Forms;

    /// <summary>
    /// The steps of ApprovalDB that change the A/P batch in Sage 300, signed on as the proxy user.
    /// Each returns false with its messages in _msgs, so that the caller rolls the approval database back.
    /// </summary>
    public partial class ApprovalDB
    {
        /// <summary>
        /// Stamps the last approval, then has WW0990 approve the A/P batch; the payments that were not
        /// approved leave it for the new batch whose number comes back in NewBatchNumber.
        /// </summary>
        private bool FinalApproveBatchLevel(SqlCommand cmd, PaymentBatch batch)
        {
            ApproveBatch(cmd, batch, true, false);

            int flags = WWAPRV.FLAGS_SUPPRESS_MESSAGES | WWAPRV.FLAGS_SUPPRESS_EMAIL;
            if (_settings.Orgs[batch.OrgId].AllowSystemBatchChange)
                flags |= WWAPRV.FLAGS_CHANGE_SYSTEM_BATCH;

            return WithSageView(batch.OrgId, WWAPRV.ROTOID, (link, view) =>
            {
                Put(view, WWAPRV.IDX_COMMAND, WWAPRV.COMMAND_APPROVE);
                Put(view, WWAPRV.IDX_CNTBTCH, batch.BatchNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                Put(view, WWAPRV.IDX_FLAGS, flags);
                view.Process();
                batch.NewBatchNumber = Convert.ToDecimal(view.Fields.get_FieldByID(WWAPRV.IDX_NEWBTCH).Value);
                return true;
            });
        }

        /// <summary>
        /// Sets the A/P batch back to Open and removes the approval copies of the batch.
        /// </summary>
        private bool ReturnBatchToSubmitter(SqlCommand cmd, Company company, PaymentBatch batch)
        {
            return WithSageView(company.OrgId, APBTA.ROTOID, (link, view) =>
            {
                Put(view, APBTA.IDX_PAYMTYPE, "PY");
                Put(view, APBTA.IDX_CNTBTCH, batch.BatchNumber);
                view.Read();
                if (!ReturnAPBatch(cmd, batch, link, view))
                    return false;
                DeleteBatch(cmd, batch);
                return true;
            });
        }

        private static void Put(AccpacCOMAPI.AccpacView view, int field, object value)
        {
            view.Fields.get_FieldByID(field).PutWithoutVerification(ref value);
        }

        /// <summary>
        /// Signs on to the company as the proxy user, opens the view and runs the step; a failure
        /// becomes the session's errors, or the system error message.
        /// </summary>
        private bool WithSageView(string orgId, string viewId, Func<AccpacLink, AccpacCOMAPI.AccpacView, bool> step)
        {
            var link = new AccpacLink(_settings.Sage300UserID, _settings.Sage300Password);
            if (!link.Login(orgId))
            {
                _msgs.Add(new EntityError { Message = link.LastLoginError, Priority = Priority.High });
                return false;
            }
            AccpacCOMAPI.AccpacView view = null;
            try
            {
                link.CompanyDbLink.OpenView(viewId, out view);
                return step(link, view);
            }
            catch (Exception ex)
            {
                List<EntityError> errs = GetSessionErrors(link.Session);
                if (errs.Count > 0)
                    _msgs.AddRange(errs);
                else
                    _msgs.Add(new EntityError
                    {
                        Message = string.Format(Forms.ApprovalConsoleResx.Msg_SystemErrorMethodIsErrorIs, string.Empty,
                            System.Reflection.MethodBase.GetCurrentMethod(), ex.Message),
                        Priority = Priority.High
                    });
                return false;
            }
            finally
            {
                if (view != null) view.Close();
                link.Logoff();
            }
        }
    }
}
