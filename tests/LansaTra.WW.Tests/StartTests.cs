/*
 * Starts the web host through Sage300Web.Global.Start over the test output folder and checks what
 * it found. The container it returns must resolve each screen's controller under "WW" plus the
 * screen name, and exactly one menu helper, for module WW, must come back. Its filtered items
 * depend on the user whose context it was last initialized with.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Microsoft.Practices.Unity;
using Xunit;

namespace LansaTra.WW.Tests
{
    /// <summary>The module's start in its host: MEF finds the bootstrap tasks and the menu helper.</summary>
    public class StartTests
    {
        [Fact]
        public void BootstrapTasksFoundThroughMefRegisterTheFiveControllersUnderTheirNames()
        {
            // No SampleHost is needed here, because the test only resolves types and reads the
            // menu helper's module.
            var container = Sage300Web.Global.Start(AppDomain.CurrentDomain.BaseDirectory, out var menuHelpers);
            foreach (var name in new[] { "LicenseInfo", "ApprovalConsole", "ApprovalStatus", "AuditReport", "SubmitBatch" })
                Assert.StartsWith(name + "Controller", container.Resolve<IController>("WW" + name).GetType().Name);
            Assert.Equal("WW", Assert.Single(menuHelpers).Module);
        }

        [Fact]
        public void MenuListsTheScreensWithTheAuditReportForAdminAlone()
        {
            using (var host = new SampleHost())
            {
                Sage300Web.Global.Start(AppDomain.CurrentDomain.BaseDirectory, out var menuHelpers);
                var menu = menuHelpers.Single();
                menu.Initialize("SAMLTD", host.Context(SampleHost.Admin));
                Assert.Contains("WW3901", menu.GetFilteredMenuItems().Select(m => m.MenuId));
                // The same helper is initialized again for a second user, so the assertions below
                // depend on the filter following the latest Initialize call.
                menu.Initialize("SAMLTD", host.Context(SampleHost.Approver1));
                var items = menu.GetFilteredMenuItems().Select(m => m.ScreenUrl).ToList();
                Assert.DoesNotContain("WW/AuditReport", items);
                Assert.Contains("WW/ApprovalConsole", items);
            }
        }
    }
}
