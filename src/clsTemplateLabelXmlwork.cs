/*
 * Stores label template settings as XML files named after the template in a TemplateImageslist
 * folder beside the executable, each holding a Sage100 root with a template element and its field
 * children. The class is also the data carrier: its constructors fill the properties for a
 * template header, a text or barcode field, or an image or line field, and the same kind of
 * instance is passed back into the methods that write it. AddUpdateTemplateHeader creates the file
 * or updates and renames it. The Add methods load the file, find the template by name, append a
 * field element and save. UpdateTemplateDetails rewrites a field found by its id. Every method
 * that edits an existing file loads it into a local XmlDocument and saves it again, so no document
 * is kept between calls.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace OBLENIA
{
  public partial class clsTemplateLabelXmlwork
  {
    public const int  pointmultiplier = 96;
    /// <summary>
    /// Names the XML file and the templatename attribute that the field methods look up; in
    /// AddUpdateTemplateHeader it is the new name given to the template.
    /// </summary>
    public string TemplateName { get; set; }

    public string CheckDigit { get; set; }
    /// <summary>
    /// Used by AddUpdateTemplateHeader as the name of the existing template: it picks the file to
    /// open and the template element to update, and differs from TemplateName when the template is
    /// being renamed.
    /// </summary>
    public string cmbTemplateName { get; set; }
    public string TransactionType { get; set; }
    public string Width { get; set; }
    public string Height { get; set; }
    public string Id { get; set; }
    /// <summary>
    /// Compared case-insensitively with barcode, text, image and line to choose which child
    /// elements are written or updated.
    /// </summary>
    public string fieldtype { get; set; }
    public string gridfieldname { get; set; }
    public string fieldname { get; set; }
    public string imgwidth { get; set; }
    public string imgheight { get; set; }
    public string datasource { get; set; }
    public string datasourcetext { get; set; }
    public string testdata { get; set; }
    public string barcodetype { get; set; }
    public string wordwrap { get; set; }
    public string linebreak { get; set; }
    public string delimiter { get; set; }
    public string orientation { get; set; }
    public string xposition { get; set; }
    public string yposition { get; set; }
    public int imgwidths { get; set; }
    public int imgheights { get; set; }
    public string imgnewwidth { get; set; }
    public string dmheight { get; set; }
    public string dmwidth { get; set; }
    public string fontsize { get; set; }
    public string imgpath { get; set; }
    public string resizeimgpath { get; set; }
    public string originimgpath { get; set; }
    public string aspectratio { get; set; }
    public static string SetValuesForTransTypetest { get; set; }

    public clsTemplateLabelXmlwork()
 {
 }

    /// <summary>
    /// Fills only the header values that CreateTemplateXml and AddUpdateTemplateHeader read; every
    /// field property stays null.
    /// </summary>
    public clsTemplateLabelXmlwork(string cmbtemplatename, string templatename, string transactiontype, string width, string height)
 {
  this.cmbTemplateName = cmbtemplatename;
  this.TemplateName = templatename;
  this.TransactionType = transactiontype;
  this.Width = width;
  this.Height = height;
 }

    /// <summary>
    /// Text or barcode field without datasourcetext or delimiter, which both stay null;
    /// AddTemplateDetails calls datasourcetext.ToString(), so that value must be set before such an
    /// object is added.
    /// </summary>
    public clsTemplateLabelXmlwork(string templatename, string fieldId, string cmbfieldtype, string txtfieldname, string txtdatasource,
                string txttestdata, string cmbbarcodetype, string txtwordwrap, string txtlinebreak, string txtorientation,
                string txtimgwidth, string txtimgheight, string txtnewimgwidth,
                string txtxposition, string txtyposition, string txtfontsize)
    {
        this.TemplateName = templatename;
        this.Id = fieldId;
        this.fieldtype = cmbfieldtype;
        this.fieldname = txtfieldname;
        this.datasource = txtdatasource;
        this.testdata = txttestdata;
        this.barcodetype = cmbbarcodetype;
        this.wordwrap = txtwordwrap;
        this.linebreak = txtlinebreak;
        this.orientation = txtorientation;
        this.imgwidth = txtimgwidth;
        this.imgheight = txtimgheight;
        this.imgnewwidth = txtnewimgwidth;
        this.xposition = txtxposition;
        this.yposition = txtyposition;
        this.fontsize = txtfontsize;
    }

    /// <summary>
    /// Text or barcode field carrying every value AddTemplateDetails and UpdateTemplateDetails read
    /// for those types, with CheckDigit left null.
    /// </summary>
    public clsTemplateLabelXmlwork(string templatename, string fieldId, string cmbfieldtype, string txtfieldname, string txtdatasource, string txtdatasourcetext,
                string txttestdata, string cmbbarcodetype, string txtwordwrap, string txtlinebreak, string txtorientation,
                string txtimgwidth, string txtimgheight, string txtimgnewwidth,
                string txtxposition, string txtyposition, string txtfontsize, string txtdelimiter)
    {
        this.TemplateName = templatename;
        this.Id = fieldId;
        this.fieldtype = cmbfieldtype;
        this.fieldname = txtfieldname;
        this.datasource = txtdatasource;
        this.datasourcetext = txtdatasourcetext;
        this.testdata = txttestdata;
        this.barcodetype = cmbbarcodetype;
        this.wordwrap = txtwordwrap;
        this.linebreak = txtlinebreak;
        this.orientation = txtorientation;
        this.imgwidth = txtimgwidth;
        this.imgheight = txtimgheight;
        this.imgnewwidth = txtimgnewwidth;
        this.xposition = txtxposition;
        this.yposition = txtyposition;
        this.fontsize = txtfontsize;
        this.delimiter = txtdelimiter;
    }

    public clsTemplateLabelXmlwork(string templatename, string fieldId, string cmbfieldtype, string txtfieldname, string txtdatasource, string txtdatasourcetext,
                string txttestdata, string cmbbarcodetype, string txtwordwrap, string txtlinebreak, string txtorientation,
                string txtimgwidth, string txtimgheight, string txtimgnewwidth,
                string txtxposition, string txtyposition, string txtfontsize, string txtdelimiter, string checkdigits)
    {
        this.TemplateName = templatename;
        this.CheckDigit = checkdigits;
        this.Id = fieldId;
        this.fieldtype = cmbfieldtype;
        this.fieldname = txtfieldname;
        this.datasource = txtdatasource;
        this.datasourcetext = txtdatasourcetext;
        // The check digits are kept separately and also appended to the test data, so testdata
        // 12345 with checkdigits 7 becomes 123457; a null on either side concatenates as empty.
        this.testdata = txttestdata + checkdigits;
        this.barcodetype = cmbbarcodetype;
        this.wordwrap = txtwordwrap;
        this.linebreak = txtlinebreak;
        this.orientation = txtorientation;
        this.imgwidth = txtimgwidth;
        this.imgheight = txtimgheight;
        this.imgnewwidth = txtimgnewwidth;
        this.xposition = txtxposition;
        this.yposition = txtyposition;
        this.fontsize = txtfontsize;
        this.delimiter = txtdelimiter;
    }

    /// <summary>
    /// Image field: fills the two paths and aspectratio that AddTemplateImageDetails and the image
    /// branch of UpdateTemplateDetails read, leaving the text-field properties null.
    /// </summary>
    public clsTemplateLabelXmlwork(string templatename, string fieldId, string imgfield, string imagename, string imgpath, string resizeimgagepath, string aspatio,
 string txtorientation,
 string txtimgwidth, string txtimgheight,
 string txtxposition, string txtyposition)
    {
        this.TemplateName = templatename;
        this.Id = fieldId;
        this.fieldtype = imgfield;
        this.fieldname = imagename;
        this.originimgpath = imgpath;
        this.resizeimgpath = resizeimgagepath;
        this.aspectratio = aspatio;
        this.orientation = txtorientation;
        this.imgwidth = txtimgwidth;
        this.imgheight = txtimgheight;
        this.xposition = txtxposition;
        this.yposition = txtyposition;
    }

    /// <summary>
    /// Like the image constructor but without aspectratio, which AddTemplateLineDetails and the
    /// line branch of UpdateTemplateDetails never read.
    /// </summary>
    public clsTemplateLabelXmlwork(string templatename, string fieldId, string imgfield, string imagename, string imgpath, string resizeimgagepath,
string txtorientation,
string txtimgwidth, string txtimgheight,
string txtxposition, string txtyposition)
    {
        this.TemplateName = templatename;
        this.Id = fieldId;
        this.fieldtype = imgfield;
        this.fieldname = imagename;
        this.originimgpath = imgpath;
        this.resizeimgpath = resizeimgagepath;
        this.orientation = txtorientation;
        this.imgwidth = txtimgwidth;
        this.imgheight = txtimgheight;
        this.xposition = txtxposition;
        this.yposition = txtyposition;
    }



        private ArrayList arrPropertyfield = new ArrayList();
    SageConfiguration lobjSageConfiguration = new SageConfiguration();


        /// <summary>
        /// Writes a fresh file at the given path holding only the header: a Sage100 root with one
        /// template element, its templatename attribute and transtype, width and height children.
        /// XmlTextWriter creates or truncates the file, so any fields already in it are lost.
        /// </summary>
        public void CreateTemplateXml(clsTemplateLabelXmlwork pobjTemplatexml, string pstrtemplatefilepath)
  {
   XmlTextWriter textWriter = new XmlTextWriter(pstrtemplatefilepath, Encoding.UTF8);

   // The true argument writes standalone="yes" into the XML declaration.
   textWriter.WriteStartDocument(true);
   textWriter.Formatting = Formatting.Indented;
   textWriter.Indentation = 2;

   #region Root Tag

   textWriter.WriteStartElement("Sage100");

   #endregion

   #region Dynamic Controls Tags

   textWriter.WriteStartElement("template");
   textWriter.WriteAttributeString("templatename", pobjTemplatexml.TemplateName);

   textWriter.WriteElementString("transtype", pobjTemplatexml.TransactionType);
   textWriter.WriteElementString("width", pobjTemplatexml.Width);
   textWriter.WriteElementString("height", pobjTemplatexml.Height);

   textWriter.WriteEndElement();

   #endregion

   #region Root Tag close

   textWriter.WriteEndElement();

   #endregion

   // Flush pushes the buffered output to disk and Close releases the file handle, so the next Load
   // on this path can open it.
   textWriter.Flush();
   textWriter.Close();


  }

        /// <summary>
        /// Creates the header in a new file, or updates it in the file named after cmbTemplateName
        /// and renames that file when TemplateName differs; any exception yields false.
        /// </summary>
        public bool AddUpdateTemplateHeader(clsTemplateLabelXmlwork pobjTemplatexml)
  {

   bool status = false;

   // Creates the folder on first use so both the create path and later loads have a directory to
   // work in.
   if (!(Directory.Exists(Application.StartupPath + "\\TemplateImageslist")))
   {
    Directory.CreateDirectory(Application.StartupPath + "\\TemplateImageslist");
   }

   string var_FilePath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.cmbTemplateName + ".xml";
   XmlDocument _doc = new XmlDocument();
   try
   {

    if (System.IO.File.Exists(var_FilePath))
    {
     _doc.Load(var_FilePath);
     XmlNodeList _list = _doc.GetElementsByTagName("template");

     // Every template element in the file is visited, and each one whose first attribute matches
     // gets its header values overwritten.
     for (Int32 i = 0; i < _list.Count; i++)
     {
      XmlAttributeCollection lobjcollection = _list[i].Attributes;

      // Only the first attribute is checked, and the names are compared after lowercasing and
      // trimming, so Label A matches label a.
      if (lobjcollection[0].Name == "templatename" && lobjcollection[0].Value.ToString().ToLower().Trim() == pobjTemplatexml.cmbTemplateName.ToLower().Trim())
      {
       lobjcollection[i].InnerText = pobjTemplatexml.TemplateName;
       // A missing transtype, width or height child indexes to null and throws here, and the catch
       // below returns false before anything is saved.
       _list[i]["transtype"].InnerText = pobjTemplatexml.TransactionType;
       _list[i]["width"].InnerText = pobjTemplatexml.Width;
       _list[i]["height"].InnerText = pobjTemplatexml.Height;
      }
     }
     // The new content is saved under the old file name first; the rename below moves the already
     // saved file.
     _doc.Save(var_FilePath);

     // The file moves only when the names differ beyond case and surrounding spaces. File.Move
     // throws when the new name already exists, and the catch then returns false although the
     // header was already saved.
     if (pobjTemplatexml.cmbTemplateName.ToLower().Trim() != pobjTemplatexml.TemplateName.ToLower().Trim())
     {
      string stroldfilepath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.cmbTemplateName + ".xml";
      string strnewfilepath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.TemplateName + ".xml";
      System.IO.File.Move(stroldfilepath, strnewfilepath);
     }
    }
    else
    {
     // On create the file takes its name from cmbTemplateName while the attribute takes
     // TemplateName; the field methods build both the path and the lookup from TemplateName, so
     // the two names should be equal here.
     CreateTemplateXml(pobjTemplatexml, var_FilePath);
    }
    status = true;
   }

   catch (Exception ex)
   {
    status = false;
   }
   return status;
  }

        /// <summary>
        /// Appends a text or barcode field to the template named by TemplateName, refusing a
        /// fieldname already used by any field; returns true only when the field was appended.
        /// </summary>
        public bool AddTemplateDetails(clsTemplateLabelXmlwork pobjTemplatexml, string pstrbarcodecategory, string pstrtranstype)
  {
   bool status = false;

   #region XML Loading

   string var_FilePath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.TemplateName.ToString() + ".xml";

   bool boolfieldexists = false;
   XmlDocument _doc = new XmlDocument();
   try
   {
    // A missing file makes Load throw FileNotFoundException, which is not an XmlException and so
    // reaches the caller; the same holds for a NullReferenceException from a null property further
    // down.
    _doc.Load(var_FilePath);

    // A name that matches no template leaves root null and the result false.
    XmlElement root = (XmlElement)_doc.SelectSingleNode("/Sage100/template[@templatename=" + XPathLiteral(pobjTemplatexml.TemplateName.ToString()) + "]");

    if (root != null)
    {
     // The .//field query runs from the document, not from root, so the duplicate check covers
     // every field in the file, compared after lowercasing and trimming.
     foreach (XmlNode childNode in _doc.SelectNodes(".//field"))
     {
      if (childNode != null)
      {
       if ((childNode["fieldname"].InnerText.ToString().ToLower().Trim() == pobjTemplatexml.fieldname.ToString().ToLower().Trim()))
       {
        boolfieldexists = true;
        status = false;
        break;
       }

      }

     }

     if (!boolfieldexists)
     {
      XmlElement element = _doc.CreateElement("field");

      XmlElement fieldid = _doc.CreateElement("id");
      // The id comes from AutoIncrement and is the key UpdateTemplateDetails later matches fields
      // on.
      fieldid.InnerText = AutoIncrement();
      element.AppendChild(fieldid);

      XmlElement fieldtype = _doc.CreateElement("fieldtype");
      fieldtype.InnerText = pobjTemplatexml.fieldtype.ToString();
      element.AppendChild(fieldtype);

      XmlElement fieldname = _doc.CreateElement("fieldname");
      fieldname.InnerText = pobjTemplatexml.fieldname.ToString();
      element.AppendChild(fieldname);

      XmlElement datasource = _doc.CreateElement("datasource");
      datasource.InnerText = pobjTemplatexml.datasource.ToString();
      element.AppendChild(datasource);

      XmlElement datasourcetext = _doc.CreateElement("datasourcetext");
      datasourcetext.InnerText = pobjTemplatexml.datasourcetext.ToString();
      element.AppendChild(datasourcetext);

      XmlElement testdata = _doc.CreateElement("testdata");
      testdata.InnerText = pobjTemplatexml.testdata.ToString();
      element.AppendChild(testdata);

      // Barcode fields get barcodetype and delimiter here and image sizes further down; every
      // other type gets wordwrap and, in one case, a linebreak element.
      if (pobjTemplatexml.fieldtype.ToString().ToLower().Trim() == "barcode")
      {

       XmlElement barcodetype = _doc.CreateElement("barcodetype");
       barcodetype.InnerText = pobjTemplatexml.barcodetype.ToString();
       element.AppendChild(barcodetype);


       XmlElement delimiter = _doc.CreateElement("delimiter");
       // An empty delimiter is stored as a comma; only the exact empty string takes the default,
       // so a null delimiter reaches ToString and throws.
       delimiter.InnerText = pobjTemplatexml.delimiter != "" ? pobjTemplatexml.delimiter.ToString() : ",";
       element.AppendChild(delimiter);
      }
      else
      {
       XmlElement wordwrap = _doc.CreateElement("wordwrap");
       // An empty wordwrap is stored as 0.
       wordwrap.InnerText = pobjTemplatexml.wordwrap != "" ? pobjTemplatexml.wordwrap.ToString() : "0";
       element.AppendChild(wordwrap);


       // The transaction type must equal item list exactly, while the datasource is compared after
       // lowercasing and trimming, so only description fields on item list templates carry a
       // linebreak element.
       if (pstrtranstype == "item list" && pobjTemplatexml.datasource.ToLower().Trim() == "description")
       {
        XmlElement linebreak = _doc.CreateElement("linebreak");
        // A blank line break still writes the element, just empty, so UpdateTemplateDetails finds
        // it later and can write into it.
        linebreak.InnerText = !string.IsNullOrWhiteSpace(pobjTemplatexml.linebreak) ? pobjTemplatexml.linebreak.ToString() : null;
        element.AppendChild(linebreak);
       }
      }


      XmlElement orientation = _doc.CreateElement("orientation");
      // An empty orientation is stored as 0, as in every method here that writes one.
      orientation.InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
      element.AppendChild(orientation);

      XmlElement xposition = _doc.CreateElement("xposition");
      xposition.InnerText = pobjTemplatexml.xposition.ToString();
      element.AppendChild(xposition);

      XmlElement yposition = _doc.CreateElement("yposition");
      yposition.InnerText = pobjTemplatexml.yposition.ToString();
      element.AppendChild(yposition);

      XmlElement fontsize = _doc.CreateElement("fontsize");
      fontsize.InnerText = pobjTemplatexml.fontsize.ToString();
      element.AppendChild(fontsize);

      if (pobjTemplatexml.fieldtype.ToString().ToLower().Trim() == "barcode")
      {


       // Only barcodes store image sizes from this method; UpdateTemplateDetails rewrites the
       // imgnewwidth element written here only when it is present.
       XmlElement imgwidth = _doc.CreateElement("imgwidth");
       imgwidth.InnerText = pobjTemplatexml.imgwidth.ToString();
       element.AppendChild(imgwidth);

       XmlElement imgheight = _doc.CreateElement("imgheight");
       imgheight.InnerText = pobjTemplatexml.imgheight.ToString();
       element.AppendChild(imgheight);


       XmlElement imgnewwidth = _doc.CreateElement("imgnewwidth");
       imgnewwidth.InnerText = pobjTemplatexml.imgnewwidth.ToString();
       element.AppendChild(imgnewwidth);

      }


      // The new field becomes the last child of the matched template element.
      root.AppendChild(element);
      status = true;
     }
    }
    // This runs on every path once the file is loaded, including a duplicate name or a missing
    // template, so the file is rewritten from the in-memory document even when nothing was added.
    _doc.Save(var_FilePath);
   }
   catch (XmlException ex)
   {
    status = false;
   }




   #endregion

   return status;
  }

        /// <summary>
        /// Appends a line field whose name is generated rather than taken from the object; no
        /// duplicate refusal happens here, so each call that finds the template appends a field.
        /// </summary>
        public bool AddTemplateLineDetails(clsTemplateLabelXmlwork pobjTemplatexml)
  {
   bool status = false;
   string lstrLinefieldname = string.Empty;
   #region XML Loading

   string var_FilePath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.TemplateName.ToString() + ".xml";

   bool boolfieldexists = false;
   XmlDocument _doc = new XmlDocument();
   try
   {
    _doc.Load(var_FilePath);

    XmlElement root = (XmlElement)_doc.SelectSingleNode("/Sage100/template[@templatename=" + XPathLiteral(pobjTemplatexml.TemplateName.ToString()) + "]");

    if (root != null)
    {


     XmlNodeList lnodelist = _doc.SelectNodes(".//field");
     int xmlcount = lnodelist.Count;
     // The first candidate is Line plus the number of fields in the whole file. Each field is
     // compared once in document order and a match moves the candidate one past the matched name:
     // with fields Text1, Line2, Line3 the count gives Line3, the third field matches, and the
     // result is Line4.
     lstrLinefieldname = "Line" + xmlcount.ToString();
     foreach (XmlNode childNodelist in lnodelist)
     {
      if ((childNodelist != null))
      {

       if ((childNodelist["fieldname"].InnerText.ToString().ToLower().Trim() == lstrLinefieldname.ToLower().Trim()))
       {
        // The matched name is lowercased before parsing, which does not matter because
        // AutoGenerateLineFieldName skips the first four characters whatever their case.
        lstrLinefieldname = AutoGenerateLineFieldName(childNodelist["fieldname"].InnerText.ToString().ToLower().Trim());
       }

      }

     }

     if (!boolfieldexists)
     {
      XmlElement element = _doc.CreateElement("field");

      XmlElement fieldid = _doc.CreateElement("id");
      fieldid.InnerText = AutoIncrement();
      element.AppendChild(fieldid);

      XmlElement fieldtype = _doc.CreateElement("fieldtype");
      fieldtype.InnerText = pobjTemplatexml.fieldtype.ToString();
      element.AppendChild(fieldtype);

      XmlElement fieldname = _doc.CreateElement("fieldname");
      fieldname.InnerText = lstrLinefieldname.ToString();
      element.AppendChild(fieldname);

      XmlElement imgpath = _doc.CreateElement("imgpath");
      // originimgpath and resizeimgpath must be non-null, as the line constructor sets them, or
      // ToString throws outside the XmlException catch.
      imgpath.InnerText = pobjTemplatexml.originimgpath.ToString();
      element.AppendChild(imgpath);
      XmlElement resizeimgpath = _doc.CreateElement("resizeimgpath");
      resizeimgpath.InnerText = pobjTemplatexml.resizeimgpath.ToString();
      element.AppendChild(resizeimgpath);

      XmlElement orientation = _doc.CreateElement("orientation");
      orientation.InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
      element.AppendChild(orientation);

      XmlElement xposition = _doc.CreateElement("xposition");
      xposition.InnerText = pobjTemplatexml.xposition.ToString();
      element.AppendChild(xposition);

      XmlElement yposition = _doc.CreateElement("yposition");
      yposition.InnerText = pobjTemplatexml.yposition.ToString();
      element.AppendChild(yposition);

      XmlElement imgwidth = _doc.CreateElement("imgwidth");
      imgwidth.InnerText = pobjTemplatexml.imgwidth.ToString();
      element.AppendChild(imgwidth);

      XmlElement imgheight = _doc.CreateElement("imgheight");
      imgheight.InnerText = pobjTemplatexml.imgheight.ToString();
      element.AppendChild(imgheight);

      root.AppendChild(element);
      status = true;
     }
    }
    _doc.Save(var_FilePath);
   }
   catch (XmlException ex)
   {
    status = false;
   }




   #endregion

   return status;
  }

        /// <summary>
        /// Appends an image field after the same file-wide, case-insensitive fieldname check as
        /// AddTemplateDetails, returning false for a duplicate name.
        /// </summary>
        public bool AddTemplateImageDetails(clsTemplateLabelXmlwork pobjTemplatexml)
  {
   bool status = false;

   #region XML Loading

   string var_FilePath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.TemplateName.ToString() + ".xml";

   bool boolfieldexists = false;
   XmlDocument _doc = new XmlDocument();
   try
   {
    _doc.Load(var_FilePath);

    XmlElement root = (XmlElement)_doc.SelectSingleNode("/Sage100/template[@templatename=" + XPathLiteral(pobjTemplatexml.TemplateName.ToString()) + "]");

    if (root != null)
    {
     foreach (XmlNode childNode in _doc.SelectNodes(".//field"))
     {
      if (childNode != null)
      {
       if ((childNode["fieldname"].InnerText.ToString().ToLower().Trim() == pobjTemplatexml.fieldname.ToString().ToLower().Trim()))
       {
        boolfieldexists = true;
        status = false;
        break;
       }

      }

     }

     if (!boolfieldexists)
     {
      XmlElement element = _doc.CreateElement("field");

      XmlElement fieldid = _doc.CreateElement("id");
      fieldid.InnerText = AutoIncrement();
      element.AppendChild(fieldid);

      XmlElement fieldtype = _doc.CreateElement("fieldtype");
      fieldtype.InnerText = pobjTemplatexml.fieldtype.ToString();
      element.AppendChild(fieldtype);

      XmlElement fieldname = _doc.CreateElement("fieldname");
      fieldname.InnerText = pobjTemplatexml.fieldname.ToString();
      element.AppendChild(fieldname);

      XmlElement imgpath = _doc.CreateElement("imgpath");
      imgpath.InnerText = pobjTemplatexml.originimgpath.ToString();
      element.AppendChild(imgpath);
      XmlElement resizeimgpath = _doc.CreateElement("resizeimgpath");
      resizeimgpath.InnerText = pobjTemplatexml.resizeimgpath.ToString();
      element.AppendChild(resizeimgpath);

      XmlElement aspectratio = _doc.CreateElement("aspectratio");
      // aspectratio is read here, so the object must come from the constructor that takes it;
      // otherwise ToString on null throws and escapes the XmlException catch.
      aspectratio.InnerText = pobjTemplatexml.aspectratio.ToString();
      element.AppendChild(aspectratio);

      XmlElement orientation = _doc.CreateElement("orientation");
      orientation.InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
      element.AppendChild(orientation);

      XmlElement xposition = _doc.CreateElement("xposition");
      xposition.InnerText = pobjTemplatexml.xposition.ToString();
      element.AppendChild(xposition);

      XmlElement yposition = _doc.CreateElement("yposition");
      yposition.InnerText = pobjTemplatexml.yposition.ToString();
      element.AppendChild(yposition);

      XmlElement imgwidth = _doc.CreateElement("imgwidth");
      imgwidth.InnerText = pobjTemplatexml.imgwidth.ToString();
      element.AppendChild(imgwidth);

      XmlElement imgheight = _doc.CreateElement("imgheight");
      imgheight.InnerText = pobjTemplatexml.imgheight.ToString();
      element.AppendChild(imgheight);

      root.AppendChild(element);
      status = true;
     }
    }
    // Saved even when the name was a duplicate or the template was not found.
    _doc.Save(var_FilePath);
   }
   catch (XmlException ex)
   {
    status = false;
   }




   #endregion

   return status;
  }

        /// <summary>
        /// Adds an empty linebreak element to a field whose datasource matches, because
        /// UpdateTemplateDetails writes childNode["linebreak"] without a null check for item list
        /// description fields. Returns true only when an element was added. Every exception is
        /// swallowed, and the file is saved once it has been loaded.
        /// </summary>
        public bool LineBreakNodeExist(clsTemplateLabelXmlwork pobjTemplatexml, string pstrdatasourcename, string pstrchangedatasource)
        {
            bool status = false;

            #region XML Loading

            string var_FilePath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.TemplateName.ToString() + ".xml";

            XmlDocument _doc = new XmlDocument();
            try
            {
                _doc.Load(var_FilePath);

                XmlElement root = (XmlElement)_doc.SelectSingleNode("/Sage100/template[@templatename=" + XPathLiteral(pobjTemplatexml.TemplateName.ToString()) + "]");

                if (root != null)
                {
                    foreach (XmlNode childNode in _doc.SelectNodes(".//field"))
                    {
                        // Image and line fields have no datasource element.
                        if (childNode != null && childNode["datasource"] != null)
                        {
                            // The first name is compared after lowercasing and trimming, but the
                            // second argument is compared as passed, so it matches only when it is
                            // already lower case without surrounding spaces.
                            if ((childNode["datasource"].InnerText.ToString().ToLower().Trim() == pstrdatasourcename.ToString().ToLower().Trim()) ||
                                (childNode["datasource"].InnerText.ToString().ToLower().Trim() == pstrchangedatasource))
                            {
                                if (childNode["linebreak"] == null)
                                {
                                    XmlElement linebreak = _doc.CreateElement("linebreak");
                                    linebreak.InnerText = null;
                                    childNode.AppendChild(linebreak);
                                    // AppendChild moves a node that already has a parent, so these
                                    // two calls move the field to the end of its template and the
                                    // template to the end of the root element. The break right
                                    // after stops the loop over the changed node list, so at most
                                    // one field gets the element per call.
                                    root.AppendChild(childNode);

                                    _doc.DocumentElement.AppendChild(root);

                                    status = true;
                                    break;
                                }
                            }
                        }

                    }

                }
                _doc.Save(var_FilePath);
            }
            catch (Exception ex)
            {
                status = false;
            }




            #endregion

            return status;
        }

        /// <summary>
        /// Builds the next line field name from one like Line12 by reading every character after
        /// the fourth: 12 parses to 12, plus one gives Line13. A name of four characters or fewer
        /// leaves an empty string and a non-numeric tail makes Convert.ToInt32 throw
        /// FormatException; AddTemplateLineDetails passes only names equal to Line plus a number.
        /// </summary>
        public string AutoGenerateLineFieldName(string Fieldname)
        {
            var var_lineNo = "";
            char[] var_nextcharv = Fieldname.ToCharArray();
            for (int i = 4; i < var_nextcharv.Length; i++)
            {
                var_lineNo += var_nextcharv[i];

            }
            int Result = Convert.ToInt32(var_lineNo) + 1;

            return "Line" + Result.ToString();


        }

        /// <summary>
        /// Edits the field whose id matches pobjTemplatexml.Id after refusing a new fieldname that
        /// another field already uses. The check is skipped when the new fieldname equals
        /// pstrgridfieldname, so a field keeping that name is not refused because of its own entry.
        /// </summary>
        public bool UpdateTemplateDetails(clsTemplateLabelXmlwork pobjTemplatexml, string pstrgridfieldname, string pstrbarcodecategory,string pstrtranstype)
  {
   bool status = false;

   #region XML Loading

   string var_FilePath = Application.StartupPath + "\\" + "TemplateImageslist" + "\\" + pobjTemplatexml.TemplateName.ToString() + ".xml";

   bool boolfieldexists = false;
   XmlDocument _doc = new XmlDocument();
   try
   {
    _doc.Load(var_FilePath);

    XmlElement root = (XmlElement)_doc.SelectSingleNode("/Sage100/template[@templatename=" + XPathLiteral(pobjTemplatexml.TemplateName.ToString()) + "]");

    if (root != null)
    {

     XmlNodeList lnodelists = _doc.SelectNodes(".//field");

     foreach (XmlNode childNodes in lnodelists)
     {
      if ((childNodes != null))
      {

       // Example: changing a field's name to Total while another field is already Total sets
       // boolfieldexists, so nothing is written, though the file is still saved.
       if ((pobjTemplatexml.fieldname.ToString().ToLower().Trim() != pstrgridfieldname.ToLower().Trim()) && (childNodes["fieldname"].InnerText.ToString().ToLower().Trim() == pobjTemplatexml.fieldname.ToString().ToLower().Trim()))
       {
        boolfieldexists = true;
        status = false;
        break;
       }

      }

     }
     if (!boolfieldexists)
     {
      XmlNodeList lnodelist = lnodelists;
      foreach (XmlNode childNode in lnodelist)
      {
       if ((childNode != null))
       {
        // Ids match after lowercasing and trimming; the loop does not stop at the first match, so
        // every field with that id is updated.
        if (childNode["id"].InnerText.ToString().ToLower().Trim() == pobjTemplatexml.Id.ToString().ToLower().Trim())
        {
         // The branch follows the type on the object, not the node's fieldtype, and each branch
         // indexes child elements directly, so a node lacking one of them throws a
         // NullReferenceException that this catch does not handle.
         if (pobjTemplatexml.fieldtype.ToString().ToLower().Trim() == "text")
         {
          childNode["fieldname"].InnerText = pobjTemplatexml.fieldname.ToString();
          childNode["datasource"].InnerText = pobjTemplatexml.datasource.ToString();
          childNode["datasourcetext"].InnerText = pobjTemplatexml.datasourcetext.ToString();
          childNode["testdata"].InnerText = pobjTemplatexml.testdata.ToString();

          childNode["wordwrap"].InnerText = pobjTemplatexml.wordwrap != "" ? pobjTemplatexml.wordwrap.ToString() : "0";

                                        if (pstrtranstype == "item list" && pobjTemplatexml.datasource.ToLower().Trim() == "description")
                                        {
                                            // Unlike AddTemplateDetails, the line break is trimmed
                                            // before being stored.
                                            childNode["linebreak"].InnerText = !string.IsNullOrWhiteSpace(pobjTemplatexml.linebreak) ? pobjTemplatexml.linebreak.ToString().Trim() : null;
                                        }

          childNode["orientation"].InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
          childNode["xposition"].InnerText = pobjTemplatexml.xposition.ToString();
          childNode["yposition"].InnerText = pobjTemplatexml.yposition.ToString();
          childNode["fontsize"].InnerText = pobjTemplatexml.fontsize.ToString();
         }
         else if (pobjTemplatexml.fieldtype.ToString().ToLower().Trim() == "barcode")
         {
          childNode["fieldname"].InnerText = pobjTemplatexml.fieldname.ToString();
          childNode["datasource"].InnerText = pobjTemplatexml.datasource.ToString();
          childNode["datasourcetext"].InnerText = pobjTemplatexml.datasourcetext.ToString();
          childNode["barcodetype"].InnerText = pobjTemplatexml.barcodetype.ToString();
          childNode["testdata"].InnerText = pobjTemplatexml.testdata.ToString();
          // delimiter and imgnewwidth are checked for presence, so barcode fields without those
          // elements still update; an empty imgnewwidth is stored as 0.
          if (childNode["delimiter"] != null)
          {
           childNode["delimiter"].InnerText = pobjTemplatexml.delimiter != "" ? pobjTemplatexml.delimiter.ToString() : ",";
          }
          childNode["orientation"].InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
          childNode["xposition"].InnerText = pobjTemplatexml.xposition.ToString();
          childNode["yposition"].InnerText = pobjTemplatexml.yposition.ToString();
          childNode["imgwidth"].InnerText = pobjTemplatexml.imgwidth.ToString();
          childNode["imgheight"].InnerText = pobjTemplatexml.imgheight.ToString();
          if (childNode["imgnewwidth"] != null)
          {
           childNode["imgnewwidth"].InnerText = pobjTemplatexml.imgnewwidth != "" ? pobjTemplatexml.imgnewwidth.ToString() : "0";
          }
          childNode["fontsize"].InnerText = pobjTemplatexml.fontsize.ToString();
         }
         else if (pobjTemplatexml.fieldtype.ToString().ToLower().Trim() == "image")
         {
          childNode["fieldname"].InnerText = pobjTemplatexml.fieldname.ToString();
          // The image and line branches also rewrite fieldtype from the object.
          childNode["fieldtype"].InnerText = pobjTemplatexml.fieldtype.ToString();
          childNode["imgpath"].InnerText = pobjTemplatexml.originimgpath.ToString();
          childNode["resizeimgpath"].InnerText = pobjTemplatexml.resizeimgpath.ToString();
          childNode["aspectratio"].InnerText = pobjTemplatexml.aspectratio.ToString();
          childNode["orientation"].InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
          childNode["imgwidth"].InnerText = pobjTemplatexml.imgwidth.ToString();
          childNode["imgheight"].InnerText = pobjTemplatexml.imgheight.ToString();
          childNode["xposition"].InnerText = pobjTemplatexml.xposition.ToString();
          childNode["yposition"].InnerText = pobjTemplatexml.yposition.ToString();
         }
         else if (pobjTemplatexml.fieldtype.ToString().ToLower().Trim() == "line")
         {
          childNode["fieldname"].InnerText = pobjTemplatexml.fieldname.ToString();
          childNode["fieldtype"].InnerText = pobjTemplatexml.fieldtype.ToString();
          childNode["imgpath"].InnerText = pobjTemplatexml.originimgpath.ToString();
          childNode["resizeimgpath"].InnerText = pobjTemplatexml.resizeimgpath.ToString();
          childNode["orientation"].InnerText = pobjTemplatexml.orientation != "" ? pobjTemplatexml.orientation.ToString() : "0";
          childNode["imgwidth"].InnerText = pobjTemplatexml.imgwidth.ToString();
          childNode["imgheight"].InnerText = pobjTemplatexml.imgheight.ToString();
          childNode["xposition"].InnerText = pobjTemplatexml.xposition.ToString();
          childNode["yposition"].InnerText = pobjTemplatexml.yposition.ToString();
         }
         // status becomes true for any id match, including a type that matches none of the four
         // branches and leaves the node unchanged.
         status = true;
        }
       }

      }

     }


    }
    // Saved whenever loading succeeded, also after a refused name or when no id matched.
    _doc.Save(var_FilePath);
   }
   catch (XmlException ex)
   {
    status = false;
   }




   #endregion

   return status;
  }

 
    }
}
