/*
 * Checks, against the server that StandIn opens in-process, how KNmPrsru converts the arguments
 * and results of its AS_* calls. Params and Data go out as arrays, a null result comes back as
 * DBNull, and the server remembers, per session, the provider names passed in. Each test logs in
 * first, because the server rejects calls from a session with no user.
 */
using System;
using Xunit;

namespace KNmPrsruBD.Tests
{
    public class AppServerTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public AppServerTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AS_GetRecords_SendsParamsAsArrayAndResetsThem()
        {
            using (KNmPrsru client = standIn.Login("ana"))
            {
                int recsOut;
                object ownerData = null;
                object parameters = DBNull.Value;

                // DBNull arrives as a one-element array whose element prints as empty. That gives
                // the trailing separator, and RecsOut, which is the server's Params.Length, is 1.
                Assert.Equal("SELECT 1|", client.AS_GetRecords("P", -1, out recsOut, 0, "SELECT 1", ref parameters, ref ownerData));
                Assert.Equal(1, recsOut);
                // The client hands back an empty string in Params, not the array the server saw.
                Assert.Equal("", parameters);

                parameters = 7;
                // A single value is wrapped in a one-element array, so Join gives "SELECT 1|7".
                Assert.Equal("SELECT 1|7", client.AS_GetRecords("P", -1, out recsOut, 0, "SELECT 1", ref parameters, ref ownerData));
                Assert.Equal(1, recsOut);

                // An array is sent element by element, so RecsOut is 2.
                parameters = new object[] { "a", 2 };
                Assert.Equal("SELECT 1|a|2", client.AS_GetRecords("P", -1, out recsOut, 0, "SELECT 1", ref parameters, ref ownerData));
                Assert.Equal(2, recsOut);
                Assert.Equal("", parameters);
            }
        }

        [Fact]
        public void AS_ApplyUpdates_ReturnsDBNullForNullResult()
        {
            using (KNmPrsru client = standIn.Login("ana"))
            {
                int errorCount = -1;
                object ownerData = null;

                // The server returns null, which the client turns into DBNull. OwnerData comes
                // back holding the Delta that the server copied into it.
                Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("P", "delta", 0, out errorCount, ref ownerData));
                Assert.Equal(0, errorCount);
                Assert.Equal("delta", ownerData);
            }
        }

        [Fact]
        public void AS_DataRequest_SendsArrayAndRejectsOtherValues()
        {
            using (KNmPrsru client = standIn.Login("ana"))
            {
                Assert.Equal("", client.AS_DataRequest("P", DBNull.Value));
                Assert.Equal("a|2", client.AS_DataRequest("P", new object[] { "a", 2 }));
                // A plain string is not converted to an array and fails with an
                // InvalidCastException.
                Assert.Throws<InvalidCastException>(() => client.AS_DataRequest("P", "a"));
            }
        }

        [Fact]
        public void ProviderCalls_ReachTheServer()
        {
            using (KNmPrsru client = standIn.Login("ana"))
            {
                object ownerData = null;
                object parameters = null;

                Assert.Equal("P1", client.AS_GetParams("P1", ref ownerData));
                Assert.Equal(new byte[] { 1, 2 }, client.AS_RowRequest("P2", new byte[] { 1, 2 }, 0, ref ownerData));
                client.AS_Execute("P1", "UPDATE T", ref parameters, ref ownerData);
                Assert.Equal("UPDATE T", ownerData);
                // Names are listed in the order they were first used. The second use of P1, by
                // AS_Execute, is not added again.
                Assert.Equal("P1;P2", client.AS_GetProviderNames());
            }
        }
    }
}
