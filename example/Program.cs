// Plays the part of the Delphi client of Kactus: creates KNmDeptp, points it at the server, logs in and calls it.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using KNmDeptpBD;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first four arguments are required; any after them are passed to Generic.
            if (args.Length < 4)
            {
                Console.WriteLine("Uso: Example.exe SERVER SERVICE USER PASSWORD [VALUE ...]");
                return;
            }
            KNmDeptp deptp = new KNmDeptp();
            try
            {
                // args[0] is the host and port and args[1] the service name, the same shape the
                // tests pass as localhost:port and KNmDeptpWCF.
                deptp.Set_Appserver(args[0], args[1]);
                object pDataOUT;
                string pStError;
                int codigo = deptp.ProgramLogin(new object[] { args[2], args[3] }, out pDataOUT, out pStError);
                Console.WriteLine("ProgramLogin: " + codigo + " " + Texto(pDataOUT) + " " + pStError);
                Console.WriteLine("BuscarFechaServidor: " + deptp.BuscarFechaServidor());
                // With no extra arguments this sends an empty array.
                codigo = deptp.Generic(args.Skip(4).ToArray<object>(), out pDataOUT);
                Console.WriteLine("Generic: " + codigo + " " + Texto(pDataOUT));
            }
            catch (COMException ex)
            {
                Console.WriteLine("COMException: " + ex.Message);
            }
            finally
            {
                // This runs in finally, so the client is disposed after a COMException too.
                deptp.Dispose();
            }
        }

        private static string Texto(object valor)
        {
            // Arrays print element by element, so { ana, clave } prints as [ana, clave]; anything
            // else goes through Convert.ToString, which gives an empty string for null.
            object[] arreglo = valor as object[];
            return arreglo == null ? Convert.ToString(valor) : "[" + string.Join(", ", arreglo) + "]";
        }
    }
}
