/*
 * Describes a shapefile in two ways. First, it reads the shape-type code from the file header and
 * turns it into a geometry name. Second, it turns the field structure that
 * DBFBruteForce.getDBFStructureBF returns into the field-property table defined by
 * dbUtils.BuildFeatureDetail, one row per field with no-domain defaults. Errors are caught, stored
 * in LastErrorMsg and signalled by an empty string, -1 or null. writeLogFile appends messages to a
 * daily log file beside the executable.
 */
using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace SchemaRegister
{
    class ShapeUtils
    {
        /// <summary>
        /// Win32 call that writes the short form of an existing path into the buffer, up to
        /// ShortPathLength characters, and returns the length.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath, int ShortPathLength);
        
        /// <summary>
        /// Cleared at the start of most methods and set to the caught exception's message on
        /// failure.
        /// </summary>
        private string _LastErrorMsg = string.Empty;

        #region Public Properties
        public string LastErrorMsg
        {
            get{return _LastErrorMsg;}
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Retrives the shapefile type given the file path. If success returns a descriptive string
        /// describing the type of shapefile is is: point, line, polygon.
        /// </summary>
        /// <param name="shapefilePath"></param>
        /// <returns></returns>
        public string getShapeFileType(string shapefilePath)
        {

            _LastErrorMsg = string.Empty;

            try
            {
                // The two ShapeFileType overloads work as a pair: the string one reads the numeric
                // code from the file, and the int one names it. For example, a header code of 15
                // gives "polygon", while a missing or unreadable file gives -1 and then "".
                int type = ShapeFileType(shapefilePath);
                string retValue = ShapeFileType(type);

                return retValue;
            }

            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// determines the type of dataset given the Type as defined in 'shapefileTypes'
        /// this function maps information to one of three types: point (geometry), lines, or polygon (geometry)
        /// </summary>
        /// <param name="shapefileType"></param>
        /// <returns></returns>
        private string ShapeFileType(int shapefileType)
        {
            string retValue = string.Empty;
            try
            {
                // Codes are grouped by the returned name. "point-cell" covers 1 and 8 plus each
                // raised by 10 or 20; "linestring/curve" covers 3, 13 and 23; "polygon" covers 5,
                // 15 and 25. Any other value, including -1 and 0, gives "".
                switch (shapefileType)
                {
                    case 1:
                        retValue = "point-cell";
                        break;
                    case 8:
                        retValue = "point-cell";
                        break;
                    case 11:
                        retValue = "point-cell";
                        break;
                    case 18:
                        retValue = "point-cell";
                        break;
                    case 21:
                        retValue = "point-cell";
                        break;
                    case 28:
                        retValue = "point-cell";
                        break;
                    case 3:
                        retValue = "linestring/curve";
                        break;
                    case 13:
                        retValue = "linestring/curve";
                        break;
                    case 23:
                        retValue = "linestring/curve";
                        break;
                    case 5:
                        retValue = "polygon";
                        break;
                    case 15:
                        retValue = "polygon";
                        break;
                    case 25:
                        retValue = "polygon";
                        break;
                    default:
                        retValue = string.Empty;
                        break;
                }
                return retValue;
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Convert from shapefile Type to actual file type
        /// </summary>
        /// <param name="shapefilePath"></param>
        /// <returns></returns>
        private int ShapeFileType(string shapefilePath)
        {
            // -1 means no type could be read. This happens when the file does not exist, in which
            // case no error message is set, or when reading fails.
            int retValue = -1;
            _LastErrorMsg = string.Empty;
            BinaryReader reader = null;
            try
            {
                // ensure the file exists
                bool exists = File.Exists(shapefilePath);
                if (exists)
                {
                    reader = new BinaryReader(File.OpenRead(shapefilePath));
                    if (reader != null)
                    {
                        // The shapefile main header stores the shape type as a little-endian
                        // 32-bit integer at byte 32, the format BinaryReader.ReadInt32 reads. A
                        // file shorter than 36 bytes throws here and ends in the catch with -1.
                        reader.BaseStream.Seek(32, SeekOrigin.Begin);
                        retValue = reader.ReadInt32();
                    }
                    // close the binary reader
                    reader.Close();
                    reader = null;
                }

                return retValue;
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                // Closes the file if the failure came after opening it, so the file handle is
                // released.
                if (reader != null) { reader.Close(); }
                return -1;
            }
        }

        /// <summary>
        /// Returns the current date and time as a timestamp: yyyy/m/d-h:m:s
        /// </summary>
        /// <returns></returns>
        private string getTimeStamp()
        {
            try
            {
                System.DateTime tStamp = DateTime.Now;

                string year = tStamp.Year.ToString();
                string month = tStamp.Month.ToString();
                string day = tStamp.Day.ToString();
                string hour = tStamp.Hour.ToString();
                string minute = tStamp.Minute.ToString();
                string second = tStamp.Second.ToString();

                // The parts are not zero-padded, so a time of 9:05:07 appears as "9:5:7".
                string sDateTime = year + "/" + month + "/" + day + "-" + hour + ":" + minute + ":" + second;

                return sDateTime;
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }
        
        /// <summary>
        /// REturn the directory this assembly is running at.
        /// </summary>
        /// <returns></returns>
        private string getExeFilePath()
        {
            try
            {
                // ExecutablePath is the full path of the running program's file; only its
                // directory is kept.
                string exePath = System.Windows.Forms.Application.ExecutablePath;
                string directoryPath = Path.GetDirectoryName(exePath);

                return directoryPath;
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates a log file if it does not exists, and writes the contents of msg parameter
        /// to log file.
        /// </summary>
        /// <param name="msg"></param>
        private async void writeLogFile(string msg)
        {
            try
            {
                // One log file per day, named from unpadded year, month and day parts. Opening
                // with append set to true adds to an existing file.
                string fileName = "LOGFILE-" +
                    DateTime.Now.Year.ToString() + "-" +
                    DateTime.Now.Month.ToString() + "-" +
                    DateTime.Now.Day.ToString() + ".log";
                string parentDir = getExeFilePath();

                // If no directory could be found, nothing is written.
                if (string.IsNullOrEmpty(parentDir)) return;

                using (StreamWriter logfile = new StreamWriter(parentDir + "//" + fileName, true))
                {
                    string dateStamp = getTimeStamp();
                    await logfile.WriteAsync(dateStamp + " - " + msg);
                    logfile.Close();
                }
            }
            catch (Exception ex)
            {
                // Logging failures are shown to the user in a message box rather than stored in
                // LastErrorMsg.
                MessageBox.Show(ex.Message.ToString(),"Warning");
            }
        }

        /// <summary>
        /// Get Database Field structures
        /// </summary>
        /// <param name="shapefilePath"></param>
        /// <returns></returns>
        private DataTable getDBFDescription(string shapefilePath)
        {
            _LastErrorMsg = string.Empty;

            DataTable dbfDescription = null;
            DBFBruteForce objd = null;
            try
            {
                objd = new DBFBruteForce();

                // A DBFBruteForce whose LastErrorMsg is already set after construction is treated
                // as unusable: its message is logged and null is returned.
                if (string.IsNullOrEmpty(objd.LastErrorMsg))
                {
                    string tableName = Path.GetFileNameWithoutExtension(shapefilePath);

                    StringBuilder shortPath = new StringBuilder(255);
                    GetShortPathName(shapefilePath, shortPath, shortPath.Capacity);
                    string shortPathName = Path.GetFileNameWithoutExtension(shortPath.ToString());

                    dbfDescription = objd.getDBFStructureBF(shapefilePath);

                    return dbfDescription;
                }
                else
                {
                    writeLogFile(objd.LastErrorMsg);
                    return null;
                }
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                // Clearing the locals in finally does not affect the table already chosen as the
                // return value.
                dbfDescription = null;
                objd = null;
            }
        }

        /// <summary>
        /// Initialize all the schema fields with appropriate items.
        /// </summary>
        /// <param name="inTable"></param>
        /// <returns></returns>
        private DataTable InitializeFeatureProperties(DataTable inTable)
        {
            DataTable theReturn = null;
            dbUtils objdb = new dbUtils();
            _LastErrorMsg = string.Empty;

            try
            {
                // The empty field-property table is named after the input table. If
                // BuildFeatureDetail gives null, null is returned with no rows added.
                theReturn = objdb.BuildFeatureDetail(inTable.TableName);
                if (theReturn != null)
                {
                    // modify the schema tabel with new values
                    foreach (DataRow row in inTable.Rows)
                    {
                        // Each input row describes one field through its ColumnName, DataType and
                        // ColumnSize values.
                        string fieldName = row["ColumnName"].ToString();
                        string fieldType = row["DataType"].ToString();
                        string fieldClass = "string";
                        // An empty DataType keeps the class "string"; otherwise
                        // dbUtils.getFieldType converts the text.
                        if (!string.IsNullOrEmpty(fieldType))
                        {
                            fieldClass = objdb.getFieldType(fieldType);
                        }
                        string fieldLen = row["ColumnSize"].ToString();
                        string fieldComponent = "textBox";
                        // The class name is compared in lower case, so its casing does not matter.
                        if (fieldClass.ToLower() == "boolean") { fieldComponent = "toggleButton"; }
                        if (fieldClass.ToLower() == "date") { fieldComponent = "dateTime"; }
                        // append defaults
                        string fieldDefDomain = "";
                        // Shapefile fields carry no domain, so these are the same no-domain values
                        // MDBUtils.FeatureProperties stores: empty names and limits, with
                        // DomainType "-1".
                        string fieldDomType = "-1";
                        string fieldDomMin = "";
                        string fieldDomMax = "";

                        // create new row
                        DataRow newRow = theReturn.NewRow();
                        // Every row gets the fixed ClassID "9999" in place of a geodatabase class
                        // id.
                        newRow["ClassID"] = "9999";
                        newRow["FieldName"] = fieldName;
                        newRow["FieldType"] = fieldClass;
                        newRow["FieldLength"] = fieldLen;
                        newRow["Component"] = fieldComponent;
                        newRow["DefDomain"] = fieldDefDomain;
                        newRow["DomainType"] = fieldDomType;
                        newRow["minValue"] = fieldDomMin;
                        newRow["maxValue"] = fieldDomMax;

                        // add new row
                        theReturn.Rows.Add(newRow);
                    }
                }

                return theReturn;
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                theReturn = null;
                objdb = null;
            }
        }

        /// <summary>
        /// For a given shape file Initialize a datatable object with all the field properties of the shapefile.
        /// </summary>
        /// <param name="ShapeFile"></param>
        /// <returns></returns>
        public DataTable FeatureProperties(string ShapeFile)
        {
            DataTable lastTable = null;
            _LastErrorMsg = string.Empty;
            DBFBruteForce dbf = new DBFBruteForce();

            try
            {
                // Reads the structure through a new DBFBruteForce. A null structure skips
                // initialization, and null is returned.
                DataTable dbfTable = dbf.getDBFStructureBF(ShapeFile);

                if (dbfTable != null)
                {
                    lastTable = InitializeFeatureProperties(dbfTable);
                }
                
                return lastTable;
            }
            catch (Exception ex)
            {
                _LastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                lastTable = null;
            }
        }

        #endregion
    }
}
