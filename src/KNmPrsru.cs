/*
 * Acts as a COM-visible client: each call from a COM host is forwarded to a remote session-based
 * WCF service over the channel held in com. On the way in, COM variants are turned into the object
 * arrays the contract expects; on the way out, WCF failures become COMException. Set_Appserver
 * must run before anything else because it builds that channel, and ProgramLogin normally follows
 * it. Both leave their arguments in the g_ fields, so InicializaServer can replay them to rebuild
 * the session and log in again. Several methods use that replay to resend a call once after a
 * CommunicationException, while the others only report the failure.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
using KNmPrsruBD.ServiceReference;

namespace KNmPrsruBD
{
    /// <summary>
    /// Registered for COM under the ProgId below; AutoDual exposes the public members through a
    /// dual interface, so COM callers can bind either early or late.
    /// </summary>
    [ComVisible(true)]    
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("35FD5B77-9D83-4CCA-B86C-744F20307D45")]
    [ProgId("KNmPrsruBD.KNmPrsru")]
    public class KNmPrsru : IProgramClient, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel proxy to the service. It is null until Set_Appserver runs, and a reconnect
        /// replaces it rather than repairing it. Other members cast it to IClientChannel to reach
        /// Abort, Close and State.
        /// </summary>
        private IKNmPrsruWCF com;
        /// <summary>
        /// Appended to the exception type name when a call times out or, in several methods, loses
        /// its connection; it tells the user the idle time was exceeded and to log in again.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Login input kept by ProgramLogin so that InicializaServer can send it again after a
        /// reconnect.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused by InicializaServer.
        /// </summary>
        private string g_host;
        private string g_port;

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException is caught before CommunicationException, which it derives from.
            // Errors reported by the service are therefore passed on as they are and never trigger
            // a reconnect.
            try
            {
                object vObj = com.AS_ApplyUpdates(ProviderName,Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result is turned into DBNull.Value, so the COM caller gets a Null variant
                // instead of an empty one.
                if (vObj == null)
                    return DBNull.Value;
                else
                    return vObj;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // Rebuilds the channel, logs in again and sends the same delta once more. An
                // exception from this second attempt is not caught here and reaches the caller
                // unwrapped.
                InicializaServer();

                object vObj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (vObj == null)
                    return DBNull.Value;
                else
                    return vObj;
            }
            catch (TimeoutException te)
            {
                // The server may already have applied the delta, so it is not sent again; the
                // channel is rebuilt for the next call and the caller receives the inactivity message.
                InicializaServer();

                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                // Other exceptions carry the full type name joined directly to the message; for
                // example, an InvalidCastException with message "X" becomes
                // "System.InvalidCastExceptionX".
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null)
                CommandText = "";

            if (Params is System.DBNull)
                Params = "";

            // Params is normalised to the array the contract needs: DBNull becomes {""}, an
            // object[] is passed as is, and any other value is wrapped. For example, Params = 5
            // gives arrServ = {5}.
            object[] arrServ;

            if (Params is object[])
                arrServ = (object[])Params;
            else
            {
                arrServ = new object[1];
                arrServ[0] = Params;
            }

            try
            {
                object vResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrServ, ref OwnerData);

                // The caller's Params is reset to "" after the call; whatever the service wrote
                // back into arrServ is not returned to it.
                Params = "";

                return vResult;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                object vResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrServ, ref OwnerData);

                Params = "";

                return vResult;
            }
            catch (TimeoutException)
            {
                // Unlike AS_ApplyUpdates, a timeout here also reconnects and resends the request.
                InicializaServer();

                object vResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrServ, ref OwnerData);

                Params = "";

                return vResult;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arrServ;
            
            // DBNull becomes the one-element array {""}. Any other value is cast to object[]
            // before the try, so a non-array variant raises InvalidCastException without a
            // COMException wrapper, and null is sent as null.
            if (!(Data is System.DBNull))
                arrServ = (object[])Data;
            else
            {
                arrServ = new object[1];
                arrServ[0] = "";
            }
                
            try
            {
                return com.AS_DataRequest(ProviderName, arrServ);    
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and resends once; the result of the second call is returned directly.
                InicializaServer();

                return com.AS_DataRequest(ProviderName, arrServ);
            }
            catch (TimeoutException te)
            {
                // A timeout does not reconnect here; only the message is reported.
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // Same single reconnect and retry as the other provider calls.
                InicializaServer();

                return com.AS_GetProviderNames();
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // AS_Execute never retries: a lost connection is reported with its own message,
                // and the channel is left as it is.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Replays Set_Appserver and ProgramLogin with the stored host, port and login input.
        /// ProgramLogin turns transport failures into a return value of 1, so a reconnect that
        /// cannot reach the service ends here as a COMException carrying that error text, and the
        /// caller's retry is never attempted.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);

            // g_data_out and g_Txterror only receive the results of this replayed login.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// The arguments are kept so InicializaServer can rebuild the same channel; the old channel
        /// is aborted before it is replaced.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            // Stored before the channel is built, so the values are kept even if building it
            // throws.
            g_host = valueA;
            g_port = valueB;

            // Abort is used rather than Close, since Close throws on a faulted channel, while
            // Abort releases it at once.
            if (com != null)
                ((IClientChannel)com).Abort();

            // Each call creates a new channel and therefore a new session of the session-required
            // contract. InicializaServer follows it with ProgramLogin for that reason.
            com = new KactusDiscovery.ServiceWrapper<IKNmPrsruWCF>(valueA, valueB).Channel;
        }
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Faulted channels are aborted and others closed, because Close throws on a faulted
        /// channel; com itself stays assigned.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

        #endregion

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {

            try
            {
                // Stored before the cast and the call, so even a login that fails is what
                // InicializaServer later replays.
                g_data_in = p_data_in;

                // A non-array argument fails here and, through the general catch, becomes a
                // COMException with only the message.
                object[] arrServ = (object[])p_data_in;

                object[] arrPut;

                int iReturn;

                iReturn = com.ProgramLogin(arrServ, out arrPut, out p_txtError);
                
                p_data_out = arrPut;

                return iReturn;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // Connection failures and timeouts are reported as a failed login: the method
                // returns 1, puts the transport message in p_txtError and puts the boxed integer 0
                // in p_data_out.
                p_data_out = 0;
                p_txtError = ce.Message;

                return 1;
            }
            catch (TimeoutException te)
            {
                p_data_out = 0;
                p_txtError = te.Message;

                return 1;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrServ;

            // Same handling as AS_DataRequest: DBNull becomes {""}, and any other value is cast to
            // object[] outside the try.
            if (!(pDataIN is System.DBNull))
                arrServ = (object[])pDataIN;
            else
            {
                arrServ = new object[1];
                arrServ[0] = "";
            }

            try
            {
                object[] arrPut;
                int iValor;

                iValor = com.Generic(arrServ, out arrPut);
                pDataOUT = arrPut;
                
                return iValor;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // Generic never reconnects; connection loss and timeout both report the inactivity
                // message.
                throw new COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                // Here and in the methods that follow, the type name and message are separated by
                // two spaces, e.g. "System.TimeoutException" followed by two spaces and then the
                // inactivity message.
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast runs inside the try, so a non-array argument comes back as a
                // COMException naming System.InvalidCastException.
                object[] arrServ = (object[])pArrPrograma;
                object[] arrPut;

                com.BuscarPathProgramaArreglo(arrServ, pStParams, pStTipUsua, pStCodUsua, out arrPut);

                pDataOUT = arrPut;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Cast inside the try, as in BuscarPathProgramaArreglo.
                object[] arrServ = (object[])pDataIN;

                return com.GenerarRMT(arrServ);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Cast inside the try, as in BuscarPathProgramaArreglo.
                object[] arrServ = (object[])pDataIN;

                com.AsignaEmpresa(arrServ);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] arrServ, arrPut;
            int iValor;

            try
            {
                // The retry branch repeats this cast because C# does not treat arrServ as
                // definitely assigned inside a catch block.
                arrServ = (object[])pDataIN;

                iValor = com.EjecutarSQL(arrServ, out arrPut, out pStError);

                pDataOUT = arrPut;

                return iValor;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException)
            {
                // On a lost connection, the command is sent again after reconnecting, and
                // exceptions from that second attempt are not wrapped.
                InicializaServer();

                arrServ = (object[])pDataIN;

                iValor = com.EjecutarSQL(arrServ, out arrPut, out pStError);

                pDataOUT = arrPut;

                return iValor;
            }
            catch (TimeoutException te)
            {
                // The server may already have run the command, so it is not sent again; the
                // channel is rebuilt for the next call and the caller receives the inactivity message.
                InicializaServer();

                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
    }
}
