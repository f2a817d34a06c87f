using System;
using System.IO;
using System.Windows.Forms;

namespace OBLENIA
{
    public static class SageHelper
    {
        /// <summary>
        /// Appends the text, with the time, to Log.txt in the program's folder.
        /// </summary>
        public static void WriteLog(string pstrMessage)
        {
            File.AppendAllText(Path.Combine(Application.StartupPath, "Log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + pstrMessage + Environment.NewLine);
        }
    }
}
