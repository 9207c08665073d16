/*
 * Reads AP payment batches through the AP0030 view and submits one batch through the WW0990
 * entity, which is given a submit code that goes up by one when company settings allow a batch
 * type change. Submit gets per-company settings from GetSettings, which caches them in the
 * session, runs Process and collects the view's messages. When no serious message appears, it
 * emails approvers through ApprovalDB and re-reads the batch with GetById, so the returned model
 * carries the new status. Every outcome, including exceptions, comes back in the model's Warnings
 * instead of being thrown. A separate group saves, loads and deletes the submitter email as a
 * serialized user preference.
 */
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Base;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository.Utilities;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Repository;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Enums;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Enums.ExportImport;
using Sage.CA.SBS.ERP.Sage300.Common.Models.ExportImport;
using LansaTra.WW.Interfaces.BusinessRepository;
using LansaTra.WW.Models;
using LansaTra.WW.Models.Enums;
using LansaTra.AccpacAPI;
using ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace LansaTra.WW.BusinessRepository
{
    /// <summary>
    /// Generic over SubmitBatch models; the one WW0990 entity is kept in _businessEntity, created
    /// by CreateBusinessEntities and reused by Submit.
    /// </summary>
    public class SubmitBatchRepository<T> : FlatRepository<T>, ISubmitBatchEntity<T>
        where T : SubmitBatch, new()
    {
        /// <summary>
        /// Set only by CreateBusinessEntitiesInternal; Submit creates it itself if it is still null
        /// before writing any fields.
        /// </summary>
        private IBusinessEntity _businessEntity;

        #region Properties

        /// <summary>
        /// Always returns null; both constructors pass it to the base as the active filter.
        /// </summary>
        private static Expression<Func<T, bool>> ActiveFilter
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Key under which the submitter email preference is saved, read and deleted.
        /// </summary>
        private readonly string USERPREF_PROP_KEY = "WWSUBMITBATCH";

        #endregion

        #region Constructor

        public SubmitBatchRepository(Context context)
            : base(context, null, ActiveFilter)
        {
            // Runs after the base constructor, so ValidRecordFilter ends up null for every
            // instance built by either constructor.
            SetFilter(context);
        }

        public SubmitBatchRepository(Context context, IBusinessEntitySession session)
            : base(context, null, ActiveFilter, session)
        {
            SetFilter(context);
        }

        #endregion

        #region Base Method

        public override UserAccess GetAccessRights()
        {
            return base.GetAccessRights();
        }
        /// <summary>
        /// Creates the business entities.
        /// </summary>
        /// <returns></returns>
        protected override IBusinessEntity CreateBusinessEntities()
        {
            // Fills _businessEntity, so the base and Submit work on the same WW0990 instance.
            CreateBusinessEntitiesInternal();
            return _businessEntity;
        }

        /// <summary>
        /// Return the model update expression.
        /// </summary>
        protected override Expression<Func<T, bool>> GetUpdateExpression(T model)
        {
            // Matches the batch with the model's number.
            return entity => entity.BatchNumber == model.BatchNumber;
        }

        /// <summary>
        /// Reads a batch by key from AP0030 and maps its fields and the bank description into a new
        /// model; a failed read returns a model with home-currency defaults and a not-found warning
        /// instead of throwing.
        /// </summary>
        public override T GetById<TKey>(TKey key)
        {
            IBusinessEntity aBatches = OpenEntity("AP0030  ");         // Batch View
            // The first two fields form the lookup: field 1 is fixed to PY and field 2 takes the
            // requested key.
            aBatches.SetValue(APBTA.IDX_PAYMTYPE, APBTA.PAYMTYPE_PAYMENT, false);
            aBatches.SetValue(APBTA.IDX_CNTBTCH, key, false);

            if (aBatches.Read(false))
            {
                IBusinessEntity aBanks = OpenEntity("BK0001");     // Banks
                // The bank is looked up by the batch's field 9, the same value that is stored in
                // model.Bank.
                aBanks.SetValue(BKACCT.IDX_BANK, aBatches.GetValue<string>(APBTA.IDX_IDBANK), false);
                aBanks.Read(false);

                T model = new T();
                model.BatchNumber = aBatches.GetValue<string>(APBTA.IDX_CNTBTCH);
                model.BatchDescription = aBatches.GetValue<string>(APBTA.IDX_BATCHDESC);
                // Enum fields are converted to their string values before they are stored on the
                // model.
                model.BatchType = EnumUtility.GetStringValue(aBatches.GetValue<APPaymentBatchType>(APBTA.IDX_BATCHTYPE), true);
                model.BatchStatus = EnumUtility.GetStringValue(aBatches.GetValue<APPaymentBatchStatus>(APBTA.IDX_BATCHSTAT), true);
                model.BatchDate = aBatches.GetValue<DateTime>(APBTA.IDX_DATEBTCH);
                model.Entries = aBatches.GetValue<decimal>(APBTA.IDX_CNTENTER);
                model.Total = aBatches.GetValue<decimal>(APBTA.IDX_AMTENTER);
                model.Bank = aBatches.GetValue<string>(APBTA.IDX_IDBANK);
                model.BankDescription = aBanks.GetValue<string>(BKACCT.IDX_NAME);
                model.Currency = aBatches.GetValue<string>(APBTA.IDX_CODECURN);
                // Decimals follow the batch currency, with the fallbacks applied in
                // GetBankCurrencyDecimals.
                model.CurrencyDecimals = GetBankCurrencyDecimals(aBatches.GetValue<string>(APBTA.IDX_CODECURN));
                model.LastEdited = aBatches.GetValue<DateTime>(APBTA.IDX_DATELSTEDT);
                model.Printed = EnumUtility.GetStringValue(aBatches.GetValue<YesNoEnum>(APBTA.IDX_SWPRINTED), true);
                model.SourceApplication = aBatches.GetValue<string>(APBTA.IDX_SRCEAPPL);
                model.IsMultiCurrency = this.Session.IsMultiCurrency;
                return model;
            }
            else
            {
                // Not-found path: the returned model still carries currency, decimals and zero
                // totals, and the error goes into Warnings.
                T model = new T();
                model.Currency = Session.HomeCurrency;
                model.CurrencyDecimals = GetBankCurrencyDecimals(Session.HomeCurrency);
                model.IsMultiCurrency = Session.IsMultiCurrency;
                model.Entries = 0;
                model.Total = 0;

                List<EntityError> errors = new List<EntityError>();
                EntityError e = new EntityError
                {
                    Message = string.Format(WW.Resources.SharedResx.Error_BatchDoesNotExist, key),
                    Priority = Sage.CA.SBS.ERP.Sage300.Common.Models.Priority.High
                };
                errors.Add(e);

                // The requested key is echoed back as BatchNumber; for example, key 42 gives
                // BatchNumber 42 and a message formatted with 42.
                model.BatchNumber = key.ToString();
                model.Warnings = errors;
                return model;
            }
        }

        /// <summary>
        /// Submits one batch and always returns a model whose Warnings hold every message;
        /// exceptions are converted into messages, not rethrown.
        /// </summary>
        public T Submit(T model)
        {
            List<EntityError> msgs = new List<EntityError>();
            try
            {

                // Get settings.
                GeneralSettings settings = GetSettings();

                // Get settings for current company.
                string sCompany = Context.Company.TrimEnd();
                // A company missing from the settings raises an exception, which is caught below
                // and returned as a high-priority warning.
                if (!settings.Orgs.ContainsKey(sCompany))
                {
                    throw new Exception("Orgs does not contain an entry for company " + sCompany);
                }
                CompanySettings company = settings.Orgs[sCompany];

                // Open the business entity. Must not be null for this implementation of this method.
                if (_businessEntity == null)
                {
                    CreateBusinessEntities();
                }

                // Field 1 is set to the short value 1, field 2 to the batch number and field 3 to the
                // submitter's e-mail before the submit code is set and Process runs.
                _businessEntity.Fields.FieldByID(WWAPRV.IDX_COMMAND).SetValue(WWAPRV.COMMAND_SUBMIT, false);
                _businessEntity.Fields.FieldByID(WWAPRV.IDX_CNTBTCH).SetValue(model.BatchNumber, false);
                _businessEntity.Fields.FieldByID(WWAPRV.IDX_SUBEMAIL).SetValue(model.SubmitterEmail, false);

                // Submit - bulk change to "reviewed" if allowed by settings
                int intSubmit = 6;
                // The code is 6 by default and 7 when AllowSystemBatchChange is true.
                if (company.AllowSystemBatchChange)
                {
                    intSubmit++;
                }
                _businessEntity.Fields.FieldByID(WWAPRV.IDX_FLAGS).SetValue(intSubmit, false);

                // submit batches.
                _businessEntity.Process();
                // The messages raised by Process replace the empty list created above.
                msgs = GetExceptions();
                // Success means no message has a priority other than Information or Medium; for
                // example, one Medium warning still counts as success, while one High error skips
                // the email and the refetch.
                if (!msgs.Any(e => e.Priority != Priority.Information && e.Priority != Priority.Medium))
                {
                    // The success message is added before SendEmail runs, so email results follow
                    // it in the same list.
                    msgs.Add(new EntityError
                    {
                        Message = string.Format(WW.Resources.SharedResx.Msg_BatchHasBeenSubmittedForApproval, model.BatchNumber),
                        Priority = Priority.Information
                    });

                    // Email approvers.
                    SendEmail(model, msgs);

                    // Refetch the batch status after submitting
                    model = GetById(model.BatchNumber);
                }
            }
            catch (Sage.CA.SBS.ERP.Sage300.Common.Exceptions.BusinessException bo)
            {
                // A BusinessException replaces the list with its own errors, which drops any
                // messages gathered earlier.
                msgs = bo.Errors;
            }
            catch (Exception ex)
            {
                // Any other exception appends its message at high priority to what has been
                // collected so far.
                msgs.Add(new EntityError { Message = ex.Message, Priority = Priority.High });
            }

            // Add warnings.
            model.Warnings = msgs;
            // Any warnings on a refetched model are overwritten by msgs.
            return model;
        }


        /// <summary>
        /// gets the model mapping for export import
        /// </summary>
        /// <param name="option"></param>
        /// <param name="isExport"></param>
        /// <returns></returns>
        public override BusinessEntityProperty GetExportImportBusinessEntityProperty(string option = null, bool isExport = false)
        {
            // The export/import mapping uses the same WW0990 view with the default key type;
            // neither option nor isExport changes it.
            BusinessEntityProperty businessProperty = new BusinessEntityProperty("WW0990", ViewKeyType.Default, false, false, false);

            return businessProperty;
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Create the underlying business entities.
        /// </summary>
        private void CreateBusinessEntitiesInternal()
        {
            _businessEntity = OpenEntity("WW0990");
        }

        private void SetFilter(Context context)
        {
            ValidRecordFilter = null;               //THIS WILL LET YOU GET ALL RECORDS IN THE BUSINESS ENTITY
        }

        /// <summary>
        /// Send email to approvers.
        /// </summary>
        /// <param name="model"></param>
        private void SendEmail(T model, List<EntityError> msgs)
        {
            // No error leaves SendEmail: every outcome is appended to msgs, which Submit returns
            // as warnings.
            SqlConnection conn = null;
            ApprovalDB aSqlDB = null;
            try
            {
                // Get settings.
                GeneralSettings settings = GetSettings();

                // Get settings for current company.
                string sCompany = Context.Company.TrimEnd();
                if (!settings.Orgs.ContainsKey(sCompany))
                {
                    throw new Exception("Orgs does not contain an entry for company " + sCompany);
                }
                CompanySettings company = settings.Orgs[sCompany];

                // Skip if no email notification.
                if (!company.EmailNotification)
                {
                    // With notifications turned off, nothing is added to msgs.
                    return;
                }

                // Get info for email to approvers.
                aSqlDB = new ApprovalDB(this.Context, settings);
                conn = aSqlDB.Connect();
                // The batch number is parsed as a decimal with the invariant culture, so 00012
                // becomes 12; non-numeric text throws and is reported through the catch below.
                PaymentBatch payBatch = aSqlDB.GetPaymentBatch(sCompany, Convert.ToDecimal(model.BatchNumber, System.Globalization.CultureInfo.InvariantCulture));

                // Send email to approvers.
                List<EntityError> vList = Email.EmailApprovers(settings, payBatch, null);
                // The results of EmailApprovers are appended, so the success message and the email
                // messages both reach the caller.
                msgs.AddRange(vList);
                return;
            }
            catch (Exception ex)
            {
                EntityError aEntityError = new EntityError();
                aEntityError.Message = ex.Message;
                aEntityError.Priority = Priority.High;
                msgs.Add(aEntityError);
                return;
            }
            finally
            {
                // Disconnect runs only when Connect returned a connection, and it also runs when
                // the lookup or the email step threw.
                if (conn != null)
                {
                    aSqlDB.Disconnect();
                }
            }
        }

        /// <summary>
        /// Get number of decimals for currency.
        /// </summary>
        /// <param name="sCurrency"></param>
        /// <returns></returns>
        private int GetBankCurrencyDecimals(string sCurrency)
        {
            // Fallback order is the given currency, then the home currency, then 2; a blank code
            // skips the first lookup, and if the home currency is also unknown the result is 2.
            Currency oCurrency = null;
            if (!String.IsNullOrWhiteSpace(sCurrency))
            {
                oCurrency = Session.GetCurrency(sCurrency);
            }
            if (oCurrency == null)
            {
                oCurrency = Session.GetCurrency(Session.HomeCurrency);
                if (oCurrency == null)
                {
                    oCurrency = new Currency();
                    oCurrency.Decimals = 2;
                }
            }
            return oCurrency.Decimals;
        }

        #endregion

        #region User Prefs

        /// <summary>
        /// Create session key for settings.
        /// </summary>
        /// <param name="contextToken"></param>
        /// <returns></returns>
        private string SettingsSessionKey<TModel>(Guid contextToken)
        {
            // The key combines the context token and the model type, so each context and model
            // type caches its own settings.
            return string.Format("{0}_{1}_Settings", contextToken, typeof(TModel));
        }

        /// <summary>
        /// Get the settings object from the database or session.
        /// </summary>
        public GeneralSettings GetSettings()
        {
            // Settings are loaded once per session key and then served from session storage;
            // Submit and SendEmail each call this, so the second call reuses the cached object.
            string key = SettingsSessionKey<T>(Context.ContextToken);
            GeneralSettings settings = SessionUtility.Provider.Get<GeneralSettings>(key);
            if (settings == null)
            {
                settings = SettingsHelpers.GetGeneralSettings(Context, Session);
                SessionUtility.Provider.Set<GeneralSettings>(key, settings);
            }
            return settings;
        }

        /// <summary>
        /// Returns a model with only SubmitterEmail filled in, taken from the saved preference when
        /// one exists and otherwise from the user's Email1.
        /// </summary>
        public T GetUserPreferences()
        {
            T model = new T();
            try
            {
                string strPrefs = this.Session.GetUserPreference(USERPREF_PROP_KEY, 2);
                if (strPrefs != null)
                {
                    // A value that fails to deserialize lands in the catch, which deletes the
                    // stored preference so the next call falls back to the user record.
                    cUserPreferences prefs = strPrefs.DeserializeObject<cUserPreferences>();
                    model.SubmitterEmail = prefs.SubmitterEmail;
                }
                else
                {
                    AccpacUser aUser = new AccpacUser(GetSettings().SharedDataDirectory);
                    // Open and Get count as successful only when they return 0, and Close is
                    // called only after a successful Open.
                    if (aUser.Open() == 0)
                    {
                        if (aUser.Get(this.Context.ApplicationUserId) == 0)
                        {
                            model.SubmitterEmail = aUser.Email1;
                        }
                        aUser.Close();
                    }
                }
            }
            catch
            {
                this.Session.DeleteUserPreference(USERPREF_PROP_KEY, 2);
            }
            return model;
        }

        public bool SaveUserPreferences(T model)
        {
            // Only SubmitterEmail is stored, serialized from cUserPreferences.
            string sVal = new cUserPreferences
            {
                SubmitterEmail = model.SubmitterEmail

            }.SerializeObject();
            return this.Session.SaveUserPreference(USERPREF_PROP_KEY, sVal, "00");
        }
        public bool ClearUserPreferences()
        {
            // Removes the stored value so that GetUserPreferences falls back to the user record.
            return this.Session.DeleteUserPreference(USERPREF_PROP_KEY, 2);
        }
        #endregion
        /// <summary>
        /// The shape serialized into and out of the preference string.
        /// </summary>
        public class cUserPreferences
        {
            public String SubmitterEmail { get; set; }
        }
    }
}
