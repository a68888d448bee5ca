/*
 * Reads the field list of a dBASE table and turns it into an ADO.NET schema table.
 * getDBFStructureBF takes a shapefile path, getDBFFilePath gives the .dbf path beside it,
 * getDBFFields reads the header and then one descriptor per field into an ArrayList, and
 * getDBFStructure builds a DataTable column for each recognised field type and returns that
 * table's schema. Each step catches its own exceptions, stores the message in the shared
 * _lastErrorMsg and returns null or an empty result instead of throwing, so callers must check the
 * return value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
using System.Data;

namespace SchemaRegister
{
    public class DBFBruteForce
    {
        #region Structure to read format of DBF
        /// <summary>
        /// Pack = 1 inserts no padding, so the marshaled size is 32 bytes and each field lines up
        /// with the bytes read from disk.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct DBFHeader
        {
            public byte version;
            public byte updateYear;
            public byte updateMonth;
            public byte updateDay;
            public int numRecords;
            public short headerLen;
            public short recordLen;
            public short reserved1;
            public byte incompleteTrans;
            public byte encryptionFlag;
            public int reserved2;
            public Int64 reserved3;
            public byte MDX;
            public byte language;
            public short reserved4;
        }
        
        /// <summary>
        /// Also packed to one byte, so one instance covers one 32-byte descriptor; the 11-byte name
        /// is read as an ANSI string ending at its first zero byte, and fieldType is marshaled as a
        /// single ANSI byte under the struct's default character set.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct FieldDescriptor
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string fieldName;
            public char fieldType;
            public int address;
            public byte fieldLen;
            public byte count;
            public short reserved1;
            public byte workArea;
            public short reserved2;
            public byte flag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] reserved3;
            public byte indexFlag;
        }
        #endregion

        #region Private Variables
        /// <summary>
        /// Shared by every method here and only written on failure, so read it only after a call
        /// has returned null or an empty result.
        /// </summary>
        private string _lastErrorMsg = string.Empty;
        #endregion

        #region Public Propeties
        public string LastErrorMsg
        {
            get { return _lastErrorMsg; }
            set { _lastErrorMsg = value; }
        }
        #endregion

        #region Private Methods
        
        /// <summary>
        /// Returns the descriptors in file order, or an empty list when the file is missing or
        /// cannot be parsed; it never returns null, and the reason for an empty list is left in
        /// _lastErrorMsg.
        /// </summary>
        private ArrayList getDBFFields(string dbfFilePath)
        { 
            ArrayList fields = null;
            BinaryReader dbfReader = null;
            try
            {
                if (File.Exists(dbfFilePath))
                {
                    dbfReader = new BinaryReader(File.OpenRead(dbfFilePath));
                    // Reading and marshaling the header moves the stream to the first field
                    // descriptor.
                    byte[] localBuf = dbfReader.ReadBytes(Marshal.SizeOf(typeof(DBFHeader)));

                    // Pinning keeps the byte array at a fixed address while PtrToStructure copies
                    // it into the struct; freeing the handle straight after lets the array move or
                    // be collected again.
                    GCHandle localHandle = GCHandle.Alloc(localBuf, GCHandleType.Pinned);
                    DBFHeader dbfHeader = (DBFHeader)Marshal.PtrToStructure(localHandle.AddrOfPinnedObject(), typeof(DBFHeader));
                    localHandle.Free();
                    
                    ArrayList arList = new ArrayList();
                    // The descriptor array ends at the 0x0D terminator byte, which is checked
                    // before each 32-byte read. If the terminator is missing, the stream ends in a
                    // short read, which throws, and the catch returns an empty list.
                    while (0xD != dbfReader.PeekChar())
                    {
                        localBuf = dbfReader.ReadBytes(Marshal.SizeOf(typeof(FieldDescriptor)));
                        if (localBuf.Length < Marshal.SizeOf(typeof(FieldDescriptor)))
                        {
                            throw new EndOfStreamException("DBF File " + dbfFilePath + " has no end of its field descriptors.");
                        }
                        localHandle = GCHandle.Alloc(localBuf, GCHandleType.Pinned);
                        // Descriptors are boxed into the ArrayList, so readers must cast items
                        // back to FieldDescriptor, as the foreach in getDBFStructure does.
                        arList.Add((FieldDescriptor)Marshal.PtrToStructure(localHandle.AddrOfPinnedObject(), typeof(FieldDescriptor)));
                        localHandle.Free();
                    }
                    fields = arList;
                    // Setting the reader to null after closing stops the finally block from
                    // closing it a second time.
                    dbfReader.Close();
                    dbfReader = null;
                }
                else
                {
                    _lastErrorMsg = "DBF File " + dbfFilePath + " don't exists.";
                    fields = new ArrayList();
                }
                return fields;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return new ArrayList();
            }
            finally
            {
                // The return value has already been evaluated, so clearing the local here does not
                // change what the caller receives.
                fields = null;
                if (dbfReader != null) { dbfReader.Close(); }
            }
        }
        
        /// <summary>
        /// Builds an empty DataTable with one column per recognised descriptor and returns its
        /// schema table, one row per column, or null with the message stored on failure. For
        /// example, NAME of type 'C' and length 20 plus AREA of type 'N' give two rows: NAME as
        /// String with MaxLength 20 and AREA as Double.
        /// </summary>
        private DataTable getDBFStructure(ArrayList dbfFields)
        {
            DataTable dbfStructure = null;
            DataTable dataTable;
            DataColumn column;
            try
            {
                dataTable = new DataTable();
                column = null;
                foreach (FieldDescriptor field in dbfFields)
                {
                    column = null;
                    // Types E, F, H, J, K and any unlisted letter leave column null, so those
                    // fields are dropped from the structure rather than raising an error.
                    switch (field.fieldType)
                    {
                        case 'N': //Number
                            // The decimal count byte is not consulted, so every numeric field
                            // becomes Double.
                            column = new DataColumn(field.fieldName, typeof(Double));
                            break;
                        case 'C': //String
                            column = new DataColumn(field.fieldName, typeof(String));
                            column.MaxLength = field.fieldLen;
                            break;
                        case 'D': //DateTime
                            column = new DataColumn(field.fieldName, typeof(DateTime));
                            break;
                        case 'L': //Boolean BOOL
                            column = new DataColumn(field.fieldName, typeof(Boolean));
                            break;
                        case 'Y': //Currency
                            column = new DataColumn(field.fieldName, typeof(Double));
                            break;
                        case 'T': //DateTime
                            column = new DataColumn(field.fieldName, typeof(DateTime));
                            break;
                        case 'B': //Double ( dBASE IV only)
                            column = new DataColumn(field.fieldName, typeof(Double));
                            break;
                        case 'I': //Integer
                            column = new DataColumn(field.fieldName, typeof(Int32));
                            break;
                        case 'M': //Memo
                            column = new DataColumn(field.fieldName, typeof(String));
                            break;
                        case 'G': // General (i.e. OLE data type like BLOB)
                            column = new DataColumn(field.fieldName, typeof(String));
                            break;
                        case 'E':
                            break;
                        case 'F':
                            break;
                        case 'H':
                            break;
                        case 'J':
                            break;
                        case 'K':
                            break;
                    }
                    if (column != null)
                        dataTable.Columns.Add(column);
                }
                // A reader over a table with no rows still describes every column; with no
                // recognised fields the schema table has no rows.
                dbfStructure = dataTable.CreateDataReader().GetSchemaTable();
                dataTable = null;
                return dbfStructure;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return null;
            }
            finally
            {
                dbfStructure = null;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns null when the .dbf is missing. Unreadable descriptors give an empty list, so the
        /// result is then a schema table with no rows rather than null.
        /// </summary>
        public DataTable getDBFStructureBF(string ShapeFilePath)
        {
            DataTable dt = null;
            try
            {
                string dbfFilePath = getDBFFilePath(ShapeFilePath);
                // An empty string from getDBFFilePath fails this check, so a path that couldn't be
                // parsed ends here with null.
                if (File.Exists(dbfFilePath))
                {
                    ArrayList dbfFields = getDBFFields(dbfFilePath);
                    if (dbfFields != null)
                    {
                        dt = getDBFStructure(dbfFields);
                    }
                }
                return dt;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return null;
            }
            finally
            {
                dt = null;
            }
        }
        /// <summary>
        /// Swaps the extension and keeps the folder, so C:\data\roads.shp gives C:\data\roads.dbf,
        /// and a bare roads.shp gives roads.dbf in the working folder.
        /// </summary>
        public string getDBFFilePath(string shapefilepath)
        {
            string DbfPath = string.Empty;
            try
            {
                // A null or unparsable path throws inside the try, and the catch records the
                // message and returns an empty string.
                string folderpath = Path.GetDirectoryName(shapefilepath);
                string filename = Path.GetFileNameWithoutExtension(shapefilepath);
                string filepath = Path.Combine(folderpath, filename + ".dbf");
                return filepath;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return string.Empty;
            }
        }
        #endregion
    }
}
