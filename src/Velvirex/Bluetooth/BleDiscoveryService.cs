using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Velvirex.Bluetooth.NFBD;
using Velvirex.Helper;

namespace Velvirex.Bluetooth
{
    /// <summary>
    /// The discovery socket server on 127.0.0.1:SOCKET_PORT; BLE advertising runs while it is open.
    /// </summary>
    public class BleDiscoveryService
    {
        public const int SOCKET_PORT = 28465;
        public static readonly BleDiscoveryService Instance = new BleDiscoveryService();
        private TcpListener listener;

        private BleDiscoveryService()
        {
        }

        public void InitStartSocketServer()
        {
            listener = new TcpListener(IPAddress.Loopback, SOCKET_PORT);
            listener.Start();
            Log.D("socket server listening on {0}", listener.LocalEndpoint);
            TcpListener current = listener;
            new Thread(() => AcceptClients(current)) { IsBackground = true }.Start();
            NFBDHelper.Instance.StartAdvertisment();
        }

        public void StopSocketServer()
        {
            NFBDHelper.Instance.StopAdvertisment();
            listener.Stop();
            Log.D("socket server stopped");
        }

        private static void AcceptClients(TcpListener current)
        {
            try
            {
                while (true)
                {
                    TcpClient client = current.AcceptTcpClient();
                    new Thread(() => ReadClient(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }

        private static void ReadClient(TcpClient client)
        {
            try
            {
                using (client)
                using (StreamReader reader = new StreamReader(client.GetStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Log.D("client {0}: {1}", client.Client.RemoteEndPoint, line);
                    }
                }
            }
            catch (IOException)
            {
                // The client dropped the connection.
            }
        }
    }
}
