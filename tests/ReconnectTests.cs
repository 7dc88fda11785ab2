/*
 * Checks how KNmPrsru behaves when a restart of the server drops its session. AS_GetRecords is
 * retried after the login is replayed on a rebuilt channel. AS_ApplyUpdates, EjecutarSQL and
 * AS_GetProviderNames fail with the inactivity message, and the next update or SQL call then
 * succeeds. A replayed login that is rejected surfaces as that login's error.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmPrsruBD.Tests
{
    /// <summary>
    /// Each test restarts a stand-in of its own, so that the client's channel drops.
    /// </summary>
    public class ReconnectTests
    {
        [Fact]
        public void Retry_ReplaysLoginOnRebuiltChannel()
        {
            using (StandIn standIn = new StandIn())
            using (KNmPrsru client = standIn.Login("ana"))
            {
                int count;
                object ownerData = null;
                object parameters = DBNull.Value;

                // The restart drops every session, so this call can only succeed if the client
                // replayed the login before retrying.
                standIn.Restart();
                Assert.Equal("SELECT 1|", client.AS_GetRecords("P", -1, out count, 0, "SELECT 1", ref parameters, ref ownerData));
            }
        }

        [Fact]
        public void Timeout_UpdatesAndSqlAreNotSentAgainButChannelIsRebuilt()
        {
            using (StandIn standIn = new StandIn())
            using (KNmPrsru client = standIn.Login("ana"))
            {
                int count;
                object ownerData = null;
                object dataOut;
                string error;

                standIn.Restart();
                // The update is not resent and this call fails. The next call succeeds, which
                // shows the channel was rebuilt and the login replayed.
                Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => client.AS_ApplyUpdates("P", "delta", 0, out count, ref ownerData)).Message);
                Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("P", "delta", 0, out count, ref ownerData));

                standIn.Restart();
                Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => client.EjecutarSQL(new object[] { "INSERT" }, out dataOut, out error)).Message);
                Assert.Equal(1, client.EjecutarSQL(new object[] { "INSERT" }, out dataOut, out error));
            }
        }

        [Fact]
        public void AS_GetProviderNames_ReportsInactivityAfterRestart()
        {
            using (StandIn standIn = new StandIn())
            using (KNmPrsru client = standIn.Login("ana"))
            {
                standIn.Restart();

                // Unlike AS_GetRecords, this call is not retried after the restart.
                Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => client.AS_GetProviderNames()).Message);
            }
        }

        [Fact]
        public void Retry_ThrowsLoginErrorWhenReplayedLoginIsRejected()
        {
            using (StandIn standIn = new StandIn())
            using (KNmPrsru client = standIn.Login(""))
            {
                int recsOut;
                object ownerData = null;
                object parameters = DBNull.Value;

                standIn.Restart();

                // The first login, with an empty user, was rejected. Its replay after the restart
                // is rejected too, and the client throws the login's error in place of the call's
                // result.
                Assert.Equal("Login rejected: the user is missing", Assert.Throws<COMException>(() => client.AS_GetRecords("P", -1, out recsOut, 0, "SELECT 1", ref parameters, ref ownerData)).Message);
            }
        }
    }
}
