// Plain stand-in for Sage 100's scripting object "ProvideX.Script" (the host program is not rebuilt):
// a session and business objects that serve records from data files in the folder given to Init.
//
// Data files: <object name>.txt, e.g. SO_SalesOrder_bus.txt, and the lines of a header object in
// <object name>.lines.txt. Lines starting with # are comments; the first other line names the columns,
// tab-separated; each line after it is a record. Lines belong to the header whose first column they
// hold the same value in. A missing file is an empty table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace ProvideX
{
    [ComVisible(true)]
    [ProgId("ProvideX.Script")]
    public class Script
    {
        private string folder;

        public void Init(string path)
        {
            folder = path;
        }

        public object NewObject(string name)
        {
            return NewObject(name, null);
        }

        public object NewObject(string name, object session)
        {
            if (name.Equals("SY_Session", StringComparison.OrdinalIgnoreCase))
            {
                return new Session();
            }
            return new BusinessObject(Table.Load(Path.Combine(folder, name + ".txt")), Table.Load(Path.Combine(folder, name + ".lines.txt")));
        }
    }

    public class Session
    {
        private static readonly string[] Tasks = { "AR_Invoice_ui", "SO_Invoice_UI", "SO_SalesOrder_UI", "SO_Shipping_Ui", "CI_Item_ui", "PO_PurchaseOrder_UI" };

        public string sLastErrorMsg { get; private set; } = string.Empty;

        public int nSetUser(string user, string password)
        {
            return Check(!string.IsNullOrEmpty(user), "No user given.");
        }

        public int nSetCompany(string company)
        {
            return Check(!string.IsNullOrEmpty(company), "No company given.");
        }

        public int nSetDate(string module, string date)
        {
            return 1;
        }

        public int nSetModule(string module)
        {
            return 1;
        }

        /// <summary>The task's number, from 1; 0 for a task that doesn't exist.</summary>
        public int nLookupTask(string name)
        {
            return Array.FindIndex(Tasks, t => t.Equals(name, StringComparison.OrdinalIgnoreCase)) + 1;
        }

        public int nSetProgram(int task)
        {
            return Check(task > 0, "No such task.");
        }

        private int Check(bool ok, string error)
        {
            sLastErrorMsg = ok ? string.Empty : error;
            return ok ? 1 : 0;
        }
    }

    internal class Table
    {
        public string[] Columns = new string[0];
        public List<string[]> Rows = new List<string[]>();

        public static Table Load(string path)
        {
            var table = new Table();
            if (!File.Exists(path))
            {
                return table;
            }
            foreach (string line in File.ReadAllLines(path).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                string[] cells = line.Split('\t');
                if (table.Columns.Length == 0)
                {
                    table.Columns = cells;
                }
                else
                {
                    table.Rows.Add(cells);
                }
            }
            return table;
        }

        /// <summary>The cell, or "" where the row or column is missing.</summary>
        public string Cell(string[] row, string column)
        {
            int index = Array.FindIndex(Columns, c => c.Equals(column, StringComparison.OrdinalIgnoreCase));
            return row == null || index < 0 || index >= row.Length ? string.Empty : row[index];
        }
    }
}
