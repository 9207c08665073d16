using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using Sage.CA.SBS.ERP.Sage300.Common.Web.Controllers.ExportImport;
using Sage.CA.SBS.ERP.Sage300.Common.Web.Services.Interfaces;
using LansaTra.WW.BusinessRepository;
using LansaTra.WW.Interfaces.Services;
using LansaTra.WW.Models;
using LansaTra.WW.Web.Areas.WW.Models;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Web.Areas.WW.Controllers
{
 
    public class LicenseInfoControllerInternal<T> :
        BaseExportImportControllerInternal<T, ILicenseInfoService<T>>
        where T : LicenseInfo, new()
    {
        //Constructor
        public LicenseInfoControllerInternal(Context context) : base(context)
        {
        }

        /// <summary>
        /// Used to do one-time initialization when Controller-Index is called and in cases the user
        /// forwards from one criteria view to another criteria view.
        /// For instance, if a select popup is available.
        /// </summary>      
        internal LicenseInfoViewModel<T> OneTimeInitialization()
        {
            // Create an instance of T class and get it's view model
            T model = new T();

            // Create a new userMessage object with optional warnings from model, if any.
            UserMessage userMessage = new UserMessage { IsSuccess = true };
            LicenseInfoViewModel<T> viewModel = GetViewModel(model, userMessage);
            List<Organization> organizations = BusinessEntitySession.GetCompanies(Context);
            viewModel.SecurityIsOn = organizations.First(o => o.Id == Context.Company).IsSecurityEnabled;

            License.LicenseData licenseData = License.GetLicenseData(Context.Container.Resolve<Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Landlord.ILandlordRepository>().GetSharedDirectory(Context.TenantId));

            Version version = new Version(Assembly.GetExecutingAssembly().GetName().Version.ToString());
            DateTime buildDate = new DateTime(2000, 1, 1);
            TimeSpan buildOffset = new TimeSpan(version.Build, 0, 0, version.Revision * 2);
            buildDate = buildDate.Add(buildOffset);
            string productVersion = string.Format(SharedResx.ProductVersionValue, version.Build, buildDate);

            model.ProductName = SharedResx.ProductNameValue;
            model.ProductVersion = productVersion;
            model.CopyrightNotice = SharedResx.CopyrightNoticeValue;

            // Extra Info Panel 
            model.SageClientName = licenseData.SageClientName;
            model.SageClientID = licenseData.SageClientID;
            model.LicenseKey = licenseData.FormattedLicenseKey;
            model.ExpiryDate = licenseData.DateExpired.ToShortDateString();

            // System info
            SystemInfo systemInfo = Service.GetSystemInformation();
            viewModel.SystemVersion = systemInfo.SystemVersion;
            viewModel.SystemVersionString = systemInfo.SystemVersionString;
            viewModel.SystemProductName = systemInfo.SystemProductName;

            List<EntityError> licenseErrors = License.CheckLicense(Context, true);
            model.Warnings = licenseErrors;
            viewModel.UserMessage = CreateUserMessage(model, null);

            // Return
            return viewModel;
        }

        /// <summary>
        /// Populates userMessage object with optional statusMsg and Errors/Warnings from model object.
        /// </summary>
        private UserMessage CreateUserMessage(T model, string statusMsg)
        {

            if (statusMsg != null)
            {
                model.Warnings = model.Warnings.Append(
                    new EntityError
                    {
                        Priority = Priority.Info,
                        Message = statusMsg
                    });
            }

            UserMessage userMessage = new UserMessage(model);

            model.Warnings = new List<EntityError>();

            return userMessage;
        }

        /// <summary>
        /// creates an instance of the LicenseInfoViewModel
        /// </summary>
        private LicenseInfoViewModel<T> GetViewModel(T model, UserMessage userMessage)
        {
            LicenseInfoViewModel<T> viewModel = new LicenseInfoViewModel<T>
            {
                Data = model,
                UserMessage = userMessage,
            };
            return viewModel;
        }
    }
}
