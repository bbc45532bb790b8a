/*
 * Hosts a small WCF echo contract through the Service class over an HTTP and a TCP endpoint, and
 * calls it through a client channel. FreePort picks loopback ports, and Call builds the address
 * from the endpoint's type, its port and the service name. HostCalls invokes the protected start
 * and stop methods by reflection. Other tests check that a second endpoint of one type is refused,
 * that endpoints added while running are refused, and how an Endpoint maps its type to a binding
 * and back.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoService : IEchoService
    {
        public string Echo(string text)
        {
            return "echo " + text;
        }
    }

    public class ServiceTests
    {
        private static int FreePort()
        {
            // Port 0 makes the system assign a free port, which is read and then released for the
            // test's endpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Call(Endpoint endpoint, string serviceName)
        {
            // The scheme comes from the endpoint type's string value, so for port 8001 and service
            // Echo the address ends in localhost:8001/Echo.
            string url = string.Format("{0}://localhost:{1}/{2}", endpoint.TypeOfEndpoint.GetStringValue(), endpoint.PortNumber, serviceName);
            ChannelFactory<IEchoService> factory = new ChannelFactory<IEchoService>(endpoint.EndpointBinding, new EndpointAddress(url));
            try
            {
                return factory.CreateChannel().Echo("hi");
            }
            finally
            {
                // Abort releases the factory at once, whether the call succeeded or threw.
                factory.Abort();
            }
        }

        // As the service host does: OnStart and OnStop looked up by name and called.
        private static void HostCalls(Service service, string name, params object[] args)
        {
            // OnStart and OnStop are protected, hence the NonPublic flag.
            service.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
        }

        [Fact]
        public void HostStartServesBothEndpointsAndStopClosesThem()
        {
            Endpoint http = new Endpoint("localhost", FreePort(), EndpointType.HTTP);
            Endpoint tcp = new Endpoint("localhost", FreePort(), EndpointType.NET_TCP);
            Service service = new Service(new ServiceInfo("Echo"), http, typeof(EchoService), typeof(IEchoService));
            service.AddEndPoint(tcp);

            // The string array is wrapped so that it reaches OnStart as its single argument.
            // Passed alone, it would be taken as the params array itself, which means no
            // arguments.
            HostCalls(service, "OnStart", new object[] { new string[0] });
            try
            {
                Assert.Equal("echo hi", Call(http, "Echo"));
                Assert.Equal("echo hi", Call(tcp, "Echo"));
                // Once the host is open, adding even an endpoint of a new type throws
                // ApplicationException.
                Assert.Throws<ApplicationException>(() => service.AddEndPoint(new Endpoint("localhost", FreePort(), EndpointType.HTTP)));
            }
            finally
            {
                HostCalls(service, "OnStop");
            }

            // After OnStop the TCP port is closed, so the connection is refused.
            Assert.Throws<SocketException>(() => new TcpClient().Connect("localhost", tcp.PortNumber));
        }

        [Fact]
        public void SecondEndpointOfTheSameTypeIsRefused()
        {
            Service service = new Service(new ServiceInfo("Echo"), new Endpoint("localhost", 8001, EndpointType.HTTP), typeof(EchoService), typeof(IEchoService));

            // Before starting, a second HTTP endpoint is refused with ArgumentException even on
            // another port.
            Assert.Throws<ArgumentException>(() => service.AddEndPoint(new Endpoint("localhost", 8002, EndpointType.HTTP)));
        }

        [Fact]
        public void EndpointBuildsTheBindingForItsType()
        {
            Assert.IsType<BasicHttpBinding>(new Endpoint("host", 80, EndpointType.HTTP).EndpointBinding);
            Assert.IsType<NetTcpBinding>(new Endpoint("host", 81, EndpointType.NET_TCP).EndpointBinding);
            // HTTPS and UNKNOWN are refused when the endpoint is built.
            Assert.Throws<ArgumentException>(() => new Endpoint("host", 443, EndpointType.HTTPS));
            Assert.Throws<ArgumentException>(() => new Endpoint("host", 1, EndpointType.UNKNOWN));
        }

        [Fact]
        public void EndpointTakesTheTypeOfAGivenBinding()
        {
            Assert.Equal(EndpointType.HTTP, new Endpoint("host", 80, new BasicHttpBinding()).TypeOfEndpoint);
            Assert.Equal(EndpointType.NET_TCP, new Endpoint("host", 81, new NetTcpBinding()).TypeOfEndpoint);
            // A WSHttpBinding gives no endpoint type and is refused.
            Assert.Throws<ArgumentException>(() => new Endpoint("host", 82, new WSHttpBinding()));
        }
    }
}
