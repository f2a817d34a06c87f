/*
 * These tests cover the XML template store, clsTemplateLabelXmlwork. That covers creating,
 * renaming, adding and updating fields, deleting fields and whole templates, and reading back
 * headers and custom field lists. Most tests build a template through Labels, then call store
 * methods and check what GetFieldPropertiesList, GetTemplateHeaderInfo or the file system show
 * afterwards. Other cases cover a name containing an apostrophe, a truncated XML file, a rename
 * onto a name already taken, and a file copied under a new name. They also check that the
 * import-format checks tell designer templates apart from report layout files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace OBLENIA.Tests
{
    public class TemplateStoreTests
    {
        [Fact]
        public void TemplateIsCreatedRenamedFilledUpdatedAndReadBack()
        {
            string name = Labels.NewName("store");
            string renamed = name + "b";
            var store = Labels.Create(name);
            // Renaming through the header removes the old file and leaves the template under the
            // new name.
            Assert.True(store.AddUpdateTemplateHeader(new clsTemplateLabelXmlwork(name, renamed, "item list", "4", "2.5")));
            Assert.False(File.Exists(Labels.TemplateFile(name)));
            Assert.True(store.IsTemplateFieldInXml(renamed));

            Labels.AddField(renamed, "Item", "ItemCode", "A-100");
            Labels.AddField(renamed, "Code", "ItemCode", "A-100", "code128");
            Labels.AddLine(renamed);
            Labels.AddImage(renamed, "Logo");
            // A second field under a name already used is refused.
            Assert.False(store.AddTemplateDetails(new clsTemplateLabelXmlwork(renamed, "", "text", " item", "X", "X", "", "", "", "", "", "", "", "", "0", "0", "8", ""), "", "item list"));

            List<clsTemplateLabelXmlwork> fields = store.GetFieldPropertiesList(renamed, "");
            // The field order is the order they were added, and the line field gets the name
            // Line2.
            Assert.Equal(new[] { "Item", "Code", "Line2", "Logo" }, fields.Select(f => f.fieldname));
            Assert.Equal("code128", fields[1].barcodetype);
            // The header info lists the data source, the width and the height, in that order.
            Assert.Equal(new[] { "item list", "4", "2.5" }, store.GetTemplateHeaderInfo(renamed).Select(f => f.ItemFieldName));

            clsTemplateLabelXmlwork text = fields[0];
            // In this 18-argument constructor, the 4th argument is the field name, the 7th the
            // test data, the 9th the word wrap and the 16th the y position. The assertion below
            // reads back those four values.
            var changed = new clsTemplateLabelXmlwork(renamed, text.Id, "text", "Item name", "ItemCodeDesc", "ItemCodeDesc", "Bolts", "", "12", "", "0", "", "", "", "0.3", "0.4", "9", "");
            Assert.True(store.UpdateTemplateDetails(changed, "Item", "", "item list"));
            clsTemplateLabelXmlwork read = store.GetFieldPropertiesList(renamed, text.Id).Single();
            Assert.Equal(new[] { "Item name", "Bolts", "12", "0.4" }, new[] { read.fieldname, read.testdata, read.wordwrap, read.yposition });

            // An id that no field has updates nothing.
            Assert.False(store.UpdateTemplateDetails(new clsTemplateLabelXmlwork(renamed, "none", "text", "Other", "X", "X", "", "", "0", "", "0", "", "", "", "0", "0", "8", ""), "Other", "", "item list"));
            // Updating the resize image details also returns false when the id matches no field.
            Assert.False(store.UpdateResizeImageDetails(new clsTemplateLabelXmlwork(renamed, "none", "text", "Other", "X", "X", "", "", "0", "", "0", "", "", "", "0", "0", "8", ""), "Other"));

            // A barcode field updated with no delimiter keeps the comma it was added with.
            clsTemplateLabelXmlwork code = fields[1];
            Assert.True(store.UpdateTemplateDetails(new clsTemplateLabelXmlwork(renamed, code.Id, "barcode", "Code", "ItemCode", "ItemCode", "A-100", "code128", "0", "", "0", "1.5", "0.5", "", "0.2", "0.2", "10", ""), "Code", "", "item list"));
            Assert.Equal(",", store.GetFieldPropertiesList(renamed, code.Id).Single().delimiter);

            store.DeletePropertiesField(Labels.TemplateFile(renamed), text.Id);
            // Four fields minus the deleted text field leaves three.
            Assert.Equal(3, store.GetFieldPropertiesList(renamed, "").Count);
        }

        [Fact]
        public void TemplateNamedWithAnApostropheTakesFieldsAndLineBreaks()
        {
            // The apostrophe in the name checks that lookups keyed by template name still find the
            // file.
            string name = Labels.NewName("o'brien");
            var store = Labels.Create(name);
            Labels.AddImage(name, "Logo");
            Labels.AddField(name, "Item", "ItemCode", "A-100");
            Assert.Equal(new[] { "Logo", "Item" }, Labels.Fields(name).Select(f => f.fieldname));

            // The item field, behind an image field that has no data source, gets its line break.
            var item = Labels.Fields(name)[1];
            Assert.True(store.LineBreakNodeExist(item, "ItemCode", "description"));
            // The 10th argument, "|", is the line break that is read back below.
            Assert.True(store.UpdateTemplateDetails(new clsTemplateLabelXmlwork(name, item.Id, "text", "Item", "Description", "Description", "A-100", "", "0", "|", "0", "", "", "", "0.2", "0.2", "10", ""), "Item", "", "item list"));
            Assert.Equal("|", store.GetFieldPropertiesList(name, item.Id).Single().linebreak);
        }

        [Fact]
        public void UpdatesOfAMalformedTemplateFileFail()
        {
            string name = Labels.NewName("broken");
            // The file is cut off inside an element, so it cannot be parsed as XML.
            File.WriteAllText(Labels.TemplateFile(name), "<Sage100><template");
            var store = new clsTemplateLabelXmlwork();
            var field = new clsTemplateLabelXmlwork(name, "1", "text", "Item", "X", "X", "", "", "0", "", "0", "", "", "", "0", "0", "8", "");
            // Each update on the unparseable file must return false rather than throw.
            Assert.False(store.UpdateTemplateAttribute(name));
            Assert.False(store.UpdateResizeImageDetails(field, "Item"));
            Assert.False(store.UpdateTemplateDetails(field, "Item", "", "item list"));
            Assert.False(store.AddTemplateDetails(field, "", "item list"));
        }

        [Fact]
        public void RenameOntoAnExistingTemplateFails()
        {
            string first = Labels.NewName("first");
            string second = Labels.NewName("second");
            var store = Labels.Create(first);
            Labels.Create(second);
            // The rename fails, the first file stays, and the second template is still recognized.
            Assert.False(store.AddUpdateTemplateHeader(new clsTemplateLabelXmlwork(first, second, "item list", "3", "2")));
            Assert.True(File.Exists(Labels.TemplateFile(first)));
            Assert.True(store.IsTemplateFieldInXml(second));
        }

        [Fact]
        public void TemplateAttributeFollowsTheFileName()
        {
            string name = Labels.NewName("attr");
            var store = Labels.Create(name);
            string other = Labels.NewName("copy");
            File.Copy(Labels.TemplateFile(name), Labels.TemplateFile(other));
            // The copied file still carries the original template's attribute, so it is not
            // recognized under its new name until UpdateTemplateAttribute rewrites that attribute.
            Assert.False(store.IsTemplateFieldInXml(other));
            Assert.True(store.UpdateTemplateAttribute(other));
            Assert.True(store.IsTemplateFieldInXml(other));
        }

        [Fact]
        public void CustomFieldListsAreKeptAsXml()
        {
            string name = Labels.NewName("custom");
            var store = Labels.Create(name);
            string file = Labels.TemplateFile(name);
            store.ItemFieldList(new List<QuickBooksField> { new QuickBooksField(1, "Item Code/2"), new QuickBooksField(2, "Color") }, file);
            // "Item Code/2" has a space and a slash, which cannot appear in an element name, so
            // EscapeXml and UnescapeXml must round-trip it.
            Assert.Equal("Item Code/2", clsTemplateLabelXmlwork.UnescapeXml(store.EscapeXml("Item Code/2")));

            List<QuickBooksField> read = store.GetItemFieldListfromxml(file);
            // The list is a placeholder, the three header values, then the custom fields in the
            // order they were given.
            Assert.Equal(new[] { "---Select field---", "item list", "3", "2", "Item Code/2", "Color" }, read.Select(f => f.ItemFieldName));
            // The custom field list begins with a single-space entry.
            Assert.Equal(" ", store.FillCustomfieldListfromxml(file)[0].ItemFieldName);
            Assert.Equal("Color", store.FillCustomfieldListSingleInvoice(file).Last().ItemFieldName);

            // A name that makes no element name leaves the file as it was.
            store.ItemFieldList(new List<QuickBooksField> { new QuickBooksField(1, "!!") }, file);
            Assert.Equal(6, store.GetItemFieldListfromxml(file).Count);

            // Every group goes, however many calls added one.
            store.ItemFieldList(new List<QuickBooksField> { new QuickBooksField(1, "Size") }, file);
            store.ItemFieldList(new List<QuickBooksField> { new QuickBooksField(1, "Weight") }, file);
            store.Deletecustomfieldxmlnode(file);
            // Four entries remain: the placeholder and the three header values.
            Assert.Equal(4, store.GetItemFieldListfromxml(file).Count);
        }

        [Fact]
        public void ImportedTemplateFormatsAreChecked()
        {
            string name = Labels.NewName("import");
            var store = Labels.Create(name);
            Labels.AddField(name, "Item", "ItemCode", "A-100");
            List<QuickBooksField> format = store.CheckImportXmlFormat(name);
            // Exactly one entry has id 1. Id 8 carries the field name and id 6 the field's Id.
            Assert.Equal(1, format.Count(f => f.ItemFieldId == 1));
            Assert.Contains(format, f => f.ItemFieldId == 8 && f.ItemFieldName == "Item");
            Assert.Contains(format, f => f.ItemFieldId == 6 && f.ItemFieldName == Labels.Fields(name)[0].Id);
            Assert.Single(store.CheckPrintImportXmlFormat(name));

            string report = Labels.NewName("report");
            // This file is a report layout with an XtraReportsLayoutSerializer root rather than a
            // designer template.
            File.WriteAllText(Labels.TemplateFile(report), "<?xml version=\"1.0\"?><XtraReportsLayoutSerializer Name=\"XtraReport\" DisplayName=\"Shelf\"><Bands /></XtraReportsLayoutSerializer>");
            Assert.Empty(store.CheckPrintImportXmlFormat(report));
            Assert.Empty(store.CheckImportXmlFormat(report));
            // CheckSpclImportXmlFormat takes the file name with its .xml extension.
            Assert.Single(store.CheckSpclImportXmlFormat(report + ".xml"));
            Assert.False(store.IsTemplateFieldInXml(report));

            string appdata = AppData.Folder("TemplateImageslist");
            File.Copy(Labels.TemplateFile(report), Path.Combine(appdata, report + ".xml"));
            File.Copy(Labels.TemplateFile(name), Path.Combine(appdata, name + ".xml"));
            // Once copied into TemplateImageslist, the report layout is recognized as a special
            // report and the designer template is not.
            Assert.True(store.CheckSpecialReportImportXmlFormat(report));
            Assert.False(store.CheckSpecialReportImportXmlFormat(name));
        }

        [Fact]
        public void DeletingATemplateRemovesItsFiles()
        {
            string name = Labels.NewName("gone");
            string template = Path.Combine(AppData.Folder("TemplateImageslist"), name + ".xml");
            string pdf = Path.Combine(AppData.Folder("ZPLFormat"), name + ".pdf");
            string tiff = Path.Combine(AppData.Folder("PdfImagesList", name), name + ".Tiff");
            string images = AppData.Folder("ResizeImages", name);
            foreach (string file in new[] { template, pdf, tiff, Path.Combine(images, "logo.png") })
            {
                File.WriteAllText(file, "x");
            }
            string other = Path.Combine(AppData.Folder("TemplateImageslist"), name + "2.xml");
            // This file's name starts with the template's name, and it must survive the delete.
            File.WriteAllText(other, "x");

            Assert.True(new clsTemplateLabelXmlwork().DeleteAppTemplate(name));
            // The template XML, the PDF, the TIFF and the whole ResizeImages folder for the name
            // are all removed.
            Assert.False(File.Exists(template) || File.Exists(pdf) || File.Exists(tiff) || Directory.Exists(images));
            Assert.True(File.Exists(other));
        }
    }
}
