using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace OBLENIA
{
    /// <summary>
    /// Late-bound calls on an object of the accounting program's scripting interface: public
    /// instance members by name, ignoring case. Created from a ProgID it makes the COM object.
    /// </summary>
    public class DispatchObject : IDisposable
    {
        private object mobjInstance;

        public DispatchObject(object pobjInstance)
        {
            mobjInstance = pobjInstance;
        }

        public DispatchObject(string pstrProgId)
            : this(Microsoft.VisualBasic.Interaction.CreateObject(pstrProgId))
        {
        }

        private object Invoke(string pstrName, BindingFlags pflags, object[] pobjArgs, ParameterModifier[] pmodifiers)
        {
            return mobjInstance.GetType().InvokeMember(pstrName, pflags | BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase, null, mobjInstance, pobjArgs, pmodifiers, null, null);
        }

        public object InvokeMethod(string pstrName, params object[] pobjArgs)
        {
            return Invoke(pstrName, BindingFlags.InvokeMethod, pobjArgs, null);
        }

        /// <summary>
        /// Every argument is passed by reference; the values the method writes stand in the array
        /// afterwards.
        /// </summary>
        public object InvokeMethodByRef(string pstrName, object[] pobjArgs)
        {
            ParameterModifier lmodifier = new ParameterModifier(pobjArgs.Length);
            for (int i = 0; i < pobjArgs.Length; i++)
            {
                lmodifier[i] = true;
            }
            return Invoke(pstrName, BindingFlags.InvokeMethod, pobjArgs, new[] { lmodifier });
        }

        public object GetProperty(string pstrName)
        {
            return Invoke(pstrName, BindingFlags.GetProperty, null, null);
        }

        public object GetObject()
        {
            return mobjInstance;
        }

        /// <summary>
        /// The column's value of the current record as text, never null.
        /// </summary>
        public string GetDataObject(string pstrColumn)
        {
            return Convert.ToString(GetValue(pstrColumn, string.Empty)) ?? string.Empty;
        }

        public decimal GetDataDecimalObject(string pstrColumn)
        {
            return Convert.ToDecimal(GetValue(pstrColumn, 0m));
        }

        public int GetDataNumericObject(string pstrColumn)
        {
            return Convert.ToInt32(GetValue(pstrColumn, 0));
        }

        private object GetValue(string pstrColumn, object pobjEmpty)
        {
            object[] lobjArgs = new object[] { pstrColumn, pobjEmpty };
            InvokeMethodByRef("nGetValue", lobjArgs);
            return lobjArgs[1] ?? pobjEmpty;
        }

        public void Dispose()
        {
            if (mobjInstance != null && Marshal.IsComObject(mobjInstance))
            {
                Marshal.ReleaseComObject(mobjInstance);
            }
            mobjInstance = null;
        }
    }
}
