using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace OBLENIA.Tests
{
    /// <summary>The CUPS queue "Label" that stands in for the label printer: each job becomes a PDF under ~/PDF.</summary>
    internal static class Printer
    {
        public static readonly string Output = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

        public static string[] Jobs()
        {
            return Directory.Exists(Output) ? Directory.GetFiles(Output, "*.pdf") : new string[0];
        }

        /// <summary>Waits for the PDFs of count jobs printed since before, and returns them.</summary>
        public static string[] WaitForJobs(string[] before, int count)
        {
            string[] jobs = new string[0];
            for (int i = 0; i < 60 && jobs.Length < count; i++)
            {
                Thread.Sleep(500);
                jobs = Jobs().Except(before).ToArray();
            }
            return jobs;
        }
    }
}
