/*
 * Each Sage instance writes one company's tables into its own temp folder and logs on to it, for
 * the reader and print tests. Table writes one tab-separated text file per table, and each table
 * factory chains several Table calls and returns the instance so tests can call LogOn. Column
 * names end in "$" for text columns. Dates are stored as yyyyMMdd, and the readers return them
 * with dashes.
 */
using System;
using System.IO;
using System.Linq;

namespace OBLENIA.Tests
{
    /// <summary>A company of the Sage 100 stand-in, written by the test, and the log-on to it.</summary>
    internal class Sage
    {
        /// <summary>
        /// A new GUID per instance keeps each test's company data apart.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "oblenia-sage-" + Guid.NewGuid().ToString("N"));

        public Sage()
        {
            Directory.CreateDirectory(Folder);
        }

        /// <summary>A data file of the stand-in: the first row names the columns.</summary>
        public Sage Table(string file, params string[] rows)
        {
            // Every row is written after a first comment line, with each "|" in the test's row
            // turned into a tab. A second call for the same table replaces the file.
            File.WriteAllLines(Path.Combine(Folder, file + ".txt"), new[] { "# written by a test" }.Concat(rows.Select(r => r.Replace('|', '\t'))));
            return this;
        }

        public Sage LogOn()
        {
            // The logon uses user "label" and company code "ABC" with the instance's folder.
            // ReaderTests shows that an empty user is refused.
            SageAuthentication.Login(Folder, "label", "secret", "ABC");
            return this;
        }

        public static Sage SalesOrders()
        {
            // SO1's lines cover the cases the readers filter on: BOLT-1 partly shipped, NUT-2
            // unshipped and WASHER with nothing ordered.
            return new Sage()
                .Table("SO_SalesOrder_bus",
                    "SalesOrderNo$|CustomerNo$|OrderDate$|ShipToName$|ShipToCity$|ShipToState$|ShipToZipcode$|BatchNo$",
                    "SO1|C100|20261201|Acme Store|Austin|TX|78701|B1",
                    "SO2|C200|20261210|Bolt Shop|Dallas|TX|75201|B1")
                .Table("SO_SalesOrder_bus.lines",
                    "SalesOrderNo$|ItemCode$|ItemCodeDesc$|QuantityOrdered|QuantityShipped|UnitPrice|ExtensionAmt|SalesAcctKey$",
                    "SO1|BOLT-1|Hex bolt|3|1|1.25|3.75|4000",
                    "SO1|NUT-2|Hex nut|5|0|0.50|2.50|4000",
                    "SO1|WASHER|Washer|0|0|0.10|0|4000",
                    "SO2|PIPE-9|Copper pipe|2|2|10.00|20.00|4100");
        }

        public static Sage Invoices()
        {
            // The detail item codes start with "/", and SO_Invoice_bus.lines gives NUT-2 zero
            // shipped, so the S/O invoice read returns only BOLT-1.
            return new Sage()
                .Table("AR_Invoice_bus",
                    "InvoiceNo$|CustomerNo$|InvoiceDate$|SalesOrderNo$|CustomerPONo$",
                    "INV1|C100|20261202|SO1|PO-77",
                    "INV2|C200|20261211|SO2|PO-78")
                .Table("AR_InvoiceDetail_bus",
                    "InvoiceNo$|CustomerNo$|InvoiceDate$|SalesOrderNo$|ItemCode$|ItemCodeDesc$|QuantityOrdered|Quantity|QuantityShipped|UnitPrice|ExtensionAmt|SalesAcctKey$|BillToCity$|BillToState$|BillToZipcode$|NonTaxableInvoiceAmt",
                    "INV1|C100|20261202|SO1|/BOLT-1|Hex bolt|3|3|3|1.25|3.75|4000|Austin|TX|78701|5.25",
                    "INV1|C100|20261202|SO1|/NUT-2|Hex nut|5|5|5|0.50|2.50|4000|Austin|TX|78701|5.25",
                    "INV2|C200|20261211|SO2|/PIPE-9|Copper pipe|2|2|2|10.00|20.00|4100|Dallas|TX|75201|0")
                .Table("SO_Invoice_bus",
                    "InvoiceNo$|CustomerNo$|OrderDate$|BatchNo$|ShipToName$|ShipToCity$|ShipToState$|ShipToZipcode$",
                    "INV1|C100|20261201|B1|Acme Store|Austin|TX|78701")
                .Table("SO_Invoice_bus.lines",
                    "InvoiceNo$|ItemCode$|ItemCodeDesc$|QuantityOrdered|QuantityShipped|UnitPrice|ExtensionAmt",
                    "INV1|BOLT-1|Hex bolt|3|3|1.25|3.75",
                    "INV1|NUT-2|Hex nut|5|0|0.50|2.50")
                .Table("IM_ItemCost_bus",
                    "ItemCode$|UDF_LOC$",
                    "BOLT-1|A-01");
        }

        public static Sage PurchaseOrders()
        {
            // In PO1, SPECIAL has 0 ordered but an original quantity of 4, while NUT-2 has zero in
            // both columns.
            return new Sage()
                .Table("PO_PurchaseOrder_bus",
                    "PurchaseOrderNo$|PurchaseOrderDate$|PurchaseName$|ShipToName$|ShipToCity$|ShipToState$|ShipToZipcode$|NonTaxablePurchasesAmt",
                    "PO1|20261203|Steel Supply|Main Warehouse|Austin|TX|78701|12.25",
                    "PO2|20261204|Pipe Supply|Main Warehouse|Austin|TX|78701|0")
                .Table("PO_PurchaseOrder_bus.lines",
                    "PurchaseOrderNo$|ItemCode$|ItemCodeDesc$|QuantityOrdered|MasterOriginalQty|UnitCost|ExtensionAmt",
                    "PO1|BOLT-1|Hex bolt|100|100|0.405|40.50",
                    "PO1|SPECIAL|Non-stock bracket|0|4|2.00|8",
                    "PO1|NUT-2|Hex nut|0|0|0.20|0",
                    "PO2|PIPE-9|Copper pipe|10|10|6.00|60");
        }
    }
}
