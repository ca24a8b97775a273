/*
 * Tests the add-in's update check against a one-shot local HTTP server, its about and feedback
 * settings, and its WinForms dialogs. CheckForUpdates serves one manifest response. It then
 * resolves IUpdaterContext in a nested scope whose web configuration points at that server. Answer
 * starts a timer before the modal show call so that each tick runs inside the dialog's message
 * loop. The tick records the dialog's texts and default button, then clicks a button or closes the
 * dialog. Descendants flattens the control tree so that nested labels and buttons are included.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Mivatra.Web.Configuration;
using Mivatra.Windows;
using Mivatra.Windows.Revit.Configuration;
using Mivatra.Windows.Services.Dialogs;
using Mivatra.Windows.Updater;
using Xunit;
using Forms = System.Windows.Forms;

namespace Tests
{
    public class WebAndDialogTests
    {
        /// <summary>
        /// Serves the update manifest on this machine with the given status and body, with the
        /// add-in's configured base URL pointed at it.
        /// </summary>
        static IUpdateInfo CheckForUpdates(HttpStatusCode status, string manifest, CancellationToken cancellationToken = default)
        {
            // Binding to port 0 lets the OS pick a free loopback port. The probe is stopped at
            // once so that HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var baseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/revit/";
            probe.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(baseUrl);
                listener.Start();
                // The server handles exactly one request on a worker thread. A failed path
                // assertion there reaches the test only through served.Wait().
                var served = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    Assert.Equal("/revit/RevitAddIn.manifest", context.Request.Url.AbsolutePath);
                    context.Response.StatusCode = (int)status;
                    var body = Encoding.UTF8.GetBytes(manifest);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                // The inner scope's registration replaces the app's web configuration for this
                // resolve, so the updater requests from the local server.
                using (var scope = TestFiles.NewApp().BeginLifetimeScope().BeginLifetimeScope(b => b.RegisterInstance<IMivatraWebConfiguration>(new MivatraRevitConfigurationSection { BaseUrl = baseUrl })))
                {
                    // The call blocks on the async check. Waiting on served afterwards ensures
                    // that the response was fully written.
                    var updateInfo = scope.Resolve<IUpdaterContext>().GetUpdateInfoAsync(true, cancellationToken).GetAwaiter().GetResult();
                    served.Wait();
                    return updateInfo;
                }
            }
        }

        [Fact]
        public void UpdateCheckReadsTheManifestAndTakesItsAbsenceForNoUpdate()
        {
            // The manifest's version and relative update URL come back exactly as written.
            var update = CheckForUpdates(HttpStatusCode.OK, "<RevitAddIn><Version>9.1.0.0</Version><UpdateUrl>download/</UpdateUrl></RevitAddIn>");
            Assert.Equal((new Version(9, 1, 0, 0), "download/"), (update.Version, update.UpdateUrl));

            // A 404 is taken to mean no update and gives null, while the 500 below throws instead.
            Assert.Null(CheckForUpdates(HttpStatusCode.NotFound, ""));
        }

        [Fact]
        public void UpdateCheckFailsOnAServerErrorAndStopsWhenCancelled()
        {
            Assert.Throws<HttpRequestException>(() => CheckForUpdates(HttpStatusCode.InternalServerError, "Down for maintenance"));

            // The token is cancelled before the call. ThrowsAny also accepts subclasses such as
            // TaskCanceledException.
            var cancelled = new CancellationToken(true);
            Assert.ThrowsAny<OperationCanceledException>(() => TestFiles.NewApp().BeginLifetimeScope().Resolve<IUpdaterContext>().GetUpdateInfoAsync(true, cancelled).GetAwaiter().GetResult());
        }

        [Fact]
        public void AboutShowsTheAddInsProductAndVersionAndFeedbackGoesToTheConfiguredPage()
        {
            using (var scope = TestFiles.NewApp().BeginLifetimeScope())
            {
                var about = scope.Resolve<IAboutInfo>();
                Assert.Equal(("Mivatra Revit Add-In", new Version(1, 0, 0, 0)), (about.ProductName, about.Version));
                // The feedback page comes from the app's default web configuration, with no
                // override.
                Assert.Equal("https://www.vendor.example/revit/feedback/", scope.Resolve<IMivatraWebConfiguration>().GetFeedbackUri().ToString());
            }
        }

        /// <summary>
        /// Runs show while a timer waits for its dialog, reads the dialog's texts and default
        /// button, then presses the button of that text, or closes the dialog when it is null.
        /// </summary>
        static (string[] Shown, string Default) Answer(string button, Action show)
        {
            (string[], string) seen = default;
            // A Forms.Timer ticks on its creating thread through the message loop, so its ticks
            // run while the modal dialog from show is open.
            var timer = new Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Ticks before the dialog appears return early, so polling continues every 100 ms.
                var dialog = Forms.Application.OpenForms.Cast<Forms.Form>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                var controls = dialog.Controls.Cast<Forms.Control>().SelectMany(Descendants).ToList();
                // The dialog title comes first, followed by each control's text in tree order. The
                // default text is null when AcceptButton is not a Button.
                seen = (controls.Select(x => x.Text).Prepend(dialog.Text).ToArray(), (dialog.AcceptButton as Forms.Button)?.Text);
                // Single throws unless exactly one button carries the given text.
                if (button == null) dialog.Close();
                else controls.OfType<Forms.Button>().Single(x => x.Text == button).PerformClick();
            };
            timer.Start();
            show();
            // If show returns without any form opening, seen stays at its default of nulls.
            return seen;
        }

        [Fact]
        public void ErrorDialogShowsTheFailureWithItsDetails()
        {
            Exception failure;
            try { throw new InvalidOperationException("Schedule is locked"); } catch (Exception e) { failure = e; }

            var shown = Answer("Close", () => TestFiles.NewApp().BeginLifetimeScope().Resolve<IErrorDialogService>().ShowErrorDialog("Error loading schedule", "The schedule could not be read", failure)).Shown;

            // The first entry is the dialog's caption.
            Assert.Equal("Mivatra", shown[0]);
            Assert.Contains("Error loading schedule", shown);
            Assert.Contains("The schedule could not be read", shown);
            Assert.Contains(shown, x => x.StartsWith("InvalidOperationException: Schedule is locked") && x.Contains(nameof(ErrorDialogShowsTheFailureWithItsDetails)));
        }

        [Fact]
        public void YesNoDialogReportsThePressedButtonAndACloseAsNo()
        {
            var dialogs = TestFiles.NewApp().BeginLifetimeScope().Resolve<ITaskDialogService>();
            TaskDialogResult result = null;
            void Ask() => result = dialogs.Show(new TaskDialogOptions(new[] { TaskDialogCommonButton.Yes, TaskDialogCommonButton.No }) { MainInstruction = "Replace the type?", DefaultButton = TaskDialogCommonButton.No });

            // The default shows as "No" because of DefaultButton, yet pressing Yes reports Yes.
            Assert.Equal("No", Answer("Yes", Ask).Default);
            Assert.Equal(TaskDialogCommonButton.Yes, result.Button);
            // Closing the dialog without pressing a button reports No.
            Answer(null, Ask);
            Assert.Equal(TaskDialogCommonButton.No, result.Button);
        }

        /// <summary>
        /// Each control is yielded before its children, depth-first.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Forms.Control> Descendants(Forms.Control control) =>
            control.Controls.Cast<Forms.Control>().SelectMany(Descendants).Prepend(control);
    }
}
