/*
 * Connects a KNmPrsru to the server at HOST:PORT and logs in with USER and PASSWORD. It then
 * prints the server's date and the records that COMMANDTEXT fetches under the provider name
 * Example. The program exits with 1 if the login is rejected, and with 0 otherwise.
 */
using System;
using KNmPrsruBD;

namespace Example
{
    /// <summary>
    /// Does the desktop client's part: Example HOST PORT USER PASSWORD COMMANDTEXT.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            KNmPrsru server = new KNmPrsru();

            server.Set_Appserver(args[0], args[1]);

            object dataOut;
            string error;
            // The login has to come first, because the server turns down every other call on a
            // session that has no user.
            int login = server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);

            if (login == 1)
            {
                Console.WriteLine(error);
                server.Dispose();

                return 1;
            }

            Console.WriteLine("Login: " + login);
            Console.WriteLine("Server date: " + server.BuscarFechaServidor());

            int recsOut;
            object parameters = DBNull.Value;
            object ownerData = null;
            object records = server.AS_GetRecords("Example", -1, out recsOut, 0, args[4], ref parameters, ref ownerData);

            Console.WriteLine("Records: " + records);
            server.Dispose();

            return 0;
        }
    }
}
