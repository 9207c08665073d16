using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.IO;
using Microsoft.Practices.Unity;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Landlord;
using Sage.CA.SBS.ERP.Sage300.Common.Models;

// The stand-ins read the sample data folder that one process-wide variable names: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LansaTra.WW.Tests
{
    /// <summary>
    /// Test helper: a fresh copy of the sample shared data (stubs/data) that the stand-ins read, a container
    /// with the module's bootstrap registrations, and the context of a signed-on sample user.
    /// </summary>
    public sealed class SampleHost : IDisposable
    {
        public const string Admin = "11111111-1111-1111-1111-111111111111";
        public const string Submitter = "22222222-2222-2222-2222-222222222222";
        public const string Approver1 = "33333333-3333-3333-3333-333333333333";
        public const string Approver2 = "44444444-4444-4444-4444-444444444444";

        public SampleHost()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "ww-tests-" + Guid.NewGuid().ToString("N"));
            // cp -a keeps the data's COMPANY link to Company: the folder of either spelling, as on Windows.
            System.Diagnostics.Process.Start("cp", string.Format("-a \"{0}\" \"{1}\"", Path.Combine(ProjectRoot, "stubs", "data"), DataFolder)).WaitForExit();
            Directory.CreateDirectory(Path.Combine(DataFolder, "Logs"));
            Environment.SetEnvironmentVariable("SAGE300_SHARED_DATA", DataFolder);
            Environment.SetEnvironmentVariable("WW_APPROVAL_DATABASE", ConnectionString);
            foreach (var mail in Directory.GetFiles(MailFolder))
                File.Delete(mail);
            global::Sage300.StandIn.WindowsFonts.Install();
            Container = new UnityContainer();
            Container.RegisterType<ILandlordRepository, LandlordRepository>();
            new Services.WWBootstrapper().Execute(Container);
            new Web.WWWebBootstrapper().Execute(Container);
            using (var db = ApprovalDatabase())
                Sql(db, "DELETE FROM [APBTA]; DELETE FROM [APTCR]; DELETE FROM [APTCP]; DELETE FROM [APTCN]; DELETE FROM [CSCOM]; UPDATE [PARAMS] SET [VALUE]=@level", "@level", "4");
        }

        private const string ConnectionString = "Data Source=127.0.0.1,14330;Initial Catalog=WWAPPROVAL;User ID=ww;Password=sample";

        /// <summary>The folder the SMTP stand-in that test.sh starts writes each message to.</summary>
        public static string MailFolder
        {
            get { return Environment.GetEnvironmentVariable("WW_MAIL_FOLDER"); }
        }

        /// <summary>The messages sent so far, each as its recipients' envelope lines and its text.</summary>
        public static string[] Mails()
        {
            return Directory.GetFiles(MailFolder).OrderBy(f => f).Select(File.ReadAllText).ToArray();
        }

        /// <summary>A screen's controller as the host resolves it ("WW" + name), started for a session's request.</summary>
        public TController Controller<TController>(string name, string session) where TController : Controller
        {
            var controller = (TController)Container.Resolve<IController>("WW" + name);
            var route = new RouteData();
            route.Values["tenantAlias"] = "sample";
            route.Values["session"] = session;
            typeof(Controller).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(controller, new object[] { new RequestContext(new Request(DataFolder), route) });
            return controller;
        }

        private class Request : HttpContextBase
        {
            private readonly Server _server;
            public Request(string sitePath) { _server = new Server(sitePath); }
            public override HttpServerUtilityBase Server { get { return _server; } }
        }

        private class Server : HttpServerUtilityBase
        {
            private readonly string _sitePath;
            public Server(string sitePath) { _sitePath = sitePath; }
            public override string MapPath(string path) { return Path.Combine(_sitePath, path.TrimStart('~', '/')); }
        }

        /// <summary>A connection to the approval database of the sample INI, on the SQL Server stand-in that test.sh starts.</summary>
        public static SqlConnection ApprovalDatabase()
        {
            var connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>Runs SQL with parameters given as name, value pairs.</summary>
        public static object Sql(SqlConnection db, string sql, params object[] parameters)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = sql;
                for (var i = 0; i < parameters.Length; i += 2)
                    command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
                return command.ExecuteScalar();
            }
        }

        public static string ProjectRoot
        {
            get
            {
                var dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs", "data")))
                    dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public string DataFolder { get; private set; }
        public IUnityContainer Container { get; private set; }

        public Context Context(string session)
        {
            var context = Sage.CA.SBS.ERP.Sage300.Common.Models.Context.FromSession("sample", session, Container, DataFolder);
            // Each test's settings cache entry stands apart from the others'.
            context.ContextToken = Guid.NewGuid();
            return context;
        }

        /// <summary>A value encrypted as the product INI keeps it, by the module's own ModSecurity.</summary>
        public static string Encrypt(string value)
        {
            var security = typeof(LansaTra.AccpacAPI.Encode).Assembly.GetType("LansaTra.AccpacAPI.ModSecurity");
            return (string)security.GetMethod("Encrypt").Invoke(null, new object[] { value });
        }

        public void Dispose()
        {
            Container.Dispose();
            Directory.Delete(DataFolder, true);
        }
    }
}
