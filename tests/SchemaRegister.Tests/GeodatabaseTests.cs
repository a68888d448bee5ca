/*
 * Checks the geodatabase path of frmMain by calling its internal operations directly, without
 * showing the form. Each test gets a fresh folder holding a written geodatabase with the Roads and
 * Poles feature classes and their domains. The tests cover listing, the field details of a class,
 * registering and saving both classes, and importing coded domains twice.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace SchemaRegister.Tests
{
    public class GeodatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test works in its own folder.
        /// </summary>
        readonly string folder = TestData.NewFolder();
        readonly string mdb;

        public GeodatabaseTests()
        {
            mdb = TestData.WriteGeodatabase(folder);
        }

        [Fact]
        public void ListShowsEachFeatureClassWithItsKindAndId()
        {
            using (frmMain form = new frmMain())
            {
                Assert.True(form.listFeatureClasses(mdb));

                var rows = TestData.Grid(form).Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join("|", r.Cells["colFeatureName"].Value, r.Cells["colFeatureType"].Value, r.Cells["colClassID"].Value));
                // Rows keep the query's order. Roads is a line class with ID 1 and Poles a point
                // class with ID 2.
                Assert.Equal(new[] { "Roads|linestring/curve|1", "Poles|point-cell|2" }, rows);

                // A missing .mdb file must fail and leave an error message.
                Assert.False(form.listFeatureClasses(Path.Combine(folder, "missing.mdb")));
                Assert.NotEmpty(form.LastErrorMsg);
            }
        }

        [Fact]
        public void PropertiesHoldDomainsAndLeaveOutTheGeometryColumn()
        {
            DataTable table;
            using (frmMain form = new frmMain())
            {
                form.listFeatureClasses(mdb);
                // Row 0 is Roads, per the listing order checked above.
                using (FeatureDetail detail = form.buildFeatureDetail(TestData.Grid(form).Rows[0]))
                {
                    Assert.Equal("Feature Details [Roads]", detail.Text);
                    table = (DataTable)((DataGridView)detail.Controls.Find("dgFeatureDetail", true).Single()).DataSource;
                }
            }

            // Each field becomes one joined string: ClassID, FieldType, FieldLength, Component,
            // DefDomain, DomainType, minValue and maxValue. For NAME, "1|string|50|textBox||-1||"
            // means class 1, a 50-character string in a text box, with no domain (-1) and no
            // range.
            var fields = table.Rows.Cast<DataRow>().ToDictionary(r => (string)r["FieldName"],
                r => string.Join("|", r["ClassID"], r["FieldType"], r["FieldLength"], r["Component"], r["DefDomain"], r["DomainType"], r["minValue"], r["maxValue"]));
            // SHAPE, the geometry column, must be absent, and the fields keep their table order.
            Assert.Equal(new[] { "OBJECTID", "NAME", "SURFACE", "LANES", "SPEED", "WIDTH", "OPENED", "PAVED" }, fields.Keys);
            Assert.Equal("1|string|50|textBox||-1||", fields["NAME"]);
            // A coded-value domain gives a combo box and DomainType 2, for both string and integer
            // fields.
            Assert.Equal("1|string|10|comboBox|SurfaceType|2||", fields["SURFACE"]);
            Assert.Equal("1|integer|10|comboBox|LaneCount|2||", fields["LANES"]);
            // A range domain gives DomainType 1 with its bounds 0 and 120, but the field keeps a
            // text box.
            Assert.Equal("1|double|15|textBox|SpeedRange|1|0|120", fields["SPEED"]);
            Assert.Equal("1|double|7|textBox||-1||", fields["WIDTH"]);
            Assert.Equal("1|date4|32|dateTime||-1||", fields["OPENED"]);
            // PAVED is reported as a 32-character string, yet it still gets a toggle button.
            Assert.Equal("1|string|32|toggleButton||-1||", fields["PAVED"]);
        }

        [Fact]
        public void RegisterAndSaveWriteBothFeatureClasses()
        {
            string output = Path.Combine(folder, "out.xml");
            using (frmMain form = new frmMain())
            {
                form.openSchema(TestData.WriteSchema(folder), output);
                form.listFeatureClasses(mdb);
                TestData.CheckAll(form);

                // An empty list means every checked class was added.
                Assert.Empty(form.registerFeatures());
                Assert.True(form.saveSchema());
            }

            var saved = XDocument.Load(output).Descendants("feature").ToDictionary(f => (string)f.Attribute("name"));
            Assert.Equal(new[] { "Roads", "Poles" }, saved.Keys);
            Assert.Equal("cell", (string)saved["Poles"].Element("Symbology").Attribute("type"));
            XElement surface = saved["Roads"].Descendants("property").Single(p => (string)p.Attribute("name") == "SURFACE");
            Assert.Equal("comboBox", (string)surface.Element("itemSpec").Attribute("type"));
            Assert.Equal("SurfaceType", (string)surface.Element("domainListSpec").Element("domainListRef").Attribute("value"));
            // The geometry column must not turn into a saved property.
            Assert.DoesNotContain(saved["Roads"].Descendants("property"), p => (string)p.Attribute("name") == "SHAPE");
            XElement speed = saved["Roads"].Descendants("property").Single(p => (string)p.Attribute("name") == "SPEED").Element("dataSpec");
            // The range bounds from the domain must reach the saved dataSpec.
            Assert.Equal("0|120", speed.Attribute("min").Value + "|" + speed.Attribute("max").Value);
        }

        [Fact]
        public void ImportDomainsWritesCodedDomainsOnce()
        {
            string output = Path.Combine(folder, "out.xml");
            using (frmMain form = new frmMain())
            {
                form.openSchema(TestData.WriteSchema(folder), output);
                ArrayList msgs;
                Assert.True(form.importDomains(mdb, out msgs));
                Assert.Empty(msgs);

                // The second import still returns true, but it lists each domain that already
                // exists, in name order.
                Assert.True(form.importDomains(mdb, out msgs));
                Assert.Equal(new[] { "Domain : LaneCount - already exists in project schema.",
                                     "Domain : SurfaceType - already exists in project schema." }, msgs.Cast<string>());
                form.saveSchema();
            }

            var domains = XDocument.Load(output).Descendants("DomainListDef")
                .ToDictionary(d => (string)d.Attribute("name"), d => d.Elements("domainRow").Select(r => r.Attribute("col1").Value + "=" + r.Attribute("col2").Value));
            // Each domain is written once despite the two imports. Rows map code (col1) to
            // description (col2).
            Assert.Equal(new[] { "LaneCount", "SurfaceType" }, domains.Keys);
            Assert.Equal(new[] { "1=One lane", "2=Two lanes" }, domains["LaneCount"]);
            Assert.Equal(new[] { "A=Asphalt", "G=Gravel" }, domains["SurfaceType"]);
        }
    }
}
