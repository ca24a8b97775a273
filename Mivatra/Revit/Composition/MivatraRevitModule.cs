/*
 * Registers the add-in's services with an Autofac container: application context, configuration,
 * logging, assembly resolution, dialogs, window layout, web manifest, updater, schedule reading,
 * value parsers, and Revit parameter and idle-work helpers. Many registrations are lambdas that
 * resolve one service and call it. For example, the configuration file path comes from
 * IApplicationContext, IConfiguration is opened by IConfigurationService, and the logging and
 * Revit sections are read from that IConfiguration. Registrations without a lifetime call get a
 * new instance per resolution. AddMivatraRevitTools adds the module to a ContainerBuilder.
 */
using Autofac;
using Autofac.Core.Registration;
using Mivatra.Composition.Autofac;
using Mivatra.Configuration;
using Mivatra.Context;
using Mivatra.Data;
using Mivatra.Logging.Configuration;
using Mivatra.Revit.Data;
using Mivatra.Revit.Logging;
using Mivatra.Revit.Parameters;
using Mivatra.Revit.Services;
using Mivatra.Revit.UI.Commands;
using Mivatra.Revit.UI.Windows;
using Mivatra.Web.Context;
using Mivatra.Windows;
using Mivatra.Windows.Media;
using Mivatra.Windows.Revit.Configuration;
using Mivatra.Windows.Services.Dialogs;
using Mivatra.Windows.Services.Dialogs.Forms;
using Mivatra.Windows.Updater;
using Serilog;
using Serilog.Core;
using System;

namespace Mivatra.Revit.Composition
{
    internal class MivatraRevitModule : Module
    {
        /// <summary>Override to add registrations to the container.</summary>
        /// <remarks>Note that the ContainerBuilder parameter is unique to this module.</remarks>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<ApplicationContextFactory>().AsImplementedInterfaces();

            // Open-generic registration: a request for IFactory<X> or IFactory<X, Y> closes
            // Factory over those types. Autofac supplies the constructor's Func delegate.
            builder.RegisterGeneric(typeof(Factory<>)).AsImplementedInterfaces();
            builder.RegisterGeneric(typeof(Factory<,>)).AsImplementedInterfaces();

            builder.RegisterType<ResourceImageService>().AsImplementedInterfaces();

            // Registered only as its concrete type, so consumers must ask for ConfigurationAdapter
            // itself.
            builder.RegisterType<ConfigurationAdapter>();

            builder.RegisterType<ConfigurationService>().AsImplementedInterfaces();
            // Exposed as the return type of OpenConfiguration. With the default lifetime, the file
            // is opened again on every resolution.
            builder.Register(c => c.Resolve<IConfigurationService>().OpenConfiguration(c.Resolve<IApplicationContext>().ConfigFileName));

            // Reads the "Mivatra.Logging" section from the resolved configuration, giving
            // GetSection a lambda that builds a FileLoggingConfigurationSection, and exposes the
            // result under all its interfaces.
            builder.Register(c => c.Resolve<IConfiguration>().GetSection("Mivatra.Logging", () => new FileLoggingConfigurationSection())).AsImplementedInterfaces();

            // One LogService serves the whole container. ExternallyOwned means disposing the
            // container does not dispose it, so its lifetime must be ended by its owner. AsSelf
            // also allows resolving it by concrete type.
            builder.RegisterType<LogService>().AsSelf().AsImplementedInterfaces().SingleInstance().ExternallyOwned();
            // Each resolution asks the single LogService for a logger. ExternallyOwned keeps the
            // container from disposing the loggers it hands out.
            builder.Register(c => c.Resolve<ILogService>().GetLogger()).AsSelf().AsImplementedInterfaces().ExternallyOwned();

            // Built once, so the logger and main assembly captured on first resolution are kept
            // for the container's lifetime. The validator allows the main assembly's own
            // dependencies plus one extra named assembly.
            builder.Register(c => new AssemblyResolver(
                c.Resolve<IApplicationContext>().MainAssembly,
                c.Resolve<ILogger>(),
                new DependentAssemblyResolutionValidator()
                .WithDependenciesFor(c.Resolve<IApplicationContext>().MainAssembly)
                .WithDependency(c.Resolve<IApplicationContext>().MainAssembly, "MaterialDesignThemes.Wpf, Version=2.6.0.325, Culture=neutral, PublicKeyToken=f725280eca4bf963, processorArchitecture=MSIL")
            )).AsImplementedInterfaces().SingleInstance();

