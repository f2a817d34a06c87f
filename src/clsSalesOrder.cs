/*
 * Reads sales orders through the session objects held by SageAuthentication and turns them into
 * clsSalesOrder rows, returned in untyped ArrayLists. Each reader repeats the same setup on the
 * shared oSS session: today's date, the S/O module, a task lookup and nSetProgram. It then opens a
 * SO_SalesOrder_bus object through oScript and disposes it when done. Line readers walk the
 * order's oLines cursor from nMoveFirst until nEOF is 1, copy the header fields into each row
 * beside that line's fields, and drop rows whose ordered quantity is 0. Date-range readers first
 * collect order numbers through GetSalesOrderNumbers, then call a single-order reader once per
 * number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OBLENIA
{
    /// <summary>
    /// Serves both as the reader and as the row type. Each row a method returns is a fresh
    /// clsSalesOrder with one order's header values and, from the line readers, one line's values.
    /// The instance the method runs on only supplies MarkUpPrice. Rows from GetSOList carry just
    /// RefNumber, CustomerNo and OrderDate.
    /// </summary>
    public class clsSalesOrder
    {
        public clsSalesOrder()
        {
        }

        #region Properties Declaration
        public string LOC { get; set; }
        public string RefNumber { get; set; }
        /// <summary>
        /// Holds text, not a date, and its form depends on the reader. GetSOList writes
        /// year-month-day joined by dashes. The line readers write TextUtilities.ConvertDate's
        /// result through ToShortDateString, whose form follows the current culture.
        /// </summary>
        public string OrderDate { get; set; }
        public string OrderType { get; set; }
        public string ARDivisionNo { get; set; }
        public string CustomerNo { get; set; }

        /// <summary>
        /// Read, not written, by the line readers: each row's SalesOrderLineMarkUpPrice is copied
        /// from this property on the instance the reader is called on. Set it on that instance
        /// beforehand if rows need a value.
        /// </summary>
        public string MarkUpPrice { get; set; }
        public string OrderStatus { get; set; }
        public string TaxSchedule { get; set; }
        /// <summary>
        /// The amount fields are read from the order header with GetDataDecimalObject, so every row
        /// of one order carries the same header amounts.
        /// </summary>
        public decimal TaxableAmt { get; set; }
        public decimal NonTaxableAmt { get; set; }
        public decimal FreightAmt { get; set; }
        public decimal SalesTaxAmt { get; set; }
        public decimal DiscountAmt { get; set; }
        public decimal DepositAmt { get; set; }
        public decimal OrderTotal { get; set; }
        public string DueDate { get; set; }
        public string Salesperson { get; set; }
        public string CustomerPOLineNo { get; set; }
        public string SalesOrdrCustomer { get; set; }
        public string CustomerShipvia { get; set; }
        public string Shipvia { get; set; }
        public string TermsCode { get; set; }
        public string BillToName { get; set; }
        public string BillAddressAddr1 { get; set; }
        public string BillAddressAddr2 { get; set; }
        public string BillToAddress3 { get; set; }
        public string BillToCity { get; set; }
        public string BillToState { get; set; }
        public string BillToZipcode { get; set; }
        public string BillToCountry { get; set; }
        /// <summary>
        /// Built by the line readers as ship-to city, state and zip joined by bare commas. Empty or
        /// null parts still leave their commas, so all three empty gives ",,".
        /// </summary>
        public string citystatezip { get; set; }
        public string ShipToName { get; set; }
        public string ShipAddressAddr1 { get; set; }
        public string ShipAddressAddr2 { get; set; }
        public string ShipAddressAddr3 { get; set; }
        public string ShipAddressCity { get; set; }
        public string ShipAddressState { get; set; }
        public string ShipAddressCountry { get; set; }
        public string ShipToZipcode { get; set; }
        /// <summary>
        /// The line readers store the header's ShipToCode$ with two zeros in front, so a stored "7"
        /// reads "007". LocationCode holds the same code without the prefix.
        /// </summary>
        public string ShipToCode { get; set; }
        public string PONumber { get; set; }
        public string ShipAddressAddr4 { get; set; }
        public string ShipAddressAddr5 { get; set; }
        public string ShipAddressAddrPostalCode { get; set; }


        public string SalesOrderLineItemRefFullName { get; set; }
        public string SalesOrderLineDesc { get; set; }
        public string SalesOrderLineUnitOfMeasure { get; set; }
        /// <summary>
        /// The line readers add a row only when this is not 0. GetSOList never sets it, so its rows
        /// keep the default 0.
        /// </summary>
        public int SalesOrderLineQuantity { get; set; }
        public int SalesOrderLineQuantityShipped { get; set; }
        public string SalesOrderLineSalesAcctKey { get; set; }
        public string SalesOrderLineCommentText { get; set; }
        /// <summary>
        /// Kept as text: the line's decimal unit price is converted with ToString, which uses the
        /// current culture's decimal separator.
        /// </summary>
        public string SalesOrderLineUnitPrice { get; set; }

        public string SalesOrderLineMarkUpPrice { get; set; }
        public int SalesOrderLineDiscountPercent { get; set; }
        public string SalesOrderLineTxnLineID { get; set; }
        public string Other1L { get; set; }
        public string SalesOrderLineWarehouseCode { get; set; }
        public string SalesOrderLineTaxClass { get; set; }
        public int QuantityBackordered { get; set; }
        /// <summary>
        /// Taken from the line's ExtensionAmt as stored; nothing here recomputes it from quantity,
        /// price or discount.
        /// </summary>
        public decimal SalesOrderLineExtensionAmt { get; set; }
        public int PurchaseOrderLineDiscountPercent { get; set; }

        public string ShipAddressMethod { get; set; }
        public string ShipDate { get; set; }
        /// <summary>
        /// Filled from ShipToName$, the same field that fills ShipToName.
        /// </summary>
        public string CustomerName { get; set; }
        /// <summary>
        /// Set only by the item-filtered GetSOLine overload, and only when the item is found in
        /// CI_ItemCode_Svc; otherwise it stays null.
        /// </summary>
        public string RoutingNo { get; set; }
        public string Loc { get; set; }

        public string Seq { get; set; }
        public string Comment { get; set; }
        public string LocationCode { get; set; }
        #endregion

        /// <summary>
        /// Returns a list with one entry for the requested order, holding only its number,
        /// customer and order date, or an empty list when the order is not on file. The session must already be signed in through
        /// SageAuthentication.
        /// </summary>
        public ArrayList GetSOList(string strRefNumber)
        {
            ArrayList objSalesorderList = new ArrayList();

            try
            {
                // Both come from static members of SageAuthentication, so every reader here drives
                // one shared session.
                DispatchObject objScript = SageAuthentication.oScript;
                DispatchObject objSS = SageAuthentication.oSS;

                // The module date is today's local date in yyyyMMdd form, set again on each call.
                objSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                objSS.InvokeMethod("nSetModule", "S/O");

                // nLookupTask turns the task name into a handle for nSetProgram. The business
                // object is created only after this step, under that program.
                int iTaskHandle = (Int32)objSS.InvokeMethod("nLookupTask", "SO_SalesOrder_UI");
                Int32 success = (Int32)objSS.InvokeMethod("nSetProgram", iTaskHandle);

                // The using block disposes the SO_SalesOrder_bus wrapper on every exit, including
                // a rethrown exception.
                using (DispatchObject objSalesorder = new DispatchObject(objScript.InvokeMethod("NewObject", "SO_SalesOrder_bus", objSS.GetObject())))
                {
                    objSalesorder.InvokeMethod("nSetKeyValue", "SalesOrderNo$", strRefNumber);
                    // nSetKey gives 1 for an order on file; 2 is a new, blank record and 0 an error.
                    Int32 result = (Int32)objSalesorder.InvokeMethod("nSetKey");
                    // found keeps nSetKey's result because result is reused for nGetRecord below.
                    // Only found decides whether the row is returned.
                    Int32 found = result;

                    // nGetRecord is called by reference, with the key field name and the order
                    // number packed into args.
                    object[] args = new object[] { "SalesOrderNo$", strRefNumber };
                    result = (Int32)objSalesorder.InvokeMethodByRef("nGetRecord", args);

                    clsSalesOrder objSOrder = new clsSalesOrder();
                    // The row is filled before found is tested, so for an order not on file the
                    // fields are still read and the row is then dropped.
                    string strDate = objSalesorder.GetDataObject("OrderDate$");
                    string strOrderDate = "";
                    // An empty date leaves strOrderDate empty. Otherwise the first eight
                    // characters are split 4/2/2, so YYYYMMDD becomes YYYY-MM-DD. A non-empty
                    // value shorter than eight characters makes Substring throw
                    // ArgumentOutOfRangeException, which the catch rethrows.
                    if (strDate.Length > 0)
                    {
                        string year = strDate.Substring(0, 4);
                        string monthDay = strDate.Substring(4, 4);
                        strOrderDate = year + "-" + monthDay.Substring(0, 2) + "-" + monthDay.Substring(2, 2);
                    }

                    objSOrder.RefNumber = objSalesorder.GetDataObject("SalesOrderNo$");
                    objSOrder.CustomerNo = objSalesorder.GetDataObject("CustomerNo$");
                    objSOrder.OrderDate = strOrderDate;
                    if (found == 1)
                    {
                        objSalesorderList.Add(objSOrder);
                    }
                }

                return objSalesorderList;

            }
            catch (Exception)
            {
                // throw; rethrows the same exception with its original stack trace; the catch adds
                // nothing else.
                throw;
            }
        }
        /// <summary>
        /// Returns one row per line of the given order whose QuantityOrdered is not 0, each
        /// carrying the header beside the line's fields. An order whose lines all have quantity 0
        /// gives an empty list. If keying the order fails, ApplicationException is raised with the
        /// business object's sLastErrorMsg.
        /// </summary>
        public ArrayList GetSOLine(string strRefNumber, string strMarkupPriceField = "")
        {
            ArrayList objSalesorderList1 = new ArrayList();

            try
            {
                DispatchObject objScript = SageAuthentication.oScript;
                DispatchObject objSS = SageAuthentication.oSS;

                objSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                objSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (Int32)objSS.InvokeMethod("nLookupTask", "SO_SalesOrder_UI");
                Int32 success = (Int32)objSS.InvokeMethod("nSetProgram", iTaskHandle);

                using (DispatchObject objSalesorder = new DispatchObject(objScript.InvokeMethod("NewObject", "SO_SalesOrder_bus", objSS.GetObject())))
                {
                    objSalesorder.InvokeMethod("nSetKeyValue", "SalesOrderNo$", strRefNumber);
                    // This first keying loads the header record. Failure is decided by the two
                    // checks inside the next using block.
                    Int32 result = (Int32)objSalesorder.InvokeMethod("nSetKey");

                    object[] args = new object[] { "SalesOrderNo$", strRefNumber };
                    result = (Int32)objSalesorder.InvokeMethodByRef("nGetRecord", args);


                    // oLines is the line collection of objSalesorder. Its own using disposes this
                    // wrapper before the header object.
                    using (DispatchObject objLines = new DispatchObject(objSalesorder.GetProperty("oLines")))
                    {
                        // The order is keyed again here. A 0 from nSetKeyValue or nSetKey stops
                        // the read with ApplicationException carrying sLastErrorMsg, so callers
                        // see the business object's own message.
                        if ((int)objSalesorder.InvokeMethod("nSetKeyValue", "SalesOrderNo$", strRefNumber) == 0)
                            throw new ApplicationException((string)objSalesorder.GetProperty("sLastErrorMsg"));

                        if ((int)objSalesorder.InvokeMethod("nSetKey") == 0)
                            throw new ApplicationException((string)objSalesorder.GetProperty("sLastErrorMsg"));

                        // The do-while reads the first line before nEOF is tested, so the body
                        // runs once even when nEOF is already 1 after nMoveFirst.
                        objLines.InvokeMethod("nMoveFirst");

                        int end = (int)objLines.GetProperty("nEOF");
                        do
                        {
                            // Only lines whose SalesOrderNo$ equals the requested number in an
                            // exact, case-sensitive comparison become rows; other lines are
                            // stepped over.
                            if (objLines.GetDataObject("SalesOrderNo$") == strRefNumber)
                            {

                                clsSalesOrder objSOrder = new clsSalesOrder();
                                objSOrder.RefNumber = strRefNumber;
                                objSOrder.CustomerNo = objSalesorder.GetDataObject("CustomerNo$");
                                string _LookupKey = objSalesorder.GetDataObject("oCustomerChild$");
                                // ConvertDate's result is written with ToShortDateString, so the
                                // text follows the current culture, unlike GetSOList's dash form.
                                objSOrder.OrderDate = TextUtilities.ConvertDate(objSalesorder.GetDataObject("OrderDate$")).ToShortDateString();
                                objSOrder.OrderType = objSalesorder.GetDataObject("OrderType$");
                                objSOrder.ARDivisionNo = objSalesorder.GetDataObject("ARDivisionNo$");
                                objSOrder.BillToName = objSalesorder.GetDataObject("BillToName$");
                                objSOrder.OrderStatus = objSalesorder.GetDataObject("OrderStatus$");
                                objSOrder.TaxSchedule = objSalesorder.GetDataObject("TaxSchedule$");
                                objSOrder.CustomerPOLineNo = objSalesorder.GetDataObject("CustomerPONo$");
                                objSOrder.TermsCode = objSalesorder.GetDataObject("TermsCode$");
                                objSOrder.Salesperson = objSalesorder.GetDataObject("SalesPerson$");
                                objSOrder.TaxableAmt = objSalesorder.GetDataDecimalObject("TaxableAmt");
                                objSOrder.NonTaxableAmt = objSalesorder.GetDataDecimalObject("NonTaxableAmt");
                                objSOrder.FreightAmt = objSalesorder.GetDataDecimalObject("FreightAmt");
                                objSOrder.SalesTaxAmt = objSalesorder.GetDataDecimalObject("SalesTaxAmt");
                                objSOrder.DiscountAmt = objSalesorder.GetDataDecimalObject("DiscountAmt");
                                objSOrder.DepositAmt = objSalesorder.GetDataDecimalObject("DepositAmt");
                                // Two zeros go in front of the stored ship-to code, while
                                // LocationCode keeps the stored value unchanged.
                                objSOrder.ShipToCode = "00" + objSalesorder.GetDataObject("ShipToCode$");
                                objSOrder.LocationCode = objSalesorder.GetDataObject("ShipToCode$");
                                objSOrder.ShipToName = objSalesorder.GetDataObject("ShipToName$");
                                objSOrder.ShipAddressAddr1 = objSalesorder.GetDataObject("ShipToAddress1$");
                                objSOrder.ShipAddressAddr2 = objSalesorder.GetDataObject("ShipToAddress2$");
                                objSOrder.ShipAddressAddr3 = objSalesorder.GetDataObject("ShipToAddress3$");
                                objSOrder.ShipAddressCity = objSalesorder.GetDataObject("ShipToCity$");
                                objSOrder.ShipAddressCountry = objSalesorder.GetDataObject("ShipToCountry$");
                                objSOrder.ShipAddressState = objSalesorder.GetDataObject("ShipToState$");
                                objSOrder.ShipToZipcode = objSalesorder.GetDataObject("ShipToZipcode$");
                                objSOrder.BillToName = objSalesorder.GetDataObject("BillToName$");
                                objSOrder.BillAddressAddr1 = objSalesorder.GetDataObject("BillToAddress1$");
                                objSOrder.BillAddressAddr2 = objSalesorder.GetDataObject("BillToAddress2$");
                                objSOrder.BillToAddress3 = objSalesorder.GetDataObject("BillToAddress3$");
                                objSOrder.BillToCity = objSalesorder.GetDataObject("BillToCity$");
                                objSOrder.BillToCountry = objSalesorder.GetDataObject("BillToCountry$");
                                objSOrder.BillToState = objSalesorder.GetDataObject("BillToState$");
                                objSOrder.BillToZipcode = objSalesorder.GetDataObject("BillToZipcode$");
                                // Built from the ship-to values just set, not the bill-to ones.
                                objSOrder.citystatezip = objSOrder.ShipAddressCity + "," + objSOrder.ShipAddressState + "," + objSOrder.ShipToZipcode;
                                objSOrder.CustomerName = objSalesorder.GetDataObject("ShipToName$");
                                objSOrder.Comment = objSalesorder.GetDataObject("Comment$");
                                objSOrder.SalesOrderLineItemRefFullName = objLines.GetDataObject("ItemCode$");
                                objSOrder.SalesOrderLineDesc = objLines.GetDataObject("ItemCodeDesc$");
                                objSOrder.SalesOrderLineUnitOfMeasure = objLines.GetDataObject("UnitOfMeasure$");
                                // The quantities and the discount percent are stored as int,
                                // through GetDataNumericObject.
                                objSOrder.SalesOrderLineQuantity = objLines.GetDataNumericObject("QuantityOrdered");
                                objSOrder.SalesOrderLineQuantityShipped = objLines.GetDataNumericObject("QuantityShipped");
                                objSOrder.SalesOrderLineUnitPrice = objLines.GetDataDecimalObject("UnitPrice").ToString();
                                objSOrder.SalesOrderLineCommentText = objLines.GetDataObject("CommentText$");
                                objSOrder.SalesOrderLineDiscountPercent = objLines.GetDataNumericObject("LineDiscountPercent");
                                objSOrder.SalesOrderLineWarehouseCode = objLines.GetDataObject("WarehouseCode$");
                                objSOrder.SalesOrderLineSalesAcctKey = objLines.GetDataObject("SalesAcctKey$");
                                objSOrder.SalesOrderLineTaxClass = objLines.GetDataObject("TaxClass$");
                                objSOrder.QuantityBackordered = objLines.GetDataNumericObject("QuantityBackordered");
                                objSOrder.SalesOrderLineExtensionAmt = objLines.GetDataDecimalObject("ExtensionAmt");
                                // The markup comes from the instance this method runs on, not from
                                // the line record, so every row gets the same value.
                                objSOrder.SalesOrderLineMarkUpPrice = MarkUpPrice;

                                // Lines with QuantityOrdered 0 are read in full but not added. For
                                // example, three lines with quantities 5, 0 and 2 return two rows.
                                if (objSOrder.SalesOrderLineQuantity != 0) //QuantityOrdered
                                {
                                    objSalesorderList1.Add(objSOrder);
                                }
                            }
                            // The cursor advances and nEOF is re-read at the end of the body, so
                            // the loop stops right after the record on which nEOF becomes 1.
                            objLines.InvokeMethod("nMoveNext");
                            end = (int)objLines.GetProperty("nEOF");
                        }
                        while (end != 1);
                    }


                }

                return objSalesorderList1;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the same rows as GetSOLine for the given order. Instead of keying the order, it
        /// walks every sales order from the first under the SO_Shipping_Ui task. Its cost grows
        /// with the number of orders on file, and the walk runs to the end even after the match.
        /// </summary>
        public ArrayList GetSOShippmentLine(string strRefNumber)
        {
            ArrayList objSalesorderList1 = new ArrayList();

            try
            {
                DispatchObject objScript = SageAuthentication.oScript;
                DispatchObject objSS = SageAuthentication.oSS;

                objSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                objSS.InvokeMethod("nSetModule", "S/O");

                // This reader looks up SO_Shipping_Ui for nSetProgram, while the object it creates
                // is still SO_SalesOrder_bus.
                int iTaskHandle = (Int32)objSS.InvokeMethod("nLookupTask", "SO_Shipping_Ui");
                Int32 success = (Int32)objSS.InvokeMethod("nSetProgram", iTaskHandle);

                using (DispatchObject objSalesorder = new DispatchObject(objScript.InvokeMethod("NewObject", "SO_SalesOrder_bus", objSS.GetObject())))
                {
                    // No key is set: the header cursor starts at the first order, and each order's
                    // number is compared with strRefNumber.
                    objSalesorder.InvokeMethod("nMoveFirst");

                    int end = (int)objSalesorder.GetProperty("nEOF");
                    do
                    {
                        string batchNumber = objSalesorder.GetDataObject("SalesOrderNo$");

                        // A matching order opens its oLines; for other orders only the number is
                        // read.
                        if (batchNumber == strRefNumber)
                        {

                            // A new oLines wrapper is taken for each matching order and disposed
                            // before the header cursor moves on.
                            using (DispatchObject objLines = new DispatchObject(objSalesorder.GetProperty("oLines")))
                            {

                                objLines.InvokeMethod("nMoveFirst");

                                int end1 = (int)objLines.GetProperty("nEOF");
                                do
                                {
                                    // Each line's SalesOrderNo$ is tested again, so inside the
                                    // matching order a line carrying a different number is
                                    // skipped.
                                    if (objLines.GetDataObject("SalesOrderNo$") == strRefNumber)
                                    {

                                        clsSalesOrder objSOrder = new clsSalesOrder();
                                        // batchNumber equals strRefNumber on this path, so
                                        // RefNumber is the requested number.
                                        objSOrder.RefNumber = batchNumber;
                                        objSOrder.CustomerNo = objSalesorder.GetDataObject("CustomerNo$");
                                        string _LookupKey = objSalesorder.GetDataObject("oCustomerChild$");
                                        objSOrder.OrderDate = TextUtilities.ConvertDate(objSalesorder.GetDataObject("OrderDate$")).ToShortDateString();
                                        objSOrder.OrderType = objSalesorder.GetDataObject("OrderType$");
                                        objSOrder.ARDivisionNo = objSalesorder.GetDataObject("ARDivisionNo$");
                                        objSOrder.BillToName = objSalesorder.GetDataObject("BillToName$");
                                        objSOrder.OrderStatus = objSalesorder.GetDataObject("OrderStatus$");
                                        objSOrder.TaxSchedule = objSalesorder.GetDataObject("TaxSchedule$");
                                        objSOrder.CustomerPOLineNo = objSalesorder.GetDataObject("CustomerPONo$");
                                        objSOrder.TermsCode = objSalesorder.GetDataObject("TermsCode$");
                                        objSOrder.Salesperson = objSalesorder.GetDataObject("SalesPerson$");
                                        objSOrder.TaxableAmt = objSalesorder.GetDataDecimalObject("TaxableAmt");
                                        objSOrder.NonTaxableAmt = objSalesorder.GetDataDecimalObject("NonTaxableAmt");
                                        objSOrder.FreightAmt = objSalesorder.GetDataDecimalObject("FreightAmt");
                                        objSOrder.SalesTaxAmt = objSalesorder.GetDataDecimalObject("SalesTaxAmt");
                                        objSOrder.DiscountAmt = objSalesorder.GetDataDecimalObject("DiscountAmt");
                                        objSOrder.DepositAmt = objSalesorder.GetDataDecimalObject("DepositAmt");
                                        objSOrder.ShipToCode = "00" + objSalesorder.GetDataObject("ShipToCode$");
                                        objSOrder.LocationCode = objSalesorder.GetDataObject("ShipToCode$");
                                        objSOrder.ShipToName = objSalesorder.GetDataObject("ShipToName$");
                                        objSOrder.ShipAddressAddr1 = objSalesorder.GetDataObject("ShipToAddress1$");
                                        objSOrder.ShipAddressAddr2 = objSalesorder.GetDataObject("ShipToAddress2$");
                                        objSOrder.ShipAddressAddr3 = objSalesorder.GetDataObject("ShipToAddress3$");
                                        objSOrder.ShipAddressCity = objSalesorder.GetDataObject("ShipToCity$");
                                        objSOrder.ShipAddressCountry = objSalesorder.GetDataObject("ShipToCountry$");
                                        objSOrder.ShipAddressState = objSalesorder.GetDataObject("ShipToState$");
                                        objSOrder.ShipToZipcode = objSalesorder.GetDataObject("ShipToZipcode$");
                                        objSOrder.BillToName = objSalesorder.GetDataObject("BillToName$");
                                        objSOrder.BillAddressAddr1 = objSalesorder.GetDataObject("BillToAddress1$");
                                        objSOrder.BillAddressAddr2 = objSalesorder.GetDataObject("BillToAddress2$");
                                        objSOrder.BillToAddress3 = objSalesorder.GetDataObject("BillToAddress3$");
                                        objSOrder.BillToCity = objSalesorder.GetDataObject("BillToCity$");
                                        objSOrder.BillToCountry = objSalesorder.GetDataObject("BillToCountry$");
                                        objSOrder.BillToState = objSalesorder.GetDataObject("BillToState$");
                                        objSOrder.BillToZipcode = objSalesorder.GetDataObject("BillToZipcode$");
                                        objSOrder.citystatezip = objSOrder.ShipAddressCity + "," + objSOrder.ShipAddressState + "," + objSOrder.ShipToZipcode;
                                        objSOrder.CustomerName = objSalesorder.GetDataObject("ShipToName$");
                                        objSOrder.Comment = objSalesorder.GetDataObject("Comment$");
                                        objSOrder.SalesOrderLineItemRefFullName = objLines.GetDataObject("ItemCode$");
                                        objSOrder.SalesOrderLineDesc = objLines.GetDataObject("ItemCodeDesc$");
                                        objSOrder.SalesOrderLineUnitOfMeasure = objLines.GetDataObject("UnitOfMeasure$");
                                        objSOrder.SalesOrderLineQuantity = objLines.GetDataNumericObject("QuantityOrdered");
                                        objSOrder.SalesOrderLineQuantityShipped = objLines.GetDataNumericObject("QuantityShipped");
                                        objSOrder.SalesOrderLineUnitPrice = objLines.GetDataDecimalObject("UnitPrice").ToString();
                                        objSOrder.SalesOrderLineCommentText = objLines.GetDataObject("CommentText$");
                                        objSOrder.SalesOrderLineDiscountPercent = objLines.GetDataNumericObject("LineDiscountPercent");
                                        objSOrder.SalesOrderLineWarehouseCode = objLines.GetDataObject("WarehouseCode$");
                                        objSOrder.SalesOrderLineSalesAcctKey = objLines.GetDataObject("SalesAcctKey$");
                                        objSOrder.SalesOrderLineTaxClass = objLines.GetDataObject("TaxClass$");
                                        objSOrder.QuantityBackordered = objLines.GetDataNumericObject("QuantityBackordered");
                                        objSOrder.SalesOrderLineExtensionAmt = objLines.GetDataDecimalObject("ExtensionAmt");
                                        objSOrder.SalesOrderLineMarkUpPrice = MarkUpPrice;


                                        if (objSOrder.SalesOrderLineQuantity != 0) //QuantityOrdered
                                        {
                                            objSalesorderList1.Add(objSOrder);
                                        }
                                    }
                                    objLines.InvokeMethod("nMoveNext");
                                    end1 = (int)objLines.GetProperty("nEOF");
                                }
                                while (end1 != 1);
                            }
                        }
                        // The header cursor moves only after the inner line loop has finished with
                        // the current order.
                        objSalesorder.InvokeMethod("nMoveNext");
                        end = (int)objSalesorder.GetProperty("nEOF");
                    }
                    while (end != 1);
                }

                return objSalesorderList1;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns rows only for lines of the given order whose ItemCode$ equals
        /// strCustomerRefFullName. Each row carries the header fields and a RoutingNo looked up
        /// from the item records. An item that appears on two lines gives two rows.
        /// </summary>
        public ArrayList GetSOLine(string lstrQuantityonLabel, string strRefNumber, string strSalesOrderTxnLineID, DateTime dtTransactionDate, string strCustomerRefFullName, string strCompanyName, string strQtypercontainerfield, out Dictionary<string, string> pobjItemExtensions)
        {
            ArrayList objSalesorderLine = new ArrayList();
            Dictionary<string, string> objItemExtensions = new Dictionary<string, string>();

            try
            {
                DispatchObject objScript = SageAuthentication.oScript;
                DispatchObject objSS = SageAuthentication.oSS;

                objSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                objSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (Int32)objSS.InvokeMethod("nLookupTask", "SO_SalesOrder_UI");
                Int32 success = (Int32)objSS.InvokeMethod("nSetProgram", iTaskHandle);

                using (DispatchObject objSalesorder = new DispatchObject(objScript.InvokeMethod("NewObject", "SO_SalesOrder_bus", objSS.GetObject())))
                {
                    objSalesorder.InvokeMethod("nSetKeyValue", "SalesOrderNo$", strRefNumber);
                    Int32 result = (Int32)objSalesorder.InvokeMethod("nSetKey");

                    object[] args = new object[] { "SalesOrderNo$", strRefNumber };
                    result = (Int32)objSalesorder.InvokeMethodByRef("nGetRecord", args);

                    // The order number comes from the loaded record, so rows carry the number as
                    // stored rather than the argument text.
                    string strSOrderNo = objSalesorder.GetDataObject("SalesOrderNo$");
                    using (DispatchObject objLines = new DispatchObject(objSalesorder.GetProperty("oLines")))
                    {
                        // As in the one-argument GetSOLine, a 0 from keying raises
                        // ApplicationException with sLastErrorMsg before any line is read.
                        if ((int)objSalesorder.InvokeMethod("nSetKeyValue", "SalesOrderNo$", strRefNumber) == 0)
                            throw new ApplicationException((string)objSalesorder.GetProperty("sLastErrorMsg"));

                        if ((int)objSalesorder.InvokeMethod("nSetKey") == 0)
                            throw new ApplicationException((string)objSalesorder.GetProperty("sLastErrorMsg"));

                        objLines.InvokeMethod("nMoveFirst");

                        int iEOF = (int)objLines.GetProperty("nEOF");
                        do
                        {
                            string strItemCode = objLines.GetDataObject("ItemCode$");
                            // An exact string match is used, so an item code that differs only in
                            // letter case matches nothing.
                            if (strCustomerRefFullName == strItemCode)
                            {

                                clsSalesOrder objSOrder = new clsSalesOrder();
                                objSOrder.RefNumber = strSOrderNo;
                                objSOrder.CustomerNo = objSalesorder.GetDataObject("CustomerNo$");
                                objSOrder.OrderDate = TextUtilities.ConvertDate(objSalesorder.GetDataObject("OrderDate$")).ToShortDateString();
                                objSOrder.OrderType = objSalesorder.GetDataObject("OrderType$");
                                objSOrder.ARDivisionNo = objSalesorder.GetDataObject("ARDivisionNo$");
                                objSOrder.BillToName = objSalesorder.GetDataObject("BillToName$");
                                objSOrder.OrderStatus = objSalesorder.GetDataObject("OrderStatus$");
                                objSOrder.TaxSchedule = objSalesorder.GetDataObject("TaxSchedule$");
                                objSOrder.CustomerPOLineNo = objSalesorder.GetDataObject("CustomerPONo$");
                                objSOrder.TermsCode = objSalesorder.GetDataObject("TermsCode$");
                                objSOrder.Salesperson = objSalesorder.GetDataObject("SalesPerson$");
                                objSOrder.TaxableAmt = objSalesorder.GetDataDecimalObject("TaxableAmt");
                                objSOrder.NonTaxableAmt = objSalesorder.GetDataDecimalObject("NonTaxableAmt");
                                objSOrder.FreightAmt = objSalesorder.GetDataDecimalObject("FreightAmt");
                                objSOrder.SalesTaxAmt = objSalesorder.GetDataDecimalObject("SalesTaxAmt");
                                objSOrder.DiscountAmt = objSalesorder.GetDataDecimalObject("DiscountAmt");
                                objSOrder.DepositAmt = objSalesorder.GetDataDecimalObject("DepositAmt");
                                objSOrder.ShipToCode = "00" + objSalesorder.GetDataObject("ShipToCode$");
                                objSOrder.LocationCode = objSalesorder.GetDataObject("ShipToCode$");
                                objSOrder.ShipToName = objSalesorder.GetDataObject("ShipToName$");
                                objSOrder.ShipAddressAddr1 = objSalesorder.GetDataObject("ShipToAddress1$");
                                objSOrder.ShipAddressAddr2 = objSalesorder.GetDataObject("ShipToAddress2$");
                                objSOrder.ShipAddressAddr3 = objSalesorder.GetDataObject("ShipToAddress3$");
                                objSOrder.ShipAddressCity = objSalesorder.GetDataObject("ShipToCity$");
                                objSOrder.ShipAddressCountry = objSalesorder.GetDataObject("ShipToCountry$");
                                objSOrder.ShipAddressState = objSalesorder.GetDataObject("ShipToState$");
                                objSOrder.ShipToZipcode = objSalesorder.GetDataObject("ShipToZipcode$");
                                objSOrder.CustomerName = objSalesorder.GetDataObject("ShipToName$");
                                objSOrder.Comment = objSalesorder.GetDataObject("Comment$");
                                
                                objSOrder.BillToName = objSalesorder.GetDataObject("BillToName$");
                                objSOrder.BillAddressAddr1 = objSalesorder.GetDataObject("BillToAddress1$");
                                objSOrder.BillAddressAddr2 = objSalesorder.GetDataObject("BillToAddress2$");
                                objSOrder.BillToAddress3 = objSalesorder.GetDataObject("BillToAddress3$");
                                objSOrder.BillToCity = objSalesorder.GetDataObject("BillToCity$");
                                objSOrder.BillToCountry = objSalesorder.GetDataObject("BillToCountry$");
                                objSOrder.BillToState = objSalesorder.GetDataObject("BillToState$");
                                objSOrder.BillToZipcode = objSalesorder.GetDataObject("BillToZipcode$");
                                
                                objSOrder.citystatezip = objSOrder.ShipAddressCity + "," + objSOrder.ShipAddressState + "," + objSOrder.ShipToZipcode;
                                objSOrder.SalesOrderLineItemRefFullName = objLines.GetDataObject("ItemCode$");
                                objSOrder.SalesOrderLineDesc = objLines.GetDataObject("ItemCodeDesc$");
                                objSOrder.SalesOrderLineUnitOfMeasure = objLines.GetDataObject("UnitOfMeasure$");
                                objSOrder.SalesOrderLineQuantity = objLines.GetDataNumericObject("QuantityOrdered");
                                objSOrder.SalesOrderLineQuantityShipped = objLines.GetDataNumericObject("QuantityShipped");
                                objSOrder.SalesOrderLineUnitPrice = objLines.GetDataDecimalObject("UnitPrice").ToString();
                                objSOrder.SalesOrderLineCommentText = objLines.GetDataObject("CommentText$");
                                objSOrder.SalesOrderLineDiscountPercent = objLines.GetDataNumericObject("LineDiscountPercent");
                                objSOrder.SalesOrderLineWarehouseCode = objLines.GetDataObject("WarehouseCode$");
                                objSOrder.SalesOrderLineSalesAcctKey = objLines.GetDataObject("SalesAcctKey$");
                                objSOrder.SalesOrderLineTaxClass = objLines.GetDataObject("TaxClass$");
                                objSOrder.QuantityBackordered = objLines.GetDataNumericObject("QuantityBackordered");
                                objSOrder.SalesOrderLineExtensionAmt = objLines.GetDataDecimalObject("ExtensionAmt");

                                //Get routing number from the item code
                                if (!string.IsNullOrWhiteSpace(objSOrder.SalesOrderLineItemRefFullName))
                                {
                                    // A fresh CI_ItemCode_Svc object is opened for every matching
                                    // line and walked from its first record until ItemCode$
                                    // matches, so each lookup scans the item records. If no item
                                    // matches, RoutingNo stays null.
                                    using (DispatchObject Lines = new DispatchObject(objScript.InvokeMethod("NewObject", "CI_ItemCode_Svc", objSS.GetObject())))
                                    {
                                        Lines.InvokeMethod("nMoveFirst");
                                        int linesEOF = (int)Lines.GetProperty("nEOF");
                                        do
                                        {
                                            if (Lines.GetDataObject("ItemCode$") == objSOrder.SalesOrderLineItemRefFullName)
                                            {
                                                // Cleaning runs in two steps.
                                                // RemoveSpecialCharacters keeps only letters,
                                                // digits, underscore and dot; then whitespace and
                                                // slashes are removed. For example, "R 12/3-A"
                                                // becomes "R123A", already in the first step.
                                                objSOrder.RoutingNo = System.Text.RegularExpressions.Regex.Replace(RemoveSpecialCharacters(Lines.GetDataObject("RoutingNo").ToString()), @"\s+", "").Replace("/", "");
                                                // break leaves the item loop at the first match
                                                // without advancing the cursor.
                                                break;
                                            }
                                            Lines.InvokeMethod("nMoveNext");
                                            linesEOF = (int)Lines.GetProperty("nEOF");
                                        }
                                        while (linesEOF != 1);
                                    }
                                }

                                // The zero-quantity test runs after the routing lookup, so a line
                                // with QuantityOrdered 0 still costs an item scan before it is
                                // dropped.
                                if (objSOrder.SalesOrderLineQuantity != 0) //QuantityOrdered
                                {
                                    objSalesorderLine.Add(objSOrder);
                                }
                            }
                            objLines.InvokeMethod("nMoveNext");
                            iEOF = (int)objLines.GetProperty("nEOF");
                        }
                        while (iEOF != 1);
                    }
                }
                // pobjItemExtensions receives the dictionary created at the start. Nothing is
                // added to it, so callers get an empty, non-null dictionary.
                pobjItemExtensions = objItemExtensions;


                return objSalesorderLine;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes every run of characters other than ASCII letters, digits, underscore and dot, so
        /// "A-1 b/2" becomes "A1b2" and accented letters are dropped too. A null str makes
        /// Regex.Replace throw ArgumentNullException.
        /// </summary>
        public string RemoveSpecialCharacters(string str)
        {
            return System.Text.RegularExpressions.Regex.Replace(str, "[^a-zA-Z0-9_.]+", "", System.Text.RegularExpressions.RegexOptions.Compiled);
        }

        /// <summary>
        /// Returns what GetSOLine returns for the order with an empty markup field argument.
        /// pobjItemExtensions is set to null, so callers must test it for null before use.
        /// </summary>
        public ArrayList GetSOPackagingLine(string strRefNumber, out List<Itemcustomfields> pobjItemExtensions)
        {
            ArrayList objSalesorderLine = new ArrayList();
            Dictionary<string, string> objLabelFormat = new Dictionary<string, string>();
            List<Itemcustomfields> objitemscustlist = new List<Itemcustomfields>();

            try
            {
                // The out parameter is assigned before the call, so it is set on every normal
                // return.
                pobjItemExtensions = null;
                return GetSOLine(strRefNumber, "");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns null for any item name; callers must handle null rather than an empty
        /// dictionary.
        /// </summary>
        public Dictionary<string, string> GetSalesOrderCustomerCustomField(string pstrItemName)
        {
            return null;
        }

        /// <summary>
        /// Flattens the line rows of every order dated within the range into one list, ordered as
        /// GetSalesOrderNumbers returns the numbers. Each order goes through GetSOLine, which
        /// repeats the session setup and opens a new business object per order. The out dictionary
        /// is the empty one created here.
        /// </summary>
        public ArrayList GetFilterSalesOrderForPrint(string strstartdate, string strenddate, out Dictionary<string, string> pobjItemExtensions)
        {
            ArrayList objSalesorderList = new ArrayList();
            Dictionary<string, string> objItemExtensions = new Dictionary<string, string>();

            try
            {
                pobjItemExtensions = objItemExtensions;
                foreach (string strSalesOrderNo in GetSalesOrderNumbers(strstartdate, strenddate))
                {
                    // Each row's markup comes from this instance's MarkUpPrice, and an order whose
                    // lines all have quantity 0 adds nothing.
                    objSalesorderList.AddRange(GetSOLine(strSalesOrderNo));
                }
                return objSalesorderList;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns one header row (number, customer and date) per order dated within the range,
        /// calling GetSOList for each number. The two date strings are parsed by
        /// GetSalesOrderNumbers.
        /// </summary>
        public ArrayList GetFilteredSalesOrders(string pInvfromdate, string pInvtodate)
        {
            ArrayList objSalesorders = new ArrayList();

            try
            {
                foreach (string strSalesOrderNo in GetSalesOrderNumbers(pInvfromdate, pInvtodate))
                {
                    // GetSOList returns an empty list for an order it does not find, so such a
                    // number adds nothing.
                    objSalesorders.AddRange(GetSOList(strSalesOrderNo));
                }
                return objSalesorders;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The numbers of the sales orders whose OrderDate$ is from the from-date to the to-date,
        /// both included, the range the invoice readers use.
        /// </summary>
        private List<string> GetSalesOrderNumbers(string pstrfromdate, string pstrtodate)
        {
            List<string> lstSalesOrderNo = new List<string>();
            // Unlike the public readers, this method has no try/catch, so exceptions pass straight
            // to its callers, whose catch rethrows them.
            DispatchObject objScript = SageAuthentication.oScript;
            DispatchObject objSS = SageAuthentication.oSS;
            objSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
            objSS.InvokeMethod("nSetModule", "S/O");
            int iTaskHandle = (Int32)objSS.InvokeMethod("nLookupTask", "SO_SalesOrder_UI");
            objSS.InvokeMethod("nSetProgram", iTaskHandle);
            using (DispatchObject objSalesorder = new DispatchObject(objScript.InvokeMethod("NewObject", "SO_SalesOrder_bus", objSS.GetObject())))
            {
                // Walks every order from the first. The do-while reads the first record before
                // nEOF is checked.
                objSalesorder.InvokeMethod("nMoveFirst");
                int end = (int)objSalesorder.GetProperty("nEOF");
                do
                {
                    // Both bounds are parsed with Convert.ToDateTime in the current culture on
                    // every pass. An unparseable string throws FormatException. A null bound
                    // becomes DateTime.MinValue, so a null from-date sets no lower limit.
                    DateTime dtOrderDate = TextUtilities.ConvertDate(objSalesorder.GetDataObject("OrderDate$"));
                    if (dtOrderDate >= Convert.ToDateTime(pstrfromdate) && dtOrderDate <= Convert.ToDateTime(pstrtodate))
                    {
                        // The number is read from the same record whose date was just tested,
                        // before the cursor moves.
                        lstSalesOrderNo.Add(objSalesorder.GetDataObject("SalesOrderNo$"));
                    }
                    objSalesorder.InvokeMethod("nMoveNext");
                    end = (int)objSalesorder.GetProperty("nEOF");
                }
                while (end != 1);
            }
            // Numbers come back in cursor order. A from-date later than the to-date matches
            // nothing and gives an empty list.
            return lstSalesOrderNo;
        }
    }

    /// <summary>
    /// Holds one item custom field as four strings: the reference number, the item name, a key and
    /// its value. The backing fields start as string.Empty before the constructor assigns them.
    /// </summary>
    public class Itemcustomfields
    {
        private string _strCustItemRefNo = string.Empty;
        private string _strCustItemRefFullName = string.Empty;
        private string _strCustItemkey = string.Empty;
        private string _strCustItemkeyvalue = string.Empty;

        public String CustItemRefFullName
        {
            get { return _strCustItemRefFullName; }
            // Keeps only the text after the last colon, so "A:B:C" stores "C". A value with no
            // colon is kept whole, since LastIndexOf gives -1 and the cut starts at 0. "A:" stores
            // an empty string, and a null value throws NullReferenceException.
            set { _strCustItemRefFullName = value.Substring(value.LastIndexOf(':') + 1); }
        }

        public String CustItemRefNumber
        {
            get { return _strCustItemRefNo; }
            set { _strCustItemRefNo = value; }
        }

        public String CustItemkey
        {
            get { return _strCustItemkey; }
            set { _strCustItemkey = value; }
        }

        public string CustItemkeyvalue
        {
            get { return _strCustItemkeyvalue; }
            set { _strCustItemkeyvalue = value; }
        }

        /// <summary>
        /// Assigns through the property setters, so itemname is cut after its last colon here too,
        /// and a null itemname throws.
        /// </summary>
        public Itemcustomfields(string refnumber, string itemname, string keyname, string keyval)
        {
            CustItemRefNumber = refnumber;
            CustItemRefFullName = itemname;
            CustItemkey = keyname;
            CustItemkeyvalue = keyval;
        }
    }
}
