/*
 * Installs, starts and removes a Windows service through advapi32. Each public method opens the
 * local service control manager with full access, opens the named service (InstallAndStart creates
 * it when it cannot be opened), acts on it and closes the service handle. The manager handle is
 * closed in a finally block, so it is released even when the method throws.
 */
using System;
using System.Runtime.InteropServices;

namespace BrideTia
{
    /// <summary>
    /// Registers, starts and removes the service through the Windows service control manager.
    /// </summary>
    public static class ServiceInstaller
    {
        private const uint SC_MANAGER_ALL_ACCESS = 0xF003F;
        private const uint SERVICE_ALL_ACCESS = 0xF01FF;
        private const uint SERVICE_WIN32_OWN_PROCESS = 0x10;
        private const uint SERVICE_AUTO_START = 0x2;
        private const uint SERVICE_ERROR_NORMAL = 0x1;
        private const uint SERVICE_CONTROL_STOP = 0x1;

        /// <summary>
        /// Sequential layout keeps the Win32 SERVICE_STATUS field order, so ControlService can fill
        /// the struct in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SERVICE_STATUS
        {
            public uint dwServiceType, dwCurrentState, dwControlsAccepted, dwWin32ExitCode, dwServiceSpecificExitCode, dwCheckPoint, dwWaitHint;
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint access);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateService(IntPtr hSCManager, string serviceName, string displayName, uint access, uint serviceType,
            uint startType, uint errorControl, string binaryPathName, string loadOrderGroup, IntPtr tagId, string dependencies, string serviceStartName, string password);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenService(IntPtr hSCManager, string serviceName, uint access);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool StartService(IntPtr hService, int numServiceArgs, string[] serviceArgs);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ControlService(IntPtr hService, uint control, ref SERVICE_STATUS status);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DeleteService(IntPtr hService);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CloseServiceHandle(IntPtr handle);

        /// <summary>Creates the service (or opens it when it exists) and starts it.</summary>
        public static void InstallAndStart(string serviceName, string displayName, string fileName)
        {
            // A null machine name selects the local computer, and a null database selects the
            // active services database.
            IntPtr scm = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
            try
            {
                IntPtr service = OpenService(scm, serviceName, SERVICE_ALL_ACCESS);
                // When the service already exists it is opened as it is, so the display name and
                // file path given here are not applied to it.
                if (service == IntPtr.Zero)
                    service = CreateService(scm, serviceName, displayName, SERVICE_ALL_ACCESS, SERVICE_WIN32_OWN_PROCESS,
                        SERVICE_AUTO_START, SERVICE_ERROR_NORMAL, fileName, null, IntPtr.Zero, null, null, null);
                if (service == IntPtr.Zero)
                    throw new ApplicationException("Failed to install service.");
                // Its result is not checked, so InstallAndStart returns normally whether or not
                // the service started.
                StartService(service, 0, null);
                CloseServiceHandle(service);
            }
            finally
            {
                CloseServiceHandle(scm);
            }
        }

        /// <summary>Stops the service and removes it from the service manager.</summary>
        public static void Uninstall(string serviceName)
        {
            IntPtr scm = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
            try
            {
                IntPtr service = OpenService(scm, serviceName, SERVICE_ALL_ACCESS);
                // The finally block still closes the manager handle after this throw.
                if (service == IntPtr.Zero)
                    throw new ApplicationException("Service not installed.");
                SERVICE_STATUS status = new SERVICE_STATUS();
                // Asks the service to stop, then marks it for deletion; the manager removes it
                // once it has stopped and its handles are closed. Neither result is checked.
                ControlService(service, SERVICE_CONTROL_STOP, ref status);
                DeleteService(service);
                CloseServiceHandle(service);
            }
            finally
            {
                CloseServiceHandle(scm);
            }
        }
    }
}
