using System.Runtime.InteropServices;

namespace KNmPrsruBD
{
    /// <summary>
    /// COM interface used by the desktop client; the fixed GUID must stay the same for clients
    /// already registered against it.
    /// </summary>
    [ComVisible(true), GuidAttribute("DC0C5819-8071-412B-B674-379C9B22B919")]
    public interface IProgramClient
    {
        /// <summary>
        /// Must be called before any other member, since it creates the service channel they all
        /// use; valueA is the application server's host name and valueB its port.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);

        /// <summary>
        /// Returns 1 when the service rejects the login or cannot be reached; the error text comes
        /// back in p_txtError.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
