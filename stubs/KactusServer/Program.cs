// Stand-in for the Kactus application server: hosts KNmDeptpWCF over net.tcp so that KNmDeptp has a server to call.
using System;
using System.ServiceModel;
using System.Threading;
using KNmDeptpBD.ServiceReference;

namespace KactusServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string puerto = args.Length > 0 ? args[0] : "8765";
            string servicio = args.Length > 1 ? args[1] : "KNmDeptpWCF";
            string direccion = "net.tcp://localhost:" + puerto + "/" + servicio;

            ServiceHost host = new ServiceHost(typeof(KNmDeptpWCF));
            host.AddServiceEndpoint(typeof(IKNmDeptpWCF), new NetTcpBinding(), direccion);
            host.Open();
            Console.WriteLine("Servidor Kactus de prueba escuchando en " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
