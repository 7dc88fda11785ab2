/*
 * Checks that the program calls of KNmPrsru pass their arguments to the server and return its
 * answers. It also checks that ActualizarSalidas and AsignaEmpresa fail with the server's message
 * when no user has logged in.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmPrsruBD.Tests
{
    public class ProgramClientTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public ProgramClientTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ProgramCalls_ReturnWhatTheServerAnswers()
        {
            using (KNmPrsru client = standIn.Login("ana"))
            {
                object dataOut;
                string error;

                // DBNull is sent as a one-element array holding an empty string, so the server
                // returns a length of 1 and echoes that array back.
                Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
                Assert.Equal(new object[] { "" }, (object[])dataOut);

                // The server reads DateTime.Now, so a minute either way covers the round trip.
                Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

                client.BuscarPathProgramaArreglo(new object[] { "NM001" }, "p", "A", "ana", out dataOut);
                // The server appends pStParams, pStTipUsua and pStCodUsua to the program array, in
                // that order.
                Assert.Equal(new object[] { "NM001", "p", "A", "ana" }, (object[])dataOut);

                Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));

                Assert.Equal(2, client.EjecutarSQL(new object[] { "SELECT 1", 5 }, out dataOut, out error));
                Assert.Equal(new object[] { "SELECT 1", 5 }, (object[])dataOut);
                Assert.Equal("", error);
            }
        }

        [Fact]
        public void ActualizarSalidasAndAsignaEmpresa_NeedLogin()
        {
            using (KNmPrsru client = standIn.Login("ana"))
            {
                client.ActualizarSalidas("NM001");
                client.AsignaEmpresa(new object[] { "01" });
            }

            using (KNmPrsru client = standIn.Connect())
            {
                // A client that has only connected has no user on its session. The text of the
                // server's FaultException arrives unchanged as the COMException message.
                Assert.Equal("No user has logged in on this session", Assert.Throws<COMException>(() => client.ActualizarSalidas("NM001")).Message);
                Assert.Equal("No user has logged in on this session", Assert.Throws<COMException>(() => client.AsignaEmpresa(new object[] { "01" })).Message);
            }
        }
    }
}
