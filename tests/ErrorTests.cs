/*
 * Checks that KNmPrsru reports each failure as a COMException. The cases are a client never given
 * a server, login input that is not an array, and a client that has already been disposed.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace KNmPrsruBD.Tests
{
    public class ErrorTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public ErrorTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void CallsBeforeSet_Appserver_ReportNullReference()
        {
            KNmPrsru client = new KNmPrsru();

            // Without Set_Appserver, both calls fail with a message that starts with the full name
            // of NullReferenceException. One call's message continues with a non-space character
            // and the other's with two spaces.
            Assert.Matches(@"^System\.NullReferenceException\S", Assert.Throws<COMException>(() => client.AS_GetProviderNames()).Message);
            Assert.StartsWith("System.NullReferenceException  ", Assert.Throws<COMException>(() => client.BuscarFechaServidor()).Message);

            client.Dispose();
        }

        [Fact]
        public void ProgramLogin_RejectsInputThatIsNotAnArray()
        {
            using (KNmPrsru client = standIn.Connect())
            {
                object dataOut;
                string error;

                Assert.Throws<COMException>(() => client.ProgramLogin("ana", out dataOut, out error));
            }
        }

        [Fact]
        public void CallAfterDispose_ThrowsCOMException()
        {
            KNmPrsru client = standIn.Login("ana");

            client.Dispose();

            Assert.Throws<COMException>(() => client.BuscarFechaServidor());
        }
    }
}
