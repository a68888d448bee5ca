/*
 * Builds the fixture files the tests read and finds controls on the main form. NewFolder makes a
 * fresh temp folder for the writers to fill. WriteShapefile writes a header-only .shp beside a
 * .dbf built from "NAME:C:20"-style specs, WriteSchema writes a near-empty project XML, and
 * WriteGeodatabase writes a SQLite file of GDB_ tables. All of WriteGeodatabase's SQL goes through
 * Execute, with CodedValues building the domain blobs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

// Windows Forms controls are made on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SchemaRegister.Tests
{
    /// <summary>
    /// Writes the files the tests read: shapefiles, a project schema and a geodatabase.
    /// </summary>
    static class TestData
    {
        /// <summary>
        /// Each call returns a new, empty folder under the temp path; the Guid's "N" form keeps
        /// names from clashing, and nothing here deletes the folder.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "schemaregister-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A .shp with only its 100-byte header, and a .dbf whose fields are "NAME:C:20" and the like.
        /// </summary>
        public static string WriteShapefile(string folder, string name, int shapeType, params string[] fields)
        {
            string shp = Path.Combine(folder, name + ".shp");
            byte[] header = new byte[100];
            // The shapefile format keeps the shape type as a four-byte integer at header offset
            // 32; BitConverter writes it in the host's byte order.
            BitConverter.GetBytes(shapeType).CopyTo(header, 32);
            File.WriteAllBytes(shp, header);

            using (BinaryWriter dbf = new BinaryWriter(File.Create(Path.Combine(folder, name + ".dbf"))))
            {
                // The dBASE header starts with a version byte, three bytes for the last-update
                // stamp, then a four-byte record count of zero, so the table holds no records.
                dbf.Write((byte)3);
                dbf.Write(new byte[] { 126, 1, 1 });
                dbf.Write(0);
                // Header length counts the 32-byte file header, 32 bytes per field descriptor and
                // the 0x0D terminator; two fields give 32 + 64 + 1 = 97.
                dbf.Write((short)(32 + 32 * fields.Length + 1));
                dbf.Write((short)1);
                dbf.Write(new byte[20]);
                foreach (string field in fields)
                {
                    // A spec needs three colon-separated parts (name, type letter, length); fewer
                    // throw IndexOutOfRangeException.
                    string[] parts = field.Split(':');
                    byte[] fieldName = new byte[11];
                    // The name is null-padded to 11 bytes; a longer ASCII name makes CopyTo throw.
                    Encoding.ASCII.GetBytes(parts[0]).CopyTo(fieldName, 0);
                    dbf.Write(fieldName);
                    dbf.Write((byte)parts[1][0]);
                    dbf.Write(0);
                    // Each descriptor totals 32 bytes: 11 name, 1 type, 4 zero bytes from the int,
                    // 1 length, 15 zeros. Lengths over 255 fail byte.Parse.
                    dbf.Write(byte.Parse(parts[2]));
                    dbf.Write(new byte[15]);
                }
                dbf.Write((byte)0x0D);
            }
            return shp;
        }

        public static string WriteSchema(string folder)
        {
            string schema = Path.Combine(folder, "project.xml");
            File.WriteAllText(schema, "<Project><Workspace><Features /><Domains /></Workspace></Project>");
            return schema;
        }

        /// <summary>
        /// A geodatabase with a polyline class Roads (NAME, coded SURFACE and LANES, range-domain
        /// SPEED, WIDTH, OPENED, PAVED, geometry column SHAPE) and a point class Poles.
        /// </summary>
        public static string WriteGeodatabase(string folder)
        {
            string mdb = Path.Combine(folder, "network.mdb");
            // The .mdb path is opened as a SQLite database; disposing the connection closes it
            // before the path is returned.
            using (SqliteConnection db = new SqliteConnection("Data Source=" + mdb))
            {
                db.Open();
                Execute(db, @"create table GDB_ObjectClasses (ID INT, Name VARCHAR(160));
                    create table GDB_FeatureClasses (ObjectClassID INT, GeometryType INT);
                    create table GDB_Domains (ID INT, DomainName VARCHAR(255), DomainType INT, FieldType INT);
                    create table GDB_CodedDomains (DomainID INT, CodedValues BLOB);
                    create table GDB_RangeDomains (DomainID INT, MinValue DOUBLE, MaxValue DOUBLE);
                    create table GDB_FieldInfo (ClassID INT, FieldName VARCHAR(255), DefaultDomainName VARCHAR(255), DefaultValueString VARCHAR(255), DefaultValueNumber DOUBLE);
                    create table GDB_GeomColumns (TableName VARCHAR(160), FieldName VARCHAR(255));
                    create table Roads (OBJECTID INT, SHAPE BLOB, NAME VARCHAR(50), SURFACE VARCHAR(10), LANES INT, SPEED DOUBLE, WIDTH REAL, OPENED DATETIME, PAVED BIT);
                    create table Poles (OBJECTID INT, SHAPE BLOB, HEIGHT DOUBLE)");
                // IDs 1 and 2 also key GDB_FeatureClasses, and ID 1 is the ClassID of every
                // GDB_FieldInfo row below.
                Execute(db, "insert into GDB_ObjectClasses values (@0, @1)", 1, "Roads");
                Execute(db, "insert into GDB_ObjectClasses values (@0, @1)", 2, "Poles");
                Execute(db, "insert into GDB_FeatureClasses values (@0, @1)", 1, 3);
                Execute(db, "insert into GDB_FeatureClasses values (@0, @1)", 2, 1);
                Execute(db, "insert into GDB_GeomColumns values (@0, @1)", "Roads", "SHAPE");
                Execute(db, "insert into GDB_GeomColumns values (@0, @1)", "Poles", "SHAPE");
                // GDB_CodedDomains and GDB_RangeDomains refer back by ID, while GDB_FieldInfo
                // links fields to domains by name.
                Execute(db, "insert into GDB_Domains values (@0, @1, @2, @3)", 1, "SurfaceType", 2, 4);
                Execute(db, "insert into GDB_Domains values (@0, @1, @2, @3)", 2, "LaneCount", 2, 1);
                Execute(db, "insert into GDB_Domains values (@0, @1, @2, @3)", 3, "SpeedRange", 1, 1);
                Execute(db, "insert into GDB_CodedDomains values (@0, @1)", 1, CodedValues("A", "Asphalt", "G", "Gravel"));
                Execute(db, "insert into GDB_CodedDomains values (@0, @1)", 2, CodedValues("\u0001", "One lane", "\u0002", "Two lanes"));
                Execute(db, "insert into GDB_RangeDomains values (@0, @1, @2)", 3, 0, 120);
                // Only three columns are given, so the default-value columns stay NULL; NAME gets
                // a row with no domain name.
                Execute(db, "insert into GDB_FieldInfo (ClassID, FieldName, DefaultDomainName) values (@0, @1, @2)", 1, "SURFACE", "SurfaceType");
                Execute(db, "insert into GDB_FieldInfo (ClassID, FieldName, DefaultDomainName) values (@0, @1, @2)", 1, "LANES", "LaneCount");
                Execute(db, "insert into GDB_FieldInfo (ClassID, FieldName, DefaultDomainName) values (@0, @1, @2)", 1, "SPEED", "SpeedRange");
                Execute(db, "insert into GDB_FieldInfo (ClassID, FieldName, DefaultDomainName) values (@0, @1, @2)", 1, "NAME", null);
            }
            return mdb;
        }

        /// <summary>
        /// The blob of a coded-value domain: five leading bytes, then code and description
        /// separated by nulls.
        /// </summary>
        static byte[] CodedValues(params string[] codesAndNames)
        {
            // Example: CodedValues("A", "Asphalt") gives the five fixed bytes, a null, then A,
            // null, Asphalt, null. ASCII encoding turns non-ASCII characters into question marks.
            return Encoding.ASCII.GetBytes("\u0001\u0002\u0003\u0004\u0005\0" + string.Join("\0", codesAndNames) + "\0");
        }

        static void Execute(SqliteConnection db, string sql, params object[] values)
        {
            using (SqliteCommand command = new SqliteCommand(sql, db))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // The name is "@" plus the index, matching the positional @0, @1 placeholders
                    // in the SQL.
                    command.Parameters.AddWithValue("@" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }

        public static DataGridView Grid(frmMain form)
        {
            // Find searches nested children too, and Single throws unless exactly one control has
            // that name.
            return (DataGridView)form.Controls.Find("dgFeatures", true).Single();
        }

        public static void CheckAll(frmMain form)
        {
            foreach (DataGridViewRow row in Grid(form).Rows)
            {
                // The grid needs a column named colRegister, or the cell indexer throws.
                row.Cells["colRegister"].Value = true;
            }
        }
    }
}
