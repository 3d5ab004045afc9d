/*
 * Polls on a background task about once a second for a process named ZusiSim. If one is found, it
 * tries a TCP connection to loopback port 1436, giving VR0 for no process, VR2a for a process
 * without a connection, or VR1 for a connection. A change of aspect raises StatusChanged on the
 * loop's thread. StartAsync starts the beacon, creates the wait handle and launches the loop.
 * Shutdown sets the cancel flag, signals the handle to cut the wait short, waits briefly for the
 * loop, then disposes the handle and shuts the beacon down; Dispose also calls Shutdown.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using BrileLia;
using BrileLia.Network;
using ZusiMelder.Converter;

namespace ZusiMelder.Monitor
{
    internal class ZusiMonitor : Disposable
    {
        #region Class fields

        private static readonly ILog _log = LogManager.GetLogger(typeof(ZusiMonitor));

        #endregion

        #region Instance fields

        private readonly BeaconTransmitter _beacon = new BeaconTransmitter(@"ZusiSim/1436");

        /// <summary>
        /// Written by Shutdown and read by the loop thread, which checks it before each poll and
        /// again after each wait.
        /// </summary>
        private bool _cancellationPending = false;
        /// <summary>
        /// Starts at VR0, the enum default, so a first poll that finds no simulator raises no
        /// event.
        /// </summary>
        private Aspect _currentAspect;
        
        private AutoResetEvent _wait;
        private Task _loop;

        #endregion

        #region Constructor & Destructor

        public ZusiMonitor()
        {
            
        }

        

        #endregion

        #region Methods

        public void Shutdown()
        {
            try
            {
                _cancellationPending = true;
                // _wait is null when StartAsync was never called, in which case there is no loop
                // to stop and only the beacon is shut down.
                if (_wait != null)
                {
                    _wait.Set();
                    // Wait 1.1 sec for the detection loop to exit
                    _loop?.Wait(1100);

                    Disposable.Dispose(ref _wait);
                }
                // Shut down beacon and dispose all ressources
                _beacon.Shutdown();
            }
            catch (Exception exp)
            {
                _log.Error(exp.Message);
            }
        }

        public async void StartAsync()
        {
            _cancellationPending = false;
            _beacon.BeginSend();
            // Must exist before the loop starts, because the loop calls Reset and WaitOne on it.
            _wait = new AutoResetEvent(false);

            // kick off asynchronous operation
            await (_loop = Task.Run(() => DetectZusiLoop()));
            // The await resumes only when DetectZusiLoop has returned, so this line is reached
            // after the loop ends.
            _log.Debug(@"monitor started");
        }

        #endregion

        #region Event

        public event StatusChangedEventHandler StatusChanged;

        #endregion

        #region Properties

        private Aspect CurrentAspect
        {
            get { return _currentAspect; }
            set
            {
                // Only a real change raises StatusChanged, so a steady state produces no repeated
                // events.
                if (_currentAspect != value)
                {
                    _currentAspect = value;
                    OnStatusChanged();
                }
            }
        }

        #endregion

        #region Helper

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Shutdown();
            }
        }

        private static Aspect SearchZusi()
        {
            var procs = Process.GetProcesses();

            foreach (var proc in procs)
            {
                // Compare is case insensitive
                if( string.Compare(proc.ProcessName, @"ZusiSim", true) == 0)
                {
                    return Aspect.VR2a;
                }
            }

            return Aspect.VR0;
        }

        private void DetectZusiLoop()
        {
            try
            {
                while (!_cancellationPending)
                {
                    var aspectZusiSim = SearchZusi();
                    // A connection is tried only when the process was found. With ZusiSim running
                    // and port 1436 accepting, the result is VR1; if the connection is refused, it
                    // is VR2a.
                    CurrentAspect = (aspectZusiSim == Aspect.VR2a) && TryConnect() ? Aspect.VR1 : aspectZusiSim;

                    // Reset clears any earlier signal, so only a Set issued after this point ends
                    // the wait early. A Set that came before it is still caught by the flag check.
                    _wait.Reset();
                    // waits one second before next try
                    if (_wait.WaitOne(1000) || _cancellationPending) break;
                }
            }
            catch (Exception exp)
            {
                _log.Error(exp.ToString());
            }
        }

        private void OnStatusChanged()
        {
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(CurrentAspect));
        }

        private bool TryConnect()
        {
            var result = true;

            try
            {
                using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // A completed connect is all that counts; the socket is closed straight away
                    // without sending any data.
                    socket.Connect(System.Net.IPAddress.Loopback, 1436);
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        #endregion

    }
}
