/*
 * Gives names to the OLE DB data-type codes that a geodatabase column reports, so a numeric type
 * read from a column schema can be compared with a named member. The members are ordered by name,
 * not by value.
 */
namespace SchemaRegister
{
    /// <summary>
    /// OLE DB data-type codes of a geodatabase column, as dbUtils.getFieldType(int) and
    /// MDBUtils.getFieldType(int) read them.
    /// </summary>
    enum MGDBDataType
    {
        /// <summary>
        /// Casting a code that no member lists still gives a value, just one with no name;
        /// Enum.IsDefined tells the two apart.
        /// </summary>
        ADBIGINT = 20,
        ADBINARY = 128,
        ADBOOLEAN = 11,
        ADBSTR = 8,
        ADCHAR = 129,
        ADCURRENCY = 6,
        ADDATE = 7,
        ADDBDATE = 133,
        ADDBTIME = 134,
        ADDBTIMESTAMP = 135,
        ADDECIMAL = 14,
        ADDOUBLE = 5,
        /// <summary>
        /// ADEMPTY is the zero member, so default(MGDBDataType) and any unset field of this type
        /// read as ADEMPTY.
        /// </summary>
        ADEMPTY = 0,
        ADERROR = 10,
        ADFILETIME = 64,
        ADGUID = 72,
        ADIDISPATCH = 9,
        ADINTEGER = 3,
        ADIUNKNOWN = 13,
        ADLONGVARBINARY = 205,
        ADLONGVARCHAR = 201,
        ADLONGVARWCHAR = 203,
        ADNUMERIC = 131,
        ADPROPVARIANT = 138,
        ADSINGLE = 4,
        ADSMALLINT = 2,
        ADTINYINT = 16,
        ADUNSIGNEDBIGINT = 21,
        ADUNSIGNEDINT = 19,
        ADUNSIGNEDSMALLINT = 18,
        ADUNSIGNEDTINYINT = 17,
        ADVARBINARY = 204,
        ADVARCHAR = 200,
        ADVARIANT = 12,
        ADVARNUMERIC = 139,
        ADVARWCHAR = 202,
        ADWCHAR = 130
    }
}
