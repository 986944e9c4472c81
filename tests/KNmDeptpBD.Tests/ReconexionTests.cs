/*
 * Restarts or stops the fixture's server under clients that are already connected and checks what
 * KNmDeptp does next. A restarted server has no sessions, so a call that works afterwards shows
 * the client connected and logged in again. The third test shows that this second login reuses the
 * user given first.
 */
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace KNmDeptpBD.Tests
{
    public class ReconexionTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;

        public ReconexionTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        private void ReiniciaServidor()
        {
            servidor.Detiene();
            servidor.Inicia();
        }

        [Fact]
        public void ConexionCaida_SeReconectaYResponde()
        {
            KNmDeptp deptp = servidor.Conecta("ana");
            // Two clients with different users must both come back with working sessions after the
            // one restart.
            KNmDeptp otro = servidor.Conecta("luis");
            object parametros = new object[] { "1" };
            object owner = "";
            object pDataOUT;
            string pStError;
            int cantidad;

            ReiniciaServidor();

            byte[] paquete = (byte[])deptp.AS_GetRecords("dspDeptos", 2, out cantidad, 0, "SELECT", ref parametros, ref owner);
            Assert.Equal("dspDeptos|SELECT|[1]", Encoding.UTF8.GetString(paquete));
            Assert.Equal(0, otro.EjecutarSQL(new object[] { "SELECT 2" }, out pDataOUT, out pStError));
            Assert.Equal(new object[] { "SELECT 2" }, (object[])pDataOUT);
        }

        [Fact]
        public void ServidorCaido_ProgramLoginDevuelveError()
        {
            KNmDeptp deptp = servidor.Conecta("ana");
            object pDataOUT;
            string pStError;

            servidor.Detiene();
            int value = deptp.ProgramLogin(new object[] { "ana", "clave" }, out pDataOUT, out pStError);
            // The server is started again before the asserts, so a failing assert does not leave
            // it down for later tests in this class.
            servidor.Inicia();

            Assert.Equal(1, value);
            Assert.NotEmpty(pStError);
        }

        [Fact]
        public void ConexionCaida_ConIngresoRechazado_LanzaCOMException()
        {
            KNmDeptp deptp = servidor.Conecta("");
            object pDataOUT;
            string pStError;

            ReiniciaServidor();

            COMException ex = Assert.Throws<COMException>(() => deptp.EjecutarSQL(new object[] { "SELECT 1" }, out pDataOUT, out pStError));
            // Only ProgramLogin produces this message, so the client logged in again with the
            // empty user and reports the rejection as a COMException.
            Assert.Equal("Usuario vacio: ingreso rechazado", ex.Message);
        }
    }
}
