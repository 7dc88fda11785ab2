// Plain stand-in for the application server behind IKNmPrsruWCF, which can't be had: the real one
// is not rebuilt. Each call answers from what it received, so that a caller sees what arrived.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmPrsruBD.ServiceReference;

namespace KNmPrsruWCF
{
    /// <summary>
    /// One instance per WCF session; it remembers the user of the session's last accepted login
    /// and the provider names passed to the AS_* calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmPrsruService : IKNmPrsruWCF
    {
        private string user;
        private readonly List<string> providerNames = new List<string>();

        /// <summary>
        /// Opens the service at net.tcp://localhost:{port}/ with no transport security.
        /// </summary>
        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(KNmPrsruService));

            host.AddServiceEndpoint(typeof(IKNmPrsruWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/");
            host.Open();

            return host;
        }

        public static void Main(string[] args)
        {
            using (ServiceHost host = Open(int.Parse(args[0])))
            {
                Console.WriteLine("KNmPrsruWCF stand-in listening on net.tcp://localhost:" + args[0] + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// Every call but the login needs a user logged in on this session.
        /// </summary>
        private void RequireLogin()
        {
            if (user == null)
                throw new FaultException("No user has logged in on this session");
        }

        /// <summary>
        /// Checks the login, then keeps ProviderName, once, for AS_GetProviderNames.
        /// </summary>
        private void RememberProvider(string ProviderName)
        {
            RequireLogin();

            if (!providerNames.Contains(ProviderName))
                providerNames.Add(ProviderName);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            RememberProvider(ProviderName);

            ErrorCount = 0;
            OwnerData = Delta;

            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RememberProvider(ProviderName);

            RecsOut = Params.Length;

            return string.Join("|", new object[] { CommandText }.Concat(Params));
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            RememberProvider(ProviderName);

            return string.Join("|", Data);
        }

        public object AS_GetProviderNames()
        {
            RequireLogin();

            return string.Join(";", providerNames);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            RememberProvider(ProviderName);

            return ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            RememberProvider(ProviderName);

            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            RememberProvider(ProviderName);

            OwnerData = CommandText;
        }

        /// <summary>
        /// The first element of pDataIN is the user; a missing or empty one is rejected with 1.
        /// </summary>
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;

            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Login rejected: the user is missing";

                return 1;
            }

            user = (string)pDataIN[0];
            pDataOUT = pDataIN;
            pStError = "";

            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            RequireLogin();

            pDataOUT = pDataIN;

            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            RequireLogin();

            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            RequireLogin();

            Console.WriteLine("ActualizarSalidas: " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            RequireLogin();

            pDataOUT = pArrPrograma.Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            RequireLogin();

            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            RequireLogin();

            Console.WriteLine("AsignaEmpresa: " + string.Join(", ", pDataIN));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            RequireLogin();

            pDataOUT = pDataIN;
            pStError = "";

            return pDataIN.Length;
        }
    }
}
