/*
 * Checks the shapefile path of frmMain against three shapefiles written into a fresh folder:
 * roads, poles and parcels, each with its own fields. The tests cover listing and error messages,
 * the field details of one file, the XML written after registering and saving, duplicate
 * registration, a properties table that cannot be read, and a schema that fails to load.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace SchemaRegister.Tests
{
    public class ShapefileTests
    {
        readonly string folder = TestData.NewFolder();

        public ShapefileTests()
        {
            // Shape types 3, 1 and 15 are expected below to list as line, point and polygon. Field
            // specs read name:type:length.
            TestData.WriteShapefile(folder, "roads", 3, "NAME:C:20", "BUILT:D:8", "LANES:N:4");
            TestData.WriteShapefile(folder, "poles", 1, "LIT:L:1");
            TestData.WriteShapefile(folder, "parcels", 15, "OWNER:C:40");
        }

        [Fact]
        public void ListShowsEachShapefileWithItsKind()
        {
            using (frmMain form = new frmMain())
            {
                Assert.True(form.listShapefiles(folder));

                var rows = TestData.Grid(form).Rows.Cast<DataGridViewRow>()
                    .ToDictionary(r => (string)r.Cells["colFeatureName"].Value, r => (string)r.Cells["colFeatureType"].Value);
                // Only the three .shp files are listed.
                Assert.Equal(3, rows.Count);
                Assert.Equal("linestring/curve", rows["roads"]);
                Assert.Equal("point-cell", rows["poles"]);
                Assert.Equal("polygon", rows["parcels"]);
            }
        }

        [Fact]
        public void ListReportsAFolderWithoutShapefiles()
        {
            using (frmMain form = new frmMain())
            {
                // An empty folder and a missing folder give different messages.
                Assert.False(form.listShapefiles(TestData.NewFolder()));
                Assert.Equal("There's no shapefiles in the specified folder.", form.LastErrorMsg);

                Assert.False(form.listShapefiles(Path.Combine(folder, "missing")));
                Assert.Equal("Could not find the specified folder.", form.LastErrorMsg);
            }
        }

        [Fact]
        public void DetailsShowTheFieldsOfTheShapefile()
        {
            using (frmMain form = new frmMain())
            {
                form.listShapefiles(folder);
                DataGridViewRow roads = TestData.Grid(form).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["colFeatureName"].Value == "roads");

                using (FeatureDetail detail = form.buildFeatureDetail(roads))
                {
                    Assert.Equal("Feature Details [roads]", detail.Text);
                    DataTable table = (DataTable)((DataGridView)detail.Controls.Find("dgFeatureDetail", true).Single()).DataSource;
                    var fields = table.Rows.Cast<DataRow>().Select(r => string.Join("|", r["FieldName"], r["FieldType"], r["FieldLength"], r["Component"])).ToArray();
                    // NAME (C, 20) becomes a 20-character string in a text box. BUILT (D) becomes
                    // a date with length -1 and a date picker, and LANES (N) a double with length
                    // -1.
                    Assert.Equal(new[] { "NAME|string|20|textBox", "BUILT|date|-1|dateTime", "LANES|double|-1|textBox" }, fields);
                }
            }
        }

        [Fact]
        public void RegisterAndSaveWriteEachFeature()
        {
            string output = Path.Combine(folder, "out.xml");
            using (frmMain form = new frmMain())
            {
                Assert.True(form.openSchema(TestData.WriteSchema(folder), output));
                form.listShapefiles(folder);
                // Every row is checked so that all three features are registered.
                TestData.CheckAll(form);

                Assert.Empty(form.registerFeatures());
                Assert.True(form.saveSchema());
            }

            // Features are saved under Workspace/Features of the root.
            XElement features = XDocument.Load(output).Root.Element("Workspace").Element("Features");
            var saved = features.Elements("feature").ToDictionary(f => (string)f.Attribute("name"));
            Assert.Equal("linestring/curve", (string)saved["roads"].Attribute("type"));
            Assert.Equal("linear", (string)saved["roads"].Element("Symbology").Attribute("type"));
            Assert.Equal("cell", (string)saved["poles"].Element("Symbology").Attribute("type"));
            // The symbology follows the kind: linear for lines, cell for points and a color fill
            // for polygons.
            Assert.Equal("ColorFilled", (string)saved["parcels"].Element("Symbology").Element("FillType"));
            var roadProperties = saved["roads"].Element("Properties").Elements("property").ToDictionary(p => (string)p.Attribute("name"));
            Assert.Equal(new[] { "NAME", "BUILT", "LANES" }, roadProperties.Keys);
            Assert.Equal("dateTime", (string)roadProperties["BUILT"].Element("itemSpec").Attribute("type"));
            // numChars carries the 20 from the NAME field's length.
            Assert.Equal("20", (string)roadProperties["NAME"].Element("dataSpec").Attribute("numChars"));
            // LIT is the only property of poles and gets a toggle button.
            Assert.Equal("toggleButton", (string)saved["poles"].Descendants("itemSpec").Single().Attribute("type"));
        }

        [Fact]
        public void RegisterReportsAFeatureThatAlreadyExists()
        {
            using (frmMain form = new frmMain())
            {
                form.openSchema(TestData.WriteSchema(folder), Path.Combine(folder, "out.xml"));
                form.listShapefiles(folder);
                TestData.CheckAll(form);
                // The first pass adds all three, so the second pass below fails for each.
                form.registerFeatures();

                Assert.Equal(new[] { "Feature : parcels - Feature already exists in project schema.",
                                     "Feature : poles - Feature already exists in project schema.",
                                     "Feature : roads - Feature already exists in project schema." },
                             form.registerFeatures().Cast<string>().OrderBy(s => s));
            }
        }

        [Fact]
        public void RegisterFailsForPropertiesThatCannotBeRead()
        {
            GALVIVOClass schema = new GALVIVOClass(TestData.WriteSchema(folder), Path.Combine(folder, "out.xml"));
            // A table with only FieldName lacks the columns AddNewFeature reads.
            DataTable properties = new DataTable();
            properties.Columns.Add("FieldName");
            properties.Rows.Add("OWNER");

            Assert.False(schema.AddNewFeature("parcels", "polygon", properties));
            Assert.NotEmpty(schema.LastErrorMsg);
            // A failed add leaves the schema unchanged, so saving still works and writes no
            // feature.
            Assert.True(schema.saveProjectSchema());
            Assert.Empty(XDocument.Load(Path.Combine(folder, "out.xml")).Descendants("feature"));
        }

        [Fact]
        public void AMissingSchemaFailsRegisterAndSave()
        {
            using (frmMain form = new frmMain())
            {
                form.openSchema(Path.Combine(folder, "missing.xml"), Path.Combine(folder, "out.xml"));
                form.listShapefiles(folder);
                // Only the first row is checked, so exactly one failure line is expected.
                TestData.Grid(form).Rows[0].Cells["colRegister"].Value = true;

                string failure = (string)form.registerFeatures().Cast<string>().Single();
                Assert.EndsWith(" - There was a problem loading your project schema, please check it.", failure);
                // Save fails after a failed load and writes no output file.
                Assert.False(form.saveSchema());
                Assert.False(File.Exists(Path.Combine(folder, "out.xml")));
            }
        }
    }
}
