/*
 * Supplies fixed lookup values for building map properties. fillComponentTable lists editor
 * component names, and getBentleyMapType converts a .NET-style type name into one of a small set
 * of target type names. Both clear _lastErrorMsg at the start and set it only when they catch an
 * exception.
 */
using System;
using System.Collections;

namespace SchemaRegister
{
    class bMapUtils
    {
        #region Private Variables
        private string _lastErrorMsg;
        #endregion

        #region Public Methods

        public string LastErrorMsg
        {
            get { return _lastErrorMsg; }
        }
        // Fill Component Table
        public ArrayList fillComponentTable()
        {
            _lastErrorMsg = string.Empty;
            ArrayList compTable = null;
            try
            {
                compTable = new ArrayList();
                compTable.Add("textBox");
                compTable.Add("richTextBox");
                compTable.Add("comboBox");
                compTable.Add("dateTime");
                compTable.Add("listBox");
                compTable.Add("toggleButton");
                return compTable;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return null;
            }
            finally
            { compTable = null; }
        }

        /// <summary>
        /// Lowercases the name first, so matching ignores case; any name not listed, such as
        /// "boolean", "uint16" or "byte", falls to "string". For example "Int32" gives "integer"
        /// and "UInt32" gives "long". A null argument throws inside the try, so the result is an
        /// empty string with the message stored.
        /// </summary>
        public string getBentleyMapType(string PropertyType)
        {
            _lastErrorMsg = string.Empty;
            string dataType = string.Empty;
            try
            {
                // Sets the Property Type
                switch (PropertyType.ToLower())
                {
                    case "decimal":
                        dataType = "double";
                        break;
                    case "datetime":
                        dataType = "date4";
                        break;
                    case "object":
                        dataType = "long";
                        break;
                    case "single":
                        dataType = "double";
                        break;
                    case "int16":
                        dataType = "integer";
                        break;
                    case "uint64":
                        dataType = "long";
                        break;
                    case "int32":
                        dataType = "integer";
                        break;
                    case "uint32":
                        dataType = "long";
                        break;
                    case "int64":
                        dataType = "long";
                        break;
                    case "double":
                        dataType = "double";
                        break;
                    default:
                        dataType = "string";
                        break;
                }
                return dataType;
            }
            catch (Exception excp)
            {
                _lastErrorMsg = excp.Message.ToString();
                return string.Empty;
            }
        }
        #endregion

        #region Class Constructor - Desctructor
        public bMapUtils()
        { }
        ~bMapUtils()
        { }
        #endregion
    }
}
