/*
 * Manages the server process for the test classes. The constructor picks a port and starts the
 * server, Detiene and Inicia stop and restart it on that same port, and Conecta hands out a client
 * pointed at it and logged in.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace KNmDeptpBD.Tests
{
    // Runs the stand-in server from stubs/KactusServer as its own process on a free loopback port.
    public sealed class Servidor : IDisposable
    {
        public readonly int Puerto;
        private Process proceso;

        public Servidor()
        {
            // Port 0 makes the system pick a free loopback port; it is read back and released so
            // the server can bind it.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Inicia();
        }

        public void Inicia()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KactusServer.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + Puerto + " KNmDeptpWCF");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            proceso = Process.Start(info);
            // The server prints its listening line after host.Open, so blocking on this first line
            // keeps tests from calling before it listens.
            proceso.StandardOutput.ReadLine();
        }

        public void Detiene()
        {
            proceso.Kill();
            proceso.WaitForExit();
        }

        public KNmDeptp Conecta(string usuario)
        {
            KNmDeptp deptp = new KNmDeptp();
            deptp.Set_Appserver("localhost:" + Puerto, "KNmDeptpWCF");
            object pDataOUT;
            string pStError;
            // The login result is ignored, so an empty user still yields a client, as
            // ReconexionTests needs.
            deptp.ProgramLogin(new object[] { usuario, "clave" }, out pDataOUT, out pStError);
            return deptp;
        }

        public void Dispose()
        {
            Detiene();
        }
    }
}
