using System;

namespace OBLENIA
{
    /// <summary>
    /// The scripting object and the session that every reader uses, set by Login.
    /// </summary>
    public static class SageAuthentication
    {
        public static DispatchObject oScript;

        public static DispatchObject oSS;

        /// <summary>
        /// Starts the scripting object on the program's home folder and logs the user on to the
        /// company. A refused user or company throws ApplicationException with the session's error.
        /// </summary>
        public static void Login(string pstrHomePath, string pstrUser, string pstrPassword, string pstrCompany)
        {
            oScript = new DispatchObject("ProvideX.Script");
            oScript.InvokeMethod("Init", pstrHomePath);
            oSS = new DispatchObject(oScript.InvokeMethod("NewObject", "SY_Session"));
            if ((int)oSS.InvokeMethod("nSetUser", pstrUser, pstrPassword) == 0 || (int)oSS.InvokeMethod("nSetCompany", pstrCompany) == 0)
            {
                throw new ApplicationException((string)oSS.GetProperty("sLastErrorMsg"));
            }
        }
    }
}
