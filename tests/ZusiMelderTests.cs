/*
 * Runs ZusiMonitor end to end against a loopback UDP socket that receives its beacon. A copy of
 * /bin/sleep named ZusiSim stands in for the simulator process, and a TCP listener on port 1436
 * comes and goes. The test checks the order of aspects raised through StatusChanged. After
 * Shutdown it checks that no further events or beacons arrive. A second test sets, reads and
 * removes an autostart entry by name.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrileLia.Utilities;
using Xunit;
using ZusiMelder.Converter;
using ZusiMelder.Monitor;

namespace Zusi.Tests
{
    public class ZusiMelderTests
    {
        /// <summary>
        /// A harmless program under the simulator's process name
        /// </summary>
        static Process StartSimulator()
        {
            // Each call copies into a new folder so File.Copy never meets an existing file, and
            // the copy's name is what the monitor sees as the process name.
            var path = Path.Combine(TestFiles.NewFolder(), "ZusiSim");
            File.Copy("/bin/sleep", path);
            // Sleeping 60 seconds outlasts the test's waits; the finally blocks kill the process
            // so it never lingers.
            return Process.Start(path, "60");
        }

        static Aspect Next(BlockingCollection<Aspect> aspects)
        {
            // The 5-second timeout turns a missing status change into a failed assertion instead
            // of a hang.
            Assert.True(aspects.TryTake(out var aspect, 5000), "no status change");
            return aspect;
        }

        [Fact]
        public void MonitorShowsTheSimulatorAndSendsTheBeaconUntilShutdown()
        {
            // the test's settings (App.config) point the beacon at this port on this machine
            using (var beacon = new UdpClient(new IPEndPoint(IPAddress.Loopback, 51436)))
            {
                beacon.Client.ReceiveTimeout = 5000;
                // Events raised on the monitor's thread are queued here in order and taken by the
                // test thread.
                var aspects = new BlockingCollection<Aspect>();
                var monitor = new ZusiMonitor();
                monitor.StatusChanged += (s, e) => aspects.Add(e.Aspect);
                monitor.StartAsync();

                IPEndPoint from = null;
                Assert.Equal("ZusiSim/1436", Encoding.UTF8.GetString(beacon.Receive(ref from)));
                // While no simulator process runs, no status change may be reported within 1.5
                // seconds.
                Assert.False(aspects.TryTake(out _, 1500), "VR0 without a simulator");

                var simulator = StartSimulator();
                try
                {
                    // The process alone gives VR2a, an open listener on 1436 then gives VR1, and
                    // closing it returns to VR2a; killing the process below gives VR0.
                    Assert.Equal(Aspect.VR2a, Next(aspects));
                    var listener = new TcpListener(IPAddress.Loopback, 1436);
                    listener.Start();
                    try
                    {
                        Assert.Equal(Aspect.VR1, Next(aspects));
                    }
                    finally
                    {
                        listener.Stop();
                    }
                    Assert.Equal(Aspect.VR2a, Next(aspects));
                }
                finally
                {
                    simulator.Kill();
                }
                Assert.Equal(Aspect.VR0, Next(aspects));

                monitor.Shutdown();
                // The pause and the loop drain beacons sent before Shutdown, so only datagrams
                // sent afterwards could count against the check below.
                Thread.Sleep(200);
                while (beacon.Available > 0)
                    beacon.Receive(ref from);
                simulator = StartSimulator();
                try
                {
                    // A simulator started after Shutdown must raise no event within 2.5 seconds,
                    // and no new beacon may arrive.
                    Assert.False(aspects.TryTake(out _, 2500), "the loop ended");
                    Assert.Equal(0, beacon.Available);
                }
                finally
                {
                    simulator.Kill();
                }
            }
        }

        [Fact]
        public void AutostartIsSetReadAndRemovedByName()
        {
            const string name = "ZusiMelderTestsAutostart";
            // The same name is used to set, query and remove the entry, so the test leaves no
            // autostart entry behind when it passes.
            WpfAssembly.SetAppAutoStart(name);
            Assert.True(WpfAssembly.GetAppAutoStart(name));
            WpfAssembly.RemoveAppAutoStart(name);
            Assert.False(WpfAssembly.GetAppAutoStart(name));
        }
    }
}
