/*
 * Loads a single payment batch from the approval database, optionally with its entries, and checks
 * the module license. GetSettings caches GeneralSettings in session per context token and model
 * type. GetPaymentBatch builds an ApprovalDB from those settings, opens one connection, reads, and
 * closes it in a finally block. Read failures come back in the model's Warnings rather than as
 * exceptions.
 */
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Base;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Utilities;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Enums;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Views;
using Sage.CA.SBS.ERP.Sage300.Common.Resources.Localization;
using Sage.CA.SBS.ERP.Sage300.Common.Utilities.Extensions;
using Sage.CA.SBS.ERP.Sage300.Common.Utilities.Utilities;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic;
using System.Collections.Generic;

using LansaTra.WW.Interfaces.BusinessRepository;
using LansaTra.WW.Models;
using System.Data.Entity.Validation;
using ExtensionMethods;

namespace LansaTra.WW.BusinessRepository

{
    public class ApprovalDatabaseRepository<T> : FlatRepository<T>, IApprovalDatabaseEntity<T>
        where T : ApprovalDatabase, new()
    {
        public const string REPOSITORY_NAME_INST = "LansaTra.WW.Web.ApprovalDatabase";

        private IBusinessEntity _businessEntity;

        public ApprovalDatabaseRepository(Context context)
            : base(context, null, ActiveFilter)
        {
        }

        public ApprovalDatabaseRepository(Context context, IBusinessEntitySession session)
          : base(context, null, ActiveFilter, session)
        {
        }

        /// <summary>
        /// Adds view and update to the default SecurityType for every caller.
        /// </summary>
        public override UserAccess GetAccessRights()
        {
            UserAccess userAccess = new UserAccess();
            userAccess.SecurityType = userAccess.SecurityType | SecurityType.AllowUpdate | SecurityType.AllowView;
            return userAccess;
        }
        /// <summary>
        /// Returns null; reads here go through ApprovalDB, not a business entity.
        /// </summary>
        protected override IBusinessEntity CreateBusinessEntities()
        {
            CreateBusinessEntitiesInternal();
            return _businessEntity;
        }
        protected override Expression<Func<T, bool>> GetUpdateExpression(T model)
        {
            return null;
        }
        private static Expression<Func<T, bool>> ActiveFilter
        {
            get
            {
                return null;
            }
        }
        #region Private Methods

        private void CreateBusinessEntitiesInternal()
        {
            _businessEntity = null;
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// Valid only when CheckLicense reports nothing at error level; IsError lets informational
        /// and warning entries pass.
        /// </summary>
        public bool IsLicenseValid()
        {
            List<EntityError> errors = License.CheckLicense(Context, true);
            if (errors.Any(e => e.IsError()))
                return false;

            return true;

        }
        /// <summary>
        /// Uses the same key format as the console repository, so the two share a cached entry only
        /// when their model types match.
        /// </summary>
        private string SettingsSessionKey<TModel>(Guid ContextToken)
        {
            return string.Format("{0}_{1}_Settings", ContextToken, typeof(TModel));
        }
        /// <summary>
        /// Refresh = true skips the cached copy, loads the settings again through SettingsHelpers
        /// and overwrites the session entry; without it, only a cache miss does the same.
        /// </summary>
        public GeneralSettings GetSettings(bool Refresh = false)
        {
            var sessionKey = SettingsSessionKey<T>(Context.ContextToken);
            GeneralSettings settings = null;
            if (!Refresh)
                settings = SessionUtility.Provider.Get<GeneralSettings>(sessionKey);
            if (settings == null)
            {
                settings = SettingsHelpers.GetGeneralSettings(Context, Session);
                SessionUtility.Provider.Set<GeneralSettings>(sessionKey, settings);
            }

            return settings;
        }
        /// <summary>
        /// If nothing matched, the returned model has a null Batch and no warning is added for that
        /// case. Entries are loaded only when the batch exists and getEntries is true.
        /// </summary>
        public T GetPaymentBatch(string orgId, decimal batchNumber, bool getEntries)
        {
            GeneralSettings settings = GetSettings();
            ApprovalDB db = new ApprovalDB(Context, settings);
            List<EntityError> errors = new List<EntityError>();
            T data = new T();
            System.Data.SqlClient.SqlConnection dbConnection = null;
            try
            {
                dbConnection = db.Connect();
                data.Batch = db.GetPaymentBatch(orgId, batchNumber);
                if (data.Batch != null && getEntries)
                {
                    data.Batch.PaymentEntries = db.GetPaymentEntries(data.Batch);
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from Connect, becomes one Error entry; Disconnect
                // runs only if Connect returned a connection.
                EntityError error = new EntityError()
                {
                    Message = e.Message,
                    Priority = Priority.Error
                };
                errors.Add(error);
            }
            finally
            {
                if (dbConnection != null)
                    db.Disconnect();
            }
            data.Warnings = errors;

            return data;

        }
        #endregion
    }
}
