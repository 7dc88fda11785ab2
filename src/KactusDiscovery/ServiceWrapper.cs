using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens the session channel to the application server at net.tcp://{valueA}:{valueB}/, with
    /// no transport security.
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// valueA is the server's host name and valueB its port.
        /// </summary>
        public ServiceWrapper(string valueA, string valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/"));

            Channel = factory.CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
