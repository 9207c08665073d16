/*
 * Generates a PDF audit report of A/P payment batches and persists the user's report options.
 * GenerateReport opens the batch view and an ApprovalDB connection, then GetBatches reads the
 * batches that pass GetAPBTAFilter and attaches each one's approval record and, for detail
 * reports, its payment entries. CreateAuditReport lays the data out through LayoutHelper, which
 * owns the page cursor and page breaks. It draws one level-1 line per batch and, in detail mode,
 * the approval levels plus approved and not-approved entry sections with totals. The PDF is saved
 * under the site's Logs folder and only its file name goes back on the model; errors are returned
 * as model warnings instead of being thrown. The preference methods copy the model's option fields
 * to and from a serialized cUserPreferences stored as a form preference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Base;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Utilities;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Enums;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;

using LansaTra.WW.Interfaces.BankingModule;
using LansaTra.WW.Models;
using LansaTra.WW.Interfaces.BusinessRepository;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

using LansaTra.WW.Models.Enums;
using LansaTra.WW.Resources;
using LansaTra.WW.Resources.Forms;
using ExtensionMethods;

namespace LansaTra.WW.BusinessRepository
{
    /// <summary>
    /// Flat repository for the audit report model: the model carries the report options in and
    /// carries warnings and the generated file name out.
    /// </summary>
    public class AuditReportRepository<T> : FlatRepository<T>, IAuditReportEntity<T> where T : AuditReport, new()
    {
        #region REPOSITORY SETUP =================================================================

        /* ---------------------------------------------------------------
         * IMPORTANT!!! Do not change or translate this value.
         * Any customization to this repository will need to have 
         * the same value as this repository.
         * ---------------------------------------------------------------
         */
        public const string REPOSITORY_NAME = "LansaTra.WW.Web.AuditReport";

        /// <summary>
        /// Both constructors pass ActiveFilter (null) to the base, so no active-record filter
        /// applies; the second one also reuses an existing business entity session.
        /// </summary>
        public AuditReportRepository(Context context)
            : base(context, null, ActiveFilter)
        {
            SetFilter(context);
        }

        public AuditReportRepository(Context context, IBusinessEntitySession session)
            : base(context, null, ActiveFilter, session)
        {
            SetFilter(context);
        }

        /// <summary>
        /// Grants add, change, inquire and delete together when the WWAUDIT security check passes;
        /// otherwise it returns a UserAccess with no rights set.
        /// </summary>
        public override UserAccess GetAccessRights()
        {
            UserAccess userAccess = new UserAccess();
            if (SecurityCheck("WWAUDIT"))
                userAccess.SecurityType |= SecurityType.Add | SecurityType.Change | SecurityType.Inquire | SecurityType.Delete;
            return userAccess;
        }

        #endregion REPOSITORY SETUP


        #region OVERRIDES ========================================================================

        protected override IBusinessEntity CreateBusinessEntities()
        {
            CreateBusinessEntitiesInternal();
            return null;
        }

        #endregion OVERRIDES


        #region SUPPORT METHODS ==================================================================

        protected override System.Linq.Expressions.Expression<Func<T, bool>> GetUpdateExpression(T model)
        {
            return null;
        }

        /// <summary>
        /// Returns filter properties for active property.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<T, bool>> ActiveFilter { get { return null; } }

        private void CreateBusinessEntitiesInternal()
        {
        }

        private void SetFilter(Context context)
        {
        }

        /// <summary>
        /// Builds the session key from the context token and the model type, in the form
        /// "{token}_{type}_Settings", so each context and model type caches its own settings.
        /// </summary>
        private string SettingsSessionKey<TModel>(Guid ContextToken)
        {
            return string.Format("{0}_{1}_Settings", ContextToken, typeof(TModel));
        }

        /// <summary>
        /// Lazily caches GeneralSettings in session state: the first call in a context loads them
        /// through SettingsHelpers and stores them, and later calls return the cached object.
        /// Settings changed after that first load are not reread for this context.
        /// </summary>
        public GeneralSettings GetSettings()
        {
            string key = this.SettingsSessionKey<T>(this.Context.ContextToken);

            GeneralSettings settings = Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Utilities.SessionUtility.Provider.Get<GeneralSettings>(key);

            if (settings == null)
            {
                settings = SettingsHelpers.GetGeneralSettings(this.Context, this.Session);
                Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Utilities.SessionUtility.Provider.Set<GeneralSettings>(key, settings);
            }

            return settings;

        }

        #endregion SUPPORT METHODS


        #region REPORT GENERATION ================================================================

        /// <summary>
        /// In-memory row for one batch read from the view. dbBatch holds the matching approval
        /// record and is null when the batch has no record, which the report treats as not
        /// submitted.
        /// </summary>
        class APPaymentBatch
        {
            public decimal BatchNumber;
            public string Description;
            public DateTime Date;
            public short BatchType;
            public short BatchStatus;
            public string Bank;
            public string Currency;
            public PaymentBatch dbBatch;

            public bool BatchHasBeenSubmitted() { return (dbBatch != null); }

            /// <summary>
            /// A batch counts as approved only when its highest level is approved; Approved is
            /// indexed by level starting at 1, so ApprovalLevels is the top index. For example,
            /// with ApprovalLevels = 3, only Approved[3] decides the result.
            /// </summary>
            public bool BatchHasBeenApproved()
            {
                if (dbBatch == null) { return false; }
                return dbBatch.Approved[dbBatch.ApprovalLevels];
            }
        }

        // Constants for Report Setup
        private const string REPORT_FONT = "Verdana";
        /// <summary>
        /// Horizontal distance in points from the left margin to the value column of the option
        /// lines that AddParameters prints.
        /// </summary>
        private const int OPTION_TITLE_WIDTH = 105;
        private const int FONT_SIZE = 8;
        private const int COLUMN_GAP = 5;
        private const int LINE_GAP = 3;
        private const int LINE_HEIGHT = 11;
        private const int HEADER_LINE_HEIGHT = 11;

        // LineHelpers Column Definitions
        class Column
        {
            /// <summary>
            /// Column lookups are by this fixed key, so the names passed to L1_DrawCell and
            /// L2_DrawCell must match the names defined in the setup methods.
            /// </summary>
            public string name;
            public string heading;
            /// <summary>
            /// Left x position in points. The setup methods assign it, so it is zero until
            /// L1_SetupColumns or L2_SetupColumns has run.
            /// </summary>
            public double offset;
            public double width;
            public bool suppress;
            public XStringFormat format;
        }

        /// <summary>
        /// Column layouts shared by the header, line and cell methods. They are rebuilt on every
        /// CreateAuditReport call, and L2 depends on L1 already being built.
        /// </summary>
        List<Column> L1_Columns;
        List<Column> L2_Columns;

        /// <summary>
        /// Entry point for report generation. Every failure is caught and returned in
        /// model.Warnings, and on success model.ReportFileName holds the saved PDF's name. A
        /// BusinessException keeps its own errors, while any other exception becomes a single
        /// high-priority error that carries its message.
        /// </summary>
        public T GenerateReport(T model)
        {
            List<EntityError> warnings = new List<EntityError>();

            GeneralSettings settings = GetSettings();
            ApprovalDB mydb = new ApprovalDB(Context, settings);
            IBusinessEntity vAPBTA = null;
            SqlConnection db = null;

            try
            {
                // Prunes reports older than three days from the same Logs folder and name pattern
                // that CreateAuditReport writes to, so generated files do not pile up.
                DeleteOldLogFiles("AuditReport-*.pdf", 3);

                // Setup
                vAPBTA = base.Session.OpenView("AP0030  ", base.Session, AuditReportRepository<T>.REPOSITORY_NAME, base.Context);

                // Stops before any database work when the user lacks inquire rights on the batch
                // view. The message ends up as a warning through the general catch.
                if (!vAPBTA.CanInquire)
                {
                    throw new Exception("Oops. It appears that you do not have rights to view A/P Payment Batches.");
                }

                // The returned connection is kept only so the finally block can tell whether
                // Connect succeeded and Disconnect is needed; queries go through mydb itself.
                db = mydb.Connect();

                List<APPaymentBatch> batches = GetBatches(vAPBTA, mydb, model);

                CreateAuditReport(settings, model, batches);
            }
            catch (BusinessException ex)
            {
                warnings.AddRange(ex.Errors);
            }
            catch (Exception ex)
            {
                EntityError err = new EntityError()
                {
                    Message = ex.Message,
                    Priority = Priority.High
                };

                warnings.Add(err);
            }
            finally
            {
                // Always runs: it drops the cached batch view and closes the approval connection
                // even when reading or drawing fails partway through.
                if (vAPBTA != null) base.Session.RemoveViewFromCache("AP0030  ", AuditReportRepository<T>.REPOSITORY_NAME);
                if (db != null) { mydb.Disconnect(); }
            }

            model.Warnings = warnings;
            return model;
        }

        /// <summary>
        /// Deletes files in the Logs folder that match the pattern and whose creation time is older
        /// than now minus daysToKeep days. For example, with 3 days, a file created four days ago
        /// is deleted and one created yesterday is kept. A missing folder or a locked file ends the
        /// cleanup quietly.
        /// </summary>
        private void DeleteOldLogFiles(string pattern, int daysToKeep)
        {
            try
            {
                string folder = Path.Combine(Context.WebSitePath, "Logs");
                string[] files = Directory.GetFiles(folder, pattern);

                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);

                    if (fi.CreationTime < DateTime.Now.AddDays(-daysToKeep))
                    {
                        fi.Delete();
                    }
                }
            }
            catch
            {
                // No biggie.  Just continue on
            }

        }
        
        /// <summary>
        /// Browses the view with the built filter and builds one APPaymentBatch per fetched record,
        /// in view order. Each batch looks up its approval record by company and batch number; a
        /// null record leaves the batch marked as not submitted.
        /// </summary>
        private List<APPaymentBatch> GetBatches(IBusinessEntity vAPBTA, ApprovalDB db, T model)
        {
            List<APPaymentBatch> batches = new List<APPaymentBatch>();
            string filter = GetAPBTAFilter(model);

            vAPBTA.Browse(filter, true);

            while (vAPBTA.Fetch(false))
            {
                APPaymentBatch batch = new APPaymentBatch();

                batch.BatchNumber = (decimal)vAPBTA.Fields.FieldByID((int)APBTAFIELDS.nBATCHNBR).Value;
                batch.Description = (string)vAPBTA.Fields.FieldByID((int)APBTAFIELDS.tDESCRIPTN).Value;
                batch.Date = (DateTime)vAPBTA.Fields.FieldByID((int)APBTAFIELDS.tDATE).Value;
                batch.BatchType = (short)vAPBTA.Fields.FieldByID((int)APBTAFIELDS.nBATCHTYPE).Value;
                batch.BatchStatus = (short)vAPBTA.Fields.FieldByID((int)APBTAFIELDS.nBATCHSTAT).Value;
                batch.Bank = (string)vAPBTA.Fields.FieldByID((int)APBTAFIELDS.sBANKCODE).Value;
                batch.Currency = (string)vAPBTA.Fields.FieldByID((int)APBTAFIELDS.sCURRCODE).Value;
                batch.dbBatch = db.GetPaymentBatch(Context.Company, batch.BatchNumber);

                // Entries are loaded only for detail reports that show at least one entry section.
                // These are the same conditions under which CreateAuditReport walks
                // PaymentEntries, so the two checks must stay in step.
                if (batch.dbBatch != null && model.ReportType == AuditReportType.Detail)
                {
                    if (model.ShowApproved || model.ShowNotApproved)
                    {
                        batch.dbBatch.PaymentEntries = db.GetPaymentEntries(batch.dbBatch);
                    }
                }

                batches.Add(batch);
            }

            return batches;
        }

        /// <summary>
        /// Builds the view's browse filter from the model's options. Fixed parts restrict the
        /// payment type and the inclusive batch-number range, optional date bounds follow, then one
        /// OR group for types and one for statuses. For example, batches 1 to 50 with no dates and
        /// only Entered checked give the batch-range clause AND ((BATCHTYPE=9999) OR
        /// (BATCHTYPE=&lt;Entered&gt;)) AND (the status group).
        /// </summary>
        private string GetAPBTAFilter(LansaTra.WW.Models.AuditReport model)
        {
            string sBase = string.Format("(PAYMTYPE=\"{0}\") AND (CNTBTCH >= {1}) AND (CNTBTCH <= {2})",
                "PY",
                model.FromBatch,
                model.ToBatch);

            string filter = sBase;

            // Each date bound is added only when it is set, so a null FromDate or ToDate leaves
            // that side open. Dates are converted with DateTimeToDecimalDate before they are
            // compared to DATEBTCH.
            if (model.FromDate != null)
            {
                filter += string.Format(" AND (DATEBTCH >= {0})", LansaTra.AccpacAPI.AccpacDateTime.DateTimeToDecimalDate(model.FromDate.Value));
            }

            if (model.ToDate != null)
            {
                filter += string.Format(" AND (DATEBTCH <= {0})", LansaTra.AccpacAPI.AccpacDateTime.DateTimeToDecimalDate(model.ToDate.Value));
            }

            // The seed term gives the OR group a first member, so every later term can be added
            // with a leading " OR " and the parentheses are never empty even when no type is
            // checked.
            string typeFilter = "(BATCHTYPE=9999)";
            if (model.IncludeTypeEntered) { typeFilter += string.Format(" OR (BATCHTYPE={0})", (short)APPaymentBatchType.Entered); }
            if (model.IncludeTypeImported) { typeFilter += string.Format(" OR (BATCHTYPE={0})", (short)APPaymentBatchType.Imported); }
            if (model.IncludeTypeGenerated) { typeFilter += string.Format(" OR (BATCHTYPE={0})", (short)APPaymentBatchType.Generated); }
            if (model.IncludeTypeSystem) { typeFilter += string.Format(" OR (BATCHTYPE={0})", (short)APPaymentBatchType.System); }
            if (model.IncludeTypeExternal) { typeFilter += string.Format(" OR (BATCHTYPE={0})", (short)APPaymentBatchType.External); }

            filter += string.Format(" AND ({0})", typeFilter);

            string statusFilter = "(BATCHSTAT=9999)";  // At least one status, so it gets nuked!

            // Both Open and Open-and-Approved add the same Open status term. The filter itself
            // does not tell the two apart; only the parameters list shows them separately.
            if (model.IncludeStatusOpen || model.IncludeStatusOpenAndApproved) { statusFilter += string.Format(" OR (BATCHSTAT={0})", (short)APPaymentBatchStatus.Open); }
            if (model.IncludeStatusReadyToPost) { statusFilter += string.Format(" OR (BATCHSTAT={0})", (short)APPaymentBatchStatus.ReadyToPost); }
            if (model.IncludeStatusPosted) { statusFilter += string.Format(" OR (BATCHSTAT={0})", (short)APPaymentBatchStatus.Posted); }
            if (model.IncludeStatusInProgress) { statusFilter += string.Format(" OR (BATCHSTAT={0})", (short)APPaymentBatchStatus.InProgress); }

            filter += string.Format(" AND ({0})", statusFilter);

            return filter;
        }

        /// <summary>
        /// Lays out the report. It creates the document and helper (which draws the first page
        /// header), builds both column sets, prints the options, then draws the batch lines and,
        /// for detail reports, approval and entry sections. It ends with a batch-count line and
        /// saves the file. Every vertical position comes from helper.GetLinePosition, which
        /// advances the shared cursor, so drawing order is layout order.
        /// </summary>
        private void CreateAuditReport(LansaTra.WW.Models.GeneralSettings settings, T model, List<APPaymentBatch> batches)
        {
            // Create new document
            PdfDocument document = new PdfDocument();

            LayoutHelper helper = new LayoutHelper(document, PdfSharp.PageSize.Letter, PdfSharp.PageOrientation.Landscape,
                XUnit.FromCentimeter(1), XUnit.FromCentimeter(1), 
                XUnit.FromCentimeter(1), XUnit.FromCentimeter(1), 
                base.Session.CompanyName, AuditReportResx.ReportName);

            // Setup Headers
            L1_SetupColumns(helper, settings, model);
            // Must follow L1_SetupColumns, because L2 offsets start from the L1 DESC column.
            L2_SetupColumns(helper, settings, model);

            // Setup Parameters
            AddParameters(helper, model);

            // Reserves a blank 11-point line between the options block and the batch list.
            XUnit y = helper.GetLinePosition(LINE_HEIGHT);

            if (batches.Count > 0)
            {
                // Extended Detail
                y = helper.GetLinePosition(LINE_HEIGHT);

                AddLevel1Header(helper, y);

                foreach (APPaymentBatch batch in batches)
                {
                    // Space that must fit before a batch starts. A summary line needs 11 points; a
                    // submitted batch in detail mode adds the approval-type line, the
                    // Level/Approved-by heading and one line per level. For example,
                    // ApprovalLevels = 3 gives 11 + 5 × 11 = 66, which keeps the batch line and
                    // its approval block on one page.
                    double minHeight = LINE_HEIGHT;
                    if (model.ReportType == AuditReportType.Detail && batch.BatchHasBeenSubmitted())
                    {
                        minHeight = minHeight + ((batch.dbBatch.ApprovalLevels + 2) * LINE_HEIGHT);
                    }

                    // When the block will not fit, a new page is started and the level-1 headings
                    // are repeated, so each page shows column titles before any batch line.
                    if (!helper.WillFitOnPage((XUnit)minHeight))
                    {
                        helper.CreatePage();

                        y = helper.GetLinePosition(LINE_HEIGHT);
                        AddLevel1Header(helper, y);
                    }

                    y = helper.GetLinePosition(LINE_HEIGHT);

                    AddLevel1Line(helper, y, batch);

                    if (model.ReportType == AuditReportType.Detail && batch.BatchHasBeenSubmitted())
                    {
                        // Continues after Level 1 Line

                        double xOffset = L2_Columns.First(c => c.name == "ENTRY").offset;

                        y = helper.GetLinePosition(LINE_HEIGHT);

                        string approvalTypeDesc;
                        switch (batch.dbBatch.ApprovalType)
                        {
                            case ApprovalTypeEnum.Sequential3: approvalTypeDesc = SharedResx.ApprovalTypeDescription_Simplified; break;
                            case ApprovalTypeEnum.Sequential1: approvalTypeDesc = SharedResx.ApprovalTypeDescription_Strict; break;
                            case ApprovalTypeEnum.Sequential2: approvalTypeDesc = SharedResx.ApprovalTypeDescription_Relaxed; break;
                            case ApprovalTypeEnum.Parallel: approvalTypeDesc = SharedResx.ApprovalTypeDescription_Basic; break;
                            // Any approval type not listed prints a fixed text instead of failing.
                            default: approvalTypeDesc = "UNKNOWN APPROVAL TYPE"; break;
                        }

                        RptDrawString(helper, approvalTypeDesc, helper.NormalFont, XBrushes.Black,
                            xOffset, y, XStringFormats.CenterLeft, 300, false);

                        y = helper.GetLinePosition(LINE_HEIGHT);

                        RptDrawString(helper, SharedResx.Level, helper.BoldFont, XBrushes.Black,
                            xOffset, y, XStringFormats.CenterLeft, 30, true);
                        RptDrawString(helper, SharedResx.ApprovedBy, helper.BoldFont, XBrushes.Black,
                            xOffset + 40, y, XStringFormats.CenterLeft, 130, true);

                        // Prints one line per level from 1 to ApprovalLevels. The approver's name,
                        // resolved through settings.UserName, appears only for approved levels, so
                        // pending levels show just the level number.
                        for (int l = 1; l <= batch.dbBatch.ApprovalLevels; l++)
                        {
                            y = helper.GetLinePosition(LINE_HEIGHT);

                            RptDrawString(helper, l.ToString(), helper.NormalFont, XBrushes.Black,
                                xOffset, y, XStringFormats.CenterLeft, 30, false);

                            if (batch.dbBatch.Approved[l])
                            {
                                RptDrawString(helper, settings.UserName(batch.dbBatch.ApprovedBy[l]), helper.NormalFont, XBrushes.Black,
                                    xOffset + 40, y, XStringFormats.CenterLeft, 130, false);
                            }
                        }

                        // Batch Entries!!

                        int numApprovedEntries = 0;
                        int numNotApprovedEntries = 0;

                        // Classifies entries once and stores the result on each entry, so both
                        // sections below can filter on IsApproved without recomputing. This runs
                        // only when PaymentEntries was loaded under the same options in
                        // GetBatches.
                        if (model.ShowApproved || model.ShowNotApproved)
                        {
                            foreach (PaymentEntry entry in batch.dbBatch.PaymentEntries)
                            {
                                // Find if the entry is approved or not
                                entry.IsApproved = true;
                                // An entry is approved only if it is approved at every level the
                                // batch has reached so far. For example, with LastLevelApproved =
                                // 2, Approved[1] = true and Approved[2] = false make the entry not
                                // approved. With LastLevelApproved = 0 the loop never runs and
                                // every entry counts as approved.
                                for (int l = 1; l <= batch.dbBatch.LastLevelApproved; l++)
                                {
                                    if (!entry.Approved[l]) { entry.IsApproved = false; break; }
                                }

                                if (entry.IsApproved) { numApprovedEntries++; }
                                else { numNotApprovedEntries++; }
                            }
                        }

                        // Get the formatting reference from the Level 2 columns
                        Column TotalColumn = L2_Columns.First(c => c.name == "AMOUNT");

                        if (model.ShowApproved && numApprovedEntries > 0)
                        {
                            /* We will try to avoid having the subtotals on a page by themselves
                             * and have them at least on the same page as the second entry
                             * This results in all the approved entries 
                             * */
                            if (numApprovedEntries <= 2)
                            {
                                minHeight = 22 + (numApprovedEntries * LINE_HEIGHT) + 16;
                            }
                            else
                            {
                                minHeight = 33;
                            }

                            if (!helper.WillFitOnPage((XUnit)minHeight))
                            {
                                helper.CreatePage();

                                y = helper.GetLinePosition(LINE_HEIGHT);
                                AddLevel1Header(helper, y);                            
                            }

                            y = helper.GetLinePosition(LINE_HEIGHT);

                            // The caption reflects the batch's top-level approval, not whether
                            // these particular entries are fully approved.
                            string approvedText = batch.BatchHasBeenApproved() ? SharedResx.dddApprovedddd : SharedResx.dddApprovalPendingddd;

                            RptDrawString(helper, approvedText, helper.NormalFont, XBrushes.Black,
                                xOffset, y, XStringFormats.CenterLeft, 100, false);

                            y = helper.GetLinePosition(LINE_HEIGHT);

                            AddLevel2Header(helper, y);

                            decimal approvedTotal = 0;

                            foreach (PaymentEntry entry in batch.dbBatch.PaymentEntries)
                            {
                                if (entry.IsApproved)
                                {
                                    // The total covers every approved entry, including those drawn
                                    // after a page break inside this loop.
                                    approvedTotal += entry.BankAmount;

                                    // A page break mid-section repeats both the level-1 and the
                                    // level-2 headings, so continued entries still have column
                                    // titles.
                                    if (!helper.WillFitOnPage(LINE_HEIGHT))
                                    {
                                        helper.CreatePage();

                                        y = helper.GetLinePosition(LINE_HEIGHT);
                                        AddLevel1Header(helper, y);

                                        y = helper.GetLinePosition(LINE_HEIGHT);
                                        AddLevel2Header(helper, y);
                                    }

                                    y = helper.GetLinePosition(LINE_HEIGHT);

                                    AddLevel2Line(helper, y, batch.dbBatch, entry);
                                }
                            }

                            // A taller 16-point line gives room for the double rule drawn just
                            // above the total's text.
                            y = helper.GetLinePosition(16);
                            DrawDoubleLine(helper, TotalColumn.offset, y - 0.8, TotalColumn.width);

                            // The number format follows the batch currency's decimal places. For
                            // example, CurrencyDecimals = 2 gives "N2", so 1234.5 prints as
                            // 1,234.50 with the current culture's separators.
                            string valueFormat = "N" + batch.dbBatch.CurrencyDecimals.ToString();
                            string valueText = approvedTotal.ToString(valueFormat);

                            RptDrawStringClipped(helper, valueText, helper.NormalFont, XBrushes.Black,
                                TotalColumn.offset, y + 0.5, XStringFormats.CenterRight, TotalColumn.width);

                        }

                        // Same layout and page-fit rules as the approved section, applied to
                        // entries that failed the level check.
                        if (model.ShowNotApproved && numNotApprovedEntries > 0)
                        {
                            /* We will try to avoid having the subtotals on a page by themselves
                             * and have them at least on the same page as the second entry
                             * This results in all the approved entries 
                             * */
                            if (numNotApprovedEntries <= 2)
                            {
                                minHeight = 22 + (numNotApprovedEntries * LINE_HEIGHT) + 16;
                            }
                            else
                            {
                                minHeight = 33;
                            }

                            if (!helper.WillFitOnPage((XUnit)minHeight))
                            {
                                helper.CreatePage();

                                y = helper.GetLinePosition(LINE_HEIGHT);
                                AddLevel1Header(helper, y);
                            }

                            y = helper.GetLinePosition(LINE_HEIGHT);

                            RptDrawString(helper, SharedResx.dddNotApprovedddd, helper.NormalFont, XBrushes.Black,
                                xOffset, y, XStringFormats.CenterLeft, 100, false);

                            y = helper.GetLinePosition(LINE_HEIGHT);

                            AddLevel2Header(helper, y);

                            decimal notApprovedTotal = 0;

                            foreach (PaymentEntry entry in batch.dbBatch.PaymentEntries)
                            {
                                if (!entry.IsApproved)
                                {
                                    notApprovedTotal += entry.BankAmount;

                                    if (!helper.WillFitOnPage(LINE_HEIGHT))
                                    {
                                        helper.CreatePage();

                                        y = helper.GetLinePosition(LINE_HEIGHT);
                                        AddLevel1Header(helper, y);

                                        y = helper.GetLinePosition(LINE_HEIGHT);
                                        AddLevel2Header(helper, y);
                                    }

                                    y = helper.GetLinePosition(LINE_HEIGHT);

                                    AddLevel2Line(helper, y, batch.dbBatch, entry);
                                }
                            }

                            y = helper.GetLinePosition(16);
                            DrawDoubleLine(helper, TotalColumn.offset, y - 0.8, TotalColumn.width);

                            string valueFormat = "N" + batch.dbBatch.CurrencyDecimals.ToString();
                            string valueText = notApprovedTotal.ToString(valueFormat);

                            RptDrawStringClipped(helper, valueText, helper.NormalFont, XBrushes.Black,
                                TotalColumn.offset, y + 0.5, XStringFormats.CenterRight, TotalColumn.width);

                        }

                    }

                    
                }

                // Spacer after the last batch, so the count line is set apart from the list.
                y = helper.GetLinePosition(LINE_HEIGHT);

            }

            y = helper.GetLinePosition(LINE_HEIGHT);

            // Uses the singular text for exactly one batch and the counted text otherwise, so zero
            // batches also gets the counted form.
            if (batches.Count == 1)
            {
                helper.Gfx.DrawString(AuditReportResx.OneBatchListed, helper.BoldFont, XBrushes.Black,
                    helper.LeftMargin, y, XStringFormats.CenterLeft);
            }
            else
            {
                helper.Gfx.DrawString(string.Format(AuditReportResx.nBatchesListed, batches.Count), helper.BoldFont, XBrushes.Black,
                    helper.LeftMargin, y, XStringFormats.CenterLeft);
            }

            // Save Document!
            string reportName = string.Format("AuditReport-{0:yyyyMMdd}-{0:HHmmss}.pdf", helper.ReportDateTime);
            string fileName = Path.Combine(Context.WebSitePath, "Logs", reportName);
            document.Save(fileName);

            // Only the bare file name is returned; callers have to combine it with the Logs folder
            // to reach the file.
            model.ReportFileName = reportName;
        }

        /// <summary>
        /// Prints the selection options as label/value lines, with labels at the left margin and
        /// values OPTION_TITLE_WIDTH points to the right. Both Show options are printed only for
        /// detail reports, the only mode where they matter.
        /// </summary>
        private void AddParameters(LayoutHelper helper, T model)
        {
            string s;

            XUnit y = helper.GetLinePosition(LINE_HEIGHT);

            s = string.Format("[{0}] to [{1}]", model.FromBatch, model.ToBatch);
            helper.Gfx.DrawString(SharedResx.BatchNumber, helper.BoldFont, XBrushes.Black, helper.LeftMargin, y, XStringFormats.CenterLeft);
            helper.Gfx.DrawString(s, helper.NormalFont, XBrushes.Black, helper.LeftMargin + OPTION_TITLE_WIDTH, y, XStringFormats.CenterLeft);

            y = helper.GetLinePosition(LINE_HEIGHT);

            // An unset date prints as a blank date mask in place of a value, so an open-ended
            // range is visible in the parameters.
            s = string.Format("[{0}] to [{1}]",
                model.FromDate != null ? model.FromDate.Value.ToShortDateString() : "  /  /    ",
                model.ToDate != null ? model.ToDate.Value.ToShortDateString() : "  /  /    ");
            helper.Gfx.DrawString(SharedResx.BatchDate, helper.BoldFont, XBrushes.Black, helper.LeftMargin, y, XStringFormats.CenterLeft);
            helper.Gfx.DrawString(s, helper.NormalFont, XBrushes.Black, helper.LeftMargin + OPTION_TITLE_WIDTH, y, XStringFormats.CenterLeft);

            y = helper.GetLinePosition(LINE_HEIGHT);

            s = getBatchTypesSelected(model);
            helper.Gfx.DrawString(AuditReportResx.Type, helper.BoldFont, XBrushes.Black, helper.LeftMargin, y, XStringFormats.CenterLeft);
            helper.Gfx.DrawString(s, helper.NormalFont, XBrushes.Black, helper.LeftMargin + OPTION_TITLE_WIDTH, y, XStringFormats.CenterLeft);

            y = helper.GetLinePosition(LINE_HEIGHT);

            s = getBatchStatusesSelected(model);
            helper.Gfx.DrawString(AuditReportResx.Status, helper.BoldFont, XBrushes.Black, helper.LeftMargin, y, XStringFormats.CenterLeft);
            helper.Gfx.DrawString(s, helper.NormalFont, XBrushes.Black, helper.LeftMargin + OPTION_TITLE_WIDTH, y, XStringFormats.CenterLeft);

            y = helper.GetLinePosition(LINE_HEIGHT);

            s = string.Format("[{0}]", model.ReportType == AuditReportType.Summary ? AuditReportResx.Summary : AuditReportResx.Detail);
            helper.Gfx.DrawString(AuditReportResx.ReportType, helper.BoldFont, XBrushes.Black, helper.LeftMargin, y, XStringFormats.CenterLeft);
            helper.Gfx.DrawString(s, helper.NormalFont, XBrushes.Black, helper.LeftMargin + OPTION_TITLE_WIDTH, y, XStringFormats.CenterLeft);

            if (model.ReportType == AuditReportType.Detail)
            {
                y = helper.GetLinePosition(LINE_HEIGHT);

                s = string.Format("[{0}]", model.ShowApproved ? CommonResx.Yes : CommonResx.No);
                helper.Gfx.DrawString(AuditReportResx.ShowApproved, helper.BoldFont, XBrushes.Black, helper.LeftMargin, y, XStringFormats.CenterLeft);
                helper.Gfx.DrawString(s, helper.NormalFont, XBrushes.Black, helper.LeftMargin + OPTION_TITLE_WIDTH, y, XStringFormats.CenterLeft);

                y = helper.GetLinePosition(LINE_HEIGHT);

                s = string.Format("[{0}]", model.ShowNotApproved ? CommonResx.Yes : CommonResx.No);
                helper.Gfx.DrawString(AuditReportResx.ShowNotApproved, helper.BoldFont, XBrushes.Black, helper.LeftMargin, y, XStringFormats.CenterLeft);
                helper.Gfx.DrawString(s, helper.NormalFont, XBrushes.Black, helper.LeftMargin + OPTION_TITLE_WIDTH, y, XStringFormats.CenterLeft);
            }

        }

        /// <summary>
        /// Builds the batch-line columns left to right. Each offset is the previous offset plus
        /// that column's width plus 5 points. With the 1 cm margin (about 28.35 points), BATCH
        /// starts at 28.35, DESC at 63.35 and DATE at 228.35.
        /// </summary>
        private void L1_SetupColumns(LayoutHelper helper, GeneralSettings settings, T model)
        {
            L1_Columns = new List<Column>();

            // Create Column Definitions
            L1_Columns.Add(new Column { name = "BATCH", heading = SharedResx.Batch, width = 30, format = XStringFormats.CenterRight });
            L1_Columns.Add(new Column { name = "DESC", heading = SharedResx.Description, width = 160, format = XStringFormats.CenterLeft });
            L1_Columns.Add(new Column { name = "DATE", heading = SharedResx.Date, width = 50, format = XStringFormats.CenterLeft });
            L1_Columns.Add(new Column { name = "TYPE", heading = AuditReportResx.Type, width = 45, format = XStringFormats.CenterLeft });
            L1_Columns.Add(new Column { name = "STATUS", heading = AuditReportResx.Status, width = 60, format = XStringFormats.CenterLeft });
            L1_Columns.Add(new Column { name = "BANK", heading = SharedResx.Bank, width = 40, format = XStringFormats.CenterLeft });
            L1_Columns.Add(new Column { name = "CURRENCY", heading = SharedResx.Currency, width = 40, format = XStringFormats.CenterLeft });
            L1_Columns.Add(new Column { name = "APPROVAL-STATUS", heading = SharedResx.ApprovalStatus, width = 95, format = XStringFormats.CenterLeft });
            L1_Columns.Add(new Column { name = "SUBMITTEDBY", heading = SharedResx.SubmittedBy, width = 130, format = XStringFormats.CenterLeft });

            double offset = helper.LeftMargin;

            foreach (Column col in L1_Columns)
            {
                col.offset = offset;
                offset += col.width + COLUMN_GAP;
            }

            // Check to see if we have room for all the columns
            if (L1_Columns[L1_Columns.Count - 1].offset + L1_Columns[L1_Columns.Count - 1].width + helper.RightMargin >= helper.Page.Width)
            {
                throw new Exception("L1 column headings are too wide.");
            }
        }

        /// <summary>
        /// Draws every L1 heading underlined in bold at the given line, using each column's own
        /// alignment.
        /// </summary>
        private void AddLevel1Header(LayoutHelper helper, XUnit y)
        {
            foreach (Column col in L1_Columns)
            {
                RptDrawString(helper, col.heading, helper.BoldFont, XBrushes.Black,
                    col.offset, y, col.format, col.width, true);
            }
        }

        /// <summary>
        /// Writes one batch line. Submitted batches show approved or pending plus the submitter's
        /// name; batches with no approval record show not-submitted and leave the submitter cell
        /// empty.
        /// </summary>
        private void AddLevel1Line(LayoutHelper helper, XUnit y, APPaymentBatch batch)
        {
            L1_DrawCell(helper, y, "BATCH", batch.BatchNumber.ToString());
            L1_DrawCell(helper, y, "DESC", batch.Description);
            L1_DrawCell(helper, y, "DATE", batch.Date.ToShortDateString());
            L1_DrawCell(helper, y, "TYPE", getBatchTypeString(batch.BatchType));
            L1_DrawCell(helper, y, "STATUS", getBatchStatusString(batch.BatchStatus));
            L1_DrawCell(helper, y, "BANK", batch.Bank);
            L1_DrawCell(helper, y, "CURRENCY", batch.Currency);

            /* If the payment has been created and submitted for approval, the A/P Payment Batch is pending approval.
             * If the payment has been approved, the A/P Payment Batch is approved.
             * */
            if (batch.dbBatch != null)
            {
                L1_DrawCell(helper, y, "APPROVAL-STATUS", batch.BatchHasBeenApproved() ? SharedResx.Approved : SharedResx.ApprovalPending);
                L1_DrawCell(helper, y, "SUBMITTEDBY", batch.dbBatch.SubmitterName);
            }
            else
            {
                L1_DrawCell(helper, y, "APPROVAL-STATUS", SharedResx.NotSubmitted);
            }
        }

        /// <summary>
        /// Skips columns flagged suppress and draws the rest clipped, so long values never spill
        /// into the next column.
        /// </summary>
        private void L1_DrawCell(LayoutHelper helper, XUnit y, string name, string text)
        {
            Column col = L1_Columns.FirstOrDefault(c => c.name == name);
            if (col.suppress) { return; }

            RptDrawStringClipped(helper, text, helper.NormalFont, XBrushes.Black,
                col.offset, y, col.format, col.width);
        }

        /// <summary>
        /// Entry-line columns start at the L1 DESC offset rather than the margin, which indents
        /// entries under their batch description. With the 1 cm margin, ENTRY starts at 63.35 and
        /// AMOUNT at 458.35.
        /// </summary>
        private void L2_SetupColumns(LayoutHelper helper, GeneralSettings settings, T model)
        {
            L2_Columns = new List<Column>();

            // Create Column Definitions
            L2_Columns.Add(new Column { name = "ENTRY", heading = SharedResx.Entry, width = 25, format = XStringFormats.CenterRight });
            L2_Columns.Add(new Column { name = "DATE", heading = SharedResx.Date, width = 50, format = XStringFormats.CenterLeft });
            L2_Columns.Add(new Column { name = "VENDOR", heading = SharedResx.Vendor, width = 70, format = XStringFormats.CenterLeft });
            L2_Columns.Add(new Column { name = "PAYEE", heading = SharedResx.VendorPayeeName, width = 230, format = XStringFormats.CenterLeft });
            L2_Columns.Add(new Column { name = "AMOUNT", heading = SharedResx.Amount, width = 65, format = XStringFormats.CenterRight });
            L2_Columns.Add(new Column { name = "ENTEREDBY", heading = SharedResx.EnteredBy, width = 50, format = XStringFormats.CenterLeft });
            L2_Columns.Add(new Column { name = "COMMENT", heading = SharedResx.Comment, width = 180, format = XStringFormats.CenterLeft });

            // Align the Entry Column at the beginning of the Batch Description to make it easier on the eyes
            double offset = L1_Columns.First(c => c.name == "DESC").offset;

            foreach (Column col in L2_Columns)
            {
                col.offset = offset;
                offset += col.width + COLUMN_GAP;
            }

            // Check to see if we have room for all the columns
            if (L2_Columns[L2_Columns.Count - 1].offset + L2_Columns[L2_Columns.Count - 1].width + helper.RightMargin >= helper.Page.Width)
            {
                throw new Exception("L2 column headings are too wide.");
            }
        }

        private void AddLevel2Header(LayoutHelper helper, XUnit y)
        {
            foreach (Column col in L2_Columns)
            {
                RptDrawString(helper, col.heading, helper.BoldFont, XBrushes.Black,
                    col.offset, y, col.format, col.width, true);
            }
        }

        /// <summary>
        /// Writes one entry line. The amount uses the batch's currency decimals, the same format
        /// used for the section totals.
        /// </summary>
        private void AddLevel2Line(LayoutHelper helper, XUnit y, PaymentBatch batch, PaymentEntry entry)
        {
            L2_DrawCell(helper, y, "ENTRY", entry.EntryNumber.ToString());
            L2_DrawCell(helper, y, "DATE", entry.Date.ToShortDateString());
            L2_DrawCell(helper, y, "VENDOR", entry.VendorNumber);
            L2_DrawCell(helper, y, "PAYEE", entry.Payee);
            L2_DrawCell(helper, y, "AMOUNT", entry.BankAmount.ToString("N" + batch.CurrencyDecimals.ToString()));
            L2_DrawCell(helper, y, "ENTEREDBY", entry.EnteredBy);
            L2_DrawCell(helper, y, "COMMENT", entry.Comment);
        }

        private void L2_DrawCell(LayoutHelper helper, XUnit y, string name, string text)
        {
            Column col = L2_Columns.FirstOrDefault(c => c.name == name);
            if (col.suppress) { return; }

            RptDrawStringClipped(helper, text, helper.NormalFont, XBrushes.Black,
                col.offset, y, col.format, col.width);
        }

        /// <summary>
        /// Two horizontal rules 1.7 points apart across the given width, used under the section
        /// totals.
        /// </summary>
        private void DrawDoubleLine(LayoutHelper helper, double x, double y, double width)
        {
            helper.Gfx.DrawLine(XPens.Black, x, y, x + width, y);
            helper.Gfx.DrawLine(XPens.Black, x, y + 1.7f, x + width, y + 1.7f);
        }

        /// <summary>
        /// Draws text inside a rectangle that is width wide and as tall as the measured text, so
        /// the format aligns the text within that box. The optional underline runs the full column
        /// width at the box's bottom edge, not just under the text.
        /// </summary>
        private void RptDrawString(LayoutHelper helper, string text, XFont font, XBrush brush,
            double x, XUnit y, XStringFormat format, double width, bool underline = false)
        {
            XSize sz = helper.Gfx.MeasureString(text, font);
            XRect rect = new XRect(x, y, width, sz.Height);

            helper.Gfx.DrawString(text, font, brush, rect, format);

            if (underline)
            {
                helper.Gfx.DrawLine(XPens.Black, x, y + sz.Height, x + width, y + sz.Height);
            }
        }

        /// <summary>
        /// Trims trailing blanks, then drops one character at a time until the text plus "..." fits
        /// the width. Each step is remeasured with the ellipsis, so the shortened text leaves room
        /// for it, and the ellipsis is added only when something was removed. Text that already
        /// fits is drawn as is.
        /// </summary>
        private void RptDrawStringClipped(LayoutHelper helper, string text, XFont font, XBrush brush,
            double x, XUnit y, XStringFormat format, double width)
        {
            text = text.TrimEnd();
            XSize sz = helper.Gfx.MeasureString(text, font);
            bool hasClipped = false;

            while (sz.Width > width)
            {
                text = text.Substring(0, text.Length - 1);
                sz = helper.Gfx.MeasureString(text + "...", font);
                hasClipped = true;
            }

            XRect rect = new XRect(x, y, width, sz.Height);

            helper.Gfx.DrawString(hasClipped ? (text + "...") : text, font, brush, rect, format);
        }

        /// <summary>
        /// Lists the checked batch types in a fixed order, separated by commas and wrapped in
        /// brackets, for example "[Entered, Imported]". When none is checked it prints four spaces
        /// in brackets so the field still looks like a value.
        /// </summary>
        private string getBatchTypesSelected(T model)
        {
            string s = string.Empty;

            if (model.IncludeTypeEntered) { if (s != string.Empty) { s += ", "; } s += getBatchTypeString((short)APPaymentBatchType.Entered); }
            if (model.IncludeTypeImported) { if (s != string.Empty) { s += ", "; } s += getBatchTypeString((short)APPaymentBatchType.Imported); }
            if (model.IncludeTypeGenerated) { if (s != string.Empty) { s += ", "; } s += getBatchTypeString((short)APPaymentBatchType.Generated); }
            if (model.IncludeTypeSystem) { if (s != string.Empty) { s += ", "; } s += getBatchTypeString((short)APPaymentBatchType.System); }
            if (model.IncludeTypeExternal) { if (s != string.Empty) { s += ", "; } s += getBatchTypeString((short)APPaymentBatchType.External); }

            if (s == string.Empty) { s = "    "; }

            s = "[" + s + "]";

            return s;
        }

        /// <summary>
        /// Maps a batch type code to its display text; codes outside the known five print as
        /// "UNKNOWN".
        /// </summary>
        private string getBatchTypeString(short batchType)
        {
            switch (batchType)
            {
                case (short)APPaymentBatchType.Entered: return AuditReportResx.Entered;
                case (short)APPaymentBatchType.External: return AuditReportResx.External;
                case (short)APPaymentBatchType.Generated: return AuditReportResx.Generated;
                case (short)APPaymentBatchType.Imported: return AuditReportResx.Imported;
                case (short)APPaymentBatchType.System: return AuditReportResx.System;
                default: return "UNKNOWN";
            }
        }

        /// <summary>
        /// Unlike the filter, this lists Open and Open-and-Approved as separate entries, so the
        /// parameters show exactly which boxes the user checked.
        /// </summary>
        private string getBatchStatusesSelected(T model)
        {
            string s = string.Empty;

            if (model.IncludeStatusOpen) { if (s != string.Empty) { s += ", "; } s += getBatchStatusString((short)APPaymentBatchStatus.Open); }
            if (model.IncludeStatusOpenAndApproved) { if (s != string.Empty) { s += ", "; } s += AuditReportResx.OpenAndApproved; }
            if (model.IncludeStatusReadyToPost) { if (s != string.Empty) { s += ", "; } s += getBatchStatusString((short)APPaymentBatchStatus.ReadyToPost); }
            if (model.IncludeStatusPosted) { if (s != string.Empty) { s += ", "; } s += getBatchStatusString((short)APPaymentBatchStatus.Posted); }
            if (model.IncludeStatusInProgress) { if (s != string.Empty) { s += ", "; } s += getBatchStatusString((short)APPaymentBatchStatus.InProgress); }

            if (s == string.Empty) { s = "    "; }

            s = "[" + s + "]";

            return s;
        }

        /// <summary>
        /// Maps a batch status code to its display text; unmatched codes print as "UNKNOWN".
        /// </summary>
        private string getBatchStatusString(short batchStatus)
        {
            switch (batchStatus)
            {
                case (short)APPaymentBatchStatus.InProgress: return AuditReportResx.InProgress;
                case (short)APPaymentBatchStatus.Open: return AuditReportResx.Open;
                case (short)APPaymentBatchStatus.Posted: return AuditReportResx.Posted;
                case (short)APPaymentBatchStatus.ReadyToPost: return AuditReportResx.ReadyToPost;
                default: return "UNKNOWN";
            }
        }

        #endregion REPORT GENERATION


        #region USER PREFERENCE GET/SAVE/DELETE ==================================================

        /// <summary>
        /// Re-create the model that we actually save from the view model (model).
        /// </summary>
        public class cUserPreferences
        {
            /// <summary>
            /// Field names and types must stay the same as those of stored preferences, since
            /// GetUserPreferences deserializes earlier saved values into this class.
            /// </summary>
            public decimal FromBatch;
            public decimal ToBatch;

            public DateTime? FromDate;
            public DateTime? ToDate;

            public bool IncludeTypeEntered;
            public bool IncludeTypeImported;
            public bool IncludeTypeGenerated;
            public bool IncludeTypeSystem;
            public bool IncludeTypeExternal;

            public bool IncludeStatusOpen;
            public bool IncludeStatusOpenAndApproved;
            public bool IncludeStatusReadyToPost;
            public bool IncludeStatusPosted;
            public bool IncludeStatusInProgress;

            public AuditReportType ReportType;

            public bool ShowApproved;
            public bool ShowNotApproved;
        }

        /// <summary>
        /// Starts from defaults, with dates running from the first day of the session month to the
        /// session date, then overwrites every option with the stored values when a preference
        /// exists. Stored dates replace the defaults even when they are null. If reading or
        /// deserializing fails, the stored preference is deleted and the defaults are returned.
        /// </summary>
        public T GetUserPreferences(string key)
        {
            T pref = new T();

            pref.FromDate = new DateTime(Context.SessionDate.Year, Context.SessionDate.Month, 1);
            pref.ToDate = Context.SessionDate;

            try // In case the stored pref is bad...
            {
                var settingsValue = base.Session.GetUserPreference(key, (short)UserPreferenceType.Form);
                if (settingsValue != null)
                {
                    cUserPreferences user_pref = settingsValue.DeserializeObject<cUserPreferences>();

                    pref.FromBatch = user_pref.FromBatch;
                    pref.ToBatch = user_pref.ToBatch;
                    pref.FromDate = user_pref.FromDate;
                    pref.ToDate = user_pref.ToDate;
                    pref.IncludeTypeEntered = user_pref.IncludeTypeEntered;
                    pref.IncludeTypeImported = user_pref.IncludeTypeImported;
                    pref.IncludeTypeGenerated = user_pref.IncludeTypeGenerated;
                    pref.IncludeTypeSystem = user_pref.IncludeTypeSystem;
                    pref.IncludeTypeExternal = user_pref.IncludeTypeExternal;
                    pref.IncludeStatusOpen = user_pref.IncludeStatusOpen;
                    pref.IncludeStatusOpenAndApproved = user_pref.IncludeStatusOpenAndApproved;
                    pref.IncludeStatusReadyToPost = user_pref.IncludeStatusReadyToPost;
                    pref.IncludeStatusPosted = user_pref.IncludeStatusPosted;
                    pref.IncludeStatusInProgress = user_pref.IncludeStatusInProgress;
                    pref.ReportType = user_pref.ReportType;
                    pref.ShowApproved = user_pref.ShowApproved;
                    pref.ShowNotApproved = user_pref.ShowNotApproved;
                }
            }
            catch
            {
                // Don't bother... just nuke it and move on!
                base.Session.DeleteUserPreference(key, (short)UserPreferenceType.Form);
            }

            return pref;
        }

        /// <summary>
        /// Copies the option fields into cUserPreferences, serializes them and saves the result
        /// under the key. It returns the session's success flag; the warnings and file name on the
        /// model are not stored.
        /// </summary>
        public bool SaveUserPreferences(string key, T model)
        {
            cUserPreferences user_pref = new cUserPreferences()
            {
                FromBatch = model.FromBatch,
                ToBatch = model.ToBatch,
                FromDate = model.FromDate,
                ToDate = model.ToDate,
                IncludeTypeEntered = model.IncludeTypeEntered,
                IncludeTypeImported = model.IncludeTypeImported,
                IncludeTypeGenerated = model.IncludeTypeGenerated,
                IncludeTypeSystem = model.IncludeTypeSystem,
                IncludeTypeExternal = model.IncludeTypeExternal,
                IncludeStatusOpen = model.IncludeStatusOpen,
                IncludeStatusOpenAndApproved = model.IncludeStatusOpenAndApproved,
                IncludeStatusReadyToPost = model.IncludeStatusReadyToPost,
                IncludeStatusPosted = model.IncludeStatusPosted,
                IncludeStatusInProgress = model.IncludeStatusInProgress,
                ReportType = model.ReportType,
                ShowApproved = model.ShowApproved,
                ShowNotApproved = model.ShowNotApproved,
            };

            string settings_json = user_pref.SerializeObject();
            return base.Session.SaveUserPreference(key, settings_json, "00");
        }

        /// <summary>
        /// Deletes the stored form preference for the key; the next GetUserPreferences call then
        /// returns the defaults.
        /// </summary>
        public bool ClearUserPreferences(string key)
        {
            return base.Session.DeleteUserPreference(key, (short)UserPreferenceType.Form);
        }


        #endregion USER PREFERENCE GET/SAVE/DELETE


        #region NESTED CLASS DEFINITIONS =========================================================

        /// <summary>
        /// Owns the PDF page state: the current page, its graphics surface, a vertical cursor
        /// measured from the page top, and the page count. All drawing must take its y from
        /// GetLinePosition, otherwise the cursor and automatic page breaks drift out of step with
        /// what is on the page.
        /// </summary>
        public class LayoutHelper
        {
            private readonly PdfDocument _document;

            private readonly PdfSharp.PageSize _pageSize;
            private readonly PdfSharp.PageOrientation _pageOrientation;

            /// <summary>
            /// Next free y position on the current page, reset to TopMargin by CreatePage.
            /// </summary>
            private XUnit _currentPosition;

            /// <summary>
            /// Creating the helper also creates the first page and draws its header, so the
            /// document already has one page before any report content.
            /// </summary>
            public LayoutHelper(PdfDocument document, PdfSharp.PageSize pageSize, PdfSharp.PageOrientation pageOrientation, XUnit topMargin, XUnit bottomMargin,
                XUnit leftMargin, XUnit rightMargin, string companyName, string reportName)
            {
                _document = document;

                _pageSize = pageSize;
                _pageOrientation = pageOrientation;

                TopMargin = topMargin;
                BottomMargin = bottomMargin;
                LeftMargin = leftMargin;
                RightMargin = rightMargin;

                PageNo = 0;

                CompanyName = companyName;
                ReportName = reportName;
                ReportDateTime = System.DateTime.Now;

                // Both fonts use the report font at size 8, and every line height of 11 points is
                // sized around them.
                NormalFont = new XFont(AuditReportRepository<T>.REPORT_FONT, AuditReportRepository<T>.FONT_SIZE, XFontStyle.Regular);
                BoldFont = new XFont(AuditReportRepository<T>.REPORT_FONT, AuditReportRepository<T>.FONT_SIZE, XFontStyle.Bold);

                CreatePage();
            }

            /// <summary>
            /// Returns a line position to draw something on.
            /// Allocates a line position of the specified height.		
            /// </summary>
            /// <param name="requestedHeight"></param>
            /// <returns></returns>
            public XUnit GetLinePosition(XUnit requestedHeight)
            {
                // Passing -1 as the required height means the page-break check uses the requested
                // height itself.
                return this.GetLinePosition(requestedHeight, -1);
            }

            /// <summary>
            /// Returns a line position to draw something on.
            /// Allocates a line position of the specified height. If there is not enough room on
            /// the current page based on the requiredHeight, a new page is generated.
            /// </summary>
            /// <param name="requestedHeight"></param>
            /// <returns></returns>
            public XUnit GetLinePosition(XUnit requestedHeight, XUnit requiredHeight)
            {
                // Do we have to create a new page?
                XUnit height = (requiredHeight == -1) ? requestedHeight : requiredHeight;

                // Breaks to a new page when the block would pass the bottom margin; the returned
                // position is then taken after the new page's header. For example, a request of 11
                // when the cursor sits 5 points above the limit starts a new page. The cursor then
                // advances by the requested height, not by the required one.
                if ((_currentPosition + height) > (Page.Height - this.BottomMargin))
                {
                    this.CreatePage();
                }

                XUnit result = _currentPosition;
                _currentPosition += requestedHeight;

                return result;
            }

            /// <summary>
            /// Returns true of the requiredHeight will fit on the page.
            /// </summary>
            /// <param name="requiredHeight"></param>
            /// <returns></returns>
            public bool WillFitOnPage(XUnit requiredHeight)
            {
                return ((_currentPosition + requiredHeight) <= (Page.Height - this.BottomMargin));
            }

            public XGraphics Gfx { get; private set; }
            public PdfPage Page { get; private set; }

            public XUnit TopMargin { get; private set; }
            public XUnit BottomMargin { get; private set; }
            public XUnit LeftMargin { get; private set; }
            public XUnit RightMargin { get; private set; }

            public int PageNo { get; private set; }

            public string CompanyName { get; private set; }
            public string ReportName { get; private set; }
            public DateTime ReportDateTime { get; private set; }

            public XFont NormalFont { get; private set; }
            public XFont BoldFont { get; private set; }

            /// <summary>
            /// Adds a page with the stored size and orientation, binds a new graphics surface to
            /// it, resets the cursor to the top margin and bumps the page number. It then draws the
            /// header, which takes the first three 11-point lines of every page.
            /// </summary>
            public void CreatePage()
            {
                //Page

                this.Page = _document.AddPage();

                this.Page.Size = _pageSize;
                this.Page.Orientation = _pageOrientation;

                this.Gfx = XGraphics.FromPdfPage(this.Page);

                //Line Position

                _currentPosition = TopMargin;

                //Page Number

                PageNo++;

                DrawPageHeader();
            }

            /// <summary>
            /// Header line one holds the run date and time on the left, the company name centred
            /// between the margins and the page number on the right. Line two holds the report
            /// name, and a third empty line separates the header from the content.
            /// </summary>
            private void DrawPageHeader()
            {
                // Header
                double pageWidth = Page.Width;

                // Company Header

                // Alignment: Top Left
                XUnit y = this.GetLinePosition(HEADER_LINE_HEIGHT);

                string s = ReportDateTime.ToShortDateString() + "   " + ReportDateTime.ToShortTimeString();
                Gfx.DrawString(s, NormalFont, XBrushes.Black, LeftMargin, y, XStringFormats.CenterLeft);

                // Centre point of the printable width; the Center format places the company name
                // evenly around this x.
                double x = LeftMargin + ((pageWidth - LeftMargin - RightMargin) / 2);
                // Alignment: Top Center (relative to margins)
                Gfx.DrawString(CompanyName, BoldFont, XBrushes.Black, x, y, XStringFormats.Center);

                // Alignment: Top Right
                s = string.Format("{0}: {1}", LansaTra.WW.Resources.SharedResx.Page, PageNo);

                x = pageWidth - RightMargin;
                Gfx.DrawString(s, NormalFont, XBrushes.Black, x, y, XStringFormats.CenterRight);

                // Report Header
                y = this.GetLinePosition(HEADER_LINE_HEIGHT);

                // Alignment: Top Left
                Gfx.DrawString(ReportName, BoldFont, XBrushes.Black, LeftMargin, y, XStringFormats.CenterLeft);

                // Line Feed
                y = this.GetLinePosition(HEADER_LINE_HEIGHT);
            }

        }

        #endregion NESTED CLASS DEFINITIONS
    }
}
