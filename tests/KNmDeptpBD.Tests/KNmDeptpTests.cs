using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace KNmDeptpBD.Tests
{
    /// <summary>
    /// xUnit builds one Servidor for this class and hands the same instance to each test, so all
    /// tests here share one server process and port.
    /// </summary>
    public class KNmDeptpTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;

        public KNmDeptpTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public void ProgramLogin_Responde_Y_RechazaUsuarioVacio()
        {
            // The client is built by hand rather than through Conecta, because Conecta would
            // already log in and this test checks the login itself.
            KNmDeptp deptp = new KNmDeptp();
            deptp.Set_Appserver("localhost:" + servidor.Puerto, "KNmDeptpWCF");
            object pDataOUT;
            string pStError;

            // The stub rejects an empty user with code 1 before it stores the login, so the second
            // call below still starts from a session with no login.
            Assert.Equal(1, deptp.ProgramLogin(new object[] { "", "clave" }, out pDataOUT, out pStError));
            Assert.Equal("Usuario vacio: ingreso rechazado", pStError);
            Assert.Equal(0, deptp.ProgramLogin(new object[] { "ana", "clave" }, out pDataOUT, out pStError));
            Assert.Equal(new object[] { "ana", "clave" }, (object[])pDataOUT);
        }

        [Fact]
        public void MetodosDelBD_Responden()
        {
            KNmDeptp deptp = servidor.Conecta("ana");
            object pDataOUT;
            string pStError;

            Assert.Equal(2, deptp.Generic(new object[] { "uno", "dos" }, out pDataOUT));
            Assert.Equal(new object[] { "uno", "dos" }, (object[])pDataOUT);
            Assert.InRange(deptp.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            deptp.ActualizarSalidas("NMDEPTP");
            deptp.AsignaEmpresa(new object[] { "420" });
            deptp.BuscarPathProgramaArreglo(new object[] { "NMDEPTP", "NMCONTR" }, "p=1", "A", "ana", out pDataOUT);
            Assert.Equal(new object[] { "A/ana/NMDEPTP?p=1", "A/ana/NMCONTR?p=1" }, (object[])pDataOUT);
            Assert.Equal(3, deptp.GenerarRMT(new object[] { "a", "b", "c" }));
            Assert.Equal(0, deptp.EjecutarSQL(new object[] { "SELECT 1" }, out pDataOUT, out pStError));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])pDataOUT);
            Assert.Equal(1, deptp.EjecutarSQL(new object[] { "" }, out pDataOUT, out pStError));
            Assert.Equal("Sentencia SQL vacia", pStError);
        }

        [Fact]
        public void MetodosDelAppServer_Responden()
        {
            KNmDeptp deptp = servidor.Conecta("ana");
            object parametros = new object[] { "1" };
            object owner = "o";
            int cantidad;

            byte[] paquete = (byte[])deptp.AS_GetRecords("dspDeptos", 5, out cantidad, 0, "SELECT", ref parametros, ref owner);
            Assert.Equal("dspDeptos|SELECT|[1]", Encoding.UTF8.GetString(paquete));
            Assert.Equal(5, cantidad);
            // The stub leaves its Params untouched, so an empty string here is what the test
            // expects the client to put back into the ref argument.
            Assert.Equal("", parametros);
            // The stub answers null; the test expects the client to give DBNull.Value instead.
            Assert.Equal(DBNull.Value, deptp.AS_ApplyUpdates("dspCargos", new byte[] { 1 }, 0, out cantidad, ref owner));
            Assert.Equal(0, cantidad);
            Assert.Equal("[a, b]", deptp.AS_DataRequest("dspDeptos", new object[] { "a", "b" }));
            Assert.Equal("o", deptp.AS_GetParams("dspDeptos", ref owner));
            Assert.Equal("fila", deptp.AS_RowRequest("dspDeptos", "fila", 1, ref owner));
            deptp.AS_Execute("dspDeptos", "UPDATE", ref parametros, ref owner);
            Assert.Equal("UPDATE", owner);
            // The stub lists providers per session in first-use order, without duplicates.
            // dspDeptos comes from AS_GetRecords and dspCargos from AS_ApplyUpdates; the later
            // dspDeptos calls add nothing.
            Assert.Equal("dspDeptos,dspCargos", deptp.AS_GetProviderNames());
        }

        [Fact]
        public void DBNull_SeEnviaComoArregloConCadenaVacia()
        {
            KNmDeptp deptp = servidor.Conecta("ana");
            object pDataOUT;
            object parametros = DBNull.Value;
            object owner = "";
            int cantidad;

            // The stub returns the array length, so 1 shows that the client sent DBNull.Value as a
            // one-element array, and pDataOUT shows that element is an empty string.
            Assert.Equal(1, deptp.Generic(DBNull.Value, out pDataOUT));
            Assert.Equal(new object[] { "" }, (object[])pDataOUT);
            Assert.Equal("[]", deptp.AS_DataRequest("dspDeptos", DBNull.Value));
            byte[] paquete = (byte[])deptp.AS_GetRecords("dspDeptos", 1, out cantidad, 0, null, ref parametros, ref owner);
            // A null CommandText joins as nothing. DBNull Params arrive as an array holding one
            // empty string, which the stub prints as [] because there is nothing between the
            // brackets.
            Assert.Equal("dspDeptos||[]", Encoding.UTF8.GetString(paquete));
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMException()
        {
            KNmDeptp deptp = new KNmDeptp();
            deptp.Set_Appserver("localhost:" + servidor.Puerto, "KNmDeptpWCF");
            object pDataOUT;

            // This session made no ProgramLogin, so the stub throws a FaultException; the test
            // expects the client to raise it as a COMException with the same message.
            COMException ex = Assert.Throws<COMException>(() => deptp.Generic(new object[] { "uno" }, out pDataOUT));
            Assert.Equal("No hay sesion: ingrese primero con ProgramLogin", ex.Message);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            KNmDeptp deptp = servidor.Conecta("ana");
            object pDataOUT;

            deptp.Dispose();

            Assert.Throws<COMException>(() => deptp.Generic(new object[] { "uno" }, out pDataOUT));
        }
    }
}
