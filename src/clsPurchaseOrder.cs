/*
 * Reads purchase orders from the Sage business object layer through the shared script and session
 * objects held by SageAuthentication, and turns them into flat clsPurchaseOrder records that can
 * carry both header and line fields. GetPOList and GetPOLine each prepare the session for the P/O
 * module, create a PO_PurchaseOrder_bus object, key it by order number and read the record.
 * GetPOList returns at most one header entry, while GetPOLine walks the order's lines and copies
 * the header into every line entry it keeps. GetMulitiplePO wraps GetPOList for the label flow,
 * and FilterReceiptTransDate holds a single date.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using System.Reflection;
using System.Linq;
namespace OBLENIA
{
    /// <summary>
    /// One instance serves either as a header-only record (built by GetPOList) or as a
    /// header-plus-line record (built by GetPOLine). The query methods build fresh instances for
    /// their results and leave the properties of the instance they are called on untouched.
    /// </summary>
    public class clsPurchaseOrder
    {
        #region Properties
        public string RefNumber { get; set; }
        public string TxnDate { get; set; }
        public string ShipDate { get; set; }
        public string PurchaseName { get; set; }
        public string OrderType { get; set; }
        public string APDivisionNo { get; set; }
        public string VendorName { get; set; }
        public string OrderStatus { get; set; }
        /// <summary>
        /// The amount fields are filled from the business object's numeric columns only by
        /// GetPOLine; entries from GetPOList leave them at zero.
        /// </summary>
        public decimal NonTaxablePurchasesAmt { get; set; }
        public decimal TaxableAmt { get; set; }
        public decimal NonTaxableAmt { get; set; }
        public decimal SalesTaxAmt { get; set; }
        public decimal FreightAmt { get; set; }
        public decimal PrepaidAmt { get; set; }
        public decimal PrepaidFreightAmt { get; set; }
        public decimal InvoicedAmt { get; set; }
        public decimal ReceivedAmt { get; set; }
        public decimal FreightSalesTaxInvAmt { get; set; }
        public decimal BackOrderLostAmt { get; set; }
        public string Terms { get; set; }
        public string TermsCode { get; set; }
        public string WarehouseCode { get; set; }
        public string Comment { get; set; }
        public string TermsCodeDesc { get; set; }
        public string PurchaseOrderCustomer { get; set; }
        public string ShipAddressAddr1 { get; set; }
        public string ShipAddressAddr2 { get; set; }
        public string ShipAddressAddr3 { get; set; }
        public string ShipAddressCity { get; set; }
        public string ShipAddressState { get; set; }
        public string ShipAddressAddrPostalCode { get; set; }
        public string ShipAddressCountry { get; set; }
        public string BillToName { get; set; }
        public string BillAddressAddr1 { get; set; }
        public string BillAddressAddr2 { get; set; }
        public string BillToAddress3 { get; set; }
        public string BillToCity { get; set; }
        public string BillToState { get; set; }
        public string BillToZipcode { get; set; }
        public string BillToCountry { get; set; }
        /// <summary>
        /// Built by GetPOLine from the ship-to city, state and postal code, joined by bare commas.
        /// </summary>
        public string cityStateZip { get; set; }
        public string PurchaseOrderLineItemRefFullName { get; set; }
        public string PurchaseOrderLineDesc { get; set; }
        public string PurchaseOrderLineUnitOfMeasure { get; set; }
        public string PurchaseOrderLinePurchasesAcctKey { get; set; }
        /// <summary>
        /// Set from QuantityOrdered, falling back to the line's MasterOriginalQty when that reads
        /// zero; see GetPOLine.
        /// </summary>
        public int PurchaseOrderLineQuantity { get; set; }
        public int PurchaseOrderLineQuantityShipped { get; set; }
        public string PurchaseOrderLineCommentText { get; set; }
        public string PurchaseOrderLineTxnLineID { get; set; }
        public int Qty { get; set; }
        public long TransID { get; set; }
        public int PurchaseOrderLineNo { get; set; }
        public string PurchaseOrderLineKey { get; set; }
        public string PurchaseOrderLineSGCItemCode { get; set; }
        public string PurchaseOrderLineCustItemNo { get; set; }
        public string PurchaseOrderLineMFGCode { get; set; }
        public string PurchaseOrderLineCustomerItemCode { get; set; }
        public decimal PurchaseOrderLineUnitPrice { get; set; }
        public decimal PurchaseOrderLineRetailPrice { get; set; }
        public string PurchaseOrderLineTaxClass { get; set; }
        public string PurchaseOrderLineUseTax { get; set; }
        /// <summary>
        /// Filled from the line's UnitCost column.
        /// </summary>
        public decimal PurchaseOrderLineRate { get; set; }
        public int QuantityBackordered { get; set; }
        public decimal PurchaseOrderLineAmount { get; set; }
        public string PurchaseOrderLineRequiredDate { get; set; }
        public int PurchaseOrderLineDiscountPercent { get; set; }
        /// <summary>
        /// Wraps _intrecount, which starts at zero; nothing in this class changes it.
        /// </summary>
        public int Reccount { get => _intrecount; set => _intrecount = value; }
        #endregion

        private int _intrecount = 0;
        private int _intcalcount = 0;

        #region "PURCHASEORDER Quick Query"
        /// <summary>
        /// Get list of Purchase Orders from Bus Object rather than using ODBC Query
        /// </summary>
        /// <param name="strRefNumber"></param>
        /// <returns></returns>
        public ArrayList GetPOList(string strRefNumber)
        {
            // Stays empty unless nSetKey returns 1, so an order number that is not on file yields
            // an empty list rather than an exception.
            ArrayList poList = new ArrayList();



            try
            {
                DispatchObject scriptObj = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;

                // Before the business object is created, the shared session is dated today in
                // yyyyMMdd form, set to the P/O module and given the purchase order UI task as its
                // program. These steps run again on every call.
                _ = (int)oSS.InvokeMethod("nSetDate", new object[] { "P/O", DateTime.Now.ToString("yyyyMMdd") });
                _ = (int)oSS.InvokeMethod("nSetModule", new object[] { "P/O" });
                int nTaskID = (int)oSS.InvokeMethod("nLookupTask", new object[] { "PO_PurchaseOrder_UI" });
                int nRet = (int)oSS.InvokeMethod("nSetProgram", new object[] { nTaskID });

                // NewObject builds the business object against the session's underlying object.
                // The using block disposes the wrapper when the read ends, including when an
                // exception leaves the block.
                using (var o = new DispatchObject(scriptObj.InvokeMethod("NewObject", new object[] { "PO_PurchaseOrder_bus", oSS.GetObject() })))
                {

                    // The key value is set and the record is read by purchase order number. nSetKey
                    // gives 1 for an order on file; an unknown number yields no entry.
                    o.InvokeMethod("nSetKeyValue", new object[] { "PurchaseOrderNo$", strRefNumber });
                    int nSetKey = (int)o.InvokeMethod("nSetKey");

                    object[] oparams = new object[] { "PurchaseOrderNo$", strRefNumber };
                    // nGetRecord receives its arguments by reference through the object array. Its
                    // return code is discarded, and the fields below are read whatever it
                    // returned.
                    _ = (int)o.InvokeMethodByRef("nGetRecord", oparams);



                    // At most one header entry is built per call.
                    clsPurchaseOrder po = new clsPurchaseOrder();
                    po.RefNumber = o.GetDataObject("PurchaseOrderNo$");

                    // VendorName and PurchaseName are both read from the same PurchaseName$
                    // column.
                    po.VendorName = o.GetDataObject("PurchaseName$");

                    // An eight-digit yyyyMMdd value is reshaped to yyyy-MM-dd, e.g. "12345678"
                    // becomes "1234-56-78". An empty value gives an empty TxnDate. A non-empty
                    // value must hold at least eight characters, or Substring throws and the
                    // exception reaches the caller.
                    string txndate = o.GetDataObject("PurchaseOrderDate$");
                    string txn = string.Empty;
                    if (txndate.Length > 0)
                    {
                        string year = txndate.Substring(0, 4);
                        string monthDay = txndate.Substring(4, 4);
                        txn = year + "-" + monthDay.Substring(0, 2) + "-" + monthDay.Substring(2, 2);
                    }
                    po.TxnDate = txn;

                    po.PurchaseName = o.GetDataObject("PurchaseName$");
                    po.OrderType = o.GetDataObject("OrderType$");
                    po.APDivisionNo = o.GetDataObject("APDivisionNo$");
                    po.OrderStatus = o.GetDataObject("OrderStatus$");

                    // The fields above are read before this check, but the entry is kept only when
                    // the key was found.
                    if (nSetKey == 1)
                    {
                        poList.Add(po);
                    }

                }
                return poList;

            }
            catch (Exception e)
            {
                // The bare throw rethrows with the original stack trace; the catch adds no
                // handling of its own.
                throw;
            }
        }

        /// <summary>
        /// Lists the lines of one order as clsPurchaseOrder entries, each also carrying the order's
        /// header fields. An empty itemCode keeps every line; a non-empty one keeps only lines
        /// whose ItemCode$ matches exactly, with case sensitivity.
        /// </summary>
        public ArrayList GetPOLine(string strRefNumber, string itemCode = "")
        {
            ArrayList poList = new ArrayList();




            try
            {
                DispatchObject scriptObj = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;

                // Same session preparation as GetPOList, repeated because each method sets up the
                // shared session itself.
                _ = (int)oSS.InvokeMethod("nSetDate", new object[] { "P/O", DateTime.Now.ToString("yyyyMMdd") });
                _ = (int)oSS.InvokeMethod("nSetModule", new object[] { "P/O" });
                int nTaskID = (int)oSS.InvokeMethod("nLookupTask", new object[] { "PO_PurchaseOrder_UI" });
                int nRet = (int)oSS.InvokeMethod("nSetProgram", new object[] { nTaskID });

                using (var o = new DispatchObject(scriptObj.InvokeMethod("NewObject", new object[] { "PO_PurchaseOrder_bus", oSS.GetObject() })))
                {

                    o.InvokeMethod("nSetKeyValue", new object[] { "PurchaseOrderNo$", strRefNumber });
                    int nSetKey = (int)o.InvokeMethod("nSetKey");

                    object[] oparams = new object[] { "PurchaseOrderNo$", strRefNumber };
                    _ = (int)o.InvokeMethodByRef("nGetRecord", oparams);

                    string batchNo = o.GetDataObject("BatchNo$");

                    string RefNumber = o.GetDataObject("PurchaseOrderNo$");

                    /************************Quering Item in the Purchase Order Lines Below****************/
                    using (var oLines = new DispatchObject(o.GetProperty("oLines")))
                    {
                        // Unlike the first key calls, these two are checked. A return of zero from
                        // either throws an ApplicationException that carries the object's last
                        // error message.
                        if ((int)o.InvokeMethod("nSetKeyValue", new object[2] { "PurchaseOrderNo$", strRefNumber }) == 0)
                        {
                            throw new ApplicationException((string)o.GetProperty("sLastErrorMsg"));
                        }
                        if ((int)o.InvokeMethod("nSetKey") == 0)
                        {
                            throw new ApplicationException((string)o.GetProperty("sLastErrorMsg"));
                        }

                        // Positions the cursor on the first line. Because the loop is a do-while,
                        // its body runs once before nEOF is tested, so the first position is
                        // always read.
                        oLines.InvokeMethod("nMoveFirst");


                        int nEOF = (int)oLines.GetProperty("nEOF");

                        do
                        {
                            string sItem = oLines.GetDataObject("ItemCode$");

                            // String equality is ordinal here, so "abc" does not match an item
                            // coded "ABC".
                            if (itemCode == sItem || itemCode == String.Empty)
                            {
                                clsPurchaseOrder po = new clsPurchaseOrder();
                                po.RefNumber = o.GetDataObject("PurchaseOrderNo$");
                                po.VendorName = o.GetDataObject("PurchaseName$"); 
                                string txndate = o.GetDataObject("PurchaseOrderDate$");
                                string txn = string.Empty;
                                if (txndate.Length > 0)
                                {
                                    string year = txndate.Substring(0, 4);
                                    string monthDay = txndate.Substring(4, 4);
                                    txn = year + "-" + monthDay.Substring(0, 2) + "-" + monthDay.Substring(2, 2);
                                }
                                po.TxnDate = txn;
                                // ToShortDateString uses the current culture's short date pattern,
                                // so the same order can produce different ShipDate text on
                                // machines with different regional settings.
                                po.ShipDate = TextUtilities.ConvertDate(o.GetDataObject("CompletionDate$")).ToShortDateString(); 
                                po.PurchaseName = o.GetDataObject("PurchaseName$");
                                po.OrderType = o.GetDataObject("OrderType$");
                                po.APDivisionNo = o.GetDataObject("APDivisionNo$");
                                po.OrderStatus = o.GetDataObject("OrderStatus$");
                                // The header totals are copied into every kept line entry. An
                                // order with three kept lines therefore carries its FreightAmt
                                // three times across the list.
                                po.NonTaxablePurchasesAmt  = o.GetDataDecimalObject("NonTaxablePurchasesAmt");
                                po.TermsCode = o.GetDataObject("TermsCode$");
                                po.ReceivedAmt = o.GetDataDecimalObject("ReceivedAmt");
                                po.InvoicedAmt = o.GetDataDecimalObject("InvoicedAmt");
                                po.TaxableAmt = o.GetDataDecimalObject("TaxableAmt");
                                po.NonTaxableAmt = o.GetDataDecimalObject("NonTaxableAmt");
                                po.FreightAmt = o.GetDataDecimalObject("FreightAmt");
                                po.SalesTaxAmt = o.GetDataDecimalObject("SalesTaxAmt");
                                po.FreightSalesTaxInvAmt = o.GetDataDecimalObject("FreightSalesTaxInvAmt");
                                po.BackOrderLostAmt = o.GetDataDecimalObject("BackOrderLostAmt");
                                po.PrepaidAmt = o.GetDataDecimalObject("PrepaidAmt");
                                po.PrepaidFreightAmt = o.GetDataDecimalObject("PrepaidFreightAmt");
                                po.WarehouseCode = o.GetDataObject("WarehouseCode$");
                                po.Comment = o.GetDataObject("Comment$");
                                po.TermsCodeDesc = o.GetDataObject("TermsCodeDesc$");
                                po.PurchaseOrderCustomer = o.GetDataObject("ShipToName$"); //Customer Name=>ShipToName
                                po.ShipAddressAddr1 = o.GetDataObject("ShipToAddress1$");
                                po.ShipAddressAddr2 = o.GetDataObject("ShipToAddress2$");
                                po.ShipAddressAddr3 = o.GetDataObject("ShipToAddress3$");
                                po.ShipAddressCity = o.GetDataObject("ShipToCity$");
                                po.ShipAddressCountry = o.GetDataObject("ShipToCountry$");
                                po.ShipAddressState = o.GetDataObject("ShipToState$");
                                po.ShipAddressAddrPostalCode = o.GetDataObject("ShipToZipcode$");
                                po.BillToName = o.GetDataObject("BillToName$");
                                po.BillAddressAddr1 = o.GetDataObject("BillToAddress1$");
                                po.BillAddressAddr2 = o.GetDataObject("BillToAddress2$");
                                po.BillToAddress3 = o.GetDataObject("BillToAddress3$");
                                po.BillToCity = o.GetDataObject("BillToCity$");
                                po.BillToCountry = o.GetDataObject("BillToCountry$");
                                po.BillToState = o.GetDataObject("BillToState$");
                                po.BillToZipcode = o.GetDataObject("BillToZipcode$");
                                // With city "A", state "B" and postal code "C" this gives "A,B,C".
                                // An empty state gives "A,,C".
                                po.cityStateZip = po.ShipAddressCity + "," + po.ShipAddressState + "," + po.ShipAddressAddrPostalCode;
                                po.PurchaseOrderLineItemRefFullName = oLines.GetDataObject("ItemCode$");
                                po.PurchaseOrderLineDesc = oLines.GetDataObject("ItemCodeDesc$");
                                po.PurchaseOrderLineUnitOfMeasure = oLines.GetDataObject("UnitOfMeasure$");
                                po.PurchaseOrderLinePurchasesAcctKey = oLines.GetDataObject("PurchasesAcctKey$");
                                // With QuantityOrdered 0 and MasterOriginalQty 5 the line is
                                // reported with quantity 5. If both are 0 the quantity stays 0 and
                                // the line is dropped below.
                                po.PurchaseOrderLineQuantity = oLines.GetDataNumericObject("QuantityOrdered");
                                if (po.PurchaseOrderLineQuantity == 0)
                                {
                                    po.PurchaseOrderLineQuantity = oLines.GetDataNumericObject("MasterOriginalQty");//To show the Quantity for non-stock items
                                }
                                po.PurchaseOrderLineQuantityShipped = oLines.GetDataNumericObject("QuantityQty");
                                po.PurchaseOrderLineCommentText = oLines.GetDataObject("CommentText$");

                                po.PurchaseOrderLineTaxClass = oLines.GetDataObject("TaxClass$");
                                po.PurchaseOrderLineUseTax = oLines.GetDataObject("UseTax$");
                                po.PurchaseOrderLineRate = oLines.GetDataDecimalObject("UnitCost");
                                po.QuantityBackordered = oLines.GetDataNumericObject("QuantityBackordered");
                                po.PurchaseOrderLineAmount = oLines.GetDataDecimalObject("ExtensionAmt");
                                // Lines that still have zero quantity after the fallback are left
                                // out, even when they match itemCode.
                                if (po.PurchaseOrderLineQuantity != 0)
                                {
                                    poList.Add(po);
                                }
                            }


                            // Advancing the cursor before re-reading nEOF means the last line is
                            // processed before the loop sees the end marker.
                            oLines.InvokeMethod("nMoveNext");
                            nEOF = (int)oLines.GetProperty("nEOF");
                        } while (nEOF != 1);  //This is used because as per SAGE SDK developers guide 1 means End of Data file which is declared as long int and null means EOF for character variable             
                    }
                    /***********************End Of Querying Item in the Purchase Order Lines****************/

                }
                // Entries follow the order in which the lines collection returns them after
                // nMoveFirst.
                return poList;

            }
            catch (Exception e)
            {
                throw;
            }
        }

        #endregion

        #region "LabelWizard Calls to getpodetails " 
        /// <summary>
        /// Returns GetPOList's result unchanged. The out list is always a new, empty list.
        /// </summary>
        public ArrayList GetMulitiplePO(string strRefNumber, out List<FilterReceiptTransDate> pobjTxndates)
        {
            try
            {
                List<FilterReceiptTransDate> objTransDate = new List<FilterReceiptTransDate>();
                ArrayList purOrderInfo = new ArrayList();
                purOrderInfo = GetPOList(strRefNumber);
                pobjTxndates = objTransDate;
                return purOrderInfo;
            }
            catch (Exception e)
            {

                throw;
            }

        }

        /// <summary>
        /// Writes one log line with the order number and date range, sets the out message to an
        /// empty string and returns an empty list. The two dates appear only in the log text.
        /// </summary>
        public List<clsPurchaseOrder> GetPOItemReceiptDetails(string strRefNumber, DateTime pstrmindate, DateTime pstrmaxdate, out String pstrErrormessage)
        {

            SageHelper.WriteLog("Filter Dates<==>LabelConnector:Time:-" + DateTime.Now.ToString() + strRefNumber + "MinDate:=>" + pstrmindate.ToString() + "MaxDate:=>" + pstrmaxdate.ToString());


            List<clsPurchaseOrder> objpointpurchaseorderlist = new List<clsPurchaseOrder>();
            Dictionary<string, string> objPObuslnNotranid = new Dictionary<string, string>();
            ArrayList podetailList = new ArrayList();
            string base1 = string.Empty;
            string strbatchNo = string.Empty;
            string strPOno = string.Empty;
            pstrErrormessage = "";
            return objpointpurchaseorderlist;
        }
        #endregion
    }

    /// <summary>
    /// Used to filter the list based on Txn Date in Label Wizard 
    /// </summary>
    public class FilterReceiptTransDate
    {
        /// <summary>
        /// Backing field for ReceiptTrasnDate. The constructor sets it, so every instance starts
        /// with the date it was created with, and the property can replace it later.
        /// </summary>
        private DateTime _dtReceiptTrasnDate;

        public DateTime ReceiptTrasnDate
        {
            get { return _dtReceiptTrasnDate; }
            set { _dtReceiptTrasnDate = value; }
        }

        public FilterReceiptTransDate(DateTime TransDate)
        {
            ReceiptTrasnDate = TransDate;
        }



    }
}
