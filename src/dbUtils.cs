/*
 * Builds the empty table that describes a feature's fields and converts data type identifiers into
 * lowercase type names. BuildFeatureDetail returns a DataTable named after the feature with nine
 * nullable string columns. getFieldType(string) maps a .NET type name such as "System.Int32",
 * while the public getfieldType(int) resets _lastErrorMsg and forwards to the private
 * getFieldType(int), which maps MGDBDataType codes. Failures are caught and reported through
 * LastErrorMsg with a null or empty return instead of an exception.
 */
using System;
using System.Data;

namespace SchemaRegister
{
    class dbUtils
    {
        #region Private Variables
        /// <summary>
        /// Set by every method on failure. BuildFeatureDetail and getfieldType clear it first but
        /// getFieldType(string) does not, so after that overload the message may come from an
        /// earlier call.
        /// </summary>
        private string _lastErrorMsg = string.Empty;
        #endregion

        #region Class Constructor - Desctructor
        public dbUtils()
        { 
        }
        ~dbUtils()
        {
        }
        #endregion

        #region Public Property
        public string LastErrorMsg
        {
            get { return _lastErrorMsg; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each column is a String that allows nulls and duplicates and has a MaxLength, so storing
        /// a longer value in a row throws an ArgumentException. Column names and captions differ,
        /// e.g. "FieldLength" and "Max Length"; DataRow indexers use the name.
        /// </summary>
        public DataTable BuildFeatureDetail(string FeatureName)
        {
            _lastErrorMsg = string.Empty;
            System.Data.DataTable NewFeatureDetail;
            try
            {
                NewFeatureDetail = new System.Data.DataTable(FeatureName);
                System.Data.DataColumn NewFeatureColumn = new System.Data.DataColumn("FieldName");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Field Name";
                // Type.GetType("System.String") resolves to the same type as typeof(string).
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                NewFeatureColumn.MaxLength = 255;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("ClassID");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "ClassID";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                NewFeatureColumn.MaxLength = 255;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("FieldType");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Field Type";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                // Names from getFieldType are at most eight characters ("datetime", "timespan"),
                // well inside this limit.
                NewFeatureColumn.MaxLength = 25;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("FieldLength");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Max Length";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                // Lengths are kept as text of up to five characters, so a length of 255 takes
                // three.
                NewFeatureColumn.MaxLength = 5;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("Component");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Property Component";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                NewFeatureColumn.MaxLength = 35;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("DefDomain");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Domain";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                NewFeatureColumn.MaxLength = 40;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("DomainType");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Domain Type";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                // Only three characters fit, so a longer domain type code throws when assigned to
                // a row.
                NewFeatureColumn.MaxLength = 3;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("minValue");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Min Value";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                // Bounds are kept as text of up to ten characters, so numeric limits must be
                // converted to and from strings by the caller.
                NewFeatureColumn.MaxLength = 10;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                NewFeatureColumn = new System.Data.DataColumn("maxValue");
                NewFeatureColumn.AllowDBNull = true;
                NewFeatureColumn.Caption = "Max Value";
                NewFeatureColumn.DataType = System.Type.GetType("System.String");
                NewFeatureColumn.MaxLength = 10;
                NewFeatureColumn.Unique = false;
                NewFeatureDetail.Columns.Add(NewFeatureColumn);

                return NewFeatureDetail;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return null;
            }
            finally
            { NewFeatureDetail = null; }
        }
        /// <summary>
        /// Takes a type's full name in any letter case, as Type.FullName produces: "System.Int16"
        /// and "System.Int32" both give "int32", and "System.DateTime" gives "date". Unlisted names
        /// such as "System.Int64" or "System.Char" fall to "string". A null argument is caught and
        /// yields an empty string.
        /// </summary>
        public string getFieldType(string sType)
        {
            string retValue = string.Empty;
            try
            {
                switch (sType.ToUpper())
                {
                    case "SYSTEM.DOUBLE":
                        retValue = "double";
                        break;
                    case "SYSTEM.STRING":
                        retValue = "string";
                        break;
                    case "SYSTEM.INT16":
                        retValue = "int32";
                        break;
                    case "SYSTEM.INT32":
                        retValue = "int32";
                        break;
                    case "SYSTEM.BYTE":
                        retValue = "byte";
                        break;
                    case "SYSTEM.DATETIME":
                        retValue = "date";
                        break;
                    case "SYSTEM.DECIMAL":
                        retValue = "decimal";
                        break;
                    case "SYSTEM.SINGLE":
                        retValue = "single";
                        break;
                    case "SYSTEM.BOOLEAN":
                        retValue = "boolean";
                        break;
                    default:
                        retValue = "string";
                        break;
                }
                return retValue;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps an MGDBDataType code to a lowercase type name; unlisted codes, ADEMPTY and ADERROR
        /// give an empty string. Several results are keys getBentleyMapType accepts: ADSMALLINT
        /// gives "int16", which that method turns into "integer", and ADUNSIGNEDINT gives "uint32",
        /// which becomes "long".
        /// </summary>
        private string getFieldType(int dType)
        {
            string retvalue = string.Empty;
            try
            {
                // The members are cast to int because the switch is on the raw code; two members
                // with equal values would not compile as duplicate case labels.
                switch (dType)
                {
                    case (int)MGDBDataType.ADBIGINT:
                        retvalue = "long";
                        break;
                    case (int)MGDBDataType.ADBINARY:
                        retvalue = "byte";
                        break;
                    case (int)MGDBDataType.ADBOOLEAN:
                        retvalue = "boolean";
                        break;
                    case (int)MGDBDataType.ADBSTR:
                        retvalue = "string";
                        break;
                    // Fixed, variable, long and wide character codes all become "string", so width
                    // and character set are not kept.
                    case (int)MGDBDataType.ADCHAR:
                        retvalue = "string";
                        break;
                    // Currency, decimal, numeric and varnumeric all become "decimal", so precision
                    // and scale are not carried.
                    case (int)MGDBDataType.ADCURRENCY:
                        retvalue = "decimal";
                        break;
                    case (int)MGDBDataType.ADDATE:
                        retvalue = "datetime";
                        break;
                    case (int)MGDBDataType.ADDBDATE:
                        retvalue = "datetime";
                        // Binary and tiny-integer types are all given "byte", which
                        // getBentleyMapType then turns into "string".
                        break;
                    // Time-only is the one code mapped to "timespan"; date, database date,
                    // timestamp and file time all give "datetime".
                    case (int)MGDBDataType.ADDBTIME:
                        retvalue = "timespan";
                        break;
                    case (int)MGDBDataType.ADDBTIMESTAMP:
                        retvalue = "datetime";
                        break;
                    case (int)MGDBDataType.ADDECIMAL:
                        retvalue = "decimal";
                        break;
                    case (int)MGDBDataType.ADDOUBLE:
                        retvalue = "double";
                        break;
                    case (int)MGDBDataType.ADEMPTY:
                        retvalue = string.Empty;
                        break;
                    case (int)MGDBDataType.ADERROR:
                        retvalue = string.Empty;
                        break;
                    case (int)MGDBDataType.ADFILETIME:
                        retvalue = "datetime";
                        break;
                    case (int)MGDBDataType.ADGUID:
                        retvalue = "guid";
                        break;
                    // COM interface and variant codes all become "object".
                    case (int)MGDBDataType.ADIDISPATCH:
                        retvalue = "object";
                        break;
                    case (int)MGDBDataType.ADINTEGER:
                        retvalue = "int32";
                        break;
                    case (int)MGDBDataType.ADIUNKNOWN:
                        retvalue = "object";
                        break;
                    case (int)MGDBDataType.ADLONGVARBINARY:
                        retvalue = "byte";
                        break;
                    case (int)MGDBDataType.ADLONGVARCHAR:
                        retvalue = "string";
                        break;
                    case (int)MGDBDataType.ADLONGVARWCHAR:
                        retvalue = "string";
                        break;
                    case (int)MGDBDataType.ADNUMERIC:
                        retvalue = "decimal";
                        break;
                    case (int)MGDBDataType.ADPROPVARIANT:
                        retvalue = "object";
                        break;
                    case (int)MGDBDataType.ADSINGLE:
                        retvalue = "single";
                        break;
                    case (int)MGDBDataType.ADSMALLINT:
                        retvalue = "int16";
                        break;
                    case (int)MGDBDataType.ADTINYINT:
                        retvalue = "byte";
                        break;
                    // Unsigned codes keep their width in the name, except ADUNSIGNEDTINYINT, which
                    // shares "byte" with the signed tiny integer and binary codes.
                    case (int)MGDBDataType.ADUNSIGNEDBIGINT:
                        retvalue = "uint64";
                        break;
                    case (int)MGDBDataType.ADUNSIGNEDINT:
                        retvalue = "uint32";
                        break;
                    case (int)MGDBDataType.ADUNSIGNEDSMALLINT:
                        retvalue = "uint16";
                        break;
                    case (int)MGDBDataType.ADUNSIGNEDTINYINT:
                        retvalue = "byte";
                        break;
                    case (int)MGDBDataType.ADVARBINARY:
                        retvalue = "byte";
                        break;
                    case (int)MGDBDataType.ADVARCHAR:
                        retvalue = "string";
                        break;
                    case (int)MGDBDataType.ADVARIANT:
                        retvalue = "object";
                        break;
                    case (int)MGDBDataType.ADVARNUMERIC:
                        retvalue = "decimal";
                        break;
                    case (int)MGDBDataType.ADVARWCHAR:
                        retvalue = "string";
                        break;
                    case (int)MGDBDataType.ADWCHAR:
                        retvalue = "string";
                        break;
                    default:
                        retvalue = string.Empty;
                        break;
                }
                return retvalue;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return null;
            }
        }
        /// <summary>
        /// C# names are case-sensitive, so this is a separate method from getFieldType and gives
        /// outside callers access to the private integer overload. It clears _lastErrorMsg first
        /// and returns whatever that overload returns, including an empty string for an unknown
        /// code.
        /// </summary>
        public string getfieldType(int dataType)
        {
            _lastErrorMsg = string.Empty;
            try
            {
                string sType = getFieldType(dataType);
                return sType;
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
