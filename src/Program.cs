/*
 * Runs as a single-instance process that starts one Service, either under the service control
 * manager or directly, and also starts two background threads. One thread registers a native
 * suspend/resume callback that stops Bluetooth advertising on suspend and restarts it on automatic
 * resume. The other thread fetches a phone list over HTTP once a day and caches it as a JSON file.
 * The static dataVersion is shared between fetches: each request sends it, and each saved response
 * updates it. Main and the callback thread then wait forever on events that are never set, which
 * keeps them parked while the work goes on elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using Velvirex.Framework.Moduel;
using Velvirex.Helper;
using Velvirex.Bluetooth.NFBD;
using Velvirex.Dictionary.Constant;

namespace QuavaTor
{
    static class Program
    {
        /// <summary>
        /// One Service instance that Main drives directly, or through ServiceBase.Run when the service
        /// control manager starts the program.
        /// </summary>
        static Service service = new Service();
        /// <summary>
        /// Stays null until the first accepted response is saved. It is checked after each sleep,
        /// and File.Exists returns false for null, so dataVersion also drops back to 0 when nothing
        /// has been saved yet.
        /// </summary>
        private static String phonelistJsonPath;
        /// <summary>
        /// Keeps the power callback's delegate alive while the native side holds its pointer.
        /// </summary>
        private static DeviceNotifyCallbackRoutine deviceNotifyCallback = DeviceNotifyCallback;
        /// <summary>
        /// Starts at 0. After a list is saved it becomes one more than that list's version, and it
        /// returns to 0 when the cached file is gone.
        /// </summary>
        static int dataVersion = 0;
        /// <summary>
        /// Power Management Event Constants
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa372721(v=vs.85).aspx
        /// </summary>
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_APMPOWERSTATUSCHANGE = 0x0A;
        private const int PBT_APMRESUMEAUTOMATIC = 0x12;
        private const int PBT_APMRESUMESUSPEND = 0x07;
        private const int PBT_APMSUSPEND = 0x04;
        private const int PBT_POWERSETTINGCHANGE = 0x8013;

        /// <summary>
        /// Tells PowerRegisterSuspendResumeNotification that the recipient is a callback structure
        /// rather than a window handle.
        /// </summary>
        private const int DEVICE_NOTIFY_CALLBACK = 2;

        /// <summary>
        /// Sequential layout makes the delegate marshal as a function pointer followed by the
        /// context pointer, matching the native subscribe parameters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS
        {
            public DeviceNotifyCallbackRoutine Callback;
            public IntPtr Context;
        }
        public delegate int DeviceNotifyCallbackRoutine
            (
            IntPtr context
            , int type
            , IntPtr setting
            );

        [DllImport
            (
            "Powrprof.dll"
            , SetLastError = true
            )
         ]
        static extern UInt32 PowerRegisterSuspendResumeNotification
            (
            UInt32 flags
            , ref DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS receipient
            , ref IntPtr registrationHandle
            );
        private static void Main()
        {
            var currentProcess = Process.GetCurrentProcess();
            // Compares both the process name and the full executable path, so a second copy
            // started from the same file returns before any thread or service starts.
            foreach (Process process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                // 排除当前进程 判断同名进程是否是当前启动的进程
                if (process.Id != currentProcess.Id && process.MainModule.FileName == currentProcess.MainModule.FileName)
                    return;// "程序已经运行，不能重复启动.";
            }
            // Both threads start before the service-mode check, so they run whether the program is
            // hosted by the service control manager or started interactively.
            Thread thread = new Thread(new ThreadStart(ThreadDeviceNotify));
            thread.Start();
            new Thread(new ThreadStart(LoopGetPhonelist)).Start();
            if (!Environment.UserInteractive)
            {
                // Started by the service control manager, which calls OnStart and OnStop; the
                // process ends when the service stops. Without one, Run returns at once.
                ServiceBase.Run(service);
                // Run returns after the service has been started and then stopped, and Exit then
                // ends every thread. If Run returned without a start, execution falls through and
                // the service is started directly.
                if (service.Started)
                {
                    Environment.Exit(0);
                }
            }
            service.Start();
            AutoResetEvent autoResetEvent = new AutoResetEvent(false);
            // The event is never set, so this loop parks the main thread for the life of the
            // process.
            while (true)
            {
                autoResetEvent.WaitOne();
            }
        }
        private static void ThreadDeviceNotify()
        {
            IntPtr recipient = new IntPtr();
            DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS devicenotify = new DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS();
            devicenotify.Callback = deviceNotifyCallback;
            devicenotify.Context = IntPtr.Zero;
            IntPtr recip = Marshal.AllocHGlobal(Marshal.SizeOf(devicenotify));
            Marshal.StructureToPtr(devicenotify, recip, false);
            // The struct passed by ref carries the delegate from the static field, which stays
            // reachable, so the function pointer held by the native side remains valid after this
            // call returns.
            PowerRegisterSuspendResumeNotification(DEVICE_NOTIFY_CALLBACK, ref devicenotify, ref recipient);
            AutoResetEvent autoResetEvent = new AutoResetEvent(false);
            while (true)
            {
                autoResetEvent.WaitOne();
            }
        }

        private static int DeviceNotifyCallback(IntPtr context, int type, IntPtr setting)
        {
            // Only suspend and automatic resume do anything. The other listed types fall through
            // and return 0 like any unlisted type.
            switch (type)
            {
                case PBT_APMRESUMEAUTOMATIC:
                    NFBDHelper.Instance.StartAdvertisment();
                    break;
                case PBT_APMSUSPEND:
                    NFBDHelper.Instance.StopAdvertisment();
                    break;
                case PBT_APMRESUMESUSPEND:

                    break;
                case PBT_APMPOWERSTATUSCHANGE:

                    break;
                case PBT_POWERSETTINGCHANGE:

                    break;
            }
            return 0;
        }
        private static void LoopGetPhonelist()
        {
            while (true)
            {
                // Parameters are rebuilt on every cycle so each request carries the current
                // dataVersion and the fixed client type "2".
                Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
                keyValuePairs.Add("dataVersion", dataVersion.ToString());
                keyValuePairs.Add("clientType", "2");
                string strPhoneList = Helper.weLinkHTTPClinet.PhoneListGet(weLinkHTTPConstant.BASE_URL + weLinkHTTPConstant.URL_REQUEST_RESOURCE, keyValuePairs);
                // If a file with this name exists on the desktop, the list is fetched again from a
                // second endpoint and that result replaces the first.
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\芝麻开门.hm"))
                {
                    Log.D("有人走后门");
                    strPhoneList = Helper.weLinkHTTPClinet.PhoneListGet("https://test-api.phonelist.example/resource/" + weLinkHTTPConstant.URL_REQUEST_RESOURCE, keyValuePairs);
                }
                // An empty response writes nothing and leaves dataVersion unchanged for the next
                // day's request.
                if (!strPhoneList.Equals(""))
                {
                    PhonelistModel phonelistModel = Helper.weLinkHTTPClinet.ToObject<PhonelistModel>(strPhoneList);
                    if (phonelistModel != null && phonelistModel.flag >= 1)
                    {
                        String Default = Process.GetCurrentProcess().MainModule.FileName;
                        Log.D("Default {0}", Default);
                        // The registry value defaults to this executable's path with "QuavaTor"
                        // replaced by "PCConnection". For example, C:\App\QuavaTor.exe gives
                        // C:\App\PCConnection.exe, so the cache directory becomes C:\App\ plus the
                        // configured directory name.
                        var phonelistJsonDir = Path.GetDirectoryName(RegistryUtil.ReadByLocalMachine(RegistryConstant.REGISTRY_APP_DATA, RegistryConstant.REGISTRY_APP_START, Default.Replace("QuavaTor", "PCConnection"))) + "\\" + weLinkHTTPConstant.PhonelistJsonDirname;
                        dataVersion = 2;
                        phonelistJsonPath = phonelistJsonDir + "\\" + weLinkHTTPConstant.PhonelistJsonName;
                        if (File.Exists(phonelistJsonPath))
                        {
                            PhonelistModel oldPhonelistModel = Helper.weLinkHTTPClinet.ToObject<PhonelistModel>(Helper.weLinkHTTPClinet.GetJsonFile(phonelistJsonPath));
                            // If the cached version is older than the new one, for example 3
                            // against 5, the whole directory is deleted along with anything else
                            // in it, then recreated below.
                            if (oldPhonelistModel != null && oldPhonelistModel.ret.dataVersion < phonelistModel.ret.dataVersion)
                            {
                                Directory.Delete(phonelistJsonDir, true);
                            }
                        }
                        if (!Directory.Exists(phonelistJsonDir))
                        {
                            Directory.CreateDirectory(phonelistJsonDir);
                        }
                        Helper.weLinkHTTPClinet.WriteJsonFile(phonelistJsonPath, strPhoneList);
                        // The next request asks for one past the received version: receiving 5
                        // makes the next request send 6.
                        dataVersion = phonelistModel.ret.dataVersion + 1;
                    }
                }
                // Waits 86,400,000 ms, which is one day, between fetches.
                Thread.Sleep(1 * 24 * 60 * 60 * 1000);
                if (!File.Exists(phonelistJsonPath))
                {
                    dataVersion = 0;
                }
            }
        }
    }
}
