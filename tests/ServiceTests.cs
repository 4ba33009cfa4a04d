using System;
using System.IO;
using System.Net.Sockets;
using QuavaTor.TTManager;
using TTManager;
using TTManager.Task;
using Velvirex.Bluetooth;
using Xunit;

namespace QuavaTor.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void EachTaskHandlerRefusesAllWork()
        {
            Refuses(new BleTaskHandler(), new BleScanTask());
            Refuses(new ConnectTaskHandler(), new NotifTask());
            Refuses(new NFCTaskHandler(), new NFCTask());
            Refuses(new NFDBTaskHandler(), new P2PTask());
            Refuses(new NSDTaskHandler(), new NSDTask());
            Refuses(new USBTaskHandler(), new USBTask());
        }

        private static void Refuses<T>(ITaskHandler<T> handler, T task)
        {
            Assert.Throws<NotSupportedException>(() => handler.ChangeConnectState(task, default(TaskState)));
            Assert.Throws<NotSupportedException>(() => handler.TaskReceiveMessage(task, "{}"));
        }

        [Fact]
        public void InstallUtilRunsTheProjectInstaller()
        {
            using (ProgramRun run = new ProgramRun("mono", "/usr/lib/mono/4.5/installutil.exe QuavaTor.exe"))
            {
                Assert.True(run.Process.WaitForExit(60000));
                run.Process.WaitForExit(); // lets the last output lines arrive
                Assert.Equal(0, run.Process.ExitCode);
                Assert.DoesNotContain("rollback", run.Output.ToLowerInvariant());
            }
        }

        [Fact]
        public void ServiceManagerStartsTheServiceAndItsStopEndsTheProcess()
        {
            string lockFile = Path.Combine(Path.GetTempPath(), "QuavaTorService.lock");
            File.Delete(lockFile);
            string arguments = "/usr/lib/mono/4.5/mono-service.exe -l:" + lockFile + " " + Path.Combine(ProgramRun.Dir, "QuavaTor.exe");
            using (ProgramRun run = new ProgramRun(Path.Combine(ProgramRun.Dir, "QuavaTor"), arguments, "MONO_IOMAP=all"))
            {
                run.WaitFor("advertising started");
                new ProgramRun("kill", "-TERM " + run.Process.Id).Process.WaitForExit();
                Assert.True(run.Process.WaitForExit(10000));
                run.Process.WaitForExit(); // lets the last output lines arrive
                Assert.Equal(0, run.Process.ExitCode);
                Assert.Contains("socket server stopped", run.Output);
            }
        }

        [Fact]
        public void ServiceStartOpensTheSocketServerAndStopClosesIt()
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                Service service = new Service();
                // A second round checks that the server starts again after a stop.
                for (int round = 0; round < 2; round++)
                {
                    log.GetStringBuilder().Clear();
                    service.Start();
                    using (TcpClient client = new TcpClient("127.0.0.1", BleDiscoveryService.SOCKET_PORT))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()))
                    {
                        writer.WriteLine("hello " + round);
                    }
                    ProgramRun.WaitUntil(() => log.ToString().Contains(": hello " + round), "the client's line");
                    Assert.Contains("advertising started", log.ToString());
                    service.Stop();
                    Assert.Contains("advertising stopped", log.ToString());
                    Assert.False(ProgramRun.Connects(BleDiscoveryService.SOCKET_PORT));
                }
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
