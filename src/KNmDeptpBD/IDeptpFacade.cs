/*
 * Declares the COM-visible contract that KNmDeptp implements. Its data members receive COM
 * variants as object, and the implementation casts most of them to object arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmDeptpBD
{
    [ComVisible(true), Guid("5C08685A-0ACB-4846-8E18-18B4E4C70E42")]
    public interface IDeptpFacade
    {
        /// <summary>
        /// In KNmDeptp this builds the service channel, so it must be called before any other
        /// member.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
