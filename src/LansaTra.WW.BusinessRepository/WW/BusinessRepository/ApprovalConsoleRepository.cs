/*
 * Serves the approval console model. GetData walks the approval database company by company, then
 * batch by batch, then entry by entry, and returns the whole tree with any load errors in
 * Warnings. SaveBatch, ApproveBatch and ReturnBatch find the target company and batch in the model
 * the caller sent back and run one ApprovalDB call on it. Each of them then reloads everything
 * through GetData, so the caller gets fresh data with that action's errors attached. Each method
 * opens its own connection and closes it in a finally block, using GeneralSettings that
 * GetSettings caches in session.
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
using System.Data.SqlClient;

namespace LansaTra.WW.BusinessRepository
{
    public class ApprovalConsoleRepository<T> : FlatRepository<T>, IApprovalConsoleEntity<T>
        where T : ApprovalConsole, new()
    {
        public const string REPOSITORY_NAME_INST2 = "LansaTra.WW.Web.ApprovalConsole:2";

        private IBusinessEntity _businessEntity;

        public ApprovalConsoleRepository(Context context)
            : base(context, null, ActiveFilter)
        {
            SetFilter(context);
        }

        public ApprovalConsoleRepository(Context context, IBusinessEntitySession session)
          : base(context, null, ActiveFilter, session)
        {
            SetFilter(context);
        }

        /// <summary>
        /// Adds view and update to the default SecurityType, the same for every user and context.
        /// </summary>
        public override UserAccess GetAccessRights()
        {
            UserAccess userAccess = new UserAccess();
            userAccess.SecurityType = userAccess.SecurityType | SecurityType.AllowUpdate | SecurityType.AllowView;
            return userAccess;
        }
        /// <summary>
        /// Returns null, since CreateBusinessEntitiesInternal only clears the field; the custom
        /// methods below read and write through ApprovalDB instead of a business entity.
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
        /// <summary>
        /// Null is what both constructors pass to the base class as the active filter.
        /// </summary>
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
        private void SetFilter(Context context)
        {

        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// Keys take the form "&lt;token&gt;_&lt;full name of TModel&gt;_Settings", so each context
        /// token and each model type gets its own cached settings.
        /// </summary>
        private string SettingsSessionKey<TModel>(Guid ContextToken)
        {
            return string.Format("{0}_{1}_Settings", ContextToken, typeof(TModel));
        }
        /// <summary>
        /// Reads the settings cached in session for this context and model type; on a miss it loads
        /// them through SettingsHelpers and stores them, so later calls with the same key reuse
        /// that copy.
        /// </summary>
        public GeneralSettings GetSettings()
        {
            var sessionKey = SettingsSessionKey<T>(Context.ContextToken);
            GeneralSettings settings = SessionUtility.Provider.Get<GeneralSettings>(sessionKey);
            if (settings == null)
            {
                settings = SettingsHelpers.GetGeneralSettings(Context, Session);
                SessionUtility.Provider.Set<GeneralSettings>(sessionKey, settings);
            }

            return settings;
        }
        /// <summary>
        /// Builds the whole approval tree over one connection. Errors never escape: a thrown
        /// exception becomes one Error entry in Warnings, and whatever was loaded before it stays
        /// on the model.
        /// </summary>
        public T GetData()
        {
            T data = new T();
            List<EntityError> errors = new List<EntityError>();

            GeneralSettings settings = GetSettings();
            ApprovalDB db = new ApprovalDB(Context, settings);
            SqlConnection dbConnection = null;
            try
            {
                // Connect must succeed before any query; if it throws, dbConnection stays null and
                // the finally block skips Disconnect.
                dbConnection = db.Connect();
                data.Companies = db.GetCompanies();

                // Each level's query takes the parent objects just loaded, so batches need their
                // company, and entries need both company and batch.
                foreach (Company company in data.Companies)
                {
                    company.PaymentBatches = db.GetBatches(company);
                    foreach (PaymentBatch batch in company.PaymentBatches)
                    {
                        batch.PaymentEntries = db.GetEntries(company, batch);
                        foreach (PaymentEntry entry in batch.PaymentEntries)
                        {
                            // The remit type decides which detail list to load; an unknown type
                            // adds an Error, and the loop goes on with the next entry.
                            switch (entry.PaymentType)
                            {
                                case Models.Enums.APPaymentRemitType.Payment:
                                    entry.PaymentDetails = db.GetPaymentDetails(company, batch, entry);
                                    break;

                                case Models.Enums.APPaymentRemitType.MiscPayment:
                                    entry.MiscPaymentDetails = db.GetMiscPaymentDetails(company, batch, entry);
                                    break;
                                case Models.Enums.APPaymentRemitType.Prepayment:
                                    // No supporting records for prepayment account entries
                                    break;
                                default:
                                    EntityError error = new EntityError()
                                    {
                                        Message = string.Format("Unknown value for APTCR.RMITTYPE ({0})", entry.PaymentType),
                                        Priority = Priority.Error
                                    };
                                    errors.Add(error);
                                    break;
                            }
                        }
                    }
                }

                // Drops companies left with no batches; for example, three companies where one has
                // zero batches return two. This step is skipped if an earlier query threw.
                data.Companies.RemoveAll(c => c.PaymentBatches.Count == 0);
            }
            catch (Exception e)
            {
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
            // Warnings carries real errors too; every entry added in this method has
            // Priority.Error.
            data.Warnings = errors;

            return data;

        }
        /// <summary>
        /// Works on the model the caller posted back: OrgId picks the first company with that id,
        /// and BatchNumber picks the first batch inside it. The database is only touched once both
        /// are found, and Entries goes to ApprovalDB.SaveBatch unchanged.
        /// </summary>
        public T SaveBatch(T model, string OrgId, decimal BatchNumber, List<ModifiedEntry> Entries)
        {
            GeneralSettings settings = GetSettings();
            ApprovalDB db = new ApprovalDB(Context, settings);

            List<EntityError> errors = new List<EntityError>();
            SqlConnection dbConnection = null;
            try
            {
                Company company = model.Companies.FirstOrDefault(c => c.OrgId == OrgId);
                // A missing company leaves batch null, so only this one error is reported and no
                // connection is opened.
                if (company == null)
                {
                    EntityError error = new EntityError()
                    {
                        Message = "Oops, something went wrong. Company not found.",
                        Priority = Priority.Error
                    };
                    errors.Add(error);
                }

                PaymentBatch batch = null;
                if (company != null)
                {
                    batch = company.PaymentBatches.FirstOrDefault(b => b.BatchNumber == BatchNumber);
                    if (batch == null)
                    {
                        EntityError error = new EntityError()
                        {
                            Message = "Oops, something went wrong. Payment batch not found.",
                            Priority = Priority.Error
                        };
                        errors.Add(error);
                    }

                }
                if (company != null && batch != null)
                {
                    dbConnection = db.Connect();
                    // The list returned by ApprovalDB replaces errors; it is still empty here
                    // because both lookups succeeded, so nothing earlier is lost.
                    errors = db.SaveBatch(company, batch, Entries);
                }
            }
            catch (Exception e)
            {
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

            // Reloads from the database even when the save failed, so the caller sees current
            // state; GetData's own load warnings are overwritten by this action's errors.
            T returnModel = GetData();
            returnModel.Warnings = errors;
            return returnModel;
        }
        /// <summary>
        /// Follows the same lookup, connection and reload steps as SaveBatch, with
        /// ApprovalDB.ApproveBatch as the action.
        /// </summary>
        public T ApproveBatch(T model, string OrgId, decimal BatchNumber)
        {
            GeneralSettings settings = GetSettings();
            ApprovalDB db = new ApprovalDB(Context, settings);

            List<EntityError> errors = new List<EntityError>();
            SqlConnection dbConnection = null;
            try
            {
                Company company = model.Companies.FirstOrDefault(c => c.OrgId == OrgId);
                if (company == null)
                {
                    EntityError error = new EntityError()
                    {
                        Message = "Oops, something went wrong. Company not found.",
                        Priority = Priority.Error
                    };
                    errors.Add(error);
                }

                PaymentBatch batch = null;
                if (company != null)
                {
                    batch = company.PaymentBatches.FirstOrDefault(b => b.BatchNumber == BatchNumber);
                    if (batch == null)
                    {
                        EntityError error = new EntityError()
                        {
                            Message = "Oops, something went wrong. Payment batch not found.",
                            Priority = Priority.Error
                        };
                        errors.Add(error);
                    }

                }
                if (company != null && batch != null)
                {
                    dbConnection = db.Connect();
                    errors = db.ApproveBatch(company, batch);
                }
            }
            catch (Exception e)
            {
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

            T returnModel = GetData();
            returnModel.Warnings = errors;
            return returnModel;
        }
        /// <summary>
        /// Follows the same flow as ApproveBatch; returnToLevel and comments are handed to
        /// ApprovalDB.ReturnBatch as given, with no check here.
        /// </summary>
        public T ReturnBatch(T model, string OrgId, decimal BatchNumber, int returnToLevel, string comments)
        {
            GeneralSettings settings = GetSettings();
            ApprovalDB db = new ApprovalDB(Context, settings);

            List<EntityError> errors = new List<EntityError>();
            SqlConnection dbConnection = null;
            try
            {
                Company company = model.Companies.FirstOrDefault(c => c.OrgId == OrgId);
                if (company == null)
                {
                    EntityError error = new EntityError()
                    {
                        Message = "Oops, something went wrong. Company not found.",
                        Priority = Priority.Error
                    };
                    errors.Add(error);
                }

                PaymentBatch batch = null;
                if (company != null)
                {
                    batch = company.PaymentBatches.FirstOrDefault(b => b.BatchNumber == BatchNumber);
                    if (batch == null)
                    {
                        EntityError error = new EntityError()
                        {
                            Message = "Oops, something went wrong. Payment batch not found.",
                            Priority = Priority.Error
                        };
                        errors.Add(error);
                    }

                }
                if (company != null && batch != null)
                {
                    dbConnection = db.Connect();
                    errors = db.ReturnBatch(company, batch, returnToLevel, comments);
                }
            }
            catch (Exception e)
            {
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

            T returnModel = GetData();
            returnModel.Warnings = errors;
            return returnModel;
        }
        /// <summary>
        /// Returns a new empty model whatever the key.
        /// </summary>
        public T GetUserPreferences(string key)
        {
            return new T();
        }
        public bool SaveUserPreferences(string key, T model)
        {
            return true;
        }
        /// <summary>
        /// Forwards the key to the session with a fixed second argument of 2 and returns its
        /// result.
        /// </summary>
        public bool ClearUserPreferences(string key)
        {
            return Session.DeleteUserPreference(key, 2);
        }
        #endregion
    }
}
