/*
 * Registers a Windows service whose name and display name come from the launch instance name,
 * running it as LocalSystem with automatic start and a dependency on Tcpip. Around the install
 * steps it manages the live service: any running copy is stopped before install and before
 * uninstall, and it is started again after commit or after rollback. The installer, start and stop
 * helpers all build the name with GetServiceName, so they act on the same instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using WuLiServer;
using static WuLiTools.Application.ApplicationContext;

namespace GalriNix
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components;
        private ServiceInstaller serviceInstaller1;
        private ServiceProcessInstaller serviceProcessInstaller1;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        public override void Install(IDictionary stateSaver)
        {
            // A running copy of this instance is stopped first, and Install waits until it has
            // stopped.
            TryToStopService();

            try
            {
                base.Install(stateSaver);
            }
            catch (Win32Exception ex)
            {
                // A Win32Exception from the base install is written to the console and rethrown, so
                // the install rolls back.
                Console.Write(ex);
                throw;
            }
        }

        internal static String GetServiceName()
        {
            // With no instance name the result is "WuLiMaService"; with instance name "A" it is
            // "WuLiMaService-A", so each instance gets its own service name.
            var serviceName = new StringBuilder("WuLiMaService");
            if (!String.IsNullOrEmpty(ApplicationLaunchArgs.InstanceName))
            {
                serviceName.Append('-').Append(ApplicationLaunchArgs.InstanceName);
            }
            return serviceName.ToString();
        }

        private static String GetDisplayName()
        {
            var displayName = new StringBuilder("Lannozo Licence Manager");
            if (!String.IsNullOrEmpty(ApplicationLaunchArgs.InstanceName))
            {
                displayName.Append(" - Instance: ").Append(ApplicationLaunchArgs.InstanceName);
            }
            return displayName.ToString();
        }

        private static void TryToStartService()
        {
            var serviceName = GetServiceName();
            // Any exception, such as the service not being installed yet, is swallowed, so a
            // failed start never fails the install step that called it.
            using (var serviceController = new ServiceController(serviceName))
            {
                try
                {
                    serviceController.Refresh();
                    // A service that is already running or starting is left alone.
                    if (serviceController.Status != ServiceControllerStatus.Running &&
                        serviceController.Status != ServiceControllerStatus.StartPending)
                    {
                        Console.Write("Try to start '" + serviceName + "'...");
                        WuLiMaService.StartServiceByController(serviceController);
                    }
                }
                catch
                {
                }
            }
        }

        private static void TryToStopService()
        {
            var serviceName = GetServiceName();
            using (var serviceController = new ServiceController(serviceName))
            {
                try
                {
                    serviceController.Refresh();
                    if (serviceController.Status != ServiceControllerStatus.Stopped &&
                        serviceController.Status != ServiceControllerStatus.StopPending)
                    {
                        Console.Write("Try to stop '" + serviceName + "'...");
                        serviceController.Stop();
                        // If the service takes more than 30 seconds to stop, WaitForStatus throws
                        // a timeout that the empty catch swallows, and the caller carries on.
                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Install stopped the existing service, so after a rollback it is started again.
        /// </summary>
        private void serviceInstaller1_AfterRollback(Object sender, InstallEventArgs e)
        {
            TryToStartService();
        }

        /// <summary>
        /// Starts the newly installed service once the install is committed.
        /// </summary>
        private void serviceInstaller1_Committed(Object sender, InstallEventArgs e)
        {
            TryToStartService();
        }

        /// <summary>
        /// Stops the service before the uninstall goes ahead.
        /// </summary>
        private void serviceProcessInstaller1_BeforeUninstall(Object sender, InstallEventArgs e) { TryToStopService(); }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplicationLaunchArgs.InstanceName is read here, in the constructor, so it must already
        /// be set when the installer is created.
        /// </summary>
        private void InitializeComponent()
        {
            serviceProcessInstaller1 = new ServiceProcessInstaller();
            serviceInstaller1 = new ServiceInstaller();

            serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            serviceProcessInstaller1.Password = null;
            serviceProcessInstaller1.Username = null;
            serviceProcessInstaller1.BeforeUninstall += serviceProcessInstaller1_BeforeUninstall;
            serviceInstaller1.Description = "Provides licences for Lannozo-Software";
            serviceInstaller1.DisplayName = GetDisplayName();
            serviceInstaller1.ServiceName = GetServiceName();
            serviceInstaller1.ServicesDependedOn = new[] { "Tcpip" };
            serviceInstaller1.StartType = ServiceStartMode.Automatic;
            serviceInstaller1.Committed += serviceInstaller1_Committed;
            serviceInstaller1.AfterRollback += serviceInstaller1_AfterRollback;

            Installers.AddRange(new Installer[]
                                    {
                                        serviceProcessInstaller1,
                                        serviceInstaller1
                                    });
        }
    }
}
