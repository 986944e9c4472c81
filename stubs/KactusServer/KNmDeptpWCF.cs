// Stand-in for the Kactus application server: a plain IKNmDeptpWCF whose answers are made from each call's
// own input and its session, printing one line a call. Not the real business back end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using KNmDeptpBD.ServiceReference;

namespace KactusServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmDeptpWCF : IKNmDeptpWCF
    {
        private object[] login;
        private readonly List<string> proveedores = new List<string>();
        private readonly List<string> salidas = new List<string>();
        private object[] empresa;

        private static string Texto(object valor)
        {
            if (valor is object[])
                return "[" + string.Join(", ", ((object[])valor).Select(Texto)) + "]";
            if (valor is byte[])
                return Encoding.UTF8.GetString((byte[])valor);
            return valor == null ? "null" : valor.ToString();
        }

        private void Registra(string operacion, params object[] valores)
        {
            Console.WriteLine(operacion + "(" + string.Join(", ", valores.Select(Texto)) + ")");
            if (login == null && operacion != "ProgramLogin" && operacion != "BuscarFechaServidor")
                throw new FaultException("No hay sesion: ingrese primero con ProgramLogin");
        }

        private void Proveedor(string operacion, string ProviderName, params object[] valores)
        {
            Registra(operacion, new object[] { ProviderName }.Concat(valores).ToArray());
            if (!proveedores.Contains(ProviderName))
                proveedores.Add(ProviderName);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Proveedor("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Proveedor("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Count;
            return Encoding.UTF8.GetBytes(ProviderName + "|" + CommandText + "|" + Texto(Params));
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Proveedor("AS_DataRequest", ProviderName, (object)Data);
            return Texto(Data);
        }

        public object AS_GetProviderNames()
        {
            Registra("AS_GetProviderNames");
            return string.Join(",", proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Proveedor("AS_GetParams", ProviderName, OwnerData);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Proveedor("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Proveedor("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            OwnerData = CommandText;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registra("ProgramLogin", (object)pDataIN);
            pDataOUT = null;
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Usuario vacio: ingreso rechazado";
                return 1;
            }
            login = pDataIN;
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registra("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Registra("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registra("ActualizarSalidas", pStCodProg);
            salidas.Add(pStCodProg);
            Console.WriteLine("Salidas de la sesion: " + string.Join(", ", salidas));
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registra("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)(pStTipUsua + "/" + pStCodUsua + "/" + programa + "?" + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registra("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registra("AsignaEmpresa", (object)pDataIN);
            empresa = pDataIN;
            Console.WriteLine("Empresa de la sesion: " + Texto(empresa));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registra("EjecutarSQL", (object)pDataIN);
            pDataOUT = null;
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Sentencia SQL vacia";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
