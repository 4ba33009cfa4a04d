using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Velvirex.Bluetooth;
using Velvirex.Dictionary.Constant;
using Xunit;

namespace QuavaTor.Tests
{
    public class ProgramTests : IDisposable
    {
        private readonly string temp = Path.Combine(Path.GetTempPath(), "QuavaTorTests" + Guid.NewGuid().ToString("N"));

        public ProgramTests()
        {
            Directory.CreateDirectory(temp);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", ProgramRun.Registry);
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
            Environment.SetEnvironmentVariable("QUAVATOR_BASE_URL", "http://127.0.0.1:" + ProgramRun.PhonelistPort + "/");
        }

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        [Fact]
        public void ProgramListensAndASecondStartQuits()
        {
            using (ProgramRun first = ProgramRun.QuavaTor())
            {
                first.WaitFor("advertising started");
                using (TcpClient client = new TcpClient("127.0.0.1", BleDiscoveryService.SOCKET_PORT))
                using (StreamWriter writer = new StreamWriter(client.GetStream()))
                {
                    writer.WriteLine("hello program");
                }
                first.WaitFor(": hello program");
                using (ProgramRun second = ProgramRun.QuavaTor())
                {
                    Assert.True(second.Process.WaitForExit(10000));
                    Assert.Equal(0, second.Process.ExitCode);
                }
                Assert.False(first.Process.HasExited);
            }
        }

        [Fact]
        public void SuspendStopsAdvertisingAndResumeRestartsIt()
        {
            string events = Path.Combine(temp, "power");
            new ProgramRun("mkfifo", events).Process.WaitForExit();
            using (ProgramRun run = ProgramRun.QuavaTor("POWRPROF_EVENTS=" + events))
            {
                run.WaitFor("advertising started");
                Send("4", events);
                run.WaitFor("advertising stopped");
                Send("0x12", events);
                ProgramRun.WaitUntil(() => run.Output.LastIndexOf("advertising started") > run.Output.IndexOf("advertising stopped"), "advertising again");
                Assert.False(run.Process.HasExited);
            }
        }

        private static void Send(string powerEvent, string events)
        {
            using (ProgramRun echo = new ProgramRun("sh", "-c \"echo " + powerEvent + " > " + events + "\""))
            {
                Assert.True(echo.Process.WaitForExit(10000));
            }
        }

        [Fact]
        public void PhonelistIsCachedBesidePCConnectionAndAnOlderCacheIsWiped()
        {
            string list = Path.Combine(temp, "phonelist.json");
            File.WriteAllText(list, "{\"dataVersion\": 3, \"phones\": []}");
            using (ProgramRun.PhonelistServer(list))
            {
                // No registry value: PCConnection is taken to sit beside the program.
                SetAppStart(null);
                string own = Path.Combine(ProgramRun.Dir.Replace("QuavaTor", "PCConnection"), weLinkHTTPConstant.PhonelistJsonDirname);
                DeleteFolder(own);
                CachesTheList(own);
                DeleteFolder(own);

                SetAppStart(Path.Combine(temp, "app", "PCConnection.exe"));
                string cache = Path.Combine(temp, "app", weLinkHTTPConstant.PhonelistJsonDirname);
                Assert.False(CachesTheList(cache, "{\"flag\": 1, \"ret\": {\"dataVersion\": 2}}"));
                Assert.True(CachesTheList(cache, "{\"flag\": 1, \"ret\": {\"dataVersion\": 3}}"));
            }
        }

        /// <summary>
        /// Starts the program with the cache folder holding cached (if any) and a stray file, waits
        /// for the server's list in the cache, and tells whether the stray file was kept.
        /// </summary>
        private bool CachesTheList(string folder, string cached = null)
        {
            string file = Path.Combine(folder, weLinkHTTPConstant.PhonelistJsonName);
            string stray = Path.Combine(folder, "stray.txt");
            if (cached != null)
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, cached);
                File.WriteAllText(stray, "");
            }
            using (ProgramRun run = ProgramRun.QuavaTor())
            {
                ProgramRun.WaitUntil(() => ReadWhenThere(file).Contains("\"phones\""), "the list in " + file + "\n" + run.Output);
                Assert.Contains("\"flag\": 1", File.ReadAllText(file));
            }
            return File.Exists(stray);
        }

        [Fact]
        public void NothingIsCachedWhenTheServerIsDownOrHasNoList()
        {
            SetAppStart(Path.Combine(temp, "app", "PCConnection.exe"));
            using (ProgramRun run = ProgramRun.QuavaTor())
            {
                run.WaitFor("advertising started");
                Thread.Sleep(2000);
                Assert.False(run.Process.HasExited);
            }
            string list = Path.Combine(temp, "phonelist.json");
            File.WriteAllText(list, "{\"dataVersion\": -1}");
            using (ProgramRun server = ProgramRun.PhonelistServer(list))
            using (ProgramRun run = ProgramRun.QuavaTor())
            {
                server.WaitFor("GET /");
                Thread.Sleep(1000);
            }
            Assert.False(Directory.Exists(Path.Combine(temp, "app")));
        }

        private static void SetAppStart(string path)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryConstant.REGISTRY_APP_DATA))
            {
                if (path == null)
                {
                    key.DeleteValue(RegistryConstant.REGISTRY_APP_START, false);
                }
                else
                {
                    key.SetValue(RegistryConstant.REGISTRY_APP_START, path);
                }
            }
        }

        private static string ReadWhenThere(string path)
        {
            try
            {
                return File.ReadAllText(path);
            }
            catch (IOException)
            {
                return "";
            }
        }

        private static void DeleteFolder(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }
}
