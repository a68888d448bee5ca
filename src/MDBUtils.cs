/*
 * Reads the geodatabase system tables and column schema of an Access .mdb file through one OLE DB
 * connection, and turns them into DataSets and lists describing feature classes, their fields and
 * their attribute domains. The constructor sets the connection string and tests it by opening and
 * closing the connection. Every later query opens the connection again and closes it in its
 * finally block, so the connection is closed between calls. Helpers return semicolon-joined
 * strings such as "id;name;type", which FeatureProperties splits and cross-matches to build one
 * row per non-geometry field. Failures are caught rather than thrown: methods return null or an
 * empty value and store the exception message in LastErrorMsg, which most methods clear on entry.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace SchemaRegister
{
    class MDBUtils
    {

        #region Instance Variables
        /// <summary>
        /// Holds the message of the most recent caught exception. Most methods reset it to empty on
        /// entry, so when methods call one another only the last failure's message survives, and a
        /// later successful call erases an earlier one. FeatureProperties, for example, calls five
        /// helpers, each of which resets it.
        /// </summary>
        string _lastErrorMsg = string.Empty;
        /// <summary>
        /// Set from the constructor's test open; it is true only if the connection reached the Open
        /// state there.
        /// </summary>
        private bool _connected;
        /// <summary>
        /// Stays empty when the test connection fails, so an empty CurrentMDBFile tells a caller
        /// the constructor could not open the file.
        /// </summary>
        string _currentMDBFile = string.Empty;

        /// <summary>
        /// The single connection shared by every query method. It keeps the connection string set
        /// in doConnection and is left closed between calls; each query opens it on demand and
        /// closes it in a finally block.
        /// </summary>
        OleDbConnection EsriMDB;
        #endregion

        #region Class Exceptions

        #endregion

        #region Public Properties


        /// <summary>
        /// Empty after a successful call; otherwise it holds the message of the exception caught by
        /// the last method that failed.
        /// </summary>
        public string LastErrorMsg
        {
            get { return _lastErrorMsg; }
        }

        public string CurrentMDBFile
        {
            get { return _currentMDBFile; }
        }
        #endregion


        #region Class Constructor, Destructor
        /// <summary>
        /// The constructor does not throw for a bad path, because doConnection catches its own open
        /// failures. Check LastErrorMsg or CurrentMDBFile after constructing.
        /// </summary>
        public MDBUtils(string MDBFile)
        {
            _lastErrorMsg = string.Empty;

            try
            {
                EsriMDB = new OleDbConnection();

                // doConnection opens the connection and then immediately closes it, so this only
                // checks that the file can be opened; the connection is not left open.
                _connected = doConnection(MDBFile);
                if (_connected == true)
                {
                    _currentMDBFile = MDBFile;
                }
            }
            catch (Exception ex)
            {
                // doConnection catches its own exceptions, so this mainly covers a failure to
                // create the connection object itself.
                _lastErrorMsg = ex.Message.ToString();
            }
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Retrieve a list of all the featureclasses in MDB
        /// </summary>
        /// <returns></returns>
        public DataSet getMDBFeatureList()
        {
            _lastErrorMsg = string.Empty;

            try
            {
                // Joins GDB_ObjectClasses to GDB_FeatureClasses on the object class id, so only
                // object classes that have a feature class row appear, each with its id, name and
                // geometry type.
                string sql = "select a.id, a.name, b.geometrytype  from gdb_objectclasses a, gdb_featureclasses b where a.id = b.objectclassid";

                // executeSQL returns null instead of throwing when the query fails, with the error
                // in LastErrorMsg. A null DataSet here therefore passes straight through to the
                // caller.
                DataSet recordSet = executeSQL(sql);

                return recordSet;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Return a list of coded domains contained in the GDB_Domains table.
        /// </summary>
        /// <returns></returns>
        public DataSet getAllCodedDomains()
        {
            _lastErrorMsg = string.Empty;
            try
            {
                // Keeps only domains whose domaintype is 2, sorted by domain name. The codedvalues
                // column is returned as stored, without parsing.
                string sql = "select a.domainname, a.fieldtype, b.codedvalues from gdb_domains a, gdb_codeddomains b where a.id = b.domainid and a.domaintype = 2 order by a.domainname";

                DataSet domainCandidates = executeSQL(sql);

                return domainCandidates;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Return all domains with their definition
        /// </summary>
        /// <returns></returns>
        public ArrayList getAllDomains()
        {
            _lastErrorMsg = string.Empty;
            try
            {
                // Each entry is "id;domainname;domaintype". For example, a row (12, Material, 2)
                // becomes "12;Material;2", which FeatureProperties splits and reads as [0] id, [1]
                // name and [2] type.
                ArrayList items = new ArrayList();
                string sql = "select id, domainname, domaintype from gdb_domains";

                DataSet recordSet = executeSQL(sql);
                // A failed query leaves the list empty rather than returning null, so callers see
                // "no domains" and the reason is only in LastErrorMsg.
                if (recordSet != null)
                {
                    foreach (DataRow row in recordSet.Tables[0].Rows)
                    {
                        string id = row["id"].ToString();
                        string domainname = row["domainname"].ToString();
                        // A DBNull cell becomes an empty string through ToString, so a missing
                        // value leaves an empty slot between the semicolons.
                        string domaintype = row["domaintype"].ToString();

                        items.Add(id + ";" + domainname + ";" + domaintype);
                    }
                }

                recordSet = null;
                return items;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Return all Range domains
        /// </summary>
        /// <returns></returns>
        public ArrayList getAllRangeDomains()
        {
            _lastErrorMsg = string.Empty;
            try
            {
                ArrayList items = new ArrayList();
                // Each entry is "domainid;minvalue;maxvalue", for example "7;0;100".
                // FeatureProperties matches the first part against the id taken from
                // getAllDomains.
                string sql = "select domainid, minvalue, maxvalue from gdb_rangedomains";

                DataSet recordSet = executeSQL(sql);
                // As in getAllDomains, a failed query yields an empty list, not null.
                if (recordSet != null)
                {
                    foreach (DataRow row in recordSet.Tables[0].Rows)
                    {
                        string domainid = row["domainid"].ToString();
                        string minvalue = row["minvalue"].ToString();
                        string maxvalue = row["maxvalue"].ToString();

                        items.Add(domainid + ";" + minvalue + ";" + maxvalue);
                    }
                }

                return items;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Retrieve information related to domains given a field name and feature geodb-id
        /// </summary>
        /// <param name="classID"></param>
        /// <returns></returns>
        public ArrayList getAllFeatureDomains(int classID)
        {
            _lastErrorMsg = string.Empty;

            try
            {
                ArrayList items = new ArrayList();
                // classID is an int, so it is concatenated as plain digits. Every field row of the
                // class is returned, including fields with no default domain.
                string sql = "select fieldname, defaultdomainname from gdb_fieldinfo where classid = " + classID.ToString();

                DataSet recordSet = executeSQL(sql);
                if (recordSet != null)
                {
                    foreach (DataRow row in recordSet.Tables[0].Rows)
                    {
                        string fieldName = row["fieldname"].ToString();
                        string domainName = row["defaultdomainname"].ToString();

                        // A field without a domain gives "FieldName;" with an empty second part,
                        // which FeatureProperties then copies into fieldDefDomain as "".
                        items.Add(fieldName + ";" + domainName);
                    }
                }

                return items;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Gets the feature shape attribute name
        /// </summary>
        /// <param name="featureName"></param>
        /// <returns></returns>
        public string getFeatureGeomColumn(string featureName)
        {
            _lastErrorMsg = string.Empty;
            string returnVal = string.Empty;
            try
            {
                // Both sides are upper-cased so the match ignores case. Single quotes in the name
                // are doubled, so a name such as Road's stays one SQL literal.
                string sql = "select tablename, fieldname from gdb_geomcolumns where ucase(tablename) = '" + featureName.ToUpper().Replace("'", "''") + "'";

                DataSet recordSet = executeSQL(sql);

                // If there is not exactly one match (none or duplicates), an empty string is
                // returned. A failed query returns null, with its error kept in LastErrorMsg.
                if (recordSet == null)
                {
                    return null;
                }
                if (recordSet.Tables[0].Rows.Count == 1)
                {
                    // The query names the column fieldname, and the lookup by "FieldName" still
                    // finds it because DataTable column lookup falls back to a case-insensitive
                    // match.
                    returnVal = recordSet.Tables[0].Rows[0]["FieldName"].ToString();
                }

                recordSet = null;
                return returnVal;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
        }

        /// <summary>
        /// Retrieve the ClassID, FieldName, DefaultDomainName, and DefaultValueString and DefaultValueNumber from GDB_FieldInfo table
        /// </summary>
        /// <param name="ClassID"></param>
        /// <returns></returns>
        public DataSet getFieldInfo(int ClassID)
        {
            _lastErrorMsg = string.Empty;

            try
            {
                // Unlike getAllFeatureDomains, this returns the raw rows including both
                // default-value columns, or null when the query fails.
                string sql = "select ClassID, FieldName, DefaultDomainName, DefaultValueString, DefaultValueNumber from GDB_fieldinfo where classid = " + ClassID.ToString();

                DataSet recordSet = executeSQL(sql);

                return recordSet;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Retrieves the database describe contents of a featureclass table
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public ArrayList getTableInformation(string TableName)
        {
            // Unlike most methods here, this one does not clear LastErrorMsg itself;
            // getTableDescription clears it when called.
            DataTable descTable = null;
            ArrayList fieldInfo = null;
            try
            {
                fieldInfo = new ArrayList();

                // Gives one schema row per column of the table. A null result, meaning the lookup
                // failed, leaves the returned list empty.
                descTable = getTableDescription(TableName);

                if (descTable != null)
                {
                    foreach (DataRow row in descTable.Rows)
                    {
                        string fieldName = getFieldName(row);
                        string fieldType = getfieldType(row);
                        string len = string.Empty;
                        // getFieldType gives the name "string" to every character type. Text
                        // columns therefore report their maximum character length, and every other
                        // type reports its numeric precision.
                        if (fieldType == "string")
                        {
                            len = "CHARACTER_MAXIMUM_LENGTH";
                        }
                        else
                        {
                            len = "NUMERIC_PRECISION";
                        }
                        // A DBNull in the chosen schema column becomes "32" in getFieldLen. For
                        // example, a 50-character text column yields "Name;string;50", while a
                        // column with no value there yields "Name;type;32".
                        string fieldLen = getFieldLen(len, row);

                        fieldInfo.Add(fieldName + ";" + fieldType + ";" + fieldLen);
                    }
                }

                return fieldInfo;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                // Clearing the locals does not affect the caller, because the return value was
                // already taken before the finally block runs.
                descTable = null;
                fieldInfo = null;
            }
        }

        /// <summary>
        /// For a given featureclass Initialize a datatable object with all the field properties of
        /// the featureclass, its geometry column left out, as ShapeUtils does for a shapefile.
        /// </summary>
        /// <param name="classID"></param>
        /// <param name="featureName"></param>
        /// <returns></returns>
        public DataTable FeatureProperties(int classID, string featureName)
        {
            _lastErrorMsg = string.Empty;
            dbUtils objdb = new dbUtils();
            bMapUtils objmap = new bMapUtils();
            try
            {
                // BuildFeatureDetail supplies the empty table whose columns, ClassID through
                // maxValue, are filled below. ShapeUtils fills the same kind of table for
                // shapefile fields.
                DataTable theReturn = objdb.BuildFeatureDetail(featureName);
                // A null or empty result means no geometry column is known, and then the name test
                // below skips no named field.
                string geomColumn = getFeatureGeomColumn(featureName);
                // These three lists are fetched once for the class and scanned for every field. If
                // a helper threw and returned null, the foreach over that null list throws, and
                // the whole method returns null from its catch.
                ArrayList fieldDomains = getAllFeatureDomains(classID);
                ArrayList domains = getAllDomains();
                ArrayList rangeDomains = getAllRangeDomains();
                // If getTableInformation returns null, this foreach also throws and the method
                // ends in the catch with null.
                foreach (string field in getTableInformation(featureName))
                {
                    // Each entry is "name;type;length".
                    string[] fieldInfo = field.Split(';');
                    if (string.Equals(fieldInfo[0], geomColumn, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string fieldDefDomain = "";
                    string fieldDomType = "-1";
                    string fieldDomMin = "";
                    string fieldDomMax = "";
                    // The loop scans every pair without stopping, so if the same field name
                    // appears twice, the last domain name wins. The name match ignores case.
                    foreach (string fieldDomain in fieldDomains)
                    {
                        string[] aux = fieldDomain.Split(';');
                        if (string.Equals(aux[0], fieldInfo[0], StringComparison.OrdinalIgnoreCase))
                        {
                            fieldDefDomain = aux[1];
                        }
                    }
                    // Domain names are compared case-sensitively here. A field with no domain has
                    // fieldDefDomain set to "" and keeps DomainType "-1" unless some domain has an
                    // empty name.
                    foreach (string domain in domains)
                    {
                        string[] aux = domain.Split(';');
                        if (aux[1] == fieldDefDomain)
                        {
                            fieldDomType = aux[2];
                            // The range lookup joins on the domain id (aux[0]), not on its name.
                            // For example, a domain entry with id 5 and a range entry "5;0;100"
                            // give min "0" and max "100". A domain with no range row keeps both
                            // limits empty.
                            foreach (string rangeDomain in rangeDomains)
                            {
                                string[] range = rangeDomain.Split(';');
                                if (range[0] == aux[0])
                                {
                                    fieldDomMin = range[1];
                                    fieldDomMax = range[2];
                                }
                            }
                        }
                    }
                    // A coded-value domain (type 2) is picked from a combo box; otherwise the
                    // editor control follows the field type.
                    string fieldComponent = "textBox";
                    // The order matters: the domain test runs last, so a type-2 domain on a
                    // boolean or datetime field still gets a combo box.
                    if (fieldInfo[1] == "boolean") { fieldComponent = "toggleButton"; }
                    if (fieldInfo[1] == "datetime") { fieldComponent = "dateTime"; }
                    if (fieldDomType == "2") { fieldComponent = "comboBox"; }

                    DataRow newRow = theReturn.NewRow();
                    // ClassID is stored as text, matching the string ClassID that ShapeUtils
                    // writes for shapefile rows.
                    newRow["ClassID"] = classID.ToString();
                    newRow["FieldName"] = fieldInfo[0];
                    // The type name from getFieldType is passed through
                    // bMapUtils.getBentleyMapType before storing, whereas FieldLength keeps the
                    // raw text from getTableInformation.
                    newRow["FieldType"] = objmap.getBentleyMapType(fieldInfo[1]);
                    newRow["FieldLength"] = fieldInfo[2];
                    newRow["Component"] = fieldComponent;
                    newRow["DefDomain"] = fieldDefDomain;
                    newRow["DomainType"] = fieldDomType;
                    newRow["minValue"] = fieldDomMin;
                    newRow["maxValue"] = fieldDomMax;
                    theReturn.Rows.Add(newRow);
                }
                return theReturn;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Execute the given SQL statement and return and dataset object
        /// </summary>
        /// <param name="SQL"></param>
        /// <returns></returns>
        public DataSet executeSQL(string SQL)
        {
            // The error is reset first, so a null return carries this call's own message.
            _lastErrorMsg = string.Empty;
            try
            {
                OleDbCommand myCommand = new OleDbCommand();
                myCommand.CommandText = SQL;
                myCommand.CommandType = CommandType.Text;
                // The connection is opened here only if it is not already open. The finally block
                // closes it after every call, so the returned DataSet is disconnected and stays
                // usable.
                if (EsriMDB.State != ConnectionState.Open)
                {
                    EsriMDB.Open();
                }
                myCommand.Connection = EsriMDB;
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.SelectCommand = myCommand;
                DataSet ds = new DataSet();

                // Fill puts the query result in the DataSet's first table, which callers read as
                // Tables[0].
                da.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                // This runs on success and on failure. Closing an already closed OleDbConnection
                // does nothing, so it is harmless when Open failed.
                EsriMDB.Close();

            }
        }
        /// <summary>
        /// Opens a connection to an Access based GDB
        /// </summary>
        /// <param name="MDBpath"></param>
        /// <returns></returns>
        private bool doConnection(string MDBpath)
        {
            _lastErrorMsg = string.Empty;
            // Starts false, so every failure path reports that no connection was made.
            bool retValue = false;
            // Create a new connection
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + MDBpath + ";User Id=;Password=;";

            try
            {
                // The string is set before Open, so it stays on the connection for later queries
                // even if the open below fails.
                EsriMDB.ConnectionString = connectionString;

                EsriMDB.Open();
                // Open throws on failure, so retValue becomes true only when Open returns normally
                // and the state is Open.
                if (EsriMDB.State == ConnectionState.Open)
                {
                    retValue = true;
                }

                return retValue;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return retValue;
            }
            finally
            {
                // The connection is closed right after the test; executeSQL and
                // getTableDescription reopen it when needed.
                EsriMDB.Close();
            }
        }

        /// <summary>
        /// retrieves the database descriptives of a feature
        /// </summary>
        /// <returns></returns>
        private DataTable getTableDescription(string TableName)
        {
            _lastErrorMsg = string.Empty;

            DataTable fieldInfo;
            object[] restrictions;
            try
            {
                // For the Columns schema, the restrictions are catalog, schema, table name and
                // column name in that order. A null means no filter, so this selects every column
                // of the named table only.
                restrictions = new object[] { null, null, TableName, null };

                if (EsriMDB.State != ConnectionState.Open)
                {
                    EsriMDB.Open();
                }

                // Returns one row per column. Among its columns are COLUMN_NAME, DATA_TYPE,
                // CHARACTER_MAXIMUM_LENGTH and NUMERIC_PRECISION, which the helpers below read.
                fieldInfo = EsriMDB.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, restrictions);

                return fieldInfo;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                // Clearing the local here does not affect the table already handed back as the
                // return value.
                fieldInfo = null;

                EsriMDB.Close();

            }
        }

        /// <summary>
        /// Retrieve the field Name of each field in table
        /// </summary>
        /// <param name="dRow"></param>
        /// <returns></returns>
        private string getFieldName(DataRow dRow)
        {
            _lastErrorMsg = string.Empty;
            try
            {
                // A DBNull or non-string cell makes the cast throw. The name then comes back as
                // "", and the message stays in LastErrorMsg.
                string retString = (string)dRow["COLUMN_NAME"];
                return retString;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }
        /// <summary>
        /// Retrieve the field type of each field in the returned table.
        /// </summary>
        /// <param name="dRow"></param>
        /// <returns></returns>
        private string getfieldType(DataRow dRow)
        {
            _lastErrorMsg = string.Empty;
            try
            {
                // The cast needs the cell to hold a boxed int; any other value throws and yields
                // "". FeatureProperties then treats the field as neither boolean nor datetime.
                int fieldType = (int)dRow["DATA_TYPE"];
                string retString = getFieldType(fieldType);

                return retString;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }
        /// <summary>
        /// Retrieve the length of each field in the returned table.
        /// </summary>
        /// <param name="dRow"></param>
        /// <returns></returns>
        private string getFieldLen(string fieldName, DataRow dRow)
        {
            _lastErrorMsg = string.Empty;
            try
            {
                string fieldLen;
                // fieldName here is the schema column to read, either CHARACTER_MAXIMUM_LENGTH or
                // NUMERIC_PRECISION as chosen in getTableInformation. When that cell is DBNull,
                // the length defaults to "32".
                if (System.DBNull.Value.Equals(dRow[fieldName]))
                {
                    fieldLen = "32";
                }
                else
                {
                    fieldLen = dRow[fieldName].ToString();
                }
                return fieldLen;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                // A missing schema column throws and returns null, which getTableInformation's
                // string concatenation turns into an empty length.
                return null;
            }
        }
        /// <summary>
        /// Convert the returned field type to a proper DBF Field
        /// </summary>
        /// <param name="dType"></param>
        /// <returns></returns>
        private string getFieldType(int dType)
        {
            // Maps an OLE DB type code, through the MGDBDataType values, to a lower-case type
            // name. Several codes share one name, and empty, error and unlisted codes give "".
            // getTableInformation and FeatureProperties test for "string", "boolean" and
            // "datetime", so changing these names changes the length column and the control
            // chosen.
            string retValue = string.Empty;
            try
            {
                switch (dType)
                {
                    case (int)MGDBDataType.ADBIGINT:
                        retValue = "long";
                        break;
                    case (int)MGDBDataType.ADBINARY:
                        retValue = "byte";
                        break;
                    case (int)MGDBDataType.ADBOOLEAN:
                        retValue = "boolean";
                        break;
                    case (int)MGDBDataType.ADBSTR:
                        retValue = "string";
                        break;
                    case (int)MGDBDataType.ADCHAR:
                        retValue = "string";
                        break;
                    case (int)MGDBDataType.ADCURRENCY:
                        retValue = "decimal";
                        break;
                    case (int)MGDBDataType.ADDATE:
                        retValue = "datetime";
                        break;
                    case (int)MGDBDataType.ADDBDATE:
                        retValue = "datetime";
                        break;
                    case (int)MGDBDataType.ADDBTIME:
                        retValue = "timespan";
                        break;
                    case (int)MGDBDataType.ADDBTIMESTAMP:
                        retValue = "datetime";
                        break;
                    case (int)MGDBDataType.ADDECIMAL:
                        retValue = "decimal";
                        break;
                    case (int)MGDBDataType.ADDOUBLE:
                        retValue = "double";
                        break;
                    case (int)MGDBDataType.ADEMPTY:
                        retValue = string.Empty;
                        break;
                    case (int)MGDBDataType.ADERROR:
                        retValue = string.Empty;
                        break;
                    case (int)MGDBDataType.ADFILETIME:
                        retValue = "datetime";
                        break;
                    case (int)MGDBDataType.ADGUID:
                        retValue = "guid";
                        break;
                    case (int)MGDBDataType.ADIDISPATCH:
                        retValue = "object";
                        break;
                    case (int)MGDBDataType.ADINTEGER:
                        retValue = "int32";
                        break;
                    case (int)MGDBDataType.ADIUNKNOWN:
                        retValue = "object";
                        break;
                    case (int)MGDBDataType.ADLONGVARBINARY:
                        retValue = "byte";
                        break;
                    case (int)MGDBDataType.ADLONGVARCHAR:
                        retValue = "string";
                        break;
                    case (int)MGDBDataType.ADLONGVARWCHAR:
                        retValue = "string";
                        break;
                    case (int)MGDBDataType.ADNUMERIC:
                        retValue = "decimal";
                        break;
                    case (int)MGDBDataType.ADPROPVARIANT:
                        retValue = "object";
                        break;
                    case (int)MGDBDataType.ADSINGLE:
                        retValue = "single";
                        break;
                    case (int)MGDBDataType.ADSMALLINT:
                        retValue = "int16";
                        break;
                    case (int)MGDBDataType.ADTINYINT:
                        retValue = "byte";
                        break;
                    case (int)MGDBDataType.ADUNSIGNEDBIGINT:
                        retValue = "uint64";
                        break;
                    case (int)MGDBDataType.ADUNSIGNEDINT:
                        retValue = "uint32";
                        break;
                    case (int)MGDBDataType.ADUNSIGNEDSMALLINT:
                        retValue = "uint16";
                        break;
                    case (int)MGDBDataType.ADUNSIGNEDTINYINT:
                        retValue = "byte";
                        break;
                    case (int)MGDBDataType.ADVARBINARY:
                        retValue = "byte";
                        break;
                    case (int)MGDBDataType.ADVARCHAR:
                        retValue = "string";
                        break;
                    case (int)MGDBDataType.ADVARIANT:
                        retValue = "object";
                        break;
                    case (int)MGDBDataType.ADVARNUMERIC:
                        retValue = "decimal";
                        break;
                    case (int)MGDBDataType.ADVARWCHAR:
                        retValue = "string";
                        break;
                    case (int)MGDBDataType.ADWCHAR:
                        retValue = "string";
                        break;
                    default:
                        retValue = string.Empty;
                        break;
                }

                return retValue;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
        }
        #endregion
    }
}
