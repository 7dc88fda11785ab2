using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmPrsruBD;
using KNmPrsruWCF;
using Xunit;

// Mono's configuration system, which every ServiceHost and channel reads, is not thread-safe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KNmPrsruBD.Tests
{
    /// <summary>
    /// The stand-in server opened in-process on a free loopback port, and clients joined to it as
    /// the desktop client joins them.
    /// </summary>
    public sealed class StandIn : System.IDisposable
    {
        public readonly int Port = FreePort();
        public ServiceHost Host;

        public StandIn()
        {
            Host = KNmPrsruService.Open(Port);
        }

        /// <summary>
        /// Closes the stand-in and opens it again on the same port, dropping every session.
        /// </summary>
        public void Restart()
        {
            Host.Close();
            Host = KNmPrsruService.Open(Port);
        }

        public KNmPrsru Connect()
        {
            KNmPrsru client = new KNmPrsru();

            client.Set_Appserver("localhost", Port.ToString());

            return client;
        }

        public KNmPrsru Login(string user)
        {
            KNmPrsru client = Connect();
            object dataOut;
            string error;

            client.ProgramLogin(new object[] { user, "secreto" }, out dataOut, out error);

            return client;
        }

        public void Dispose()
        {
            Host.Close();
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            return port;
        }
    }
}
