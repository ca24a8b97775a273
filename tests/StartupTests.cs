/*
 * Checks the services App sets up at startup, each from a new App container. File logging is
 * switched on from the shipped configuration. The idle worker runs queued work items on idle
 * passes. The assembly resolver is tested last. Work items are queued with ProcessWorkItemAsync
 * and run by TestRevit.Idle, which drains pending items until the returned task ends and rethrows
 * its exception.
 */
using System;
using System.IO;
using System.Threading;
using Autodesk.Revit.UI;
using Autofac;
using Mivatra.Context;
using Mivatra.Logging.Configuration;
using Mivatra.Revit.Logging;
using Mivatra.Revit.Services;
using Mivatra.Revit.UI;
using Serilog;
using Serilog.Events;
using Xunit;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void ShippedConfigurationTurnsOnFileLogging()
        {
            using (var scope = TestFiles.NewApp().BeginLifetimeScope())
            {
                var configuration = scope.Resolve<IFileLoggingConfiguration>();
                Assert.True(configuration.Enabled);

                // As App.ConfigureFileLogging does at startup.
                scope.Resolve<ILogService>().EnableFileLogging("Mivatra-Revit-Tools", (LogEventLevel)Enum.Parse(typeof(LogEventLevel), configuration.LogLevel, true), configuration.RetainedFileCount);
                // A new GUID per run, so the assertion finds this run's entry and not text that an
                // earlier run left in the same day's file.
                var marker = Guid.NewGuid().ToString();
                scope.Resolve<ILogger>().Information("Startup test {Marker}", marker);
                scope.Resolve<LogService>().Dispose();

                // The expected file is AppDataDirectory\Logs\Mivatra-Revit-Tools-<yyyyMMdd>.log,
                // using the local date.
                var logFile = Path.Combine(scope.Resolve<IApplicationContext>().AppDataDirectory, "Logs", $"Mivatra-Revit-Tools-{DateTime.Now:yyyyMMdd}.log");
                // FileShare.ReadWrite lets the file be opened even if a writer still holds it
                // open.
                using (var reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    Assert.Contains(marker, reader.ReadToEnd());
            }
        }

        [Fact]
        public void IdlePassRunsQueuedWorkAndReportsItsFailure()
        {
            var worker = TestFiles.NewApp().BeginLifetimeScope().Resolve<IRevitIdleWorker>();
            var application = TestRevit.NewUIApplication();
            UIApplication seen = null;

            worker.Idle(application, worker.ProcessWorkItemAsync(new WorkItem(x => seen = x), CancellationToken.None));
            // The work item gets the very UIApplication that the idle pass was given.
            Assert.Same(application, seen);

            var failure = new InvalidOperationException("No active document");
            var failed = Assert.Throws<RevitIdleWorkItemFailedException>(() =>
                worker.Idle(application, worker.ProcessWorkItemAsync(new WorkItem(x => throw failure), CancellationToken.None)));
            // The item's exception is wrapped, not replaced: it is the same object as the
            // InnerException.
            Assert.Same(failure, failed.InnerException);
        }

        [Fact]
        public void CancellingOneOfTwoQueuedCallsOfTheSameWorkItemWithdrawsOnlyThatCall()
        {
            var worker = TestFiles.NewApp().BeginLifetimeScope().Resolve<IRevitIdleWorker>();
            var runs = 0;
            var workItem = new WorkItem(x => runs++);
            // The countdown waits for both WorkItemQueued events, so the cancel comes only after
            // both calls are queued.
            using (var queued = new CountdownEvent(2))
            using (var cancellation = new CancellationTokenSource())
            {
                worker.WorkItemQueued += (s, e) => queued.Signal();
                var first = worker.ProcessWorkItemAsync(workItem, CancellationToken.None);
                var second = worker.ProcessWorkItemAsync(workItem, cancellation.Token);
                queued.Wait();

                cancellation.Cancel();
                Assert.ThrowsAny<OperationCanceledException>(() => second.GetAwaiter().GetResult());

                // Idle processes every pending item until the first call's task ends. runs is 1
                // only if the cancelled call was withdrawn and not also run.
                worker.Idle(TestRevit.NewUIApplication(), first);
                Assert.Equal(1, runs);
            }
        }

        [Fact]
        public void AssemblyResolverAnswersOnlyForTheAddInsDependencies()
        {
            var resolver = TestFiles.NewApp().BeginLifetimeScope().Resolve<IAssemblyResolver>();

            Assert.Same(typeof(App).Assembly, resolver.Resolve("Mivatra.Revit"));
            Assert.Equal(typeof(ContainerBuilder).Assembly.Location, resolver.Resolve(typeof(ContainerBuilder).Assembly.FullName).Location);
            // A dependency that is not the add-in's gets null, leaving the load to others.
            Assert.Null(resolver.Resolve("Unrelated.Library, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
        }
    }
}