            // A single idle worker is shared by every consumer in the container.
            builder.RegisterType<RevitIdleWorker>().AsImplementedInterfaces().SingleInstance();

            builder.Register(c => new WindowsApplicationContext("Mivatra")).AsImplementedInterfaces();

            builder.RegisterType<TaskDialogService>().AsImplementedInterfaces();
            builder.RegisterType<ErrorDialogService>().AsImplementedInterfaces();
            builder.RegisterType<OpenFileDialogService>().AsImplementedInterfaces();

            builder.RegisterType<WindowLayoutInfoManagerFactory>();
            // The layout manager is created once through its factory. The factory is registered
            // only as its concrete type so this lambda can resolve it.
            builder.Register(c => c.Resolve<WindowLayoutInfoManagerFactory>().CreateWindowLayoutInfoManager()).AsImplementedInterfaces().SingleInstance();
            builder.Register(c => c.Resolve<IConfiguration>().GetSection("Mivatra.Revit", () => new MivatraRevitConfigurationSection())).AsImplementedInterfaces();

            builder.RegisterType<WebManifestContextFactory>().AsImplementedInterfaces();
            builder.Register(c => c.Resolve<IWebManifestContextFactory>().CreateWebManifestContext()).AsImplementedInterfaces();

            // One UpdaterContext per lifetime scope. Consumers in the same scope share it, while
            // separate scopes get separate instances.
            builder.RegisterType<UpdaterContext>().AsImplementedInterfaces().InstancePerLifetimeScope();

            builder.RegisterType<MivatraSelectionProgramContext>().AsImplementedInterfaces().InstancePerLifetimeScope();
            // Unlike the per-scope selection context above, the schedule window context is one
            // instance for the whole container.
            builder.RegisterType<MivatraScheduleWindowContext>().AsImplementedInterfaces().SingleInstance();

            builder.RegisterType<OpenMivatraScheduleFileDialogService>().AsImplementedInterfaces();
            builder.RegisterType<MivatraScheduleReader>().AsImplementedInterfaces();

            // LoudnessParser is shared within a lifetime scope. The other parsers below are
            // created per resolution.
            builder.RegisterType<LoudnessParser>().AsImplementedInterfaces().InstancePerLifetimeScope();
            builder.RegisterType<FanViewModelFactory>().AsImplementedInterfaces();
            builder.RegisterType<FanScheduleViewModelFactory>().AsImplementedInterfaces();

            builder.RegisterType<UpdateTypeStatusesIdleWorkItemFactory>().AsImplementedInterfaces();
            builder.RegisterType<UpdateWindowViewModelFactory>().AsImplementedInterfaces();
            // Windows use the default lifetime, so every resolution produces a new window.
            builder.RegisterType<UpdateWindow>().AsImplementedInterfaces();

            builder.Register(c => new AboutInfo(c.Resolve<IApplicationContext>().MainAssembly)).AsImplementedInterfaces();
            builder.RegisterType<AboutWindowViewModelFactory>().AsImplementedInterfaces();
            builder.RegisterType<AboutWindow>().AsImplementedInterfaces();

            builder.RegisterType<LoadFansWindowViewModelFactory>().AsImplementedInterfaces();
            // Registered only as its concrete type, with no interfaces.
            builder.RegisterType<LoadFansWindow>();

            builder.RegisterType<ParameterInfoService>().AsImplementedInterfaces();
            builder.RegisterType<ParameterServiceFactory>().AsImplementedInterfaces();
            builder.RegisterType<ParameterUpdaterFactory>().AsImplementedInterfaces();

            builder.RegisterType<MotorSpeedParser>().AsImplementedInterfaces();
            builder.RegisterType<ElectricalPowerParser>().AsImplementedInterfaces();
            builder.RegisterType<ElectricalCurrentParser>().AsImplementedInterfaces();
            builder.RegisterType<ElectricalSupplyParser>().AsImplementedInterfaces();
            builder.RegisterType<AngleParser>().AsImplementedInterfaces();
            builder.RegisterType<PercentageParser>().AsImplementedInterfaces();

            builder.RegisterType<LoadTypeIdleWorkItemFactory>().AsImplementedInterfaces();

            builder.RegisterType<LoadFansCommandImpl>();
        }
    }

    internal static class MivatraRevitModuleExtensions
    {
        /// <summary>
        /// Adds the module to the builder and returns the registrar for chaining.
        /// </summary>
        public static IModuleRegistrar AddMivatraRevitTools(this ContainerBuilder builder)
            => builder.RegisterModule<MivatraRevitModule>();
    }
}
