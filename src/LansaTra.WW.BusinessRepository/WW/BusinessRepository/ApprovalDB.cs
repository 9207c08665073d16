/*
 * Reads payment batches awaiting approval, with their entries and detail lines, from a SQL Server
 * approval database, and records approvals, saved selections and returns for the current user.
 * Connect opens the connection kept in _conn, which every query method uses, so calls must fall
 * between Connect and Disconnect. GetBatches works out the level at which the user may approve
 * each batch and stores it in UserApprovalLevel. GetEntries, SaveBatch and ApproveBatch all build
 * their column names from that level. Each write runs in one transaction that first locks the
 * APBTA row and checks WRITECOUNT against the value loaded with the batch; a missing row or a
 * different count yields a single high-priority error and changes nothing. Messages for the caller
 * collect in _msgs, which each public write method resets at its start.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LansaTra.AccpacAPI;
using LansaTra.WW.Models;
using LansaTra.WW.Models.Enums;
using LansaTra.WW.Resources;
using Sage.CA.SBS.ERP.Sage300.Common.Models;

namespace LansaTra.WW.BusinessRepository
{
    using Forms = Resources.Forms;

    public partial class ApprovalDB
    {
        /// <summary>
        /// In the code here this is used only for ApplicationUserId, which sets the approver flag
        /// in GetCompanies.
        /// </summary>
        private readonly Context _context;
        /// <summary>
        /// Supplies the connection settings, the per-company settings keyed by org id in Orgs, the
        /// current UserId, and the lookup from user id to display name.
        /// </summary>
        private readonly GeneralSettings _settings;

        /// <summary>
        /// Set by Connect and cleared by Disconnect; the query and write methods call CreateCommand
        /// on it directly.
        /// </summary>
        private SqlConnection _conn;
        /// <summary>
        /// Replaced with a fresh list at the start of SaveBatch, ApproveBatch and ReturnBatch;
        /// ReturnAPBatch appends to whatever list is current.
        /// </summary>
        private List<EntityError> _msgs = new List<EntityError>();

        public ApprovalDB(Context context, GeneralSettings settings)
        {
            _context = context;
            _settings = settings;
        }

        /// <summary>
        /// Uses the same server, login and database as Connect, but with a fixed 30-second timeout
        /// instead of the configured one. Any exception while opening gives false rather than
        /// propagating.
        /// </summary>
        public static bool TestConnection(GeneralSettings settings)
        {
            var connString = new SqlConnectionStringBuilder
            {
                DataSource = settings.ApprovalDBServer,
                UserID = settings.ApprovalDBLogin,
                Password = settings.ApprovalDBPassword,
                InitialCatalog = settings.ApprovalDBDatabase,
                MultipleActiveResultSets = true,
                ConnectTimeout = 30
            }.ConnectionString;

            // Stays null if the SqlConnection constructor throws on a bad connection string, which
            // is why the finally block checks it.
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(connString);
                conn.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (conn != null) 
                {
                    conn.Close();
                    // ClearPool empties the pool for this connection string, so no pooled physical
                    // connection is left over from the test.
                    SqlConnection.ClearPool(conn);
                }
            }
        }

        /// <summary>
        /// MultipleActiveResultSets lets several readers or commands be active at once on the
        /// single connection in _conn.
        /// </summary>
        public SqlConnection Connect()
        {
            var connString = new SqlConnectionStringBuilder
            {
                DataSource = _settings.ApprovalDBServer,
                UserID = _settings.ApprovalDBLogin,
                Password = _settings.ApprovalDBPassword,
                InitialCatalog = _settings.ApprovalDBDatabase,
                ConnectTimeout = _settings.ApprovalDBConnectionTimeout,
                MultipleActiveResultSets = true
            }.ConnectionString;

            // The new connection replaces whatever _conn held before.
            _conn = new SqlConnection(connString);
            _conn.Open();
            return _conn;
        }

        /// <summary>
        /// Does nothing when no connection is open, so calling it twice has no effect.
        /// </summary>
        public void Disconnect()
        {
            if (_conn != null)
            {
                _conn.Close();
                SqlConnection.ClearPool(_conn);
                _conn = null;
            }
        }

        /// <summary>
        /// Lists every company from CSCOM in org id order but returns only those with a non-null
        /// entry in _settings.Orgs. Each returned company is flagged with whether the application
        /// user is one of its approvers.
        /// </summary>
        public List<Company> GetCompanies()
        {
            var list = new List<Company>();
            SqlDataReader dr = null;
            try
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText = "SELECT [AUDTORG], [CONAME] FROM [CSCOM] ORDER BY [AUDTORG]";
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        var c = new Company();
                        c.GetData(dr);
                        // ContainsKey is checked before the indexer because the indexer throws for
                        // a missing key.
                        if (_settings.Orgs.ContainsKey(c.OrgId))
                        {
                            CompanySettings cs = _settings.Orgs[c.OrgId];
                            if (cs != null)
                            {
                                c.CurrentUserIsApprover = cs.IsUserAnApprover(_context.ApplicationUserId);
                                list.Add(c);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The reader is closed whether or not reading threw, so the shared connection is
                // not left with an open result set.
                if (dr != null) dr.Close();
            }
            return list;
        }

        private string QueryBatchesNotApproved()
        {
            string s;
            var list = new List<string>();
            for (int i = 1; i <= GeneralSettings.MAX_APPROVAL_LEVELS; i++)
            {
                s = string.Empty;
                // Inner loop joins APPROVED1..APPROVEDi with OR, so a batch qualifies as soon as
                // any one of its levels is 0.
                for (int j = 1; j <= i; j++)
                {
                    if (!string.IsNullOrEmpty(s)) s += " OR ";
                    s += string.Format("[APPROVED{0}]=0", j);
                }
                s = string.Format("([ALEVEL]={0} AND ({1}))", i, s);
                list.Add(s);
            }
            s = string.Empty;
            foreach (string w in list)
            {
                if (!string.IsNullOrEmpty(s)) s += " OR ";
                s += w;
            }
            return string.Format("SELECT * FROM [APBTA] WHERE [AUDTORG]=@orgid AND ({0})", s);
        }

        /// <summary>
        /// Runs the unapproved-batch query for one company and keeps a batch only when its approval
        /// data verifies and UserCanApproveBatch finds a level for the current user. A null OrgId
        /// is sent as an empty string, which matches no batch.
        /// </summary>
        public List<PaymentBatch> GetBatches(Company company)
        {
            var list = new List<PaymentBatch>();
            SqlDataReader dr = null;
            try
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText = QueryBatchesNotApproved();
                cmd.Parameters.AddWithValue("@orgid", company.OrgId ?? string.Empty);
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        var b = new PaymentBatch();
                        b.GetData(dr);
                        int UserLevel;
                        if (b.VerifyApprovalData() && UserCanApproveBatch(company,b,out UserLevel))
                        {
                            // Every later per-user call on this batch (GetEntries, SaveBatch,
                            // ApproveBatch) builds its APPROVEDn and AUSERn column names from this
                            // value.
                            b.UserApprovalLevel = UserLevel;
                            list.Add(b);
                        }
                    }
                }
            }
            finally
            {
                if (dr != null) dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Decides whether _settings.UserId may approve the batch now and, if so, at which level
        /// (returned in iUserLevel, 0 when refused). The Orgs indexer throws if the company's OrgId
        /// is not configured; companies returned by GetCompanies are always configured.
        /// </summary>
        private bool UserCanApproveBatch(Company c, PaymentBatch b, out int iUserLevel)
        {
            CompanySettings cs = _settings.Orgs[c.OrgId];
            iUserLevel = 0;
            // A batch whose last approved level has reached its level count is complete and offers
            // nothing to approve.
            if (b.LastLevelApproved >= b.ApprovalLevels) return false;
            // String.Compare with no options is culture-sensitive and case-sensitive, so user ids
            // must match exactly in case for the submitter to be excluded.
            if (!cs.SubmitterCanApprove && String.Compare(_settings.UserId, b.SubmittedBy) == 0) return false;
            // ApprovedBy is indexed from 1; a user who approved any earlier level is refused, so
            // one person cannot fill two levels.
            for (int i = 1; i <= b.LastLevelApproved; i++)
            {
                if (String.Compare(_settings.UserId, b.ApprovedBy[i]) == 0) return false;
            }
            // determine approver level of this user
            WorkflowSettings workflow = cs.GetBankWorkflowSettings(b.Bank);
            // While the bank's current workflow still has the batch's level count and approval
            // type, the level is taken from the batch's own progress.
            if (workflow.ApprovalLevels == b.ApprovalLevels && workflow.ApprovalType == b.ApprovalType)
            {
                switch (b.ApprovalType)
                {
                    case ApprovalTypeEnum.Sequential1:
                    case ApprovalTypeEnum.Sequential2:
                    case ApprovalTypeEnum.Sequential3:
                        // Sequential types allow only the next level. For example, with
                        // LastLevelApproved 1 the user must be listed in Approvers[2] and then
                        // gets level 2.
                        int iUserLevel2 = b.LastLevelApproved + 1;
                        if (workflow.Approvers.ContainsKey(iUserLevel2) && workflow.Approvers[iUserLevel2].Contains(_settings.UserId))
                        {
                            iUserLevel = iUserLevel2;
                        }
                        else
                        {
                            return false;
                        }
                        break;
                    case ApprovalTypeEnum.Parallel:
                        // Parallel batches draw every approver from the single list Approvers[1],
                        // and the user takes the first slot with no recorded approver. With 3
                        // slots where slot 1 is filled, the user gets slot 2.
                        for (int i = 1; i <= b.ApprovalLevels; i++)
                        {
                            if (string.IsNullOrWhiteSpace(b.ApprovedBy[i]) && workflow.Approvers[1].Contains(_settings.UserId))
                            {
                                iUserLevel = i;
                                break;
                            }
                        }
                        if (iUserLevel == 0) return false;
                        break;
                    default:
                        throw new Exception(string.Format("UserCanApproveBatch: Approval type {0} not handled.",b.ApprovalType));
                }
            }
            else
            {
                // the workflow no longer matches the batch (bank, amount, number of levels, or type of approval)
                // compute what level this user is able to approve next
                int iLevel = GeneralSettings.MAX_APPROVAL_LEVELS;
                // Scans down from MAX_APPROVAL_LEVELS to find the highest level listing this user,
                // ending at 0 if the user is listed nowhere.
                while (iLevel > 0 && (!(workflow.Approvers.ContainsKey(iLevel) && workflow.Approvers[iLevel].Contains(_settings.UserId))))
                {
                    iLevel--;
                }
                // The user is allowed only if that highest level is exactly the next one. For
                // example, a user listed at levels 2 and 3 gets 3, so with LastLevelApproved 1 the
                // check 2 != 3 refuses them.
                if (b.LastLevelApproved + 1 != iLevel) return false;
                iUserLevel = iLevel;
            }
            return true;
        }

        /// <summary>
        /// Returns the entries the user sees at their level and adds counts and amounts onto the
        /// batch's NumPayments and payment totals, adding to whatever values the batch already
        /// holds. UserApprovalLevel must already be set, as GetBatches does.
        /// </summary>
        public List<PaymentEntry> GetEntries(Company c, PaymentBatch b)
        {
            var list = new List<PaymentEntry>();
            SqlDataReader dr = null;
            try
            {
                var s = "[AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                // Each lower level must have approved the entry and recorded someone other than
                // the current user. For level 3 this appends APPROVED1!=0 AND AUSER1!=@userid AND
                // APPROVED2!=0 AND AUSER2!=@userid; at level 1 nothing is appended.
                for (int i = 1; i < b.UserApprovalLevel; i++)
                {
                    s += string.Format(" AND [APPROVED{0}]!=0 AND [AUSER{0}]!=@userid", i);
                }
                // For Sequential1 and Sequential3, entries whose user column at this level holds
                // the '*' marker that the approval overload writes for levels skipped on final
                // approval are left out.
                if (b.ApprovalType == ApprovalTypeEnum.Sequential1 || b.ApprovalType == ApprovalTypeEnum.Sequential3)
                {
                    s += string.Format(" AND [AUSER{0}]!='{1}'", b.UserApprovalLevel, "*");
                }
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText = string.Format("SELECT * FROM [APTCR] WHERE ({0}) ORDER BY [CNTENTR]",s);
                cmd.Parameters.AddWithValue("@orgid", b.OrgId ?? string.Empty);
                cmd.Parameters.AddWithValue("@batch", b.BatchNumber);
                cmd.Parameters.AddWithValue("@userid", _settings.UserId ?? string.Empty);
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        var ent = new PaymentEntry();
                        ent.GetData(dr);
                        list.Add(ent);
                        b.NumPayments++;
                        b.TotalPayments += ent.BankAmount;
                        // Approved is indexed by level, so the approved and not-approved totals
                        // and the IsApproved flag reflect only the user's own level.
                        if (ent.Approved[b.UserApprovalLevel])
                        {
                            b.TotalApproved += ent.BankAmount;
                            ent.IsApproved = true;
                        }
                        else
                        {
                            b.TotalNotApproved += ent.BankAmount;
                            ent.IsApproved = false;
                        }
                    }
                }
            }
            finally
            {
                if (dr != null) dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns the document lines of one entry from APTCP, matched by batch and by CNTRMIT
        /// against the entry number, in line order.
        /// </summary>
        public List<PaymentDetail> GetPaymentDetails(Company c, PaymentBatch b, PaymentEntry e)
        {
            var list = new List<PaymentDetail>();
            SqlDataReader dr = null;
            try
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText =
                    "SELECT * FROM [APTCP] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [CNTRMIT]=@entry ORDER BY [CNTLINE]";
                cmd.Parameters.AddWithValue("@orgid", c.OrgId);
                cmd.Parameters.AddWithValue("@batch", b.BatchNumber);
                cmd.Parameters.AddWithValue("@entry", e.EntryNumber);
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        var pd = new PaymentDetail();
                        pd.GetData(dr);
                        list.Add(pd);
                    }    
                }
            }
            finally
            {
                if (dr != null) dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Same lookup as GetPaymentDetails but on the APTCN table, producing PaymentDetailMisc
        /// rows.
        /// </summary>
        public List<PaymentDetailMisc> GetMiscPaymentDetails(Company c, PaymentBatch b, PaymentEntry e)
        {
            var list = new List<PaymentDetailMisc>();
            SqlDataReader dr = null;
            try
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText =
                    "SELECT * FROM [APTCN] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [CNTRMIT]=@entry ORDER BY [CNTLINE]";
                cmd.Parameters.AddWithValue("@orgid", c.OrgId);
                cmd.Parameters.AddWithValue("@batch", b.BatchNumber);
                cmd.Parameters.AddWithValue("@entry", e.EntryNumber);
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        var pd = new PaymentDetailMisc();
                        pd.GetData(dr);
                        list.Add(pd);
                    }
                }
            }
            finally
            {
                if (dr != null) dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Writes the user's approve flag, user id and comment for each modified entry at the
        /// user's level, then increments WRITECOUNT, all in one transaction. On a WRITECOUNT
        /// mismatch it returns the error, and the finally block rolls back because trans is still
        /// set.
        /// </summary>
        public List<EntityError> SaveBatch(Company company, PaymentBatch batch, List<ModifiedEntry> Entries)
        {
            _msgs = new List<EntityError>();

            // Column names come from the integer level, so only these two names are formatted into
            // the UPDATE text; all values are parameters.
            string sApproved = string.Format("APPROVED{0}",batch.UserApprovalLevel);
            string sApprover = string.Format("AUSER{0}", batch.UserApprovalLevel);

            SqlCommand cmd = null;
            SqlTransaction trans = null;

            try
            {
                cmd = _conn.CreateCommand();
                trans = _conn.BeginTransaction();
                cmd.Transaction = trans;
                // UPDLOCK keeps the header row locked until commit or rollback, so two writers
                // cannot both pass the WRITECOUNT check.
                cmd.CommandText = "SELECT [WRITECOUNT] FROM [APBTA] WITH (UPDLOCK, ROWLOCK) WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@orgid", company.OrgId);
                cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                int iWriteCount = -1;
                object o = cmd.ExecuteScalar();
                if (o != null) iWriteCount = (int) o;
                // A null result means the batch row no longer exists; both that and a changed
                // count are reported with the same batch-changed message.
                if (o == null || iWriteCount != batch.WriteCount)
                {
                    var err = new EntityError
                    {
                        Message = string.Format(Forms.ApprovalConsoleResx.Error_Save_BatchChanged, batch.BatchNumber),
                        Priority = Priority.High
                    };
                    _msgs.Add(err);
                    return _msgs;
                }

                // One command text serves every entry; the parameters are cleared and rebound on
                // each pass.
                cmd.CommandText = string.Format("UPDATE [APTCR] SET [{0}]=@approved, [{1}]=@approver, [COMMENT]=@comment WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [CNTENTR]=@entry",sApproved, sApprover);
                foreach (ModifiedEntry ent in Entries)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@orgid", company.OrgId);
                    cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                    cmd.Parameters.AddWithValue("@entry", ent.EntryNumber);
                    cmd.Parameters.AddWithValue("@approved", ent.IsApproved ? 1 : 0);
                    cmd.Parameters.AddWithValue("@approver", _settings.UserId);
                    // A blank or whitespace comment is stored as an empty string, which the
                    // [COMMENT]!='' filter in PaymentComments then skips.
                    cmd.Parameters.AddWithValue("@comment", string.IsNullOrWhiteSpace(ent.Comment) ? "" : ent.Comment);
                    cmd.ExecuteNonQuery();
                }

                cmd.CommandText =
                    "UPDATE [APBTA] SET [WRITECOUNT]=@writecount WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@orgid", company.OrgId);
                cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                // Only the database count is incremented; batch.WriteCount in memory keeps the old
                // value, so a later write with the same object fails the check until the batch is
                // reloaded.
                cmd.Parameters.AddWithValue("@writecount", batch.WriteCount + 1);
                cmd.ExecuteNonQuery();

                trans.Commit();
                // Clearing trans after Commit stops the finally block from rolling back a
                // committed transaction.
                trans = null;

                return _msgs;
            }
            finally
            {
                // Runs on every early return or exception while trans is still open; the command
                // is then detached from the transaction.
                if (trans != null) trans.Rollback();
                if (cmd != null) cmd.Transaction = null;
            }
        }

        /// <summary>
        /// Approves the user's level after the WRITECOUNT check, and treats it as the final level
        /// when the user is at the top level or nothing is left for higher levels. After a
        /// successful commit it adds a status message and sends e-mail: to the submitter for a
        /// final approval, otherwise to the next approvers.
        /// </summary>
        public List<EntityError> ApproveBatch(Company company, PaymentBatch batch)
        {
            _msgs = new List<EntityError>();

            SqlCommand cmd = null;
            SqlTransaction trans = null;
            List<string> comments = null;

            try
            {
                cmd = _conn.CreateCommand();
                trans = _conn.BeginTransaction();
                cmd.Transaction = trans;
                cmd.CommandText = "SELECT [WRITECOUNT] FROM [APBTA] WITH (UPDLOCK, ROWLOCK) WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@orgid", company.OrgId);
                cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                int iWriteCount = -1;
                object o = cmd.ExecuteScalar();
                if (o != null) iWriteCount = (int) o;
                if (o == null || iWriteCount != batch.WriteCount)
                {
                    var err = new EntityError
                    {
                        Message = string.Format(Forms.ApprovalConsoleResx.Error_Approve_BatchChanged,batch.BatchNumber),
                        Priority = Priority.High
                    };
                    _msgs.Add(err);
                    return _msgs;
                }

                // AnythingLeftToApprove runs only when the user is below the top level. Example: 3
                // levels, user at 2, Sequential2, and no entry with APPROVED2 set, so bLastLevel
                // is true.
                bool bLastLevel = batch.UserApprovalLevel >= batch.ApprovalLevels || !AnythingLeftToApprove(cmd, batch);

                if (bLastLevel)
                {
                    // Payment comments are collected only for a final approval, inside the
                    // transaction and before the level approval runs.
                    comments = PaymentComments(cmd, batch, false);
                }

                // IntermediateApproveBatchLevel returns true in the code here, so only
                // FinalApproveBatchLevel can lead to the rollback branch.
                bool bOK = bLastLevel ? FinalApproveBatchLevel(cmd,batch) : IntermediateApproveBatchLevel(cmd,batch);

                if (bOK)
                {
                    // if the batch is going to be deleted, set deleted flag to "1"
                    short Deleted = 0;
                    // NewBatchNumber is read after the approval step has run on the batch.
                    if (batch.NewBatchNumber != 0) Deleted = 1;

                    cmd.CommandText = "UPDATE [APBTA] SET [WRITECOUNT]=@writecount, [DELETED]=@deleted WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@orgid", company.OrgId);
                    cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                    cmd.Parameters.AddWithValue("@writecount", batch.WriteCount + 1);
                    cmd.Parameters.AddWithValue("@deleted", Deleted);
                    cmd.ExecuteNonQuery();

                    trans.Commit();
                    EntityError err;
                    if (bLastLevel)
                    {
                        err = new EntityError
                        {
                            Message = string.Format(Forms.ApprovalConsoleResx.Msg_BatchHasBeenApproved, batch.BatchNumber),
                            Priority = Priority.Low
                        };
                    }
                    else
                    {
                        err = new EntityError
                        {
                            Message =
                                string.Format(Forms.ApprovalConsoleResx.Msg_BatchHasBeenSubmittedToNextLevel,
                                    batch.BatchNumber),
                            Priority = Priority.Low
                        };
                    }
                    _msgs.Add(err);
                }
                else
                {
                    // On failure nothing is committed, and _msgs holds only what the approval step
                    // itself added.
                    trans.Rollback();
                }

                // Cleared after either Commit or Rollback, so the finally block does not end the
                // transaction a second time.
                trans = null;

                if (bOK)
                {
                    // Runs after the commit, so the summary reads the header flags just written.
                    List<string> li = ApprovalObtained(batch);
                    if (bLastLevel)
                    {
                        // Tells the submitter's e-mail whether no entry ended up approved, using
                        // the same command after the commit.
                        bool b = NothingApproved(cmd, batch);
                        _msgs.AddRange(Email.EmailSubmitter(_settings, batch, b, li, comments));
                    }
                    else
                    {
                        _msgs.AddRange(Email.EmailApprovers(_settings, batch, li));
                    }
                }

                return _msgs;
            }
            finally
            {
                if (trans != null) trans.Rollback();
                if (cmd != null) cmd.Transaction = null;
            }
        }

        /// <summary>
        /// Deletes every row of the named table for the batch through the caller's command, so it
        /// joins whatever transaction that command carries; the table name comes only from the
        /// fixed names in DeleteBatch.
        /// </summary>
        private void DeleteBatchRecords(SqlCommand cmd, PaymentBatch batch, string sTable)
        {
            cmd.CommandText = string.Format("DELETE FROM [{0}] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch", sTable);
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@orgid", batch.OrgId);
            cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Removes the header, entries, detail lines and misc detail lines of the batch, in that
        /// order, through the caller's command.
        /// </summary>
        private void DeleteBatch(SqlCommand cmd, PaymentBatch batch)
        {
            DeleteBatchRecords(cmd, batch, "APBTA");
            DeleteBatchRecords(cmd, batch, "APTCR");
            DeleteBatchRecords(cmd, batch, "APTCP");
            DeleteBatchRecords(cmd, batch, "APTCN");
        }

        /// <summary>
        /// Marks only the user's own level on the batch header as approved.
        /// </summary>
        private bool IntermediateApproveBatchLevel(SqlCommand cmd, PaymentBatch batch)
        {
            return ApproveBatch(cmd,batch,false,false);
        }

        /// <summary>
        /// Builds a single UPDATE of the batch header's approval columns and returns true; SQL
        /// errors propagate as exceptions. SetAllLevels stamps every level 1..ApprovalLevels with
        /// the current user.
        /// </summary>
        private bool ApproveBatch(SqlCommand cmd, PaymentBatch batch, bool FinalApproval, bool SetAllLevels)
        {
            // set the batch flags
            string fields = string.Empty;
            if (SetAllLevels)
            {
                for (int i = 1; i <= batch.ApprovalLevels; i++)
                {
                    if (!string.IsNullOrEmpty(fields)) fields += ", ";
                    fields += string.Format("[APPROVED{0}]=1, [AUSER{0}]=@userid", i);
                }
            }
            else
            {
                fields += string.Format("[APPROVED{0}]=1, [AUSER{0}]=@userid", batch.UserApprovalLevel);
                // For Sequential1 and Sequential3 a final approval also fills the remaining higher
                // levels with APPROVED=1 and user '*'. With 4 levels and the user at 2, level 2
                // gets @userid while levels 3 and 4 get '*'.
                if (batch.ApprovalType == ApprovalTypeEnum.Sequential1 || batch.ApprovalType == ApprovalTypeEnum.Sequential3)
                {
                    if (FinalApproval)
                    {
                        for (int i = batch.UserApprovalLevel + 1; i <= batch.ApprovalLevels; i++)
                        {
                            if (!string.IsNullOrEmpty(fields)) fields += ", ";
                            fields += string.Format("[APPROVED{0}]=1, [AUSER{0}]='{1}'", i, "*");
                        }
                    }
                }
            }

            cmd.CommandText = string.Format("UPDATE [APBTA] SET {0} WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch", fields);
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@orgid", batch.OrgId);
            cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
            cmd.Parameters.AddWithValue("@userid", _settings.UserId ?? string.Empty);
            cmd.ExecuteNonQuery();

            return true;

        }

        /// <summary>
        /// Reports whether no entry counts as approved, and the rule depends on the approval type.
        /// Sequential2 and Parallel look only at the user's level.
        /// </summary>
        private bool NothingApproved(SqlCommand cmd, PaymentBatch batch)
        {
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@orgid", batch.OrgId ?? string.Empty);
            cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);

            switch (batch.ApprovalType)
            {
                case ApprovalTypeEnum.Sequential2:
                case ApprovalTypeEnum.Parallel:
                    cmd.CommandText = string.Format(
                        "SELECT COUNT(*) FROM [APTCR] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [APPROVED{0}]!=0",
                         batch.UserApprovalLevel);
                    return ((int) cmd.ExecuteScalar() == 0);

                case ApprovalTypeEnum.Sequential1:
                    // Sequential1 returns false as soon as any level up to the user's has an entry
                    // approved by a real user rather than the '*' marker.
                    for (int i = 1; i <= batch.UserApprovalLevel; i++)
                    {
                        cmd.CommandText = string.Format(
                            "SELECT COUNT(*) FROM [APTCR] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [AUSER{0}]!='{1}' AND [APPROVED{0}]!=0",
                            i, "*");
                        if ((int) cmd.ExecuteScalar() != 0) return false;
                    }
                    return true;

                case ApprovalTypeEnum.Sequential3:
                    // this is nothing approved but from within my level down
                    string where = "SELECT COUNT(*) FROM [APTCR] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                    // Sequential3 counts entries where every level up to the user's is either
                    // approved by a real user or marked '*'. At level 2, an entry approved at
                    // level 1 by a user id and marked '*' at level 2 is counted, so the result is
                    // false.
                    for (int i = 1; i <= batch.UserApprovalLevel; i++)
                    {
                        where += string.Format(
                            " AND (([AUSER{0}]!='{1}' AND [APPROVED{0}]!=0) OR ([AUSER{0}]='{1}'))", i, 
                            "*");
                    }
                    cmd.CommandText = where;
                    return ((int) cmd.ExecuteScalar() == 0);

                default:
                    // Any other approval type, including values outside the enum, throws here.
                    throw new Exception(string.Format("NothingApproved: Approval type {0} not handled.", batch.ApprovalType));
            }
        }

        /// <summary>
        /// Reports whether entries remain for a higher level to act on; ApproveBatch treats false
        /// as making the current approval final. Sequential2 and Parallel check whether any entry
        /// was approved at the user's level.
        /// </summary>
        private bool AnythingLeftToApprove(SqlCommand cmd, PaymentBatch batch)
        {
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@orgid", batch.OrgId ?? string.Empty);
            cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);

            switch (batch.ApprovalType)
            {
                case ApprovalTypeEnum.Sequential2:
                case ApprovalTypeEnum.Parallel:
                    cmd.CommandText = string.Format(
                        "SELECT COUNT(*) FROM [APTCR] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [APPROVED{0}]!=0",
                         batch.UserApprovalLevel);
                    return ((int) cmd.ExecuteScalar() > 0);

                case ApprovalTypeEnum.Sequential1:
                    // Sequential1 uses the batch's in-memory Count for each higher level and runs
                    // no query; any non-zero count above the user's level means work remains.
                    for (int i = batch.UserApprovalLevel + 1; i <= batch.ApprovalLevels; i++)
                    {
                        if (batch.Count[i] > 0) return true;
                    }
                    return false ;

                case ApprovalTypeEnum.Sequential3:
                    // Sequential3 counts entries approved at every level up to the user's and,
                    // when a higher level exists, whose next-level user is blank. SQL Server
                    // ignores trailing spaces in = comparisons, so ' ' also matches ''.
                    string where = "SELECT COUNT(*) FROM [APTCR] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                    for (int i = 1; i <= batch.UserApprovalLevel; i++)
                    {
                        where += string.Format(
                            " AND [APPROVED{0}]!=0", i);
                    }
                    if (batch.UserApprovalLevel + 1 <= batch.ApprovalLevels)
                    {
                        where += string.Format(
                            " AND [AUSER{0}]=' '", (batch.UserApprovalLevel + 1));
                    }
                    cmd.CommandText = where;
                    return ((int) cmd.ExecuteScalar() > 0);

                default:
                    throw new Exception(string.Format("AnythingLeftToApprove: Approval type {0} not handled.", batch.ApprovalType));
            }
        }

        /// <summary>
        /// Sends the batch back to an earlier approval level (returnToLevel &gt; 0) or to the
        /// submitter (0). It uses the same WRITECOUNT check, commit and message pattern as
        /// ApproveBatch, then e-mails the people the batch was returned to.
        /// </summary>
        public List<EntityError> ReturnBatch(Company company, PaymentBatch batch, int returnToLevel, string comments)
        {
            bool bOK;

            _msgs = new List<EntityError>();

            SqlCommand cmd = null;
            SqlTransaction trans = null;
            List<string> payment_comments = null;

            try
            {
                cmd = _conn.CreateCommand();
                trans = _conn.BeginTransaction();
                cmd.Transaction = trans;

                cmd.CommandText = "SELECT [WRITECOUNT] FROM [APBTA] WITH (UPDLOCK, ROWLOCK) WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@orgid", company.OrgId);
                cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                int iWriteCount = -1;
                object o = cmd.ExecuteScalar();
                if (o != null) iWriteCount = (int)o;
                if (o == null || iWriteCount != batch.WriteCount)
                {
                    var err = new EntityError
                    {
                        Message = string.Format(Forms.ApprovalConsoleResx.Error_Return_BatchChanged, batch.BatchNumber),
                        Priority = Priority.High
                    };
                    _msgs.Add(err);
                    return _msgs;
                }

                // Must run before ReturnBatchToLevel, which blanks every entry comment. Passing
                // true leaves out the not-approved-by line for each entry.
                payment_comments = PaymentComments(cmd, batch,true);
                if (returnToLevel > 0)
                {
                    bOK = ReturnBatchToLevel(cmd,company,batch,returnToLevel);
                }
                else
                {
                    bOK = ReturnBatchToSubmitter(cmd, company, batch);
                }

                if (bOK)
                {
                    cmd.CommandText = "UPDATE [APBTA] SET [WRITECOUNT]=@writecount WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@orgid", company.OrgId);
                    cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                    cmd.Parameters.AddWithValue("@writecount", batch.WriteCount + 1);
                    cmd.ExecuteNonQuery();

                    trans.Commit();
                    EntityError err;
                    // The message chosen depends only on returnToLevel, matching the branch taken
                    // above.
                    if (returnToLevel == 0)
                    {
                        err = new EntityError
                        {
                            Message = string.Format(Forms.ApprovalConsoleResx.Msg_BatchHasBeenReturnedToSubmitter, batch.BatchNumber),
                            Priority = Priority.Low
                        };
                    }
                    else
                    {
                        err = new EntityError
                        {
                            Message = string.Format(Forms.ApprovalConsoleResx.Msg_BatchHasBeenReturnedToPriorLevel, batch.BatchNumber),
                            Priority = Priority.Low
                        };
                    }
                    _msgs.Add(err);
                }
                else
                {
                    trans.Rollback();
                }

                trans = null;

                if (bOK)
                {
                    List<string> li = ApprovalObtained(batch);
                    // Sends the caller's return comment together with the approval summary and the
                    // entry comments gathered before the reset.
                    _msgs.AddRange(Email.EmailReturnedTo(_settings, batch, returnToLevel, comments, li, payment_comments));
                }

                return _msgs;
            }
            finally
            {
                if (trans != null) trans.Rollback();
                if (cmd != null) cmd.Transaction = null;
            }
        }

        /// <summary>
        /// First clears the header's approval columns from the top level down to returnToLevel
        /// inclusive; Sequential1 and Sequential3 clear only levels whose Count is non-zero, and
        /// Parallel throws. Next, entry approvals above returnToLevel are reset to the company
        /// default, and finally every entry comment is cleared. Example: 3 levels, return to 2, so
        /// header levels 3 and 2 are cleared, entry level 3 is reset, and entry level 2 keeps its
        /// values.
        /// </summary>
        private bool ReturnBatchToLevel(SqlCommand cmd, Company company, PaymentBatch batch, int returnToLevel)
        {
            string fields = string.Empty;
            for (short i = batch.ApprovalLevels; i >= returnToLevel; i--)
            {
                switch (batch.ApprovalType)
                {
                    case ApprovalTypeEnum.Sequential2:
                        if (!string.IsNullOrEmpty(fields)) fields += ", ";
                        fields += string.Format("[APPROVED{0}]=0, [AUSER{0}]=''", i);
                        break;
                    case ApprovalTypeEnum.Sequential1:
                    case ApprovalTypeEnum.Sequential3:
                        if (batch.Count[i] > 0)
                        {
                            if (!string.IsNullOrEmpty(fields)) fields += ", ";
                            fields += string.Format("[APPROVED{0}]=0, [AUSER{0}]=''", i);
                        }
                        break;

                    default:
                        throw new Exception(string.Format("ReturnBatchToLevel: Approval type {0} not handled.", batch.ApprovalType));
                }
            }
            cmd.CommandText = string.Format("UPDATE [APBTA] SET {0} WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch",
                fields);
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@orgid", batch.OrgId);
            cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
            cmd.ExecuteNonQuery();

            // The loop stops above returnToLevel, so entry-level decisions at the returned-to
            // level survive.
            for (short i = batch.ApprovalLevels; i > returnToLevel; i--)
            {
                switch (_settings.Orgs[batch.OrgId].ApprovalDefault)
                {
                    case DefaultApprovalStatus.Approved:
                        cmd.CommandText = string.Format("UPDATE [APTCR] SET [AUSER{0}]='', [APPROVED{0}]=1",i);
                        break;
                    case DefaultApprovalStatus.NotApproved:
                        cmd.CommandText = string.Format("UPDATE [APTCR] SET [AUSER{0}]='', [APPROVED{0}]=0", i);
                        break;
                    // BasedOnAmount marks an entry approved when AMTRMITHC is at or below the
                    // company's ApprovalAmount, which is formatted into the SQL text.
                    case DefaultApprovalStatus.BasedOnAmount:
                        cmd.CommandText = string.Format("UPDATE [APTCR] SET [AUSER{0}]='', [APPROVED{0}]=(CASE WHEN [AMTRMITHC]<={1} THEN 1 ELSE 0 END)",
                            i, _settings.Orgs[batch.OrgId].ApprovalAmount);
                        break;
                    default:
                        throw new Exception(string.Format("ReturnBatchToLevel: Default approval status {0} not handled.",_settings.Orgs[batch.OrgId].ApprovalDefault));
                }

                // Only entries with a recorded user at that level are reset; for Sequential1 and
                // Sequential3 the '*' placeholders are left as they are.
                string s = string.Format("WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [AUSER{0}]!=''",i);
                if (batch.ApprovalType == ApprovalTypeEnum.Sequential1 || batch.ApprovalType == ApprovalTypeEnum.Sequential3)
                {
                    s += string.Format(" AND [AUSER{0}]!='{1}'",i,"*");
                }
                cmd.CommandText += s;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@orgid",batch.OrgId);
                cmd.Parameters.AddWithValue("@batch",batch.BatchNumber);
                cmd.ExecuteNonQuery();
            }

            // Comments are cleared for every entry of the batch, whatever level is returned to.
            cmd.CommandText = "UPDATE [APTCR] SET [COMMENT]='' WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@orgid", batch.OrgId);
            cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
            cmd.ExecuteNonQuery();

            return true;
        }

        /// <summary>
        /// Sets the batch status on the given view to open and updates the view, returning true on
        /// success. The view's SystemAccess is raised to posting level only around the unverified
        /// field write and restored before Update.
        /// </summary>
        private bool ReturnAPBatch(SqlCommand cmd, PaymentBatch batch, AccpacLink accpacLink, AccpacCOMAPI.AccpacView vAPBTA)
        {
            try
            {
                // set the batch status field to 1
                AccpacCOMAPI.tagSystemAccessEnum system_access = vAPBTA.SystemAccess;
                vAPBTA.SystemAccess = AccpacCOMAPI.tagSystemAccessEnum.VIEW_SYSACCS_POSTING;
                AccpacCOMAPI.AccpacViewField f = vAPBTA.Fields.get_FieldByID(APBTA.IDX_BATCHSTAT);
                object v = APBTA.BATCHSTAT_OPEN;
                f.PutWithoutVerification(ref v);
                vAPBTA.SystemAccess = system_access;
                vAPBTA.Update();
                return true;
            }
            catch (Exception ex)
            {
                // Session errors take priority; the generic message with company name, method and
                // exception text is used only when the session reported none.
                List<EntityError> errs = GetSessionErrors(accpacLink.Session);
                if (errs.Count > 0)
                {
                    _msgs.AddRange(errs);
                }
                else
                {
                    string err = string.Format(Forms.ApprovalConsoleResx.Msg_CouldNotReturnAPBatch, batch.BatchNumber, 
                        _settings.CompanyName(batch.OrgId));
                    var ee = new EntityError
                    {
                        Message = string.Format(Forms.ApprovalConsoleResx.Msg_SystemErrorMethodIsErrorIs, err,
                        System.Reflection.MethodBase.GetCurrentMethod(), ex.Message), Priority = Priority.High
                    };
                    _msgs.Add(ee);
                }
                return false;
            }
        }

        /// <summary>
        /// Formats each entry that has a comment into labelled lines for e-mail, with an empty
        /// string between consecutive entries. It uses the caller's command, so inside a
        /// transaction it sees that transaction's changes.
        /// </summary>
        private List<string> PaymentComments(SqlCommand cmd, PaymentBatch batch, bool bReturningBatch)
        {
            var list = new List<string>();
            bool something = false;

            cmd.CommandText = "SELECT * FROM [APTCR] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch AND [COMMENT]!=''";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@orgid", batch.OrgId ?? string.Empty);
            cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr != null)
            {
                while (dr.Read())
                {
                    var e = new PaymentEntry();
                    e.GetData(dr);

                    if (something) list.Add(string.Empty);

                    // On approval, the first line names the recorded user of the lowest level at
                    // which the entry is not approved; for returns this line is left out.
                    if (!bReturningBatch)
                    {
                        for (int i = 1; i <= batch.ApprovalLevels; i++)
                        {
                            if (!e.Approved[i])
                            {
                                list.Add(string.Format("{0}: {1}", Forms.ApprovalConsoleResx.Msg_NotApprovedBy,
                                    _settings.UserName(e.ApprovedBy[i])));
                                break;
                            }
                        }
                    }
                    list.Add(string.Format("{0}: {1}",SharedResx.Comment, e.Comment));
                    list.Add(string.Format("{0}: {1}",SharedResx.EntryNumber, e.EntryNumber));
                    list.Add(string.Format("{0}: {1}",SharedResx.TransactionType, e.PaymentTypeDescription));
                    list.Add(string.Format("{0}: {1}",SharedResx.VendorNumber, e.VendorNumber));
                    list.Add(string.Format("{0}: {1}",SharedResx.VendorPayeeName, e.Payee));
                    // The amount uses the batch's currency decimals, so 2 decimals gives format N2
                    // and prints like 1,234.50 in the current culture.
                    list.Add(string.Format("{0}: {1}",SharedResx.PaymentAmount, e.BankAmount.ToString("N" + batch.CurrencyDecimals.ToString())));
                    list.Add(string.Format("{0}: {1}",SharedResx.PaymentDate, e.Date.ToShortDateString()));
                    list.Add(string.Format("{0}: {1}", SharedResx.Reference, e.Reference));
                    something = true;
                } 
                // The reader is closed here so the caller can reuse the same command once the
                // method returns.
                dr.Close();
            }

            return list;
        }

        /// <summary>
        /// Builds summary lines of who submitted the batch, how many levels or approvers it needs,
        /// and who has approved so far. It reads the header through its own command, not a caller's
        /// transaction.
        /// </summary>
        private List<string> ApprovalObtained(PaymentBatch batch)
        {
            var list = new List<string>();

            // Sized MAX_APPROVAL_LEVELS + 1 so levels can be indexed from 1 like the APPROVEDn
            // columns.
            var bApproved = new bool[GeneralSettings.MAX_APPROVAL_LEVELS + 1];
            var bApprover = new string[GeneralSettings.MAX_APPROVAL_LEVELS + 1];

            SqlDataReader dr = null;
            try
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM [APBTA] WHERE [AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                cmd.Parameters.AddWithValue("@orgid", batch.OrgId ?? string.Empty);
                cmd.Parameters.AddWithValue("@batch", batch.BatchNumber);
                dr = cmd.ExecuteReader();
                if (dr != null && dr.Read())
                {
                    for (int i = 1; i <= batch.ApprovalLevels; i++)
                    {
                        bApproved[i] = dr.GetInt16(dr.GetOrdinal(string.Format("APPROVED{0}",i))) != 0;
                        bApprover[i] = dr.GetString(dr.GetOrdinal(string.Format("AUSER{0}",i))).TrimEnd();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (dr != null) dr.Close();
            }

            list.Add(string.Format(Forms.ApprovalConsoleResx.Msg_OriginallySubmittedBy, batch.SubmitterName));

            switch (batch.ApprovalType)
            {
                case ApprovalTypeEnum.Sequential1:
                case ApprovalTypeEnum.Sequential2:
                case ApprovalTypeEnum.Sequential3:
                    list.Add(string.Format(Forms.ApprovalConsoleResx.Msg_LevelsOfApprovalRequired, batch.ApprovalLevels));
                    break;
                case ApprovalTypeEnum.Parallel:
                    list.Add(string.Format(Forms.ApprovalConsoleResx.Msg_ApproversRequired, batch.ApprovalLevels));
                    break;
                default:
                    throw new Exception(string.Format("ApprovalObtained: Approval type {0} not handled.", batch.ApprovalType));
            }

            switch (batch.ApprovalType)
            {
                case ApprovalTypeEnum.Sequential1:
                case ApprovalTypeEnum.Sequential2:
                case ApprovalTypeEnum.Sequential3:
                    // Lists levels from 1 and stops at the first one not approved. With 3 levels
                    // where levels 1 and 2 are approved, two lines are added.
                    for (int i = 1; i <= batch.ApprovalLevels; i++)
                    {
                        if (!bApproved[i]) break;
                        list.Add(string.Format(Forms.ApprovalConsoleResx.Msg_LevelApprovedBy, i, _settings.UserName(bApprover[i])));
                    }

                    break;

                case ApprovalTypeEnum.Parallel:
                    for (int i = 1; i <= batch.ApprovalLevels; i++)
                    {
                        if (!bApproved[i]) break;
                        list.Add(string.Format(Forms.ApprovalConsoleResx.Msg_ApprovedBy, _settings.UserName(bApprover[i])));
                    }

                    break;
                default:
                    throw new Exception(string.Format("ApprovalObtained: Approval type {0} not handled.", batch.ApprovalType));
            }

            return list;
        }

        /// <summary>
        /// Get the batch.
        /// </summary>
        public PaymentBatch GetPaymentBatch(string OrgId, decimal BatchNumber)
        {
            // Returns null when no header row matches. Approver names are filled only for levels
            // with a recorded user id, and UserApprovalLevel is not set here.
            PaymentBatch batch = null;
            SqlDataReader dr = null;
            try
            {
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM [APBTA] WHERE ([AUDTORG]=@orgid AND [CNTBTCH]=@batch)";
                cmd.Parameters.AddWithValue("@orgid", OrgId ?? string.Empty);
                cmd.Parameters.AddWithValue("@batch", BatchNumber);
                dr = cmd.ExecuteReader();
                if (dr != null && dr.Read())
                {
                    batch = new PaymentBatch();
                    batch.GetData(dr);
                    for (int i = 1; i <= batch.ApprovalLevels; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(batch.ApprovedBy[i]))
                        {
                            batch.ApprovedByNames[i] = _settings.UserName(batch.ApprovedBy[i]);
                        }
                    }

                }
            }
            finally
            {
                if (dr != null) dr.Close();
            }
            return batch;
        }

        /// <summary>
        /// Get entries for a payment batch.
        /// </summary>
        public List<PaymentEntry> GetPaymentEntries(PaymentBatch b)
        {
            // Unlike GetEntries, this applies no per-user level filter and leaves the batch totals
            // untouched.
            var list = new List<PaymentEntry>();
            SqlDataReader dr = null;
            try
            {
                var s = "[AUDTORG]=@orgid AND [CNTBTCH]=@batch";
                SqlCommand cmd = _conn.CreateCommand();
                cmd.CommandText = string.Format("SELECT * FROM [APTCR] WHERE ({0}) ORDER BY [CNTENTR]", s);
                cmd.Parameters.AddWithValue("@orgid", b.OrgId ?? string.Empty);
                cmd.Parameters.AddWithValue("@batch", b.BatchNumber);
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        var ent = new PaymentEntry();
                        ent.GetData(dr);
                        list.Add(ent);
                    }

                }
            }
            finally
            {
                if (dr != null) dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Converts each session error into an EntityError, mapping warning to Warning, message to
        /// Info and every other priority to Error. The session's error list is then cleared so the
        /// same errors are not reported twice.
        /// </summary>
        private List<EntityError> GetSessionErrors(AccpacCOMAPI.AccpacSession session)
        {
            var errs = new List<EntityError>();
            if (session.Errors.Count > 0)
            {
                for (int i = 0; i < session.Errors.Count; i++)
                {
                    session.Errors.Get(i, out string sErrorText, out AccpacCOMAPI.tagErrorPriority enumPriority, 
                        out string sClass1, out string sClass2, out string sClassId, out int iCode);
                    var e = new EntityError { Message = sErrorText, Priority = enumPriority == AccpacCOMAPI.tagErrorPriority.ERRPRI_WARNING ? Priority.Warning : enumPriority == AccpacCOMAPI.tagErrorPriority.ERRPRI_MESSAGE ? Priority.Info : Priority.Error };
                    errs.Add(e);
                }
                session.Errors.Clear();
            }
            return errs;
        }
    }
}
