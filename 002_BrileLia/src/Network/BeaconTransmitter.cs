using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BrileLia.Network
{
    /// <summary>
    /// Sends a text as UDP datagram once a second until shut down. Address and port come from the
    /// program's settings "BeaconAddress" (the broadcast address when none is set) and "BeaconPort".
    /// </summary>
    public class BeaconTransmitter
    {
        private readonly object _lock = new object();
        private readonly byte[] _message;
        private readonly IPEndPoint _target;
        private UdpClient _client;
        private Timer _timer;

        public BeaconTransmitter(string message)
        {
            _message = Encoding.UTF8.GetBytes(message);
            var address = ConfigurationManager.AppSettings["BeaconAddress"];
            _target = new IPEndPoint(string.IsNullOrEmpty(address) ? IPAddress.Broadcast : IPAddress.Parse(address),
                                     int.Parse(ConfigurationManager.AppSettings["BeaconPort"]));
        }

        public void BeginSend()
        {
            lock (_lock)
            {
                _client = new UdpClient { EnableBroadcast = true };
                _timer = new Timer(_ => Send(), null, 0, 1000);
            }
        }

        public void Shutdown()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
                _client?.Close();
                _client = null;
            }
        }

        private void Send()
        {
            lock (_lock)
            {
                try
                {
                    _client?.Send(_message, _message.Length, _target);
                }
                catch (SocketException)
                {
                    // no network: try again with the next beacon
                }
            }
        }
    }
}
