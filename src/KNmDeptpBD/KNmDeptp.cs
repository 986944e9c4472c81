/*
 * Exposes a WCF session service to COM clients. Each data method converts COM variant arguments
 * into the object arrays the contract uses, forwards the call to the channel in com, and turns WCF
 * exceptions into COMException. Set_Appserver must run first to build that channel. ProgramLogin
 * records its input so InicializaServer can rebuild the channel, log in again and let a method
 * retry once after a CommunicationException or TimeoutException. Which failures trigger that retry
 * differs from method to method. Dispose closes or aborts the channel depending on its state.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmDeptpBD.ServiceReference;
using KactusDiscovery;

namespace KNmDeptpBD
{
    /// <summary>
    /// AutoDual exposes the public members to COM through a generated class interface, and the
    /// ProgId lets COM clients create the object by name. Clients registered against the Guid
    /// values rely on them staying the same.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("97385634-3595-49D0-86FA-34F963206F4A")]
    [ProgId("KNmDeptpBD.KNmDeptp")] 
    public class KNmDeptp : IDeptpFacade, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// WCF channel proxy built by Set_Appserver. It is null until then, so a data method called
        /// earlier fails inside its try and reaches the general catch as a COMException.
        /// </summary>
        private IKNmDeptpWCF com;
        /// <summary>
        /// Reported instead of the exception text for timeouts and, in several methods, for
        /// communication failures. It tells the user the inactivity time was exceeded and asks them
        /// to log in again.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Last input passed to ProgramLogin, kept so InicializaServer can replay the login on a
        /// fresh channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Only InicializaServer writes this and g_Txterror, as the outputs of the replayed login.
        /// g_Txterror becomes the COMException text when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Arguments of the last Set_Appserver call, kept so a reconnect builds the channel with
        /// the same values.
        /// </summary>
        private string g_valueA;
        private string g_valueB;

        #region "Default metodos and properties of the AppServer"

        /// <summary>
        /// Forwards the delta to the service. A null reply is handed back as DBNull.Value.
        /// Communication and timeout failures reconnect and retry the call once.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return DBNull.Value;

                return data;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this handler must stay
                // first. Otherwise server-side faults would trigger a reconnect and resend instead
                // of surfacing their message.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Rebuilds the channel and replays the stored login, which throws COMException if
                // the login returns 1. The retried call sits inside a catch block, so an exception
                // from it is not translated by the handlers of this try.
                InicializaServer();
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return DBNull.Value;

                return data;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return DBNull.Value;

                return data;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Normalizes the COM arguments into what the contract needs. A null CommandText becomes an
        /// empty string, and Params is wrapped in a one-element array unless it already is an
        /// object[]. For example, DBNull gives {""}, 5 gives {5}, and an object[] passes through
        /// unchanged.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";
            // DBNull is replaced first so the wrap below sends an empty string rather than DBNull.
            if (Params is System.DBNull)
                Params = "";

            object[] objPar = null;

            if (Params is object[])
                objPar = (object[])Params;
            else
            {
                objPar = new object[1];
                objPar[0] = Params;
            }

            try
            {
                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objPar, ref OwnerData);
                // The caller's Params is reset to an empty string after each call, so values the
                // service writes back into objPar are not returned through the ref parameter.
                Params = "";
                return data;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objPar, ref OwnerData);
                Params = "";
                return data;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objPar, ref OwnerData);
                Params = "";
                return data;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[], and DBNull is sent as {""}. The cast runs before the
        /// try block, so its exception is not turned into a COMException here.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] objPar = null;

            if (!(Data is System.DBNull))
                objPar = (object[])Data;
            else
            {
                objPar = new object[1];
                objPar[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, objPar);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only communication failures reconnect and retry in this method. A timeout is
                // reported with the type name followed by the inactivity message.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, objPar);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same handling as AS_DataRequest: one reconnect and retry on CommunicationException, and
        /// the inactivity message on timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the AS_DataRequest pattern. OwnerData is passed by reference both on the first
        /// call and on the retry.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException) 
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the AS_DataRequest pattern, forwarding Row and RequestType unchanged.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other AppServer methods, this one never reconnects. Communication failures
        /// are reported with their own message and timeouts with the inactivity message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region "Metodos del BD"

        /// <summary>
        /// Logs in on the current channel. Communication and timeout failures are not thrown.
        /// Instead the method returns 1, puts the message in p_txtError and sets p_data_out to 0.
        /// InicializaServer checks for that return value of 1.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast and the call, so even a failed login leaves its input
                // available for InicializaServer to replay.
                g_data_in = p_data_in;               
                // p_data_in must be an object[] or null. Any other type fails the cast here and
                // reaches the general catch as a COMException.
                object[] p_arrIn = (object[])p_data_in;
                object[] pArrOut = null;

                int value = com.ProgramLogin(p_arrIn, out pArrOut, out p_txtError);

                p_data_out = pArrOut;

                return value;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// DBNull input is sent as {""}. Any other value must be an object[], since the cast runs
        /// before the try block. There is no reconnect: communication and timeout failures both
        /// produce the type name plus the inactivity message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pArrIn = null;

            if (pDataIN is System.DBNull)
            {
                pArrIn = new object[1];
                pArrIn[0] = "";
            }
            else
                pArrIn = (object[])pDataIN;



            try
            {
                object[] pArrOut = null;
                int value = com.Generic(pArrIn, out pArrOut);

                pDataOUT = pArrOut;

                return value;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// This and the next four methods share one pattern. None of them retries. A communication
        /// or timeout failure yields a COMException with the type name, two spaces and the
        /// inactivity message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // pArrPrograma must be an object[]. The array the service returns is passed back
                // unchanged through pDataOUT.
                object[] pArrIn = (object[])pArrPrograma;
                object[] pArrOut = null;

                com.BuscarPathProgramaArreglo(pArrIn,pStParams,pStTipUsua,pStCodUsua, out pArrOut);

                pDataOUT = pArrOut;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The cast sits inside the try, so a non-array argument surfaces as a COMException
                // naming InvalidCastException.
                object[] pArrIn = (object[])pDataIN;

                int value = com.GenerarRMT(pArrIn);

                return value;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Same as GenerarRMT, except that no result comes back from the service.
                object[] pArrIn = (object[])pDataIN;

                com.AsignaEmpresa(pArrIn);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Reconnects and retries once on both communication and timeout failures. Each handler
        /// repeats the cast and the call, because pDataOUT and pStError must be assigned on every
        /// path that returns.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pArrIn = (object[])pDataIN;
                object[] pArrOut = null;

                int value = com.EjecutarSQL(pArrIn, out pArrOut,out pStError);

                pDataOUT = pArrOut;

                return value;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // If the replayed login fails, InicializaServer throws COMException. An exception
                // from this second EjecutarSQL call leaves without going through the handlers
                // below.
                InicializaServer();
                object[] pArrIn = (object[])pDataIN;
                object[] pArrOut = null;

                int value = com.EjecutarSQL(pArrIn, out pArrOut, out pStError);

                pDataOUT = pArrOut;

                return value;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] pArrIn = (object[])pDataIN;
                object[] pArrOut = null;

                int value = com.EjecutarSQL(pArrIn, out pArrOut, out pStError);

                pDataOUT = pArrOut;

                return value;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// COM creation through the ProgId needs a public parameterless constructor. The object is
        /// unusable until Set_Appserver has built the channel.
        /// </summary>
        public KNmDeptp()
        {
         
        }

        /// <summary>
        /// Reconnects using the values from the last Set_Appserver and ProgramLogin calls.
        /// ProgramLogin turns communication and timeout failures into a return value of 1. So if
        /// the service cannot be reached again, the reconnect ends here as a COMException carrying
        /// that error text.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_valueA,g_valueB);

            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Remembers both values for later reconnects. It then replaces com with the Channel of a
        /// ServiceWrapper built from those values.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            com = new ServiceWrapper<IKNmDeptpWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Aborts a faulted channel instead of closing it, because Close on a faulted WCF channel
        /// throws. The cast relies on WCF channel proxies implementing IClientChannel.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                IClientChannel channel = (IClientChannel)com;
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }
    }
}
