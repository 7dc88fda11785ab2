/*
 * Checks that ProgramLogin accepts a non-empty user, returning 0, the input array as output and an
 * empty error. It also checks that an empty user is rejected with 1 and the server's message.
 */
using Xunit;

namespace KNmPrsruBD.Tests
{
    public class LoginTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public LoginTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ProgramLogin_AcceptsUserAndRejectsEmptyOne()
        {
            using (KNmPrsru client = standIn.Connect())
            {
                object dataOut;
                string error;

                Assert.Equal(0, client.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
                Assert.Equal(new object[] { "ana", "secreto" }, (object[])dataOut);
                Assert.Equal("", error);

                // The same client logs in again, and only the empty first element causes the
                // rejection.
                Assert.Equal(1, client.ProgramLogin(new object[] { "", "secreto" }, out dataOut, out error));
                Assert.Equal("Login rejected: the user is missing", error);
            }
        }
    }
}
