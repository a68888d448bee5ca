/*
 * Loads an XML project schema from disk, adds feature definitions and coded-value domain lists to
 * it in memory, and writes the result to a second path. A caller builds the object with both
 * paths, calls AddNewFeature and addDomains as needed, then calls saveProjectSchema; nothing
 * reaches disk before that call. AddNewFeature chains BuildFeature, a symbology builder chosen
 * from the feature type and BuildProperties, then attaches the feature under
 * Root/Workspace/Features. addDomains turns each row's byte blob into code/name pairs and attaches
 * a DomainListDef under Root/Workspace/Domains. Failures show up as return values and in the
 * shared _lastErrorMsg, which most helpers clear on entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Data;
using System.Collections;
using System.IO;
namespace SchemaRegister
{
    class GALVIVOClass
    {
        /// <summary>
        /// In-memory schema that every Add method edits. If loading throws, it stays an empty
        /// XDocument with no root. It becomes null when the source file does not exist.
        /// AddNewFeature checks only for null, so the empty-document case fails later, in
        /// AddFeatureToProject, when Root is null.
        /// </summary>
        private XDocument _Project = new XDocument();
        private string inBMapProject = string.Empty;
        /// <summary>
        /// Target path for saveProjectSchema. It is set only when the source file exists and loads,
        /// so after a failed load it stays empty, and saving then throws inside saveProjectSchema's
        /// try and returns false.
        /// </summary>
        private string outBMapProject = string.Empty;
        /// <summary>
        /// Shared error text. Most methods reset it to empty on entry and write the exception
        /// message on failure, so it describes only the most recent step. Read it right after the
        /// public call that returned false, because any later call may clear it.
        /// </summary>
        private string _lastErrorMsg = string.Empty;

        #region Constructs y Destruct
        /// <summary>
        /// Exceptions are not rethrown, so a caller learns of a failed load only from a non-empty
        /// LastErrorMsg or from later calls returning false. For example, a file that exists but
        /// holds malformed XML makes XDocument.Load throw, which leaves the empty initial document
        /// and an empty target path.
        /// </summary>
        public GALVIVOClass(string existingProject,string newProject)
        {
            _lastErrorMsg = string.Empty;
            try
            {
                bool res;
                res = System.IO.File.Exists(existingProject);
                if (res)
                {
                    _Project = XDocument.Load(existingProject);
                    outBMapProject = newProject;
                }
                else
                {
                    // A missing source file sets no error text, so LastErrorMsg stays empty here.
                    // AddNewFeature later detects the null document and reports a load problem.
                    _Project = null;
                }
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the instance. Dropping the document
        /// reference here neither saves nor closes anything, so changes are lost unless
        /// saveProjectSchema was called first.
        /// </summary>
        ~GALVIVOClass()
        {
            _Project = null;
        }
        #endregion Constructs y Destruct

        #region Propiedades
        /// <summary>
        /// Holds the message of the last failure, or is empty after a step that succeeded. See
        /// _lastErrorMsg for why it has to be read right away.
        /// </summary>
        public string LastErrorMsg
        {
            get { return _lastErrorMsg; }
        }
        #endregion Propiedades

        #region Funciones Publicas
        
        /// <summary>
        /// Funcion que agregar una nueva feature con sus propiedades y tipo de simbologia
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <param name="FeatureType"></param>
        /// <param name="FeatureProperties"></param>
        /// <returns></returns>
        public bool AddNewFeature(string FeatureName,string FeatureType,DataTable FeatureProperties)
        {
            // The feature is assembled fully in memory and attached to the project only in the
            // last step, so a failure before AddFeatureToProject leaves the document unchanged. A
            // duplicate name or a null document returns false with a fixed message. Exceptions
            // from the builders are caught below and their message is kept.
            _lastErrorMsg = string.Empty;
            XElement xFeature;
            XElement xSimbologia;
            XElement xProperties;
            bool resultado = false;
            try
            {
                if (_Project != null)
                {
                    // Name matching is exact and case-sensitive, so "Pipe" and "pipe" count as
                    // different features. It looks at every feature element in the document, not
                    // only those under Workspace/Features.
                    if (!FeatureAlreadyExists(FeatureName))
                    {
                        xFeature = BuildFeature(FeatureName, FeatureType);
                        // The symbology type is chosen from FeatureType regardless of case:
                        // "Polygon", "POLYGON" and "polygon" all give "polygon". An unrecognised
                        // type such as "Text" gives an empty string, and the feature is then built
                        // with no Symbology child.
                        string SymbologyType = getSymbologyType(FeatureType);
                        if (SymbologyType != string.Empty)
                        {
                            xSimbologia = BuildSymbology(SymbologyType, FeatureName);
                        }
                        else
                        {
                            xSimbologia = null;
                        }
                        
                        xProperties = BuildProperties(FeatureProperties);
                        // A properties table that can't be read fails the feature, and its error
                        // stays in LastErrorMsg.
                        if (xProperties == null)
                        {
                            return false;
                        }

                        // XElement.Add(null) adds nothing, so a null symbology just leaves that
                        // child out. Symbology is added before Properties, which fixes their
                        // order inside the feature.
                        xFeature.Add(xSimbologia);
                        xFeature.Add(xProperties);

                        // The result now depends only on whether the Workspace/Features container
                        // can be found and appended to. If it cannot, that exception's message is
                        // left in LastErrorMsg.
                        resultado = AddFeatureToProject(xFeature);
                    }
                    else
                    {
                        _lastErrorMsg = "Feature already exists in project schema.";
                        resultado = false;
                    }                    
                }
                else
                {
                    _lastErrorMsg = "There was a problem loading your project schema, please check it.";
                    resultado = false;
                }
                return resultado;
            }
            catch (Exception ex)
            {
                // Catches, for example, a null xFeature left by a BuildFeature failure, which
                // makes the Add calls above throw. The message stored is then this exception's,
                // replacing the one BuildFeature recorded.
                _lastErrorMsg = ex.Message.ToString();
                return false;
            }
            finally
            {
                // The return value was already fixed before finally runs, so clearing these locals
                // does not change what the caller receives.
                xFeature = null;
                xSimbologia = null;
                xProperties = null;
            }
        }

        /// <summary>
        /// function that saves the schema file
        /// </summary>
        /// <returns></returns>
        public bool saveProjectSchema()
        {
            // Writes the whole in-memory document, with every feature and domain added so far, to
            // the target path given to the constructor. The source file is rewritten only if both
            // paths are the same. Calling it again writes the same file again, including any newer
            // additions.
            _lastErrorMsg = string.Empty;
            try
            {
                // XDocument.Save creates or overwrites the file. A null document, an empty path or
                // an unwritable location throws, and the catch turns that into false plus the
                // exception message.
                _Project.Save(outBMapProject);
                return true;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// Function that adds coded value domains from a dsic elipse connection.
        /// </summary>
        /// <param name="allCodedDomains"></param>
        /// <param name="Resultado"></param>
        /// <param name="Msgs"></param>
        public void addDomains(DataSet allCodedDomains, out bool Resultado, out ArrayList Msgs)
        {
            // Resultado reports only whether the row loop finished without an exception. Problems
            // with single domains, such as a duplicate name or a failed append, go into Msgs as
            // text and do not make Resultado false. Msgs is always a new list, and it stays empty
            // when every domain was added.
            bool res = false;
            Msgs = new ArrayList();
            Resultado = false;
            _lastErrorMsg = string.Empty;
            try
            {
                string DomainName;
                int FieldType;
                byte[] CodedInBytes;
                string CodedInString;
                string CValuesClean;
                ArrayList DomainValues;
                XElement CurrentDomain;
                // Only the first table of the DataSet is read. Each row needs DomainName,
                // fieldtype and CodedValues columns; a missing column throws and ends the whole
                // loop through the catch below.
                foreach (DataRow newDomain in allCodedDomains.Tables[0].Rows)
                {
                    DomainName = newDomain["DomainName"].ToString();
                    // The unboxing cast needs the column to hold an Int32; any other numeric type,
                    // or DBNull, throws InvalidCastException. Likewise, CodedValues on the next
                    // line must hold a byte array.
                    FieldType = (int)newDomain["fieldtype"];
                    CodedInBytes = (byte[])newDomain["CodedValues"];
                    // ASCII decoding yields one char per byte, with bytes above 127 replaced by
                    // '?'. Character positions in the string therefore match byte positions in the
                    // blob.
                    CodedInString = ByteArrayToString(CodedInBytes);
                    // algunos archivo del .net framework tiene una cadena de 5 bytes antes del texto real
                    // la cadena se formatea eliminando los primeros 5 caracteres
                    CValuesClean = ExtractFirstFifthByte(CodedInString);
                    // Trimming '\0' from both ends keeps the split from producing an empty first
                    // or last entry, so the array holds code, name, code, name in order. Doubled
                    // nulls inside the text still produce empty entries, which shift the pairing.
                    // Example: the text 1, Red, 2, Blue joined by nulls, with a trailing null,
                    // splits into ["1","Red","2","Blue"].
                    DomainValues = CodedValues(CValuesClean.TrimStart('\0').TrimEnd('\0').Split('\0'), FieldType);
                    // Domain names are compared exactly against every DomainListDef in the
                    // document. A duplicate is skipped and reported, so running addDomains twice
                    // on the same data adds nothing the second time and fills Msgs with one line
                    // per domain.
                    if (!DomainAlreadyExists(DomainName))
                    {
                        CurrentDomain = BuildNewDomain(DomainName, DomainValues);
                        res = AddDomainToProject(CurrentDomain);
                        if (!res)
                        {
                            // AddDomainToProject sets _lastErrorMsg just before returning false,
                            // so the text appended here describes that append failure, for example
                            // a missing Workspace or Domains element.
                            Msgs.Add("Domain : " + DomainName + " - " + _lastErrorMsg);
                        }
                    }
                    else
                    {
                        Msgs.Add("Domain : " + DomainName + " - already exists in project schema.");
                    }
                }
                // Reached after every row has been processed. Resultado is true even when Msgs
                // holds lines for skipped or failed domains.
                Resultado = true;
            }
            catch (Exception ex)
            {
                // An exception in any row stops the remaining rows. Domains already appended stay
                // in the document, so a retry lists them as already existing.
                _lastErrorMsg = ex.Message.ToString();
                Resultado = false;
            }
        }
        #endregion Funciones Publicas

        #region Funciones Dominios
        /// <summary>
        /// function that creates a xelement, with a domain format
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="CodedValues"></param>
        /// <returns></returns>
        XElement BuildNewDomain(string domainName, ArrayList CodedValues)
        {
            // Each item must be a "code;name" string as produced by CodedValues; col1 gets the
            // code and col2 the name. For the list ["1;Red","2;Blue"] and the name "Colors", the
            // result is a DomainListDef named Colors with genFile "Colors.xml" and two domainRow
            // children. An empty list yields a DomainListDef with no rows.
            XElement newDomain = null;
            _lastErrorMsg = string.Empty;
            string[] aux;
            XElement newDomainItem;
            XAttribute atr1;
            XAttribute atr2;
            try
            {

                newDomain = new XElement("DomainListDef",
                                         new XAttribute("name", domainName),
                                         new XAttribute("numColumns", "2"),
                                         new XAttribute("genFile", domainName + ".xml"));

                foreach (string Item in CodedValues)
                {
                    // Splits on every ';', so a name that contains one is cut: "3;North;East"
                    // gives col1 "3" and col2 "North". An item with no ';' has no aux[1] and
                    // throws, and the catch turns that into a null domain.
                    aux = Item.Split(';');
                    newDomainItem = new XElement("domainRow");
                    atr1 = new XAttribute("col1", aux[0].ToString());
                    atr2 = new XAttribute("col2", aux[1].ToString());

                    newDomainItem.Add(atr1);
                    newDomainItem.Add(atr2);

                    newDomain.Add(newDomainItem);
                }

                return newDomain;

            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                newDomain = null;
            }
        }        
        #endregion Funciones Dominios
       
        #region Funciones Utilidad
        /// <summary>
        /// Convert a byte array to string
        /// </summary>
        /// <param name="Valor"></param>
        /// <returns></returns>
        string ByteArrayToString(byte[] Valor)
        {
            // A null array makes GetString throw ArgumentNullException; the catch turns it into a
            // null return and keeps the message. An empty array gives an empty string.
            _lastErrorMsg = string.Empty;
            try
            {
                string retVal = string.Empty;
                System.Text.Encoding FormatType = new System.Text.ASCIIEncoding();
                retVal = FormatType.GetString(Valor);
                return retVal;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
        }
        /// <summary>
        /// Function to convert a char data to integer.
        /// </summary>
        /// <param name="texto"></param>
        /// <returns></returns>
        int convertFromCharToInt(char[] texto)
        {
            // Returns the UTF-16 code of a single character, so ['A'] gives 65 and a char with
            // code 1 gives 1. An array of any other length, including an empty one, gives -1. A
            // null array throws and also gives -1.
            int retorno = -1;
            _lastErrorMsg = string.Empty;
            try
            {
                if (texto.Length == 1)
                {
                    retorno = texto[0];
                }
                return retorno;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return -1;
            }
        }
        /// <summary>
        /// Function that coverts an array of two columns to a collection of values.
        /// </summary>
        /// <param name="codigos"></param>
        /// <param name="FieldType"></param>
        /// <returns></returns>
        ArrayList CodedValues(string[] codigos, int FieldType)
        {
            // Walks the array two entries at a time, pairing entry i as the code with entry i + 1
            // as the name. It returns strings of the form "code;name" for BuildNewDomain. Any
            // exception yields null, with its message in _lastErrorMsg.
            ArrayList coded = new ArrayList();
            _lastErrorMsg = string.Empty;
            try
            {
                // The bound i <= Length - 2 guarantees that i + 1 is a valid index. With 5 entries
                // the loop runs for i = 0 and 2, and the unpaired fifth entry is dropped. Fewer
                // than two entries produce an empty list.
                for (int i = 0; i <= codigos.Length - 2; i = i + 2)
                {
                    // Todos los codigos son entregados en una sola fila separados por el carácter nulo, solo necesitamos tomar 
                    // los códigos por separados
                    string codigo;
                    string nombre;
                    int valor;
                    char[] aux1;
                    codigo = string.Empty;
                    valor = -1;
                    switch (FieldType)
                    {
                        // For field type 0 or 1, the code text must be exactly one character, and
                        // that character's code becomes the stored code: a single char with value
                        // 7 is stored as "7". A code of two or more characters, or an empty one,
                        // becomes "-1".
                        case 0:
                        case 1:
                            aux1 = codigos[i].ToString().ToCharArray();
                            valor = convertFromCharToInt(aux1);
                            codigo = valor.ToString();
                            break;
                        // Every other field type keeps the code text as it is, so "12" stays "12".
                        default:
                            codigo = codigos[i].ToString();
                            break;
                    }
                    nombre = codigos[i + 1].ToString();
                    // BuildNewDomain splits on this ';' to separate code and name, so the two
                    // methods must agree on the separator.
                    coded.Add(codigo + ";" + nombre);
                }
                return coded;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                coded = null;
            }
        }
        /// <summary>
        /// source code in text, we remove some chars invalid in xml file
        /// </summary>
        /// <param name="TextToClean"></param>
        /// <param name="CharToClean"></param>
        /// <returns></returns>
        string CleanText(string TextToClean, int[] CharToClean)
        {
            // Removes every occurrence of each listed Unicode code point, one code point per pass.
            // The first pass reads from TextToClean and later passes read from the previous
            // result. With an empty CharToClean no pass runs, and string.Empty is returned, not
            // the input. Example: "A\tB" with [9] gives "AB".
            _lastErrorMsg = string.Empty;
            string Resultado = string.Empty;
            try
            {
               
                for (int i = 0; i < CharToClean.Length; i++)
                {
                    // char.ConvertFromUtf32 throws for values in the surrogate range or above
                    // 0x10FFFF, and the catch then returns an empty string. Code points above
                    // 0xFFFF become two-char strings and are removed as pairs.
                    string aux = char.ConvertFromUtf32(CharToClean[i]);
                    if (i == 0)
                    {
                        Resultado = TextToClean.Replace(aux, "");
                    }
                    else
                    {
                        Resultado = Resultado.Replace(aux, "");
                    }
                }
                return Resultado;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }
        /// <summary>
        /// Function that format a string value, inText with coded values to remove the first 5 chars of the string.
        /// </summary>
        /// <param name="inText"></param>
        /// <returns></returns>
        string ExtractFirstFifthByte(string inText)
        {
            // Keeps only the characters from index 5 onward: "ABCDEFG" becomes "FG", and any text
            // of five characters or fewer becomes an empty string. A null input throws on
            // ToCharArray, and the catch returns an empty string.
            StringBuilder Resultado;
            string aux = string.Empty;
            _lastErrorMsg = string.Empty;
            try
            {
                Resultado = new StringBuilder();
                char[] CharArray = inText.ToCharArray();
                for (int i = 0; i < CharArray.Length; i++)
                {
                    if (i > 4)
                    {
                        Resultado.Append(CharArray[i]);
                    }
                }

                aux = Resultado.ToString();
                return aux;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
            finally
            {
                Resultado = null;
            }
        }
        #endregion Funciones Utilidad

        #region Funciones para crear Elementos Xml

        #region Funciones Generales
        /// <summary>
        /// function that creates a xelement, with a feature format
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <param name="FeatureType"></param>
        /// <returns></returns>
        XElement BuildFeature(string FeatureName,string FeatureType)
        {
            // The name is used for both name and collectionName, and the type is written
            // lowercased, so "Polygon" is stored as "polygon". Every other attribute has a fixed
            // value. The element has no children yet; AddNewFeature appends symbology and
            // properties afterwards.
            _lastErrorMsg = string.Empty;
            XElement xFeature = null;
            try
            {
                xFeature = new XElement("feature",
                                        new XAttribute("name", FeatureName),
                                        new XAttribute("collectionName", FeatureName),
                                        new XAttribute("type", FeatureType.ToLower()),
                                        new XAttribute("minOccurs", "0"),
                                        new XAttribute("maxOccurs", "1"),
                                        new XAttribute("category", ""),
                                        new XAttribute("propagateToParent", "never"),
                                        new XAttribute("propagateFromParent", "never"),
                                        new XAttribute("propagateDeleteToParent", "never"),
                                        new XAttribute("propagateFromRoot", "never"),
                                        new XAttribute("propagateCopyFromRoot", "never"),
                                        new XAttribute("propagateCopyToParent", "never"),
                                        new XAttribute("propagateCopyFromParent", "never"),
                                        new XAttribute("SchemaVersion", "")
                                        );
                return xFeature;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xFeature = null;
            }
        }
        
        /// <summary>
        /// function that creates a xml container to save the properties of a feature
        /// </summary>
        /// <param name="Properties"></param>
        /// <returns></returns>
        XElement BuildProperties(DataTable Properties)
        {
            // Builds one property child per table row, in row order. A null table gives an empty
            // Properties element rather than a failure. A table lacking any of the eight expected
            // columns throws on the first row and returns null, which makes AddNewFeature fail.
            _lastErrorMsg = string.Empty;
            XElement xProperties;
            string FieldName;
            string FieldType;
            string FieldLength;
            string FieldComponent;
            string FieldDomain;
            string FieldDomainType;
            string FieldMinValue;
            string FieldMaxValue;

            XElement xProperty;
            try
            {
                xProperties = new XElement("Properties");
                if (Properties != null)
                {
                    foreach (DataRow p in Properties.Rows)
                    {
                        // DBNull values turn into empty strings through ToString, so a missing
                        // length or domain is written as an empty attribute instead of causing a
                        // failure.
                        FieldName = p["FieldName"].ToString();
                        FieldType = p["FieldType"].ToString();                        
                        FieldLength = p["FieldLength"].ToString();                        
                        FieldComponent = p["Component"].ToString();
                        FieldDomain = p["DefDomain"].ToString();
                        FieldDomainType = p["DomainType"].ToString();
                        FieldMinValue = p["minValue"].ToString();
                        FieldMaxValue = p["maxValue"].ToString();


                        // Domain type and domain name are passed in the order BuildProperty
                        // declares them, domain type first, which is the reverse of the column
                        // reads above.
                        xProperty = BuildProperty(FieldName, 
                                                  FieldType, 
                                                  FieldLength,
                                                  FieldDomainType, 
                                                  FieldDomain,
                                                  FieldComponent,
                                                  FieldMinValue,
                                                  FieldMaxValue);

                        // If a builder for a single field fails, it returns null, and
                        // XElement.Add(null) adds nothing. That field is left out and the rest of
                        // the table is still processed. Its error text does not outlast the later
                        // steps, because they clear _lastErrorMsg.
                        xProperties.Add(xProperty);
                    }
                }

                return xProperties;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xProperties = null;
            }
        }
        
        /// <summary>
        /// function that format the xelement ( FIELD ), determines which component create
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="FieldType"></param>
        /// <param name="FieldLen"></param>
        /// <param name="FieldDomainType"></param>
        /// <param name="FieldDomainName"></param>
        /// <param name="FieldComponent"></param>
        /// <returns></returns>
        XElement BuildProperty(string FieldName, 
                               string FieldType,
                               string FieldLen,
                               string FieldDomainType, 
                               string FieldDomainName,
                               string FieldComponent,
                               string FieldMinValue,
                               string FieldMaxValue)
        {
            // Picks the builder from the component name, compared case-insensitively, so
            // "ComboBox" and "combobox" both build a combo box property. This try wraps only the
            // dispatch; each builder catches its own exceptions and returns null.
            XElement xProperty = null;
            try
            {

                switch (FieldComponent.ToLower())
                {
                    case "textbox":
                        xProperty = BuildPropertyTextBox(FieldName, FieldLen, FieldType, FieldDomainType,FieldMinValue,FieldMaxValue);
                        break;
                    case "richtextbox":
                        xProperty = BuildPropertyTextBox(FieldName, FieldLen, FieldType, FieldDomainType, FieldMinValue, FieldMaxValue);
                        break;
                    case "combobox":
                        xProperty = BuildPropertyComboBox(FieldName,
                                                          FieldLen,
                                                          FieldType,
                                                          FieldDomainType,
                                                          FieldDomainName);
                        break;
                    case "datetime":
                        xProperty = BuildPropertyDateTime(FieldName, FieldLen, FieldType);
                        break;
                    case "togglebutton":
                        xProperty = BuildPropertyCheckBOX(FieldName, FieldLen, FieldType);
                        break;
                    // textbox, richtextbox and any unrecognised or empty component all produce the
                    // same text box property, so a misspelled component name still yields a text
                    // box field.
                    default:
                        xProperty = BuildPropertyTextBox(FieldName, FieldLen, FieldType, FieldDomainType, FieldMinValue, FieldMaxValue);
                        break;
                }
                return xProperty;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xProperty = null;
            }
        }
        #endregion Funciones Generales

        #region Funciones de Propiedades

        /// <summary>
        /// function that create a xelement, with combobox properties
        /// </summary>
        /// <param name="PropertyName"></param>
        /// <param name="PropertyLen"></param>
        /// <param name="PropertyType"></param>
        /// <param name="DomainType"></param>
        /// <param name="PropertyDomain"></param>
        /// <returns></returns>
        XElement BuildPropertyComboBox(string PropertyName,
                                       string PropertyLen, 
                                       string PropertyType, 
                                       string DomainType, 
                                       string PropertyDomain)
        {
            // The domainListRef value must equal the name of a DomainListDef, such as those
            // addDomains creates. The comboBox valueColumnName col1 and editColumnName col2 name
            // the same attributes that BuildNewDomain writes on each domainRow. The length string
            // goes into numChars unchanged.
            _lastErrorMsg = string.Empty;
            XElement xProperty;
            try
            {
                  xProperty = new XElement("property",
                                               new XAttribute("name", PropertyName), // REQ
                                               new XAttribute("preferenceType", "none"), // REQ
                                               new XAttribute("type", PropertyType), // REQ
                                               new XAttribute("dbProp", ""),
                                               new XElement("initialValue",
                                                  new XAttribute("key", "placing"),
                                                  new XAttribute("synch", "true"),
                                                  new XAttribute("valueType", "value"),
                                                       ""),
                                              new XElement("dataSpec",
                                                            new XAttribute("numChars", PropertyLen)),
                                              new XElement("itemSpec",
                                                            new XAttribute("type", "comboBox"),
                                                            new XAttribute("label", PropertyName + " :"),
                                                            new XAttribute("labelColor", "black"),
                                                               new XElement("comboBox",
                                                                    new XAttribute("valueColumnName", "col1"),
                                                                    new XAttribute("editColumnName", "col2"),
                                                                    new XAttribute("widthFromList", "true"),
                                                                    new XAttribute("formatToDisplay", "%s"),
                                                                    new XAttribute("formatToInternal", "%s"),
                                                                    new XAttribute("numRowsToDisplay", "10"),
                                                                    new XAttribute("listBoxWidth", "0"))),
                                              new XElement("domainListSpec",
                                                            new XAttribute("numColumns", "1"),
                                                            new XAttribute("addBlankListEntry", "false"),
                                                            new XElement("domainListRef",
                                                                new XAttribute("value", PropertyDomain))),
                                              new XElement("hookOptions",
                                                            new XAttribute("uppercase", "false"),
                                                            new XAttribute("readOnly", "false"),
                                                            new XAttribute("dontclear", "false"),
                                                            new XAttribute("required", "false"),
                                                            new XAttribute("synchOnChangeKey", "")),
                                              new XElement("toolTip", "Enter " + PropertyName));

                  return xProperty;
                  
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xProperty = null;
            }
        }
       
        /// <summary>
        /// function that create a xelement, with datetimeln componet
        /// </summary>
        /// <param name="PropertyName"></param>
        /// <param name="PropertyLen"></param>
        /// <param name="PropertyType"></param>
        /// <returns></returns>
        XElement BuildPropertyDateTime(string PropertyName, string PropertyLen, string PropertyType)
        {
            // The output always has type "string" and numChars "25". The name supplies the
            // property name, the label and the tooltip text, and the dateTime control is written
            // with empty date limits and format.
            _lastErrorMsg = string.Empty;
            XElement xProperty;
            try
            {
                xProperty = new XElement("property",
                                               new XAttribute("name", PropertyName), // REQ
                                               new XAttribute("preferenceType", "none"), // REQ
                                               new XAttribute("type", "string"), // REQ
                                               new XAttribute("dbProp", ""),
                                               new XElement("initialValue",
                                                  new XAttribute("key", "placing"),
                                                  new XAttribute("synch", "true"),
                                                  new XAttribute("valueType", "value")),
                                              new XElement("dataSpec",
                                                            new XAttribute("numChars", "25"),
                                                            new XAttribute("min",""),
                                                            new XAttribute("minExclusive", "false"),
                                                            new XAttribute("max",""),
                                                            new XAttribute("maxExclusive", "false")),
                                              new XElement("itemSpec",
                                                            new XAttribute("type", "dateTime"),
                                                            new XAttribute("label", PropertyName + ":"),
                                                            new XAttribute("labelColor", "black"),
                                                               new XElement("dateTime",
                                                                    new XAttribute("readOnly","false"),
                                                                    new XAttribute("ticks", "false"),
                                                                    new XAttribute("format", ""),
                                                                    new XAttribute("minDate", ""),
                                                                    new XAttribute("maxDate", ""),
                                                                    new XAttribute("longDate", "false"),
                                                                    new XAttribute("showNone", "false"),
                                                                    new XAttribute("shortDate", "false"),
                                                                    new XAttribute("shortCenturyDate", "false"),
                                                                    new XAttribute("showTime", "false"),
                                                                    new XAttribute("upDown", "false"))),
                                              new XElement("hookOptions",
                                                            new XAttribute("uppercase", "false"),
                                                            new XAttribute("readOnly", "false"),
                                                            new XAttribute("dontclear", "false"),
                                                            new XAttribute("required", "false"),
                                                            new XAttribute("synchOnChangeKey", "")),
                                              new XElement("toolTip", "Enter " + PropertyName));

                return xProperty;

            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xProperty = null;
            }
        }
        
        /// <summary>
        /// function that creates a xelement, with checkbox componet
        /// </summary>
        /// <param name="PropertyName"></param>
        /// <param name="PropertyLen"></param>
        /// <param name="PropertyType"></param>
        /// <returns></returns>
        XElement BuildPropertyCheckBOX(string PropertyName, string PropertyLen, string PropertyType)
        {
            // Unlike the other property builders, this one writes preferenceType "client", no
            // dbProp attribute, numChars "-1" and an initial value of "true". The toggle stores
            // the strings "True" and "False". The label is "Use <name>" and the tooltip "Select
            // <name> Value".
            _lastErrorMsg = string.Empty;
            XElement xProperty;
            try
            {
                xProperty = new XElement("property",
                                               new XAttribute("name", PropertyName), // REQ
                                               new XAttribute("preferenceType", "client"), // REQ
                                               new XAttribute("type", "string"), // REQ
                                               new XElement("initialValue",
                                                  new XAttribute("key", "placing"),
                                                  new XAttribute("synch", "true"),
                                                  new XAttribute("valueType", "value"),
                                               "true"),
                                              new XElement("dataSpec",
                                                          new XAttribute("numChars", "-1")),
                                              new XElement("itemSpec",
                                                            new XAttribute("type", "toggleButton"),
                                                            new XAttribute("label", "Use " + PropertyName),
                                                               new XElement("toggleButton",
                                                                            new XAttribute("enableToggle","false"),
                                                                            new XAttribute("checkedValue","True"),
                                                                            new XAttribute("uncheckedValue","False"))),
                                              new XElement("toolTip", "Select " + PropertyName + " Value"));

                return xProperty;

            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xProperty = null;
            }
        }
        
        /// <summary>
        /// function that create an xelement, with textbox componet
        /// </summary>
        /// <param name="PropertyName"></param>
        /// <param name="PropertyLen"></param>
        /// <param name="PropertyType"></param>
        /// <param name="DomainType"></param>
        /// <returns></returns>
        XElement BuildPropertyTextBox(string PropertyName,
                                       string PropertyLen, 
                                       string PropertyType,
                                       string DomainType,
                                       string MinValue,
                                       string MaxValue)
        {
            // The two branches below differ only in the dataSpec min and max attributes. When
            // DomainType is exactly "-1", min and max are written empty and MinValue and MaxValue
            // are not used. Any other value, including an empty string, copies them. Example:
            // DomainType "2", MinValue "0", MaxValue "100" gives min="0" max="100".
            _lastErrorMsg = string.Empty;
            XElement xProperty;
            try
            {
                // This is an exact string match, so " -1" or "-1.0" take the first branch.
                if (DomainType != "-1")
                {
                    xProperty = new XElement("property",
                                                   new XAttribute("name", PropertyName), // REQ
                                                   new XAttribute("preferenceType", "none"), // REQ
                                                   new XAttribute("type", PropertyType), // REQ
                                                   new XAttribute("dbProp", ""),
                                                   new XElement("initialValue",
                                                      new XAttribute("key", "placing"),
                                                      new XAttribute("synch", "true"),
                                                      new XAttribute("valueType", "value")),
                                                  new XElement("dataSpec",
                                                                new XAttribute("numChars", PropertyLen),
                                                                 new XAttribute("min",MinValue),
                                                                 new XAttribute("minExclusive", "false"),
                                                                 new XAttribute("max",MaxValue),
                                                                 new XAttribute("maxExclusive", "false")),
                                                  new XElement("itemSpec",
                                                                new XAttribute("type", "textBox"),
                                                                new XAttribute("label", PropertyName + ":"),
                                                                new XAttribute("labelColor", "black"),
                                                                   new XElement("textBox",
                                                                        new XAttribute("formatToDisplay", "%s"),
                                                                        new XAttribute("formatToInternal", "%s"))),
                                                  new XElement("hookOptions",
                                                                new XAttribute("uppercase", "false"),
                                                                new XAttribute("readonly", "false"),
                                                                new XAttribute("dontclear", "false"),
                                                                new XAttribute("required", "false"),
                                                                new XAttribute("synchOnChangeKey", "")),
                                                  new XElement("toolTip", "Enter " + PropertyName));
                }
                else
                {
                    xProperty = new XElement("property",
                                                new XAttribute("name", PropertyName), // REQ
                                                new XAttribute("preferenceType", "none"), // REQ
                                                new XAttribute("type", PropertyType), // REQ
                                                new XAttribute("dbProp", ""),
                                                new XElement("initialValue",
                                                   new XAttribute("key", "placing"),
                                                   new XAttribute("synch", "true"),
                                                   new XAttribute("valueType", "value")),
                                               new XElement("dataSpec",
                                                             new XAttribute("numChars", PropertyLen),
                                                              new XAttribute("min", ""),
                                                              new XAttribute("minExclusive", "false"),
                                                              new XAttribute("max", ""),
                                                              new XAttribute("maxExclusive", "false")),
                                               new XElement("itemSpec",
                                                             new XAttribute("type", "textBox"),
                                                             new XAttribute("label", PropertyName + ":"),
                                                             new XAttribute("labelColor", "black"),
                                                                new XElement("textBox",
                                                                     new XAttribute("formatToDisplay", "%s"),
                                                                     new XAttribute("formatToInternal", "%s"))),
                                               new XElement("hookOptions",
                                                             new XAttribute("uppercase", "false"),
                                                             new XAttribute("readonly", "false"),
                                                             new XAttribute("dontclear", "false"),
                                                             new XAttribute("required", "false"),
                                                             new XAttribute("synchOnChangeKey", "")),
                                               new XElement("toolTip", "Enter " + PropertyName));
                }
                return xProperty;

            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xProperty = null;
            }        
        }
        #endregion Funciones de Propiedades

        #region Funciones Simbologia

        /// <summary>
        /// Function the make the Linear symbology
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
        XElement BuildLineSymbology(string FeatureName)
        {
            // Builds a fixed linear symbology whose Level is the feature name; every other value
            // is a constant. Numeric content such as 0 or 1d goes through XML conversion and is
            // written as "0" and "1".
            _lastErrorMsg = string.Empty;
            XElement xSimbologia;
            try
            {
                xSimbologia = new XElement("Symbology",  // REQ
                                            new XAttribute("type", "linear"), // REQ
                                            new XElement("ApplyDrawingScale", "true"), // REQ
                                            new XElement("OverrideScale",
                                                new XAttribute("useCriteria", "")),
                                            new XElement("Color",
                                                new XAttribute("red", "-1"),
                                                new XAttribute("green", "-1"),
                                                new XAttribute("blue", "-1"),
                                             1), // REQ
                                            new XElement("Level", FeatureName), // REQ
                                            new XElement("Style", 0), // REQ
                                            new XElement("StyleScale", 1d), // REQ
                                            new XElement("Weight", 0), // REQ
                                            new XElement("Class", 0), // REQ
                                            new XElement("Priority", 0),  // REQ
                                            new XElement("Transparency", 0),  // REQ
                                            new XElement("FillType", "None"),  // REQ
                                            new XElement("FillMode", "0"),  // REQ
                                            new XElement("FillColor",  // REQ
                                                        new XAttribute("red", "-1"),
                                                        new XAttribute("green", "-1"),
                                                        new XAttribute("blue", "-1"),
                                                        "0"), new XElement("AreaType", "0")                                            
                );

                return xSimbologia;

            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xSimbologia = null;
            }
        }

        /// <summary>
        /// Function the make the point symbology
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
        XElement BuildCellSymbology(string FeatureName)
        {
            // The feature name fills both Level and CellName, so the written cell name always
            // equals the feature name. CellLibrary is written as an empty element.
            _lastErrorMsg = string.Empty;
            XElement xSimbologia;
            try
            {
                xSimbologia = new XElement("Symbology",  // REQ
                                            new XAttribute("type", "cell"), // REQ
                                            new XElement("ApplyDrawingScale", "true"), // REQ
                                            new XElement("OverrideScale",
                                                new XAttribute("useCriteria", "")),
                                             new XElement("Color", 1), // REQ
                                            new XElement("Level", FeatureName), // REQ
                                            new XElement("Style", 0), // REQ
                                            new XElement("StyleScale", 1d), // REQ
                                            new XElement("Weight", 0), // REQ
                                            new XElement("Class", 0), // REQ
                                            new XElement("Priority", 0),  // REQ
                                            new XElement("Transparency", 0),  // REQ
                                            new XElement("CellXScale", "1.0"),  // REQ
                                            new XElement("CellYScale", "1.0"),  // REQ
                                            new XElement("CellZScale", "1.0"),  // REQ
                                            new XElement("CellAngle", "0"),  // REQ
                                            new XElement("CellType", "standard"),  // REQ
                                            new XElement("CellName", FeatureName),  // REQ
                                            new XElement("CellLibrary"),  // REQ
                                            new XElement("OverrideCellSymbology", "true")                                            
                );

                return xSimbologia;

            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xSimbologia = null;
            }
        }
        
        /// <summary>
        /// Function the make the Polygon symbology
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
        XElement BuildPolygonSymbology(string FeatureName)

        {
            // Follows the layout of the linear symbology but describes a filled area: FillType
            // "ColorFilled" with genAssocRegions false, FillMode "2", AreaType "1", and different
            // Color and FillColor values. Level again takes the feature name. The values here are
            // strings, so StyleScale is written as "1.0".
            _lastErrorMsg = string.Empty;
            XElement xSimbologia;
            try
            {
                xSimbologia = new XElement("Symbology",  // REQ
                                            new XAttribute("type", "linear"), // REQ
                                            new XElement("ApplyDrawingScale", "true"), // REQ
                                            new XElement("OverrideScale",
                                                new XAttribute("useCriteria", "")),
                                            new XElement("Color",
                                                new XAttribute("red", "-1"),
                                                new XAttribute("green", "-1"),
                                                new XAttribute("blue", "-1"),
                                            15), // REQ
                                            new XElement("Level", FeatureName), // REQ
                                            new XElement("Style", "0"), // REQ
                                            new XElement("StyleScale", "1.0"), // REQ
                                            new XElement("Weight", "0"), // REQ
                                            new XElement("Class", "0"), // REQ
                                            new XElement("Priority", "0"),  // REQ
                                            new XElement("Transparency", "0"),  // REQ
                                            new XElement("FillType",
                                                                new XAttribute("genAssocRegions", "false"),
                                                                        "ColorFilled"),  // REQ
                                            new XElement("FillMode", "2"),  // REQ
                                            new XElement("FillColor",  // REQ
                                                        new XAttribute("red", "-1"),
                                                        new XAttribute("green", "-1"),
                                                        new XAttribute("blue", "-1"),
                                                        "241"), new XElement("AreaType", "1")                                            
                );

                return xSimbologia;

            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                xSimbologia = null;
            }
        }

        #endregion Funciones Simbologia

        #endregion

        #region Funciones Agregar al bmap
        /// <summary>
        /// Function that add an XElement to the aplication project schema
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        bool AddFeatureToProject(XElement feature)
        {
            // Appends to the root's first Workspace child and to that element's first Features
            // child. If the root, Workspace or Features is missing, Element returns null and Add
            // throws, which is reported as false.
            _lastErrorMsg = string.Empty;
            try
            {
                _Project
                .Root
                .Element("Workspace")
                .Element("Features")
                .Add(feature);
                return true;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// function that add a domain format, to the aplication project schema
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        bool AddDomainToProject(XElement domain)
        {
            // Uses the same lookup as AddFeatureToProject, but under Workspace/Domains. A document
            // without that element fails here for every domain, and each failure becomes one line
            // in addDomains' Msgs.
            _lastErrorMsg = string.Empty;
            try
            {
                _Project
                .Root
                .Element("Workspace")
                .Element("Domains").Add(domain);
                return true;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return false;
            }
        }
        #endregion Funciones Agregar al bmap
        
        #region Funciones Buscar
        /// <summary>
        /// function that verifies if a domain already exists in the project schema
        /// </summary>
        /// <param name="DomainName"></param>
        /// <returns></returns>
        bool DomainAlreadyExists(string DomainName)
        {
            _lastErrorMsg = string.Empty;
            try
            {
                // Scans every DomainListDef anywhere in the document, in document order, and stops
                // at the first exact, case-sensitive name match. A DomainListDef without a name
                // attribute throws when reached; the catch then reports false, so the domain is
                // treated as new.
                IEnumerable<XElement> Domains = from el in _Project.Descendants("DomainListDef")
                                  select el;
                bool retVal = false;
                foreach (var item in Domains)
                {
                    if (item.Attribute("name").Value.ToString() == DomainName)
                    {
                        retVal = true;
                        break;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return false;

            }
        }
        
        /// <summary>
        /// function that verifies if a feature already exists in the project schema
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
        bool FeatureAlreadyExists(string FeatureName)
        {
            _lastErrorMsg = string.Empty;
            try
            {
                // Runs the same scan as DomainAlreadyExists, over feature elements. This check
                // keeps AddNewFeature from appending a second feature with the same name. A
                // feature element without a name attribute throws when reached, and the catch then
                // reports false.
                IEnumerable<XElement> Features = from el in _Project.Descendants("feature")
                                  select el;
                bool retVal = false;
                foreach (var item in Features)
                {
                    if (item.Attribute("name").Value.ToString() == FeatureName)
                    {
                        retVal = true;
                        break;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return false;

            }
        }
        #endregion Funciones Buscar

        #region Funciones Auxiliares para Features

        /// <summary>
        /// function that returns the symbology type base in the feature type
        /// </summary>
        /// <param name="FeatureType"></param>
        /// <returns></returns>
        string getSymbologyType(string FeatureType)
        {
            // Maps the three accepted feature types, compared after ToUpper, to the names
            // BuildSymbology recognises: "Point-Cell" gives "cell", "LineString/Curve" gives
            // "linear" and "Polygon" gives "polygon". Anything else, including an empty string,
            // gives an empty string, which AddNewFeature reads as no symbology.
            _lastErrorMsg = string.Empty;
            try
            {
                string sType = string.Empty;
                switch (FeatureType.ToUpper())
                {
                    case "POINT-CELL":
                        sType = "cell";
                        break;

                    case "LINESTRING/CURVE":
                        sType = "linear";
                        break;

                    case "POLYGON":
                        sType = "polygon";
                        break;

                    default:
                        sType = string.Empty;
                        break;
                }
                return sType;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Function that builds the symbology, base on the feature type
        /// </summary>
        /// <param name="SymbologyType"></param>
        /// <param name="FeatureName"></param>
        /// <returns></returns>
        XElement BuildSymbology(string SymbologyType,string FeatureName)
        {
            // Dispatches on the lowercased type name to one of the three symbology builders, each
            // of which uses the feature name for Level. An unknown name returns null without
            // setting _lastErrorMsg. A failure inside a builder also arrives as null, with its
            // message kept.
            XElement retVal;
            try
            {
                switch (SymbologyType.ToLower())
                {
                    case "cell":
                        retVal = BuildCellSymbology(FeatureName);
                        break;

                    case "linear":
                        retVal = BuildLineSymbology(FeatureName);
                        break;

                    case "polygon":
                        retVal = BuildPolygonSymbology(FeatureName);
                        break;

                    default:                        
                        retVal = null;
                        break;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message.ToString();
                return null;
            }
            finally
            {
                retVal = null;
            }
        }
        #endregion Funciones Auxiliares para Features
    }
}
