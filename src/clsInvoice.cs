/*
 * Reads invoice headers and invoice lines from the business objects reached through
 * SageAuthentication.oScript and SageAuthentication.oSS, and returns them as ArrayLists of
 * clsInvoice, with one object per header or per line. Each reader first points the shared session
 * at a module and a task, and most also set a date. It then creates a business object with
 * NewObject. A/R readers walk AR_Invoice_bus or AR_InvoiceDetail_bus from first row to last with
 * nMoveFirst, nMoveNext and nEOF, comparing InvoiceNo$ row by row. S/O readers key SO_Invoice_bus
 * to one invoice and walk its oLines child. Line objects repeat the header fields, and several
 * readers add a location taken from a per-item lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace OBLENIA
{
    /// <summary>
    /// One type plays three roles: the header record, the line record, and the holder of the
    /// readers that build them. The readers use only locals and never read instance fields, so any
    /// clsInvoice instance can call them. A returned header object fills InvoiceNo, CustomerNo,
    /// OrderDate and SalesOrderNo, and sometimes CustomerPONo. A returned line repeats header
    /// fields and adds the InvoiceLine* fields. Callers receive ArrayLists and must cast each
    /// element back to clsInvoice.
    /// </summary>
    public class clsInvoice
    {
        #region AR Invoice       

        # region Public Properties

        /// <summary>
        /// Filled from SalesOrderNo$ by the header readers and by every A/R detail reader. The
        /// item-matched A/R line reader copies it from the header pass. The S/O line readers never
        /// set it, so it stays null on their results.
        /// </summary>
        public string SalesOrderNo { get; set; }
        /// <summary>
        /// Each reader sets this from the InvoiceNo$ of the row it matched. In every lookup by
        /// number it therefore equals the strRefNumber argument, compared ordinally and
        /// case-sensitively. The date-range readers take it from each detail row they keep.
        /// </summary>
        public string InvoiceNo { get; set; }
        /// <summary>
        /// Set by the S/O readers from the header's CustomerPONo$. The item-matched A/R line reader
        /// fills it from its local custname, which also holds the A/R header's CustomerPONo$. The
        /// other A/R readers leave it null.
        /// </summary>
        public string CustomerPONo { get; set; }

        public string CustomerNo { get; set; }

        /// <summary>
        /// Set by the S/O readers that look up the item, from UDF_LOC$, and by the item-matched A/R
        /// line reader, which starts it at empty. All other readers leave it null, and so does any
        /// lookup that finds nothing.
        /// </summary>
        public string LOC { get; set; }

        public string ShipToName { get; set; }

        public string ShipToStore { get; set; }

        public string ShipToAddress1 { get; set; }

        public string ShipToAddress2 { get; set; }

        public string ShipToAddress3 { get; set; }

        public string ShipToCity { get; set; }

        public string ShipToState { get; set; }

        /// <summary>
        /// Every reader that sets this reads it from the ShipToZipcode$ column. The property name
        /// and the column name differ.
        /// </summary>
        public string ShipToZip { get; set; }

        public string ShipToCountry { get; set; }

        public string BillToName { get; set; }

        public string BillToAddress1 { get; set; }

        public string BillToAddress2 { get; set; }

        public string BillToAddress3 { get; set; }

        public string BillToCity { get; set; }

        public string BillToState { get; set; }

        public string BillToZipcode { get; set; }

        public string BillToCountry { get; set; }

        /// <summary>
        /// Derived, not read. The S/O line readers join ShipToCity, ShipToState and ShipToZip with
        /// bare commas. The A/R detail readers join BillToCity, BillToState and BillToZipcode with
        /// single spaces. So city A, state B and zip C give "A,B,C" in one case and "A B C" in the
        /// other. Null parts act as empty text.
        /// </summary>
        public string CityStateZip { get; set; }

        /// <summary>
        /// Only the A/R detail readers fill this. They pass ShipDate$ through
        /// TextUtilities.ConvertDate and then ToShortDateString, so the text follows the current
        /// culture's short date pattern. The S/O readers leave it null.
        /// </summary>
        public string ShipDate { get; set; }

        /// <summary>
        /// Holds a different source date depending on the reader. A/R readers store the converted
        /// InvoiceDate$ here. S/O line readers store the converted OrderDate$. GetSOInvoiceList
        /// stores hyphenated text built by hand. Code that reads this back must not assume one
        /// format across readers.
        /// </summary>
        public string OrderDate { get; set; }

        public string TermsCode { get; set; }

        public string Salesperson { get; set; }

        /// <summary>
        /// Only the S/O line readers fill this, from the header's OrderType$.
        /// </summary>
        public string OrderType { get; set; }

        /// <summary>
        /// In the S/O line readers, these amounts are read from the keyed header object once per
        /// line. Every line of one invoice therefore carries the same values, and summing across
        /// lines multiplies them: a FreightAmt of 10 on an invoice returned as 3 lines adds up to
        /// 30. The A/R detail readers take the amounts from each detail row. The header-only
        /// readers never set them, so they stay 0 there.
        /// </summary>
        public decimal TaxableAmt { get; set; }

        public decimal NonTaxableAmt { get; set; }

        public decimal FreightAmt { get; set; }

        public decimal SalesTaxAmt { get; set; }

        public decimal DiscountAmt { get; set; }

        public decimal DepositAmt { get; set; }

        public decimal OrderTotal { get; set; }

        /// <summary>
        /// Only the A/R detail readers fill this, from NonTaxableInvoiceAmt. It stays 0 on every
        /// S/O result.
        /// </summary>
        public decimal NonTaxableInvoiceAmt { get; set; }

        /// <summary>
        /// Only the item-matched A/R line reader sets this. It copies the caller's
        /// lstrQuantityonLabel text unchanged, without deriving it from any quantity column.
        /// </summary>
        public string InvoiceLineQuantityOnLabel { get; set; }

        /// <summary>
        /// A/R readers store ItemCode$ with its first character removed, so "XAB" is stored as
        /// "AB". S/O readers store ItemCode$ whole. Comparing codes across the two kinds of result
        /// needs that difference taken into account.
        /// </summary>
        public string InvoiceLineItemCode { get; set; }

        public string InvoiceLineItemType { get; set; }

        public string InvoiceLineDesc { get; set; }

        public string InvoiceLineUnitOfMeasure { get; set; }

        /// <summary>
        /// Only the A/R detail readers fill this, from SalesAcctKey$.
        /// </summary>
        public string InvoiceLineSalesAcctKey { get; set; }

        /// <summary>
        /// The column behind this varies. The single-argument GetINVLine, the item-matched
        /// GetINVLine and GetINVLinePrintLabelRecords read Quantity. The other A/R detail readers
        /// and all S/O readers read QuantityOrdered. Some readers drop rows where this value is 0.
        /// </summary>
        public int InvoiceLineQuantity { get; set; }

        /// <summary>
        /// Every S/O line reader drops lines whose value here is 0. The A/R readers copy it without
        /// filtering on it.
        /// </summary>
        public int InvoiceLineQuantityShipped { get; set; }

        public string InvoiceLineCommentText { get; set; }

        public decimal InvoiceLineUnitPrice { get; set; }

        /// <summary>
        /// Only the A/R detail readers fill this, from UnitCost. It stays 0 on every S/O result.
        /// </summary>
        public decimal InvoiceLineUnitCost { get; set; }

        /// <summary>
        /// Read from ExtensionAmt by most line readers. The comment-matched GetSOINVLine does not
        /// set it, so it stays 0 on that reader's results.
        /// </summary>
        public decimal InvoiceLineExtensionAmt { get; set; }

        public int InvoiceLineDiscountPercent { get; set; }

        public string InvoiceLineTaxClass { get; set; }

        public string InvoiceLineTxnLineID { get; set; }

        public bool IsValueFound { get; set; }

        public bool IsAuto { get; set; }

        /// <summary>
        /// Set, together with CustItemkeyvalue, only by the five-argument constructor.
        /// </summary>
        public string CustItemkey { get; set; }

        public string CustItemkeyvalue { get; set; }

        /// <summary>
        /// Created empty by the parameterless constructor only.
        /// </summary>
        public List<clsInvoice> LineItemList { get; set; }

        public List<clsInvoice> LineCustomFieldList { get; set; }




        #endregion Public Properties

        #endregion AR Invoice

        #region Constructor

        /// <summary>
        /// Gives both lists an empty instance, so callers can add to LineItemList or
        /// LineCustomFieldList without a null check on objects built this way.
        /// </summary>
        public clsInvoice()
        {
            LineItemList = new List<clsInvoice>();
            LineCustomFieldList = new List<clsInvoice>();
        }

        /// <summary>
        /// Builds an item/custom-field pairing record. This constructor does not create
        /// LineItemList or LineCustomFieldList, so both stay null. Adding to either on an object
        /// built here throws NullReferenceException.
        /// </summary>
        public clsInvoice(string invoiceNo, string itemCode, string itemdesc, string keyname, string keyval)
        {
            InvoiceNo = invoiceNo;
            this.InvoiceLineItemCode = itemCode;
            this.InvoiceLineDesc = itemdesc;
            this.CustItemkey = keyname;
            this.CustItemkeyvalue = keyval;
        }





        #endregion Constructor

        #region Get Invoice List

        /// <summary>
        /// Get the AR invoice header for the given invoice number
        /// </summary>
        public ArrayList GetInvoiceList(string strRefNumber)
        {
            // Returns at most one header for an A/R invoice. The header holds InvoiceNo,
            // CustomerNo, the invoice date in OrderDate, and SalesOrderNo. The method finds it by
            // scanning the whole AR_Invoice_bus table rather than keying it.
            ArrayList arrObj = new ArrayList();
            try
            {
                // Both objects are shared statics on SageAuthentication. The reader never creates
                // or disposes them; it only changes the session's date, module and program.
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                // The date argument is today's date as eight digits, year then month then day.
                // Every reader that sets a date passes the "S/O" tag, including the A/R readers.
                // After it comes the module switch, then the task lookup, and only then is the
                // business object created.
                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "A/R");

                // nLookupTask returns the task handle that nSetProgram then receives. The cast to
                // int throws InvalidCastException if the call returns anything other than a boxed
                // int. nSetProgram's own result is cast and discarded.
                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");

                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);

                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                // NewObject receives the session's underlying object from oSS.GetObject(). The
                // using block disposes the wrapper whether the scan ends normally or an exception
                // leaves it.
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_Invoice_bus", oSS.GetObject())))
                {

                    // Walks every header row from first to last, so the cost grows with the whole
                    // table, not with the matches. As a do-while, the body reads the row at the
                    // cursor before nEOF is first checked. After each nMoveNext the loop stops
                    // once nEOF reads 1, and the row where that happens is not read.
                    oInvoice.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                        // Keeps only the first row whose InvoiceNo$ equals strRefNumber exactly,
                        // comparing ordinally and case-sensitively. Later rows with that number
                        // are skipped because the number is already in _objInvoicelist. A number
                        // that differs in case or padding never matches, and then an empty list is
                        // returned.
                        if (strRefNumber == invoiceNo && _objInvoicelist.Where(x => x.InvoiceNo == invoiceNo).ToList().Count == 0)
                        {
                            var line = new clsInvoice();

                            line.InvoiceNo = invoiceNo;

                            line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");

                            // ConvertDate turns the stored InvoiceDate$ text into a DateTime.
                            // ToShortDateString then renders it in the current culture's short
                            // pattern, and the result lands in OrderDate.
                            line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("InvoiceDate$")).ToShortDateString();

                            line.SalesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");

                            _objInvoicelist.Add(line);

                            arrObj.Add(line);


                        }

                        oInvoice.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice.GetProperty("nEOF");

                    }
                    while (EOF != 1);
                }
                return arrObj;
            }
            catch (Exception)
            {
                // Rethrows the caught exception unchanged, with its original stack trace. Every
                // reader has the same wrapper, so failures from the business objects, from a cast
                // or from ConvertDate all reach the caller.
                throw;
            }

        }

        /// <summary>
        /// Returns the shipped lines of one S/O invoice, each as a clsInvoice that also carries the
        /// header fields. Lines with QuantityShipped of 0 are left out. It performs no item lookup,
        /// so LOC stays null on every result.
        /// </summary>
        public ArrayList GetSOInvoiceList0(string strRefNumber)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                // Switches the shared session to S/O before looking up SO_Invoice_UI. The A/R
                // readers switch it to A/R, so the session stays in whichever module the last
                // reader chose.
                oSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "SO_Invoice_UI");

                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);

                var line = new clsInvoice();
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "SO_Invoice_bus", oSS.GetObject())))
                {
                    // First keying: sets InvoiceNo$ to strRefNumber, applies it with nSetKey and
                    // loads the record with nGetRecord, passing the arguments by reference. None
                    // of the three results is checked. The step makes BatchNo$ available for the
                    // batch selection below.
                    oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber);

                    _ = (int)oInvoice.InvokeMethod("nSetKey");
                    var arr = new object[] { "InvoiceNo$", strRefNumber };
                    _ = (int)oInvoice.InvokeMethodByRef("nGetRecord", arr);

                    // The invoice's own BatchNo$ is kept so that nSelectBatch can select that
                    // batch before the invoice is keyed a second time.
                    var BatchNo = oInvoice.GetDataObject("BatchNo$");
                    line.InvoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                    line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");

                    line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("InvoiceDate$")).ToShortDateString();

                    line.SalesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");

                    line.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");


                    // oLines is the child object whose rows are walked below. It is wrapped and
                    // disposed separately from oInvoice, and it is taken before the batch is
                    // selected and the key is reapplied.
                    using (DispatchObject arili = new DispatchObject(oInvoice.GetProperty("oLines")))
                    {

                        // Second keying, this time checked: nSelectBatch with the invoice's batch,
                        // then nSetKeyValue and nSetKey again. A 0 from any of these throws
                        // ApplicationException carrying the object's sLastErrorMsg, which ends the
                        // call with no lines returned.
                        if ((int)oInvoice.InvokeMethod("nSelectBatch", BatchNo) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }
                        if ((int)oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        if ((int)oInvoice.InvokeMethod("nSetKey") == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        // Walks every row of oLines with the same do-while pattern as the header
                        // scans. Rows whose InvoiceNo$ differs from strRefNumber are skipped, so
                        // only lines of the keyed invoice become objects.
                        arili.InvokeMethod("nMoveFirst");
                        int EOF = (int)arili.GetProperty("nEOF");
                        do
                        {
                            clsInvoice objLine = new clsInvoice();
                            string invoiceNo = arili.GetDataObject("InvoiceNo$");

                            if (invoiceNo == strRefNumber)
                            {
                                objLine.InvoiceNo = invoiceNo;

                                // Header fields are read from oInvoice again for every kept line,
                                // so each returned line holds its own copy of the same header
                                // values.
                                objLine.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                                var customerchild = oInvoice.GetDataObject("oCustomerChild$");
                                objLine.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("OrderDate$")).ToShortDateString();
                                objLine.OrderType = oInvoice.GetDataObject("OrderType$");
                                objLine.BillToName = oInvoice.GetDataObject("BillToName$");
                                objLine.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");
                                objLine.TermsCode = oInvoice.GetDataObject("TermsCode$");
                                objLine.Salesperson = oInvoice.GetDataObject("SalesPerson$");
                                objLine.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                                objLine.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                                objLine.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                                objLine.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                                objLine.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                                objLine.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                                objLine.ShipToName = oInvoice.GetDataObject("ShipToName$");
                                objLine.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                                objLine.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                                objLine.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                                objLine.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                                objLine.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                                objLine.ShipToState = oInvoice.GetDataObject("ShipToState$");
                                objLine.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                                objLine.BillToName = oInvoice.GetDataObject("BillToName$");
                                objLine.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                                objLine.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                                objLine.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                                objLine.BillToCity = oInvoice.GetDataObject("BillToCity$");
                                objLine.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                                objLine.BillToState = oInvoice.GetDataObject("BillToState$");
                                objLine.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                                // Ship-to parts are joined with bare commas: city A, state B and
                                // zip C give "A,B,C". Empty parts keep their commas, so three
                                // empty parts give ",,".
                                objLine.CityStateZip = objLine.ShipToCity + "," + objLine.ShipToState + "," + objLine.ShipToZip;
                                objLine.ShipToName = oInvoice.GetDataObject("ShipToName$");

                                var Itemcode = arili.GetDataObject("ItemCode$");
                                objLine.InvoiceLineItemCode = arili.GetDataObject("ItemCode$");
                                objLine.InvoiceLineDesc = arili.GetDataObject("ItemCodeDesc$");
                                objLine.InvoiceLineUnitOfMeasure = arili.GetDataObject("UnitOfMeasure$");
                                // Quantities come through GetDataNumericObject into int
                                // properties. The ordered quantity is read from QuantityOrdered
                                // and the shipped quantity from QuantityShipped.
                                objLine.InvoiceLineQuantity = arili.GetDataNumericObject("QuantityOrdered");
                                objLine.InvoiceLineQuantityShipped = arili.GetDataNumericObject("QuantityShipped");
                                objLine.InvoiceLineUnitPrice = arili.GetDataDecimalObject("UnitPrice");
                                objLine.InvoiceLineCommentText = arili.GetDataObject("CommentText$");
                                objLine.InvoiceLineDiscountPercent = arili.GetDataNumericObject("LineDiscountPercent");
                                objLine.InvoiceLineTaxClass = arili.GetDataObject("TaxClass$");
                                objLine.InvoiceLineExtensionAmt = arili.GetDataDecimalObject("ExtensionAmt");
                                // Only lines with a non-zero shipped quantity are returned. A line
                                // shipped at 0 is read in full and then dropped. Negative
                                // quantities pass the test.
                                if (objLine.InvoiceLineQuantityShipped != 0)
                                {
                                    arrObj.Add(objLine);
                                }
                            }
                            arili.InvokeMethod("nMoveNext");
                            EOF = (int)arili.GetProperty("nEOF");
                        }
                        while (EOF != 1);
                    }




                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns a single header for one S/O invoice, keyed directly by number. Its OrderDate is
        /// built from OrderDate$ as hyphenated text rather than through ConvertDate.
        /// </summary>
        public ArrayList GetSOInvoiceList(string strRefNumber)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "SO_Invoice_UI");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);


                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                var line = new clsInvoice();
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "SO_Invoice_bus", oSS.GetObject())))
                {
                    // Keys and loads the invoice the same way as the first keying in
                    // GetSOInvoiceList0. No result is checked, and no batch is selected in this
                    // reader.
                    oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber);

                    _ = (int)oInvoice.InvokeMethod("nSetKey");
                    var arr = new object[] { "InvoiceNo$", strRefNumber };
                    _ = (int)oInvoice.InvokeMethodByRef("nGetRecord", arr);

                    // Builds OrderDate as text: the first four characters, a hyphen, the next two,
                    // a hyphen, then the next two. An eight-digit value in yyyyMMdd form therefore
                    // becomes yyyy-MM-dd. An empty value leaves OrderDate empty. A value of one to
                    // seven characters makes Substring throw ArgumentOutOfRangeException.
                    // Characters past the eighth are ignored.
                    var rawOrderDate = oInvoice.GetDataObject("OrderDate$");
                    var orderdatetime = "";
                    if (rawOrderDate.Length > 0)
                    {
                        var year = rawOrderDate.Substring(0, 4);
                        var monthDay = rawOrderDate.Substring(4, 4);
                        orderdatetime = year + "-" + monthDay.Substring(0, 2) + "-" + monthDay.Substring(2, 2);
                    }

                    var BatchNo = oInvoice.GetDataObject("BatchNo$");
                    line.InvoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                    line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");

                    line.OrderDate = orderdatetime;

                    line.SalesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");

                    line.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");
                    // The object is added whatever nGetRecord returned, so the list always holds
                    // exactly one entry when no exception escapes.
                    _objInvoicelist.Add(line);

                    arrObj.Add(line);

                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the shipped lines of one S/O invoice with header fields copied in. Each kept
        /// line also gets LOC from an inventory lookup on its item code. The keying, batch
        /// selection and line walk match GetSOInvoiceList0.
        /// </summary>
        public ArrayList GetSOINVLine(string strRefNumber)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "SO_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "SO_Invoice_bus", oSS.GetObject())))
                {
                    oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber);

                    _ = (int)oInvoice.InvokeMethod("nSetKey");
                    var arr = new object[] { "InvoiceNo$", strRefNumber };
                    _ = (int)oInvoice.InvokeMethodByRef("nGetRecord", arr);

                    var BatchNo = oInvoice.GetDataObject("BatchNo$");

                    using (DispatchObject arili = new DispatchObject(oInvoice.GetProperty("oLines")))
                    {
                        // Same checked second keying as in GetSOInvoiceList0. A 0 from
                        // nSelectBatch, nSetKeyValue or nSetKey throws ApplicationException with
                        // sLastErrorMsg, before any line is read.
                        if ((int)oInvoice.InvokeMethod("nSelectBatch", BatchNo) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }
                        if ((int)oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        if ((int)oInvoice.InvokeMethod("nSetKey") == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        arili.InvokeMethod("nMoveFirst");
                        int EOF = (int)arili.GetProperty("nEOF");
                        do
                        {
                            clsInvoice objLine = new clsInvoice();
                            string invoiceNo = arili.GetDataObject("InvoiceNo$");

                            if (invoiceNo == strRefNumber)
                            {
                                objLine.InvoiceNo = invoiceNo;

                                objLine.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                                var customerchild = oInvoice.GetDataObject("oCustomerChild$");
                                objLine.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("OrderDate$")).ToShortDateString();
                                objLine.OrderType = oInvoice.GetDataObject("OrderType$");
                                objLine.BillToName = oInvoice.GetDataObject("BillToName$");
                                objLine.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");
                                objLine.TermsCode = oInvoice.GetDataObject("TermsCode$");
                                objLine.Salesperson = oInvoice.GetDataObject("SalesPerson$");
                                objLine.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                                objLine.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                                objLine.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                                objLine.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                                objLine.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                                objLine.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                                objLine.ShipToName = oInvoice.GetDataObject("ShipToName$");
                                objLine.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                                objLine.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                                objLine.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                                objLine.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                                objLine.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                                objLine.ShipToState = oInvoice.GetDataObject("ShipToState$");
                                objLine.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                                objLine.BillToName = oInvoice.GetDataObject("BillToName$");
                                objLine.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                                objLine.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                                objLine.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                                objLine.BillToCity = oInvoice.GetDataObject("BillToCity$");
                                objLine.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                                objLine.BillToState = oInvoice.GetDataObject("BillToState$");
                                objLine.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                                objLine.CityStateZip = objLine.ShipToCity + "," + objLine.ShipToState + "," + objLine.ShipToZip;
                                objLine.ShipToName = oInvoice.GetDataObject("ShipToName$");

                                // The item code is read once into code for the lookup below and
                                // once more into InvoiceLineItemCode. Both reads return the whole
                                // ItemCode$ of the current line.
                                var code = arili.GetDataObject("ItemCode$");
                                objLine.InvoiceLineItemCode = arili.GetDataObject("ItemCode$");
                                objLine.InvoiceLineDesc = arili.GetDataObject("ItemCodeDesc$");
                                objLine.InvoiceLineUnitOfMeasure = arili.GetDataObject("UnitOfMeasure$");
                                objLine.InvoiceLineQuantity = arili.GetDataNumericObject("QuantityOrdered");
                                objLine.InvoiceLineQuantityShipped = arili.GetDataNumericObject("QuantityShipped");
                                objLine.InvoiceLineUnitPrice = arili.GetDataDecimalObject("UnitPrice");
                                objLine.InvoiceLineCommentText = arili.GetDataObject("CommentText$");
                                objLine.InvoiceLineDiscountPercent = arili.GetDataNumericObject("LineDiscountPercent");
                                objLine.InvoiceLineTaxClass = arili.GetDataObject("TaxClass$");
                                objLine.InvoiceLineExtensionAmt = arili.GetDataDecimalObject("ExtensionAmt");

                                //Item details
                                using (DispatchObject prod = new DispatchObject(oScript.InvokeMethod("NewObject", "IM_ItemCost_bus", oSS.GetObject())))
                                {
                                    //Inventory item query
                                    prod.InvokeMethod("nSetKeyValue", "ItemCode$", code);

                                    // A new IM_ItemCost_bus object is created, keyed by the line's
                                    // code, and disposed for every matching line. nFind above 0
                                    // counts as found. oDetail_Object is then invoked by reference
                                    // and its result discarded, and UDF_LOC$ is read into LOC.
                                    // Otherwise LOC stays null.
                                    if ((int)prod.InvokeMethod("nFind") > 0)
                                    {
                                        var detailArgs = new object[] { "ItemCode$", "UDF_LOC$" };
                                        _ = (int)prod.InvokeMethodByRef("oDetail_Object", detailArgs);
                                        objLine.LOC = prod.GetDataObject("UDF_LOC$");
                                    }
                                }

                                // The shipped-quantity filter runs after the item lookup, so each
                                // line shipped at 0 still costs one lookup before it is dropped.
                                if (objLine.InvoiceLineQuantityShipped != 0)
                                {
                                    arrObj.Add(objLine);
                                }
                            }
                            arili.InvokeMethod("nMoveNext");
                            EOF = (int)arili.GetProperty("nEOF");
                        }
                        while (EOF != 1);
                    }




                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }
        
        /// <summary>
        /// Returns every A/R detail row whose InvoiceNo$ equals strRefNumber, one clsInvoice per
        /// row. There is no quantity filter and no location lookup. It scans the whole
        /// AR_InvoiceDetail_bus table.
        /// </summary>
        public ArrayList GetINVLine(string strRefNumber)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;
                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "A/R");
                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");
                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);
                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                // Header columns such as CustomerNo$, the addresses and the amounts are read from
                // the same detail row as the line columns. No separate header object is opened.
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject())))
                {
                    oInvoice.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                        // Every matching row becomes a line. There is no duplicate check, so n
                        // detail rows for the invoice give n objects, in the order the scan visits
                        // them.
                        if (strRefNumber == invoiceNo)
                        {
                            var line = new clsInvoice();
                            line.InvoiceNo = invoiceNo;
                            line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                            // InvoiceDate$ goes into OrderDate and ShipDate$ into ShipDate. Both
                            // pass through ConvertDate and are rendered with the current culture's
                            // short date pattern.
                            line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("InvoiceDate$")).ToShortDateString();
                            line.ShipDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("ShipDate$")).ToShortDateString();
                            line.SalesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");
                            line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                            line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                            line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                            line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                            line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                            line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                            line.ShipToState = oInvoice.GetDataObject("ShipToState$");
                            line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                            line.BillToName = oInvoice.GetDataObject("BillToName$");
                            line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                            line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                            line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                            line.BillToCity = oInvoice.GetDataObject("BillToCity$");
                            line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                            line.BillToState = oInvoice.GetDataObject("BillToState$");
                            line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");
                            // A/R readers build CityStateZip from the bill-to parts with single
                            // spaces: city A, state B and zip C give "A B C". All three empty give
                            // two spaces.
                            line.CityStateZip = line.BillToCity + " " + line.BillToState + " " + line.BillToZipcode;
                            line.NonTaxableInvoiceAmt = oInvoice.GetDataDecimalObject("NonTaxableInvoiceAmt");
                            line.TermsCode = oInvoice.GetDataObject("TermsCode$");
                            line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                            line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                            line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                            line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                            line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                            line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                            // Remove(0, 1) drops the first character of ItemCode$, so "XAB"
                            // becomes "AB". An empty ItemCode$ makes Remove throw
                            // ArgumentOutOfRangeException, which ends the whole scan through the
                            // rethrowing catch.
                            line.InvoiceLineItemCode = oInvoice.GetDataObject("ItemCode$").Remove(0, 1); ;
                            line.InvoiceLineDesc = oInvoice.GetDataObject("ItemCodeDesc$");
                            line.InvoiceLineUnitOfMeasure = oInvoice.GetDataObject("UnitOfMeasure$");
                            // This reader takes the ordered quantity from the Quantity column. The
                            // three-argument GetINVLine reads QuantityOrdered instead.
                            line.InvoiceLineQuantity = oInvoice.GetDataNumericObject("Quantity");
                            line.InvoiceLineQuantityShipped = oInvoice.GetDataNumericObject("QuantityShipped");
                            line.InvoiceLineUnitPrice = oInvoice.GetDataDecimalObject("UnitPrice");
                            line.InvoiceLineUnitCost = oInvoice.GetDataDecimalObject("UnitCost");
                            line.InvoiceLineCommentText = oInvoice.GetDataObject("CommentText$");
                            line.InvoiceLineExtensionAmt = oInvoice.GetDataDecimalObject("ExtensionAmt");
                            line.InvoiceLineDiscountPercent = oInvoice.GetDataNumericObject("LineDiscountPercent");
                            line.InvoiceLineSalesAcctKey = oInvoice.GetDataObject("SalesAcctKey$");
                            line.InvoiceLineTaxClass = oInvoice.GetDataObject("TaxClass$");

                            _objInvoicelist.Add(line);
                            arrObj.Add(line);
                        }
                        oInvoice.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice.GetProperty("nEOF");
                    }
                    while (EOF != 1);
                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Runs the same keying, batch selection, line walk, item lookup and shipped-quantity
        /// filter as the single-argument GetSOINVLine, and returns objects of the same shape.
        /// </summary>
        public ArrayList GetSOINVLine(string strRefNumber, string strpackperunitvalue, string strqbqtypercontainervalue)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "SO_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "SO_Invoice_bus", oSS.GetObject())))
                {
                    oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber);

                    _ = (int)oInvoice.InvokeMethod("nSetKey");
                    var arr = new object[] { "InvoiceNo$", strRefNumber };
                    _ = (int)oInvoice.InvokeMethodByRef("nGetRecord", arr);

                    var BatchNo = oInvoice.GetDataObject("BatchNo$");

                    using (DispatchObject arili = new DispatchObject(oInvoice.GetProperty("oLines")))
                    {
                        // A 0 from nSelectBatch, nSetKeyValue or nSetKey throws
                        // ApplicationException carrying sLastErrorMsg. Nothing has been added to
                        // the result by then.
                        if ((int)oInvoice.InvokeMethod("nSelectBatch", BatchNo) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }
                        if ((int)oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        if ((int)oInvoice.InvokeMethod("nSetKey") == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        arili.InvokeMethod("nMoveFirst");
                        int EOF = (int)arili.GetProperty("nEOF");
                        do
                        {
                            clsInvoice objLine = new clsInvoice();
                            string invoiceNo = arili.GetDataObject("InvoiceNo$");

                            if (invoiceNo == strRefNumber)
                            {
                                objLine.InvoiceNo = invoiceNo;

                                objLine.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                                var customerchild = oInvoice.GetDataObject("oCustomerChild$");
                                objLine.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("OrderDate$")).ToShortDateString();
                                objLine.OrderType = oInvoice.GetDataObject("OrderType$");
                                objLine.BillToName = oInvoice.GetDataObject("BillToName$");
                                objLine.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");
                                objLine.TermsCode = oInvoice.GetDataObject("TermsCode$");
                                objLine.Salesperson = oInvoice.GetDataObject("SalesPerson$");
                                objLine.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                                objLine.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                                objLine.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                                objLine.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                                objLine.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                                objLine.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                                objLine.ShipToName = oInvoice.GetDataObject("ShipToName$");
                                objLine.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                                objLine.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                                objLine.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                                objLine.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                                objLine.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                                objLine.ShipToState = oInvoice.GetDataObject("ShipToState$");
                                objLine.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                                objLine.BillToName = oInvoice.GetDataObject("BillToName$");
                                objLine.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                                objLine.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                                objLine.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                                objLine.BillToCity = oInvoice.GetDataObject("BillToCity$");
                                objLine.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                                objLine.BillToState = oInvoice.GetDataObject("BillToState$");
                                objLine.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                                objLine.CityStateZip = objLine.ShipToCity + "," + objLine.ShipToState + "," + objLine.ShipToZip;
                                objLine.ShipToName = oInvoice.GetDataObject("ShipToName$");

                                var code = arili.GetDataObject("ItemCode$");
                                objLine.InvoiceLineItemCode = arili.GetDataObject("ItemCode$");
                                objLine.InvoiceLineDesc = arili.GetDataObject("ItemCodeDesc$");
                                objLine.InvoiceLineUnitOfMeasure = arili.GetDataObject("UnitOfMeasure$");
                                objLine.InvoiceLineQuantity = arili.GetDataNumericObject("QuantityOrdered");
                                objLine.InvoiceLineQuantityShipped = arili.GetDataNumericObject("QuantityShipped");
                                objLine.InvoiceLineUnitPrice = arili.GetDataDecimalObject("UnitPrice");
                                objLine.InvoiceLineCommentText = arili.GetDataObject("CommentText$");
                                objLine.InvoiceLineDiscountPercent = arili.GetDataNumericObject("LineDiscountPercent");
                                objLine.InvoiceLineTaxClass = arili.GetDataObject("TaxClass$");
                                objLine.InvoiceLineExtensionAmt = arili.GetDataDecimalObject("ExtensionAmt");

                                //Item details
                                using (DispatchObject prod = new DispatchObject(oScript.InvokeMethod("NewObject", "IM_ItemCost_bus", oSS.GetObject())))
                                {
                                    //Inventory item query
                                    prod.InvokeMethod("nSetKeyValue", "ItemCode$", code);

                                    // Found means nFind returned more than 0. LOC is then read
                                    // from UDF_LOC$ after oDetail_Object is invoked; otherwise LOC
                                    // stays null.
                                    if ((int)prod.InvokeMethod("nFind") > 0)
                                    {
                                        var detailArgs = new object[] { "ItemCode$", "UDF_LOC$" };
                                        _ = (int)prod.InvokeMethodByRef("oDetail_Object", detailArgs);
                                        objLine.LOC = prod.GetDataObject("UDF_LOC$");
                                    }
                                }

                                if (objLine.InvoiceLineQuantityShipped != 0)
                                {
                                    arrObj.Add(objLine);
                                }
                            }
                            arili.InvokeMethod("nMoveNext");
                            EOF = (int)arili.GetProperty("nEOF");
                        }
                        while (EOF != 1);
                    }




                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Matches the single-argument GetINVLine row for row: the same full detail scan and the
        /// same lack of filtering. The one difference is that the ordered quantity comes from
        /// QuantityOrdered rather than Quantity.
        /// </summary>
        public ArrayList GetINVLine(string strRefNumber, string strpackperunitvalue, string strqbqtypercontainervalue)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "A/R");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);


                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject())))
                {

                    // Full scan in the usual do-while pattern. The row at the cursor is read
                    // before nEOF is tested, and the loop stops when nEOF reads 1 after a move.
                    oInvoice.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                        if (strRefNumber == invoiceNo)
                            {
                            var line = new clsInvoice();

                            line.InvoiceNo = invoiceNo;

                            line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");

                            line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("InvoiceDate$")).ToShortDateString();

                            line.ShipDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("ShipDate$")).ToShortDateString();

                            line.SalesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");

                            line.ShipToName = oInvoice.GetDataObject("ShipToName$");

                            line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");

                            line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");

                            line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");

                            line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");

                            line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");

                            line.ShipToState = oInvoice.GetDataObject("ShipToState$");

                            line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");

                            line.BillToName = oInvoice.GetDataObject("BillToName$");

                            line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");

                            line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");

                            line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");

                            line.BillToCity = oInvoice.GetDataObject("BillToCity$");

                            line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");

                            line.BillToState = oInvoice.GetDataObject("BillToState$");

                            line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                            line.CityStateZip = line.BillToCity + " " + line.BillToState + " " + line.BillToZipcode;

                            line.NonTaxableInvoiceAmt = oInvoice.GetDataDecimalObject("NonTaxableInvoiceAmt");

                            line.TermsCode = oInvoice.GetDataObject("TermsCode$");

                            line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");

                            line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");

                            line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");

                            line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");

                            line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");

                            line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");

                            // Drops the first character of ItemCode$, as the other A/R readers do.
                            // An empty code throws ArgumentOutOfRangeException and ends the call.
                            line.InvoiceLineItemCode = oInvoice.GetDataObject("ItemCode$").Remove(0, 1); ;
                            line.InvoiceLineDesc = oInvoice.GetDataObject("ItemCodeDesc$");
                            line.InvoiceLineUnitOfMeasure = oInvoice.GetDataObject("UnitOfMeasure$");

                            // The ordered quantity comes from QuantityOrdered here, which
                            // separates this reader from the single-argument GetINVLine.
                            line.InvoiceLineQuantity = oInvoice.GetDataNumericObject("QuantityOrdered");

                            line.InvoiceLineQuantityShipped = oInvoice.GetDataNumericObject("QuantityShipped");

                            line.InvoiceLineUnitPrice = oInvoice.GetDataDecimalObject("UnitPrice");

                            line.InvoiceLineUnitCost = oInvoice.GetDataDecimalObject("UnitCost");

                            line.InvoiceLineCommentText = oInvoice.GetDataObject("CommentText$");

                            line.InvoiceLineExtensionAmt = oInvoice.GetDataDecimalObject("ExtensionAmt");

                            line.InvoiceLineDiscountPercent = oInvoice.GetDataNumericObject("LineDiscountPercent");

                            line.InvoiceLineSalesAcctKey = oInvoice.GetDataObject("SalesAcctKey$");

                            line.InvoiceLineTaxClass = oInvoice.GetDataObject("TaxClass$");

                            _objInvoicelist.Add(line);

                            arrObj.Add(line);


                        }

                        oInvoice.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice.GetProperty("nEOF");
                    }
                    while (EOF != 1);
                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Get all invoice lines corresponding to the given Invoice Number and item code
        /// </summary>
        /// <returns>Line level data</returns>
        public ArrayList GetINVLine(string lstrQuantityonLabel, string pstrVendorName, ArrayList strshipinfo, ArrayList strInvoiceInfo, string strRefNumber, string strInvoiceTxnLineID, DateTime dtTransactionDate, string strBillAddressAddr1, out Dictionary<string, string> pobjItemExtensions, string autoManualPath, string autoManualCheck)
        {
            // Works in two passes. First, a full scan of AR_Invoice_bus collects CustomerNo$,
            // SalesOrderNo$ and CustomerPONo$ for strRefNumber. Second, a full scan of
            // AR_InvoiceDetail_bus keeps the rows of that invoice whose item code, without its
            // first character, equals pstrVendorName. Each kept row also gets LOC from a scan of
            // the item table.
            ArrayList arrObj = new ArrayList();
            // pobjItemExtensions holds an empty dictionary until the end of the method, where it
            // is replaced by null. A caller that returns normally therefore always sees null.
            pobjItemExtensions = new Dictionary<string, string>();
            // These three locals carry header values from the first pass into every line of the
            // second. If no header row matches, they stay empty strings, and the lines are still
            // built with empty CustomerNo, SalesOrderNo and CustomerPONo.
            var custname = string.Empty;
            var salesOrderNo = string.Empty;
            var customerCode = string.Empty;
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "A/R");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);


                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_Invoice_bus", oSS.GetObject())))
                {

                    oInvoice.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                        // Nothing is added to _objInvoicelist in this pass, so the count test
                        // passes for every matching row and each match overwrites the three
                        // locals. The last matching row read supplies the values. custname
                        // receives CustomerPONo$ and is later stored in CustomerPONo.
                        if (strRefNumber == invoiceNo && _objInvoicelist.Where(x => x.InvoiceNo == invoiceNo).ToList().Count == 0)
                        {
                            customerCode = oInvoice.GetDataObject("CustomerNo$");
                            salesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");
                            custname = oInvoice.GetDataObject("CustomerPONo$");
                        }

                        oInvoice.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice.GetProperty("nEOF");

                    }
                    while (EOF != 1);
                }
                // The second pass opens a new AR_InvoiceDetail_bus object after the header object
                // has been disposed. It again scans from the first row to the end.
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject())))
                {

                    oInvoice.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                        // Both conditions must hold: the invoice number matches exactly, and
                        // ItemCode$ without its first character equals pstrVendorName, so a stored
                        // "XAB" matches "AB". Because && short-circuits, Remove runs only on rows
                        // of this invoice, and it throws if one of them has an empty ItemCode$.
                        if (strRefNumber == invoiceNo && oInvoice.GetDataObject("ItemCode$").Remove(0, 1) == pstrVendorName)
                        {
                            var line = new clsInvoice();
                            line.InvoiceNo = invoiceNo;
                            line.CustomerNo = customerCode;
                            line.CustomerPONo = custname;
                            line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("InvoiceDate$")).ToShortDateString();
                            line.ShipDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("ShipDate$")).ToShortDateString();
                            line.SalesOrderNo = salesOrderNo;
                            line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                            line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                            line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                            line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                            line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                            line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                            line.ShipToState = oInvoice.GetDataObject("ShipToState$");
                            line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                            line.BillToName = oInvoice.GetDataObject("BillToName$");
                            line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                            line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                            line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                            line.BillToCity = oInvoice.GetDataObject("BillToCity$");
                            line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                            line.BillToState = oInvoice.GetDataObject("BillToState$");
                            line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                            line.CityStateZip = line.BillToCity + " " + line.BillToState + " " + line.BillToZipcode;

                            line.NonTaxableInvoiceAmt = oInvoice.GetDataDecimalObject("NonTaxableInvoiceAmt");

                            line.TermsCode = oInvoice.GetDataObject("TermsCode$");

                            line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");

                            line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");

                            line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");

                            line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");

                            line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");

                            line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");

                            line.InvoiceLineItemCode = oInvoice.GetDataObject("ItemCode$").Remove(0, 1);
                            line.InvoiceLineDesc = oInvoice.GetDataObject("ItemCodeDesc$");
                            line.InvoiceLineUnitOfMeasure = oInvoice.GetDataObject("UnitOfMeasure$");

                            line.InvoiceLineQuantity = oInvoice.GetDataNumericObject("Quantity");

                            line.InvoiceLineQuantityShipped = oInvoice.GetDataNumericObject("QuantityShipped");

                            // The label quantity is the caller's text stored as given. The
                            // Quantity and QuantityShipped read around it do not affect it.
                            line.InvoiceLineQuantityOnLabel = lstrQuantityonLabel;


                            line.InvoiceLineUnitPrice = oInvoice.GetDataDecimalObject("UnitPrice");

                            line.InvoiceLineUnitCost = oInvoice.GetDataDecimalObject("UnitCost");

                            string lineLOC;
                            // LOC starts as an empty string here, not null. A line whose item is
                            // not found in the item scan therefore comes back with empty LOC.
                            line.LOC = string.Empty;

                            lineLOC = oInvoice.GetDataObject("Loc$");
                            var udfLoc = oInvoice.GetDataObject("UDF_LOC$");
                        // itemcode is the stripped item code again, the same text as
                        // InvoiceLineItemCode. It is the value compared with each item row's
                        // ItemCode$ below.
                        var itemcode = oInvoice.GetDataObject("ItemCode$").Remove(0, 1);
                        line.InvoiceLineCommentText = oInvoice.GetDataObject("CommentText$");

                            line.InvoiceLineExtensionAmt = oInvoice.GetDataDecimalObject("ExtensionAmt");
                            line.InvoiceLineDiscountPercent = oInvoice.GetDataNumericObject("LineDiscountPercent");
                            line.InvoiceLineSalesAcctKey = oInvoice.GetDataObject("SalesAcctKey$");
                            line.InvoiceLineTaxClass = oInvoice.GetDataObject("TaxClass$");
                            
                            //Item details
                            try
                            {
                                // For each matching line, the session's program is switched to the
                                // CI_Item_ui task before CI_ItemCode_bus is created. Nothing in
                                // this method sets it back to AR_Invoice_ui afterwards.
                                int iItemTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "CI_Item_ui");
                                _ = (int)oSS.InvokeMethod("nSetProgram", iItemTaskHandle);


                                // Scans the entire item table for every matching detail line, so n
                                // lines against m items cost n times m row reads. Only rows whose
                                // ItemType$ is the text "1" are compared. Every such row whose
                                // ItemCode$ equals itemcode overwrites LOC, so the last one wins.
                                using (DispatchObject prod = new DispatchObject(oScript.InvokeMethod("NewObject", "CI_ItemCode_bus", oSS.GetObject())))
                                {
                                    prod.InvokeMethod("nMoveFirst");
                                    int EOFFreight = (int)prod.GetProperty("nEOF");
                                    do
                                    {
                                        if (prod.GetDataObject("ItemType$") == "1")
                                        {
                                            clsItemDetails _objDriverDtl = new clsItemDetails();
                                            string itemcode2 = prod.GetDataObject("ItemCode$");
                                            if (itemcode2 == itemcode)
                                            {
                                                string loc = prod.GetDataObject("UDF_LOC$");
                                                line.LOC = loc;
                                            }
                                        }
                                        prod.InvokeMethod("nMoveNext");
                                        EOFFreight = (int)prod.GetProperty("nEOF");
                                    } while (EOFFreight != 1);
                                }
                            }
                            catch (Exception) { };
                          

                            // The empty catch just above swallows any exception from the item
                            // lookup, so the line is still added with its current LOC. Exceptions
                            // from the detail reads before that try still abort the whole call.
                            _objInvoicelist.Add(line);

                            arrObj.Add(line);
                        }
                        oInvoice.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice.GetProperty("nEOF");
                    }
                    while (EOF != 1);
                }
              pobjItemExtensions = null;
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the S/O lines of one invoice that meet three tests: ItemCode$ equals
        /// pstrVendorName exactly, CommentText$ equals comment exactly, and the shipped quantity is
        /// non-zero. The code is compared whole, with no first character dropped. LOC comes from
        /// CI_ItemCode_bus keyed by that code.
        /// </summary>
        public ArrayList GetSOINVLine(string lstrQuantityonLabel, string pstrVendorName,string comment, ArrayList strshipinfo, ArrayList strInvoiceInfo, string strRefNumber, string strInvoiceTxnLineID, DateTime dtTransactionDate, string strBillAddressAddr1, out Dictionary<string, string> pobjItemExtensions, string autoManualPath, string autoManualCheck)
        {
            ArrayList arrObj = new ArrayList();
            pobjItemExtensions = new Dictionary<string, string>();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "SO_Invoice_UI");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "SO_Invoice_bus", oSS.GetObject())))
                {

                    oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber);

                    _ = (int)oInvoice.InvokeMethod("nSetKey");
                    var arr = new object[] { "InvoiceNo$", strRefNumber };
                    _ = (int)oInvoice.InvokeMethodByRef("nGetRecord", arr);

                    var BatchNo = oInvoice.GetDataObject("BatchNo$");
                    
                    // oInvoice1 is the oLines child of the keyed invoice. The batch selection and
                    // second keying that follow are checked, and a 0 from any of them throws
                    // ApplicationException.
                    using (DispatchObject oInvoice1 = new DispatchObject(oInvoice.GetProperty("oLines")))
                    {
                    
                        if ((int)oInvoice.InvokeMethod("nSelectBatch", BatchNo) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }
                        if ((int)oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        if ((int)oInvoice.InvokeMethod("nSetKey") == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        oInvoice1.InvokeMethod("nMoveFirst");
                        int EOF = (int)oInvoice1.GetProperty("nEOF");
                        do
                        {
                            var line = new clsInvoice();
                            string Comment = oInvoice1.GetDataObject("CommentText$");
                            string invoiceNo = oInvoice1.GetDataObject("InvoiceNo$");

                            if (invoiceNo == strRefNumber)
                            {
                                string code = oInvoice1.GetDataObject("ItemCode$");
                                // The comparison is ordinal on the code as read, so the caller
                                // must pass it exactly as stored. Header fields are read only for
                                // lines that pass both this test and the invoice-number test.
                                if (pstrVendorName == code)
                                {
                                    //Fill from invoice header
                                    line.InvoiceNo = invoiceNo;

                                    line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                                    var customerchild = oInvoice.GetDataObject("oCustomerChild$");
                                    line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("OrderDate$")).ToShortDateString();
                                    line.OrderType = oInvoice.GetDataObject("OrderType$");
                                    line.BillToName = oInvoice.GetDataObject("BillToName$");
                                    line.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");
                                    line.TermsCode = oInvoice.GetDataObject("TermsCode$");
                                    line.Salesperson = oInvoice.GetDataObject("SalesPerson$");
                                    line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                                    line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                                    line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                                    line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                                    line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                                    line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                                    line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                                    line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                                    line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                                    line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                                    line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                                    line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                                    line.ShipToState = oInvoice.GetDataObject("ShipToState$");
                                    line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                                    line.BillToName = oInvoice.GetDataObject("BillToName$");
                                    line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                                    line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                                    line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                                    line.BillToCity = oInvoice.GetDataObject("BillToCity$");
                                    line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                                    line.BillToState = oInvoice.GetDataObject("BillToState$");
                                    line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                                    line.CityStateZip = line.ShipToCity + "," + line.ShipToState + "," + line.ShipToZip;
                                    line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                                    //Fill from SOLine
                                    line.InvoiceLineItemCode = oInvoice1.GetDataObject("ItemCode$");
                                    line.InvoiceLineDesc = oInvoice1.GetDataObject("ItemCodeDesc$");
                                    line.InvoiceLineUnitOfMeasure = oInvoice1.GetDataObject("UnitOfMeasure$");
                                    line.InvoiceLineQuantity = oInvoice1.GetDataNumericObject("QuantityOrdered");
                                    line.InvoiceLineQuantityShipped = oInvoice1.GetDataNumericObject("QuantityShipped");
                                    line.InvoiceLineUnitPrice = oInvoice1.GetDataDecimalObject("UnitPrice");
                                    line.InvoiceLineCommentText = oInvoice1.GetDataObject("CommentText$");

                                    line.InvoiceLineDiscountPercent = oInvoice1.GetDataNumericObject("LineDiscountPercent");
                                    // This reader does not read ExtensionAmt, so
                                    // InvoiceLineExtensionAmt stays 0 on its results.
                                    line.InvoiceLineTaxClass = oInvoice1.GetDataObject("TaxClass$");
                                    
                                    //Itemcode details
                                    using (DispatchObject prod = new DispatchObject(oScript.InvokeMethod("NewObject", "CI_ItemCode_bus", oSS.GetObject())))
                                    {
                                        // A 0 from nSetKeyValue on the item object throws
                                        // ApplicationException and ends the whole call. In the
                                        // item-matched A/R reader, errors from the item lookup are
                                        // swallowed instead.
                                        if ((int)prod.InvokeMethod("nSetKeyValue", "ItemCode$", code) == 0)
                                        {
                                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                                        }
                                        // Found means nFind returned more than 0. The item record
                                        // is then loaded with nGetRecord by reference, its result
                                        // discarded, and UDF_LOC$ is read into LOC. Otherwise LOC
                                        // stays null.
                                        if ((int)prod.InvokeMethod("nFind") > 0)
                                        {
                                            var recordArgs = new object[] { "ItemCode$", code };
                                            _ = (int)prod.InvokeMethodByRef("nGetRecord", recordArgs);
                                            line.LOC = prod.GetDataObject("UDF_LOC$");
                                        }

                                    }
                                    // Both tests run after the item lookup. The shipped quantity
                                    // must be non-zero, and the comment must match ordinally and
                                    // in full: "A" does not match "A ", and an empty comment
                                    // matches only an empty CommentText$.
                                    if (line.InvoiceLineQuantityShipped != 0 &&  comment == line.InvoiceLineCommentText)
                                    {
                                        arrObj.Add(line);
                                    }
                                }
                            }

                            oInvoice1.InvokeMethod("nMoveNext");
                            EOF = (int)oInvoice1.GetProperty("nEOF");
                        }
                        while (EOF != 1);
                    }



                }
                pobjItemExtensions = null;
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the shipped lines of one S/O invoice, with header fields and LOC from
        /// IM_ItemCost_bus, in the same shape as GetSOINVLine. Before creating SO_Invoice_bus it
        /// looks up the SO_SalesOrder_UI task rather than SO_Invoice_UI.
        /// </summary>
        public ArrayList GetSOINVLinePrintLabelRecords(string strRefNumber, string pstrprintlabelconfigvalue)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "SO_SalesOrder_UI");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "SO_Invoice_bus", oSS.GetObject())))
                {
                    oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber);

                    _ = (int)oInvoice.InvokeMethod("nSetKey");
                    var arr = new object[] { "InvoiceNo$", strRefNumber };
                    _ = (int)oInvoice.InvokeMethodByRef("nGetRecord", arr);

                    var BatchNo = oInvoice.GetDataObject("BatchNo$");

                    using (DispatchObject oInvoice1 = new DispatchObject(oInvoice.GetProperty("oLines")))
                    {

                        // Same checked second keying as the other S/O readers. Any 0 result throws
                        // ApplicationException with sLastErrorMsg, and nothing is returned.
                        if ((int)oInvoice.InvokeMethod("nSelectBatch", BatchNo) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }
                        if ((int)oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        if ((int)oInvoice.InvokeMethod("nSetKey") == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        oInvoice1.InvokeMethod("nMoveFirst");
                        int EOF = (int)oInvoice1.GetProperty("nEOF");
                        do
                        {
                            var line = new clsInvoice();
                            string invoiceNo = oInvoice1.GetDataObject("InvoiceNo$");

                            if (invoiceNo == strRefNumber)
                            {

                                line.InvoiceNo = invoiceNo;

                                // The header values are copied onto each kept line, so every line
                                // of the invoice carries identical customer, address and amount
                                // fields.
                                line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                                var customerchild = oInvoice.GetDataObject("oCustomerChild$");
                                line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("OrderDate$")).ToShortDateString();
                                line.OrderType = oInvoice.GetDataObject("OrderType$");
                                line.BillToName = oInvoice.GetDataObject("BillToName$");
                                line.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");
                                line.TermsCode = oInvoice.GetDataObject("TermsCode$");
                                line.Salesperson = oInvoice.GetDataObject("SalesPerson$");
                                line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                                line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                                line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                                line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                                line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                                line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                                line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                                line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                                line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                                line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                                line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                                line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                                line.ShipToState = oInvoice.GetDataObject("ShipToState$");
                                line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                                line.BillToName = oInvoice.GetDataObject("BillToName$");
                                line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                                line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                                line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                                line.BillToCity = oInvoice.GetDataObject("BillToCity$");
                                line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                                line.BillToState = oInvoice.GetDataObject("BillToState$");
                                line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                                // Ship-to parts are joined with commas and no spaces, the S/O
                                // format for CityStateZip.
                                line.CityStateZip = line.ShipToCity + "," + line.ShipToState + "," + line.ShipToZip;
                                line.ShipToName = oInvoice.GetDataObject("ShipToName$");

                                var code = oInvoice1.GetDataObject("ItemCode$");

                                line.InvoiceLineItemCode = oInvoice1.GetDataObject("ItemCode$");
                                line.InvoiceLineDesc = oInvoice1.GetDataObject("ItemCodeDesc$");
                                line.InvoiceLineUnitOfMeasure = oInvoice1.GetDataObject("UnitOfMeasure$");
                                line.InvoiceLineQuantity = oInvoice1.GetDataNumericObject("QuantityOrdered");
                                line.InvoiceLineQuantityShipped = oInvoice1.GetDataNumericObject("QuantityShipped");
                                line.InvoiceLineUnitPrice = oInvoice1.GetDataDecimalObject("UnitPrice");
                                line.InvoiceLineCommentText = oInvoice1.GetDataObject("CommentText$");
                                line.InvoiceLineDiscountPercent = oInvoice1.GetDataNumericObject("LineDiscountPercent");
                                line.InvoiceLineTaxClass = oInvoice1.GetDataObject("TaxClass$");
                                line.InvoiceLineExtensionAmt = oInvoice1.GetDataDecimalObject("ExtensionAmt");
                                
                                //Item location details
                                using (DispatchObject prod = new DispatchObject(oScript.InvokeMethod("NewObject", "IM_ItemCost_bus", oSS.GetObject())))
                                {
                                    // Each matching line gets its own IM_ItemCost_bus object,
                                    // keyed by the whole item code and disposed at the end of the
                                    // block. A code that nFind cannot locate leaves LOC null.
                                    prod.InvokeMethod("nSetKeyValue", "ItemCode$", code);
                                    if ((int)prod.InvokeMethod("nFind") > 0)
                                    {
                                        var detailArgs = new object[] { "ItemCode$", "UDF_LOC$" };
                                        _ = (int)prod.InvokeMethodByRef("oDetail_Object", detailArgs);
                                        line.LOC = prod.GetDataObject("UDF_LOC$");
                                    }
                                }
                                // Lines with a shipped quantity of 0 are dropped after their item
                                // lookup has already run.
                                if (line.InvoiceLineQuantityShipped != 0)
                                {
                                    arrObj.Add(line);
                                }
                            }
                            oInvoice1.InvokeMethod("nMoveNext");
                            EOF = (int)oInvoice1.GetProperty("nEOF");
                        }
                        while (EOF != 1);
                    }


                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Get all invoice lines corresponding to the given Invoice Number
        /// </summary>
        /// <returns>Line level data</returns>
        public ArrayList GetINVLinePrintLabelRecords(string strRefNumber, string pstrprintlabelconfigvalue)
        {
            // Scans all A/R detail rows and returns those of strRefNumber whose Quantity is
            // non-zero. There is no location lookup and no duplicate check.
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "A/R");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);


                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject())))
                {
                    oInvoice.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                        // Matching is an ordinal, case-sensitive comparison of the whole invoice
                        // number. Rows of other invoices are read only as far as InvoiceNo$.
                        if (strRefNumber == invoiceNo)
                        {
                            var line = new clsInvoice();
                            line.InvoiceNo = invoiceNo;
                            line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                            line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("InvoiceDate$")).ToShortDateString();
                            // ShipDate and OrderDate both pass through ConvertDate and
                            // ToShortDateString, so they share the current culture's short
                            // pattern.
                            line.ShipDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("ShipDate$")).ToShortDateString();
                            line.SalesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");
                            var shipid = oInvoice.GetDataObject("ShipToCode$");
                            line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                            line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                            line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                            line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                            line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                            line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                            line.ShipToState = oInvoice.GetDataObject("ShipToState$");
                            line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                            line.BillToName = oInvoice.GetDataObject("BillToName$");
                            line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                            line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                            line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                            line.BillToCity = oInvoice.GetDataObject("BillToCity$");
                            line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                            line.BillToState = oInvoice.GetDataObject("BillToState$");
                            line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");
                            line.CityStateZip = line.BillToCity + " " + line.BillToState + " " + line.BillToZipcode;
                            line.NonTaxableInvoiceAmt = oInvoice.GetDataDecimalObject("NonTaxableInvoiceAmt");
                            line.TermsCode = oInvoice.GetDataObject("TermsCode$");
                            line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                            line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                            line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                            line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                            line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                            line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                            // Drops the first character of ItemCode$. An empty code throws
                            // ArgumentOutOfRangeException, which ends the scan.
                            line.InvoiceLineItemCode = oInvoice.GetDataObject("ItemCode$").Remove(0, 1); ;
                            line.InvoiceLineDesc = oInvoice.GetDataObject("ItemCodeDesc$");
                            line.InvoiceLineUnitOfMeasure = oInvoice.GetDataObject("UnitOfMeasure$");
                            line.InvoiceLineQuantity = oInvoice.GetDataNumericObject("Quantity");
                            line.InvoiceLineQuantityShipped = oInvoice.GetDataNumericObject("QuantityShipped");
                            line.InvoiceLineUnitPrice = oInvoice.GetDataDecimalObject("UnitPrice");
                            line.InvoiceLineUnitCost = oInvoice.GetDataDecimalObject("UnitCost");
                            line.InvoiceLineCommentText = oInvoice.GetDataObject("CommentText$");
                            line.InvoiceLineExtensionAmt = oInvoice.GetDataDecimalObject("ExtensionAmt");
                            line.InvoiceLineDiscountPercent = oInvoice.GetDataNumericObject("LineDiscountPercent");
                            line.InvoiceLineSalesAcctKey = oInvoice.GetDataObject("SalesAcctKey$");
                            line.InvoiceLineTaxClass = oInvoice.GetDataObject("TaxClass$");


                            // The filter tests the value read from Quantity, not QuantityShipped.
                            // A line with Quantity 0 is dropped, while one with a non-zero
                            // Quantity is kept even if QuantityShipped is 0.
                            if (line.InvoiceLineQuantity != 0)
                            {
                                _objInvoicelist.Add(line);
                                arrObj.Add(line);
                            }
                        }
                        oInvoice.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice.GetProperty("nEOF");
                    }
                    while (EOF != 1);
                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Applies the same keying, line walk, IM_ItemCost_bus location lookup and shipped-quantity
        /// filter as GetSOINVLinePrintLabelRecords, but under the SO_Invoice_UI task. The out list
        /// is always null on return.
        /// </summary>
        public ArrayList GetSOINVLinePackagingsingle(string strRefNumber, out List<OBLENIA.Itemcustomfields> pobjItemExtensions)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "S/O");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "SO_Invoice_UI");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "SO_Invoice_bus", oSS.GetObject())))
                {
                    oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber);

                    _ = (int)oInvoice.InvokeMethod("nSetKey");
                    var arr = new object[] { "InvoiceNo$", strRefNumber };
                    _ = (int)oInvoice.InvokeMethodByRef("nGetRecord", arr);

                    var BatchNo = oInvoice.GetDataObject("BatchNo$");

                    using (DispatchObject oInvoice1 = new DispatchObject(oInvoice.GetProperty("oLines")))
                    {

                        // Same checked second keying as the other S/O readers. A 0 from
                        // nSelectBatch, nSetKeyValue or nSetKey throws ApplicationException.
                        if ((int)oInvoice.InvokeMethod("nSelectBatch", BatchNo) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }
                        if ((int)oInvoice.InvokeMethod("nSetKeyValue", "InvoiceNo$", strRefNumber) == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        if ((int)oInvoice.InvokeMethod("nSetKey") == 0)
                        {
                            throw new ApplicationException((string)oInvoice.GetProperty("sLastErrorMsg"));
                        }

                        oInvoice1.InvokeMethod("nMoveFirst");
                        int EOF = (int)oInvoice1.GetProperty("nEOF");
                        do
                        {
                            var line = new clsInvoice();

                            string invoiceNo = oInvoice1.GetDataObject("InvoiceNo$");

                            if (invoiceNo == strRefNumber)
                            {

                                line.InvoiceNo = invoiceNo;

                                line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                                var customerchild = oInvoice.GetDataObject("oCustomerChild$");
                                line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("OrderDate$")).ToShortDateString();
                                line.OrderType = oInvoice.GetDataObject("OrderType$");
                                line.BillToName = oInvoice.GetDataObject("BillToName$");
                                line.CustomerPONo = oInvoice.GetDataObject("CustomerPONo$");
                                line.TermsCode = oInvoice.GetDataObject("TermsCode$");
                                line.Salesperson = oInvoice.GetDataObject("SalesPerson$");
                                line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                                line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                                line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                                line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                                line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                                line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                                line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                                line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                                line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                                line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                                line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                                line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                                line.ShipToState = oInvoice.GetDataObject("ShipToState$");
                                line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                                line.BillToName = oInvoice.GetDataObject("BillToName$");
                                line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                                line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                                line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                                line.BillToCity = oInvoice.GetDataObject("BillToCity$");
                                line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                                line.BillToState = oInvoice.GetDataObject("BillToState$");
                                line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");

                                // The S/O comma format again: city A, state B and zip C give
                                // "A,B,C".
                                line.CityStateZip = line.ShipToCity + "," + line.ShipToState + "," + line.ShipToZip;
                                line.ShipToName = oInvoice.GetDataObject("ShipToName$");

                                var code = oInvoice1.GetDataObject("ItemCode$");

                                line.InvoiceLineItemCode = oInvoice1.GetDataObject("ItemCode$");
                                line.InvoiceLineDesc = oInvoice1.GetDataObject("ItemCodeDesc$");
                                line.InvoiceLineUnitOfMeasure = oInvoice1.GetDataObject("UnitOfMeasure$");
                                line.InvoiceLineQuantity = oInvoice1.GetDataNumericObject("QuantityOrdered");
                                line.InvoiceLineQuantityShipped = oInvoice1.GetDataNumericObject("QuantityShipped");
                                line.InvoiceLineUnitPrice = oInvoice1.GetDataDecimalObject("UnitPrice");
                                line.InvoiceLineCommentText = oInvoice1.GetDataObject("CommentText$");
                                line.InvoiceLineDiscountPercent = oInvoice1.GetDataNumericObject("LineDiscountPercent");
                                line.InvoiceLineTaxClass = oInvoice1.GetDataObject("TaxClass$");
                                line.InvoiceLineExtensionAmt = oInvoice1.GetDataDecimalObject("ExtensionAmt");
                                
                                //Item location details
                                using (DispatchObject prod = new DispatchObject(oScript.InvokeMethod("NewObject", "IM_ItemCost_bus", oSS.GetObject())))
                                {
                                    // Keyed by the whole item code, since S/O codes are not
                                    // stripped. Found means nFind above 0; otherwise LOC stays
                                    // null.
                                    prod.InvokeMethod("nSetKeyValue", "ItemCode$", code);
                                    if ((int)prod.InvokeMethod("nFind") > 0)
                                    {
                                        var detailArgs = new object[] { "ItemCode$", "UDF_LOC$" };
                                        _ = (int)prod.InvokeMethodByRef("oDetail_Object", detailArgs);
                                        line.LOC = prod.GetDataObject("UDF_LOC$");
                                    }
                                }

                                // Keeps only lines with a non-zero shipped quantity, checked after
                                // the item lookup.
                                if (line.InvoiceLineQuantityShipped != 0)
                                {
                                    arrObj.Add(line);
                                }
                            }





                            oInvoice1.InvokeMethod("nMoveNext");
                            EOF = (int)oInvoice1.GetProperty("nEOF");
                        }
                        while (EOF != 1);
                    }




                }
                pobjItemExtensions = null;
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }


        /// <summary>
        /// Same scan and mapping as GetINVLinePrintLabelRecords, except that quantity comes from
        /// QuantityOrdered, so the non-zero filter applies to that column. The out list is always
        /// null on return.
        /// </summary>
        public ArrayList GetINVLinePackagingsingle(string strRefNumber, out List<OBLENIA.Itemcustomfields> pobjItemExtensions)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                oSS.InvokeMethod("nSetDate", "S/O", DateTime.Now.ToString("yyyyMMdd"));
                oSS.InvokeMethod("nSetModule", "A/R");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);


                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                using (DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject())))
                {
                    oInvoice.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice.GetDataObject("InvoiceNo$");

                        // Every row of the invoice is mapped before the quantity test decides
                        // whether to keep it.
                        if (strRefNumber == invoiceNo)
                        {
                            var line = new clsInvoice();
                            line.InvoiceNo = invoiceNo;
                            line.CustomerNo = oInvoice.GetDataObject("CustomerNo$");
                            line.OrderDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("InvoiceDate$")).ToShortDateString();
                            line.ShipDate = TextUtilities.ConvertDate(oInvoice.GetDataObject("ShipDate$")).ToShortDateString();
                            line.SalesOrderNo = oInvoice.GetDataObject("SalesOrderNo$");
                            line.ShipToName = oInvoice.GetDataObject("ShipToName$");
                            line.ShipToAddress1 = oInvoice.GetDataObject("ShipToAddress1$");
                            line.ShipToAddress2 = oInvoice.GetDataObject("ShipToAddress2$");
                            line.ShipToAddress3 = oInvoice.GetDataObject("ShipToAddress3$");
                            line.ShipToCity = oInvoice.GetDataObject("ShipToCity$");
                            line.ShipToCountry = oInvoice.GetDataObject("ShipToCountry$");
                            line.ShipToState = oInvoice.GetDataObject("ShipToState$");
                            line.ShipToZip = oInvoice.GetDataObject("ShipToZipcode$");
                            line.BillToName = oInvoice.GetDataObject("BillToName$");
                            line.BillToAddress1 = oInvoice.GetDataObject("BillToAddress1$");
                            line.BillToAddress2 = oInvoice.GetDataObject("BillToAddress2$");
                            line.BillToAddress3 = oInvoice.GetDataObject("BillToAddress3$");
                            line.BillToCity = oInvoice.GetDataObject("BillToCity$");
                            line.BillToCountry = oInvoice.GetDataObject("BillToCountry$");
                            line.BillToState = oInvoice.GetDataObject("BillToState$");
                            line.BillToZipcode = oInvoice.GetDataObject("BillToZipcode$");
                            // A/R format: bill-to city, state and zip joined by single spaces.
                            line.CityStateZip = line.BillToCity + " " + line.BillToState + " " + line.BillToZipcode;
                            line.NonTaxableInvoiceAmt = oInvoice.GetDataDecimalObject("NonTaxableInvoiceAmt");
                            line.TermsCode = oInvoice.GetDataObject("TermsCode$");
                            line.TaxableAmt = oInvoice.GetDataDecimalObject("TaxableAmt");
                            line.NonTaxableAmt = oInvoice.GetDataDecimalObject("NonTaxableAmt");
                            line.FreightAmt = oInvoice.GetDataDecimalObject("FreightAmt");
                            line.SalesTaxAmt = oInvoice.GetDataDecimalObject("SalesTaxAmt");
                            line.DiscountAmt = oInvoice.GetDataDecimalObject("DiscountAmt");
                            line.DepositAmt = oInvoice.GetDataDecimalObject("DepositAmt");
                            // Drops the first character of ItemCode$, so "XAB" becomes "AB". An
                            // empty code throws and ends the call.
                            line.InvoiceLineItemCode = oInvoice.GetDataObject("ItemCode$").Remove(0, 1); ;
                            line.InvoiceLineDesc = oInvoice.GetDataObject("ItemCodeDesc$");
                            line.InvoiceLineUnitOfMeasure = oInvoice.GetDataObject("UnitOfMeasure$");
                            line.InvoiceLineQuantity = oInvoice.GetDataNumericObject("QuantityOrdered");
                            line.InvoiceLineQuantityShipped = oInvoice.GetDataNumericObject("QuantityShipped");
                            line.InvoiceLineUnitPrice = oInvoice.GetDataDecimalObject("UnitPrice");
                            line.InvoiceLineUnitCost = oInvoice.GetDataDecimalObject("UnitCost");
                            line.InvoiceLineCommentText = oInvoice.GetDataObject("CommentText$");
                            line.InvoiceLineExtensionAmt = oInvoice.GetDataDecimalObject("ExtensionAmt");
                            line.InvoiceLineDiscountPercent = oInvoice.GetDataNumericObject("LineDiscountPercent");
                            line.InvoiceLineSalesAcctKey = oInvoice.GetDataObject("SalesAcctKey$");
                            line.InvoiceLineTaxClass = oInvoice.GetDataObject("TaxClass$");

                            // The filter tests the value read from QuantityOrdered; rows where it
                            // is 0 are not returned.
                            if (line.InvoiceLineQuantity != 0)
                            {
                                _objInvoicelist.Add(line);
                                arrObj.Add(line);
                            }
                            

                        }
                        oInvoice.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice.GetProperty("nEOF");
                    }
                    while (EOF != 1);
                }
                pobjItemExtensions = null;
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Get all invoice lines within the selected invoice date range, one line per invoice
        /// </summary>
        /// <returns>Line level data</returns>
        public ArrayList GetInvoiceListPackaging(string pInvfromdate, string pInvtodate)
        {
            // Returns at most one detail-row object per invoice number. That object comes from the
            // first row of the invoice that falls inside the date range and has a non-zero
            // QuantityOrdered.
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                // Only the module and program are set here. nSetDate is not called, so the session
                // date is whatever an earlier call left.
                oSS.InvokeMethod("nSetModule", "A/R");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);


                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();
                DispatchObject oInvoice = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject()));
                using (DispatchObject oInvoice1 = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject())))
                {

                    oInvoice1.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice1.GetProperty("nEOF");
                    do
                    {
                        string invoiceNo = oInvoice1.GetDataObject("InvoiceNo$");

                        // The duplicate test only sees invoices already kept, and a row is kept
                        // only when it passes both the date test and the quantity test. If an
                        // invoice's first in-range row has QuantityOrdered 0 and its second has 5,
                        // the second row represents the invoice. Once a row of an invoice is kept,
                        // later rows of that invoice skip date parsing entirely.
                        if (_objInvoicelist.Where(x => x.InvoiceNo == invoiceNo).ToList().Count == 0)
                        {
                            var date = TextUtilities.ConvertDate(oInvoice1.GetDataObject("InvoiceDate$"));
                            // The range includes both ends. A from-date of day 1 and a to-date of
                            // day 5 selects invoices dated day 1 through day 5. Convert.ToDateTime parses with the current culture
                            // and throws FormatException on text it cannot read. A null string
                            // becomes DateTime.MinValue, so a null from-date admits every earlier
                            // date.
                            if (date >= Convert.ToDateTime(pInvfromdate) && date <= Convert.ToDateTime(pInvtodate))
                            {
                                var line = new clsInvoice();
                                // InvoiceNo is read from the row again instead of reusing
                                // invoiceNo. Both reads come from the same cursor position.
                                line.InvoiceNo = oInvoice1.GetDataObject("InvoiceNo$");
                                line.CustomerNo = oInvoice1.GetDataObject("CustomerNo$");
                                line.OrderDate = TextUtilities.ConvertDate(oInvoice1.GetDataObject("InvoiceDate$")).ToShortDateString();
                                line.ShipDate = TextUtilities.ConvertDate(oInvoice1.GetDataObject("ShipDate$")).ToShortDateString();
                                line.SalesOrderNo = oInvoice1.GetDataObject("SalesOrderNo$");
                                line.ShipToName = oInvoice1.GetDataObject("ShipToName$");
                                line.ShipToAddress1 = oInvoice1.GetDataObject("ShipToAddress1$");
                                line.ShipToAddress2 = oInvoice1.GetDataObject("ShipToAddress2$");
                                line.ShipToAddress3 = oInvoice1.GetDataObject("ShipToAddress3$");
                                line.ShipToCity = oInvoice1.GetDataObject("ShipToCity$");
                                line.ShipToCountry = oInvoice1.GetDataObject("ShipToCountry$");
                                line.ShipToState = oInvoice1.GetDataObject("ShipToState$");
                                line.ShipToZip = oInvoice1.GetDataObject("ShipToZipcode$");
                                line.BillToName = oInvoice1.GetDataObject("BillToName$");
                                line.BillToAddress1 = oInvoice1.GetDataObject("BillToAddress1$");
                                line.BillToAddress2 = oInvoice1.GetDataObject("BillToAddress2$");
                                line.BillToAddress3 = oInvoice1.GetDataObject("BillToAddress3$");
                                line.BillToCity = oInvoice1.GetDataObject("BillToCity$");
                                line.BillToCountry = oInvoice1.GetDataObject("BillToCountry$");
                                line.BillToState = oInvoice1.GetDataObject("BillToState$");
                                line.BillToZipcode = oInvoice1.GetDataObject("BillToZipcode$");
                                line.CityStateZip = line.BillToCity + " " + line.BillToState + " " + line.BillToZipcode;
                                line.NonTaxableInvoiceAmt = oInvoice1.GetDataDecimalObject("NonTaxableInvoiceAmt");
                                line.TermsCode = oInvoice1.GetDataObject("TermsCode$");
                                line.TaxableAmt = oInvoice1.GetDataDecimalObject("TaxableAmt");
                                line.NonTaxableAmt = oInvoice1.GetDataDecimalObject("NonTaxableAmt");
                                line.FreightAmt = oInvoice1.GetDataDecimalObject("FreightAmt");
                                line.SalesTaxAmt = oInvoice1.GetDataDecimalObject("SalesTaxAmt");
                                line.DiscountAmt = oInvoice1.GetDataDecimalObject("DiscountAmt");
                                line.DepositAmt = oInvoice1.GetDataDecimalObject("DepositAmt");
                                // Drops the first character of ItemCode$. An empty code throws
                                // ArgumentOutOfRangeException and ends the listing.
                                line.InvoiceLineItemCode = oInvoice1.GetDataObject("ItemCode$").Remove(0, 1);
                                line.InvoiceLineDesc = oInvoice1.GetDataObject("ItemCodeDesc$");
                                line.InvoiceLineUnitOfMeasure = oInvoice1.GetDataObject("UnitOfMeasure$");
                                line.InvoiceLineQuantity = oInvoice1.GetDataNumericObject("QuantityOrdered");
                                line.InvoiceLineQuantityShipped = oInvoice1.GetDataNumericObject("QuantityShipped");
                                line.InvoiceLineUnitPrice = oInvoice1.GetDataDecimalObject("UnitPrice");
                                line.InvoiceLineUnitCost = oInvoice1.GetDataDecimalObject("UnitCost");
                                line.InvoiceLineCommentText = oInvoice1.GetDataObject("CommentText$");
                                line.InvoiceLineExtensionAmt = oInvoice1.GetDataDecimalObject("ExtensionAmt");
                                line.InvoiceLineDiscountPercent = oInvoice1.GetDataNumericObject("LineDiscountPercent");
                                line.InvoiceLineSalesAcctKey = oInvoice1.GetDataObject("SalesAcctKey$");
                                line.InvoiceLineTaxClass = oInvoice1.GetDataObject("TaxClass$");
                                // Rows in range with QuantityOrdered of 0 are not kept, which
                                // leaves their invoice open to a later row.
                                if (line.InvoiceLineQuantity != 0)
                                {
                                    _objInvoicelist.Add(line);
                                    arrObj.Add(line);
                                }
                                
                            }
                            

                        }

                        oInvoice1.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice1.GetProperty("nEOF");

                    }
                    while (EOF != 1);
                }
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Returns every A/R detail row whose invoice date lies within the range and whose
        /// QuantityOrdered is non-zero, across all invoices, in scan order. The out list is always
        /// null on return.
        /// </summary>
        public ArrayList GetPackagingInvoiceItems(string strstartdate, string strenddate, out List<OBLENIA.Itemcustomfields> pobjItemExtensions)
        {
            ArrayList arrObj = new ArrayList();
            try
            {
                DispatchObject oScript = SageAuthentication.oScript;
                DispatchObject oSS = SageAuthentication.oSS;


                // Only the module and program are set; the session date is left as an earlier call
                // set it.
                oSS.InvokeMethod("nSetModule", "A/R");

                int iTaskHandle = (int)oSS.InvokeMethod("nLookupTask", "AR_Invoice_ui");


                _ = (int)oSS.InvokeMethod("nSetProgram", iTaskHandle);


                List<clsInvoice> _objInvoicelist = new List<clsInvoice>();

                using (DispatchObject oInvoice1 = new DispatchObject(oScript.InvokeMethod("NewObject", "AR_InvoiceDetail_bus", oSS.GetObject())))
                {

                    oInvoice1.InvokeMethod("nMoveFirst");
                    int EOF = (int)oInvoice1.GetProperty("nEOF");
                    do
                    {
                        // ConvertDate runs on every row of the table, because no earlier test
                        // skips rows here.
                        var date = TextUtilities.ConvertDate(oInvoice1.GetDataObject("InvoiceDate$"));
                        // This uses the same range as the packaging list, both ends included: a
                        // start of day 1 and an end of day 5 keep days 1 to 5. There is no
                        // duplicate check here, so every qualifying line of every invoice is
                        // returned.
                        if (date >= Convert.ToDateTime(strstartdate) && date <= Convert.ToDateTime(strenddate))
                        {
                            var line = new clsInvoice();
                            // Each kept row is mapped from its own detail row. Header columns come
                            // from that row, not from a header object.
                            line.InvoiceNo = oInvoice1.GetDataObject("InvoiceNo$");
                            line.CustomerNo = oInvoice1.GetDataObject("CustomerNo$");
                            line.OrderDate = TextUtilities.ConvertDate(oInvoice1.GetDataObject("InvoiceDate$")).ToShortDateString();
                            line.ShipDate = TextUtilities.ConvertDate(oInvoice1.GetDataObject("ShipDate$")).ToShortDateString();
                            line.SalesOrderNo = oInvoice1.GetDataObject("SalesOrderNo$");
                            line.ShipToName = oInvoice1.GetDataObject("ShipToName$");
                            line.ShipToAddress1 = oInvoice1.GetDataObject("ShipToAddress1$");
                            line.ShipToAddress2 = oInvoice1.GetDataObject("ShipToAddress2$");
                            line.ShipToAddress3 = oInvoice1.GetDataObject("ShipToAddress3$");
                            line.ShipToCity = oInvoice1.GetDataObject("ShipToCity$");
                            line.ShipToCountry = oInvoice1.GetDataObject("ShipToCountry$");
                            line.ShipToState = oInvoice1.GetDataObject("ShipToState$");
                            line.ShipToZip = oInvoice1.GetDataObject("ShipToZipcode$");
                            line.BillToName = oInvoice1.GetDataObject("BillToName$");
                            line.BillToAddress1 = oInvoice1.GetDataObject("BillToAddress1$");
                            line.BillToAddress2 = oInvoice1.GetDataObject("BillToAddress2$");
                            line.BillToAddress3 = oInvoice1.GetDataObject("BillToAddress3$");
                            line.BillToCity = oInvoice1.GetDataObject("BillToCity$");
                            line.BillToCountry = oInvoice1.GetDataObject("BillToCountry$");
                            line.BillToState = oInvoice1.GetDataObject("BillToState$");
                            line.BillToZipcode = oInvoice1.GetDataObject("BillToZipcode$");
                            // A/R format: bill-to city, state and zip joined by single spaces, for
                            // example "A B C".
                            line.CityStateZip = line.BillToCity + " " + line.BillToState + " " + line.BillToZipcode;
                            line.NonTaxableInvoiceAmt = oInvoice1.GetDataDecimalObject("NonTaxableInvoiceAmt");
                            line.TermsCode = oInvoice1.GetDataObject("TermsCode$");
                            line.TaxableAmt = oInvoice1.GetDataDecimalObject("TaxableAmt");
                            line.NonTaxableAmt = oInvoice1.GetDataDecimalObject("NonTaxableAmt");
                            line.FreightAmt = oInvoice1.GetDataDecimalObject("FreightAmt");
                            line.SalesTaxAmt = oInvoice1.GetDataDecimalObject("SalesTaxAmt");
                            line.DiscountAmt = oInvoice1.GetDataDecimalObject("DiscountAmt");
                            line.DepositAmt = oInvoice1.GetDataDecimalObject("DepositAmt");
                            // Drops the first character of ItemCode$. An empty code throws and
                            // ends the whole listing.
                            line.InvoiceLineItemCode = oInvoice1.GetDataObject("ItemCode$").Remove(0, 1);
                            line.InvoiceLineDesc = oInvoice1.GetDataObject("ItemCodeDesc$");
                            line.InvoiceLineUnitOfMeasure = oInvoice1.GetDataObject("UnitOfMeasure$");
                            line.InvoiceLineQuantity = oInvoice1.GetDataNumericObject("QuantityOrdered");
                            line.InvoiceLineQuantityShipped = oInvoice1.GetDataNumericObject("QuantityShipped");
                            line.InvoiceLineUnitPrice = oInvoice1.GetDataDecimalObject("UnitPrice");
                            line.InvoiceLineUnitCost = oInvoice1.GetDataDecimalObject("UnitCost");
                            line.InvoiceLineCommentText = oInvoice1.GetDataObject("CommentText$");
                            line.InvoiceLineExtensionAmt = oInvoice1.GetDataDecimalObject("ExtensionAmt");
                            line.InvoiceLineDiscountPercent = oInvoice1.GetDataNumericObject("LineDiscountPercent");
                            line.InvoiceLineSalesAcctKey = oInvoice1.GetDataObject("SalesAcctKey$");
                            line.InvoiceLineTaxClass = oInvoice1.GetDataObject("TaxClass$");
                            // A row in range with QuantityOrdered of 0 is dropped; rows with any
                            // other value, negative included, are kept.
                            if (line.InvoiceLineQuantity != 0)
                            {
                                _objInvoicelist.Add(line);
                                arrObj.Add(line);
                            }
                        }

                        oInvoice1.InvokeMethod("nMoveNext");
                        EOF = (int)oInvoice1.GetProperty("nEOF");

                    }
                    while (EOF != 1);
                }
                pobjItemExtensions = null;
                return arrObj;
            }
            catch (Exception)
            {
                throw;
            }

        }
        public List<Itemcustomfields> GetAllcustomersWithMatchedCustomField(string customfieldsettingvalue, string routenumbertextboxvalue)
        {
            return null;
        }

        public ArrayList GetInvoicesForMatchCustomer(string pInvfromdate, string pInvtodate, string pstritemcustomfieldvalue, bool isdefalutqtyoption, List<Itemcustomfields> pbojfilterinvcustomerlist)
        {
            try
            {
                return null;

            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Every A/R detail line in the date range, as GetPackagingInvoiceItems selects them.
        /// </summary>
        public ArrayList GetFilterInvoiceForPrint(string strstartdate, string strenddate, out Dictionary<string, string> pobjItemExtensions)
        {
            // The out dictionary is always null. The item-custom-field list that
            // GetPackagingInvoiceItems returns through lobjItemcustomfields is also null and is
            // not passed on.
            pobjItemExtensions = null;
            List<Itemcustomfields> lobjItemcustomfields;
            return GetPackagingInvoiceItems(strstartdate, strenddate, out lobjItemcustomfields);

        }
        /// <summary>
        /// One row per invoice in the date range, as GetInvoiceListPackaging selects them.
        /// </summary>
        public ArrayList GetFilteredInvoices(string strstartdate, string strenddate)
        {
            // Passes both strings through unchanged. They must be readable by Convert.ToDateTime
            // under the current culture, or the listing throws FormatException.
            return GetInvoiceListPackaging(strstartdate, strenddate);

        }

        public ArrayList FilterCustomField(string strRefNumber, string strfilterlabelvalue)
        {
            ArrayList arrObj = new ArrayList();
            return arrObj;
        }
    }
}
#endregion
