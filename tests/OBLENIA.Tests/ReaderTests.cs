/*
 * These tests check the readers for invoices, sales orders and purchase orders against the tables
 * that the Sage helper writes, after logging on to that company. Each test asserts header fields,
 * line fields, derived amounts and the filtering of lines, using values traced from those rows.
 * Unknown document numbers give an empty header list, but an ApplicationException for line reads.
 * Date-filtered reads are checked on ranges that catch exactly one document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace OBLENIA.Tests
{
    public class ReaderTests
    {
        [Fact]
        public void InvoicesAreReadFromSage()
        {
            Sage.Invoices().LogOn();
            var reader = new clsInvoice();

            clsInvoice header = reader.GetInvoiceList("INV2").Cast<clsInvoice>().Single();
            // INV2's header row carries customer C200 and sales order SO2.
            Assert.Equal(new[] { "C200", "SO2" }, new[] { header.CustomerNo, header.SalesOrderNo });

            List<clsInvoice> lines = reader.GetINVLine("INV1").Cast<clsInvoice>().ToList();
            // The detail rows store the item codes with a leading slash, and the reader returns
            // them without it.
            Assert.Equal(new[] { "BOLT-1", "NUT-2" }, lines.Select(l => l.InvoiceLineItemCode));
            // 3.75 is the detail row's ExtensionAmt, which equals 3 times 1.25.
            Assert.Equal(3.75m, lines[0].InvoiceLineExtensionAmt);
            Assert.Equal("4000", lines[0].InvoiceLineSalesAcctKey);
            Assert.Equal(5.25m, lines[0].NonTaxableInvoiceAmt);

            // Lines of the S/O invoice that shipped nothing are left out; the item's location
            // comes from the item cost record.
            clsInvoice shipped = reader.GetSOINVLine("INV1").Cast<clsInvoice>().Single();
            // NUT-2 shipped 0 and is dropped. A-01 comes from UDF_LOC in IM_ItemCost_bus, and the
            // city line joins the ship-to city, state and zip with commas.
            Assert.Equal(new[] { "BOLT-1", "A-01", "Austin,TX,78701" }, new[] { shipped.InvoiceLineItemCode, shipped.LOC, shipped.CityStateZip });
            Assert.Equal(3.75m, shipped.InvoiceLineExtensionAmt);

            Assert.Empty(reader.GetInvoiceList("NOPE"));
            // An unknown invoice gives an empty list for the header read, but throws for the S/O
            // invoice line read.
            Assert.Throws<ApplicationException>(() => reader.GetSOINVLine("NOPE"));
        }

        [Fact]
        public void InvoicesAreSelectedByDate()
        {
            Sage.Invoices().LogOn();
            var reader = new clsInvoice();
            // Both ends of the range are included.
            Assert.Equal(new[] { "INV1" }, reader.GetFilteredInvoices("2026-12-02", "2026-12-05").Cast<clsInvoice>().Select(i => i.InvoiceNo));
            Dictionary<string, string> extensions;
            // This range covers only INV2's date, so the print read returns only its single line,
            // PIPE-9.
            List<clsInvoice> lines = reader.GetFilterInvoiceForPrint("2026-12-03", "2026-12-11", out extensions).Cast<clsInvoice>().ToList();
            Assert.Equal(new[] { "PIPE-9" }, lines.Select(l => l.InvoiceLineItemCode));
        }

        [Fact]
        public void SalesOrdersAreReadFromSage()
        {
            Sage.SalesOrders().LogOn();
            var reader = new clsSalesOrder();

            clsSalesOrder header = reader.GetSOList("SO2").Cast<clsSalesOrder>().Single();
            // The stored yyyyMMdd order date is returned with dashes between year, month and day.
            Assert.Equal(new[] { "SO2", "C200", "2026-12-10" }, new[] { header.RefNumber, header.CustomerNo, header.OrderDate });

            List<clsSalesOrder> lines = reader.GetSOLine("SO1").Cast<clsSalesOrder>().ToList();
            // WASHER, ordered 0 and shipped 0, is left out of SO1's lines.
            Assert.Equal(new[] { "BOLT-1", "NUT-2" }, lines.Select(l => l.SalesOrderLineItemRefFullName));
            // The quantities are QuantityOrdered (3 and 5), not QuantityShipped (1 and 0).
            Assert.Equal(new[] { 3, 5 }, lines.Select(l => l.SalesOrderLineQuantity));
            Assert.Equal(3.75m, lines[0].SalesOrderLineExtensionAmt);
            Assert.Equal("Austin,TX,78701", lines[0].citystatezip);

            Assert.Empty(reader.GetSOList("NOPE"));
            Assert.Throws<ApplicationException>(() => reader.GetSOLine("NOPE"));
        }

        [Fact]
        public void SalesOrdersAreSelectedByDate()
        {
            Sage.SalesOrders().LogOn();
            var reader = new clsSalesOrder();
            Assert.Equal(new[] { "SO2" }, reader.GetFilteredSalesOrders("2026-12-10", "2026-12-31").Cast<clsSalesOrder>().Select(o => o.RefNumber));
            Dictionary<string, string> extensions;
            // This range covers only SO1's order date, so both of its remaining lines come back.
            List<clsSalesOrder> lines = reader.GetFilterSalesOrderForPrint("2026-11-30", "2026-12-01", out extensions).Cast<clsSalesOrder>().ToList();
            Assert.Equal(new[] { "BOLT-1", "NUT-2" }, lines.Select(l => l.SalesOrderLineItemRefFullName));
        }

        [Fact]
        public void PurchaseOrdersAreReadFromSage()
        {
            Sage.PurchaseOrders().LogOn();
            var reader = new clsPurchaseOrder();

            clsPurchaseOrder header = reader.GetPOList("PO2").Cast<clsPurchaseOrder>().Single();
            // VendorName is read from the PurchaseName column.
            Assert.Equal(new[] { "PO2", "Pipe Supply", "2026-12-04" }, new[] { header.RefNumber, header.VendorName, header.TxnDate });

            // A line ordered as zero takes its original quantity; one with neither is left out.
            List<clsPurchaseOrder> lines = reader.GetPOLine("PO1").Cast<clsPurchaseOrder>().ToList();
            Assert.Equal(new[] { "BOLT-1", "SPECIAL" }, lines.Select(l => l.PurchaseOrderLineItemRefFullName));
            // SPECIAL was ordered 0 but has MasterOriginalQty 4, so it reads 4. NUT-2 has 0 for
            // both and is omitted.
            Assert.Equal(new[] { 100, 4 }, lines.Select(l => l.PurchaseOrderLineQuantity));
            Assert.Equal("Austin,TX,78701", lines[0].cityStateZip);
            // 40.5 is 100 times 0.405, and 8 is the ExtensionAmt of SPECIAL, which equals 4 times
            // 2.00.
            Assert.Equal(new[] { 40.5m, 8m }, lines.Select(l => l.PurchaseOrderLineAmount));
            Assert.Equal(12.25m, lines[0].NonTaxablePurchasesAmt);
            // The two-argument overload narrows PO1's lines to the given item code.
            Assert.Equal("SPECIAL", reader.GetPOLine("PO1", "SPECIAL").Cast<clsPurchaseOrder>().Single().PurchaseOrderLineItemRefFullName);

            Assert.Empty(reader.GetPOList("NOPE"));
            Assert.Throws<ApplicationException>(() => reader.GetPOLine("NOPE"));
        }

        [Fact]
        public void LogOnWithoutAUserIsRefused()
        {
            // An empty user name is refused with an ApplicationException.
            Assert.Throws<ApplicationException>(() => SageAuthentication.Login(new Sage().Folder, "", "", "ABC"));
        }
    }
}
