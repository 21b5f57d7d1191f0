/*
 * Wraps a ScanByAntivirus backend in a scanning API and can pop up a FormFound window when a scan
 * reports a virus. The alarm flag and the caller name are static, so all instances share them. A
 * change made through any instance affects every other, and one static lock guards reads and
 * writes of both. Start and Stop pass straight to the backend. Each scan calls the backend
 * synchronously, sets the result's location only when it shows the window, and returns the result
 * either way.
 */
using Pelmevel.Optional;
using System;

namespace MultiAntivirus
{
    /* API class to call the scan by dynamic library */
    public class MultiAntivirusIntegration
    {
        /// <summary>
        /// Shared by every instance and read only through isUsedInternalGui under the lock. The
        /// parameterless constructor leaves it unchanged.
        /// </summary>
        private static Boolean UseIntegrateGuiAlarm = false;
        private static Object locker = new Object();
        private ScanByAntivirus backend = new ScanByAntivirus();
        
        public MultiAntivirusIntegration()
        {

        }

        
        /// <summary>
        /// Writes the static flag, so constructing one instance with a value changes alarm
        /// behaviour for instances that already exist.
        /// </summary>
        public MultiAntivirusIntegration(Boolean fUseIntegrateGuiAlarm)
        {
            lock (locker)
            {
                MultiAntivirusIntegration.UseIntegrateGuiAlarm = fUseIntegrateGuiAlarm;
            }
        }

        public void SetUseIntegrateGuiAlarm(Boolean enabled)
        {
            lock (locker)
            {
                MultiAntivirusIntegration.UseIntegrateGuiAlarm = enabled;
            }
        }

        
        /// <summary>
        /// Name written into the result location for string scans, which have no file path. It is
        /// static and shared like the alarm flag.
        /// </summary>
        private static string caller = "application string";
        public void SetCallerApp(string name)
        {
            lock (locker)
            {
                caller = name;
            }
        }


        private Boolean isUsedInternalGui()
        {
            lock (locker)
            {
                return MultiAntivirusIntegration.UseIntegrateGuiAlarm;
            }
        }

        public void Start()
        {
            backend.Start();
        }

        public void Stop()
        {
            backend.Stop();
        }

        /* Scan a file by the antivirus, to know if it is malicious */
        public ScanResult ScanFile(String path)
        {
            ScanResult resp = backend.ScanSyncFile(path);
            // Both conditions must hold for the window to open. Otherwise location is left as the
            // backend returned it.
            if (resp.isVirus && isUsedInternalGui())
            {
                // Records which file triggered the alarm so the window can show it.
                resp.location = path;
                ManualScanByDynamicLibrary.FormFound frm = new ManualScanByDynamicLibrary.FormFound(resp);
                frm.Show();
            }
            return resp;
        }

        /* Scan a stream string by the antivirus, to know if it is malicious */
        public ScanResult ScanString(String s)
        {
            // Passes an empty extension, so this behaves like the two-argument overload called
            // with "".
            ScanResult resp = backend.ScanSyncString(s, "");
            if (resp.isVirus && isUsedInternalGui())
            {
                // Reads caller under the lock because SetCallerApp may change it from another
                // thread.
                lock (locker)
                {
                    resp.location = caller;
                }
                ManualScanByDynamicLibrary.FormFound frm = new ManualScanByDynamicLibrary.FormFound(resp);
                frm.Show();
            }
            return resp;
        }

        /* Scan a stream string by the antivirus, to know if it is malicious */
        public ScanResult ScanString(String s,String fileExtension)
        {
            ScanResult resp = backend.ScanSyncString(s, fileExtension);
            if (resp.isVirus && isUsedInternalGui())
            {
                lock (locker)
                {
                    resp.location = caller;
                }
                ManualScanByDynamicLibrary.FormFound frm = new ManualScanByDynamicLibrary.FormFound(resp);
                frm.Show();
            }
            return resp;
        }

        public void ShowGuiExample()
        {
            // Shows the window without scanning and regardless of the alarm flag, using a fresh
            // result whose location is "test".
            ScanResult resp = new ScanResult();
            resp.location = "test";
            ManualScanByDynamicLibrary.FormFound frm = new ManualScanByDynamicLibrary.FormFound(resp);
            frm.Show();
        }
    }
}
