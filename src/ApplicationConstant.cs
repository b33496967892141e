/*
 * Holds the program's shared fixed text in public static string and array fields: labels for
 * stored settings and machine details, file names, response tag names, update status values, two
 * service base addresses with a mode label, and agency code-to-name lists for production and test.
 * The class has no methods and no instance state, so every value is read straight from its static
 * fields. None of the fields is const or readonly, so any code in the assembly can reassign one at
 * runtime, and every later reader then sees the new value.
 */
using System;
using System.Collections.Generic;

namespace LeadsMonitor
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and visible only inside its
    /// own assembly.
    /// </summary>
    class ApplicationConstant
    {
        /// <summary>
        /// Each label below is a name followed by a space and a colon, so any text written or
        /// matched with one must carry that exact suffix, space included.
        /// </summary>
        public static string securityToken = "securityToken :";
        public static string agency = "agency :";
        public static string folderPath = "folderPath :";
        /// <summary>
        /// Here the text differs from the field name ("last upload date :" for uploadedDate), so
        /// the field name cannot be used to work out the stored text.
        /// </summary>
        public static string uploadedDate = "last upload date :";
        public static string uploadedStatus = "last upload status :";
        public static string deviceName = "deviceName :";
        public static string systemType = "systemType :";
        public static string osName = "osName :";
        public static string osVersion = "osVersion :";
        public static string osBuild = "osBuild :";
        public static string productId = "productId :";
        public static string osInstallDate = "osInstallDate :";
        public static string deviceId = "deviceId :";
        public static string processorName = "processorName :";
        public static string applicationVersion = "applicationVersion :";
        public static string readedDataId = "readedDataId :";
        public static string lastModified = "lastModified :";
        /// <summary>
        /// Unlike the labels above, this value has no colon suffix, and it is the same text as the
        /// namespace name.
        /// </summary>
        public static string processName = "LeadsMonitor";

        /// <summary>
        /// The first command-line argument that stops the background service instead of starting it.
        /// </summary>
        public static string SERVICE_STOP = "stop";

        /// <summary>
        /// Each file name starts with a backslash, so plain concatenation onto a folder path
        /// without a trailing separator gives a full path, for example "C:\Data" + configFolderPath
        /// gives "C:\Data\configuration.txt". Path.Combine would instead treat the leading
        /// backslash as a rooted path and drop the folder part.
        /// </summary>
        public static string configFolderPath = "\\configuration.txt";
        public static string fileUploadedDetails = "\\FileUploadedDetails.txt";
        public static string pcConfiguration = "\\PCConfiguration.txt";
        public static string fileUploadedTempDetails = "\\FileUploadedTempDetails.txt";
        public static string fileUploadedTimeDetails = "\\FileUploadedTimeDetails.txt";
        /// <summary>
        /// A bare folder name with no leading backslash, unlike the file names above, so it needs a
        /// separator before it and before any of those file names appended after it.
        /// </summary>
        public static string configFolder = "Leads File Monitor";

        /// <summary>
        /// Three tag strings; the first two are upper-case phrases and the third is the single word
        /// OTHER, and any comparison against them depends on this exact case and spacing.
        /// </summary>
        public static string DRIVER_RESPONSE_TAG = "DRIVER RESPONSE";
        public static string VEHICLE_RESPONSE_TAG = "VEHICLE RESPONSE";
        public static string OTHER_RESPONSE_TAG = "OTHER";

        /// <summary>
        /// Each of these is the matching tag above followed by a space, hyphen, space and a place
        /// name, so a prefix test against DRIVER_RESPONSE_TAG or VEHICLE_RESPONSE_TAG would also
        /// match these longer tags.
        /// </summary>
        public static string DRIVER_RESPONSE_NAP_TAG = "DRIVER RESPONSE - NAPERVILLE";
        public static string VEHICLE_RESPONSE_NAP_TAG = "VEHICLE RESPONSE - NAPERVILLE";

        /// <summary>
        /// Three lower-case status values; a case-sensitive comparison matches only this exact
        /// text, including each spelling as written here.
        /// </summary>
        public static string UPDATE_NONE = "none";
        public static string UPDATE_AVAILABLE = "available";
        public static string UPDATE_MANDOTORY = "mandotory";

        /// <summary>
        /// Both base addresses end in a slash. With System.Uri, a relative path resolved against a
        /// base that ends in a slash is appended to it, while without the slash the last segment
        /// would be replaced.
        /// </summary>
        public static string webServiceURL_TEST = "https://test.portal.example/eCitationAppAPI/";
        public static string webServiceURL = "https://portal.example/eCitationAppAPI/";

        /// <summary>
        /// Parenthesised text naming the production mode; the test address and test agency list sit
        /// beside it as separate fields, and nothing in this class ties the label to either
        /// address.
        /// </summary>
        public static string versionMod = "(PRODUCTION Version)";


        /// <summary>
        /// Each entry pairs an agency code string with an upper-case agency name, in the order
        /// written. Nothing here sorts or indexes the array, so finding an entry by code or by name
        /// means scanning it or building an index elsewhere.
        /// </summary>
        public static KeyValuePair[] agencyList = new KeyValuePair[]{
            new KeyValuePair("IL0160500", "BARTLETT"),
            new KeyValuePair("IL0220200", "BENSENVILLE"),
            new KeyValuePair("IL0220300", "BLOOMINGDALE"),
            new KeyValuePair("IL0990200", "BOLINGBROOK"),
            new KeyValuePair("IL0223100", "BURR RIDGE"),
            new KeyValuePair("IL0220400", "CAROL STREAM"),
            new KeyValuePair("IL0220500", "CLARENDON HILLS"),
            new KeyValuePair("IL0164W9E", "CANADIAN NATIONAL RAILROAD"),
            new KeyValuePair("IL0223700", "COLLEGE OF DUPAGE"),
            new KeyValuePair("IL0222700", "DARIEN"),
            new KeyValuePair("IL0220600", "DOWNERS GROVE"),
            new KeyValuePair("IL0223300", "DUPAGE COUNTY FOREST PRESERVE"),
            new KeyValuePair("IL0220000", "DUPAGE COUNTY SHERIFFS OFFICE"),
            new KeyValuePair("IL0220900", "GLEN ELLYN"),
            new KeyValuePair("IL0221000", "HINSDALE"),
            new KeyValuePair("IL0221100", "ITASCA"),
            new KeyValuePair("IL0221200", "LISLE"),
            new KeyValuePair("IL0221300", "LOMBARD"),
            new KeyValuePair("IL0169X00", "METRA"),
            new KeyValuePair("IL0221400", "NAPERVILLE"),
            new KeyValuePair("IL0222900", "OAKBROOK TERRACE"),
            new KeyValuePair("IL0221600", "ROSELLE"),
            new KeyValuePair("IL0225400", "SECRETARY OF STATE POLICE"),
            new KeyValuePair("IL0222500", "WARRENVILLE"),
            new KeyValuePair("IL0221800", "WAYNE"),
            new KeyValuePair("IL0221900", "WEST CHICAGO"),
            new KeyValuePair("IL0222000", "WESTMONT"),
            new KeyValuePair("IL0223000", "WILLOWBROOK"),
            new KeyValuePair("IL0222200", "WINFIELD"),
            new KeyValuePair("IL0222300", "WOOD DALE"),
            new KeyValuePair("IL0222400", "WOODRIDGE")
        };

        /// <summary>
        /// The test list holds many more names than the production list, and its codes are not all
        /// one length ("224200" has six characters, most have nine), so code handling cannot assume
        /// a fixed width. For many names found in both lists, the test code is the production code
        /// with its first two letters changed, as with BARTLETT: IL0160500 against XX0160500. That
        /// does not hold for every name, as with SECRETARY OF STATE POLICE: IL0225400 against
        /// XX0225200, so codes cannot be converted between the lists by swapping the prefix.
        /// </summary>
        public static KeyValuePair[] agencyList_TEST = new KeyValuePair[]{
            new KeyValuePair("XX0220100", "ADDISON"),
            new KeyValuePair("XX0220169", "ADDISON TOWNSHIP"),
            new KeyValuePair("XX000001", "ANIMAL CONTROL"),
            new KeyValuePair("XX0450100", "AURORA"),
            new KeyValuePair("XX0160500", "BARTLETT"),
            new KeyValuePair("XX022709E", "BENEDICTINE UNIVERSITY POLICE"),
            new KeyValuePair("XX0220200", "BENSENVILLE"),
            new KeyValuePair("ILL03635F", "BENSENVILLE FIRE"),
            new KeyValuePair("XX0220300", "BLOOMINGDALE"),
            new KeyValuePair("XX0220170", "BLOOMINGDALE TOWNSHIP"),
            new KeyValuePair("XX0167G9E", "BNSF RAILROAD POLICE"),
            new KeyValuePair("XX0990200", "BOLINGBROOK"),
            new KeyValuePair("XXATF0600", "BUREAU OF ALCOHOL, TOBACCO, FIREARMS AND EXPLOSIVE"),
            new KeyValuePair("XX0223100", "BURR RIDGE"),
            new KeyValuePair("XX0164W9E", "CANADIAN NATIONAL RAILROAD"),
            new KeyValuePair("XX0000158", "CANADIAN PACIFIC RAILROAD"),
            new KeyValuePair("XX0220400", "CAROL STREAM"),
            new KeyValuePair("XXCPD0000", "CHICAGO POLICE - OHARE"),
            new KeyValuePair("XXCPD0228", "CHICAGO POLICE DEPARTMENT"),
            new KeyValuePair("XX0220500", "CLARENDON HILLS"),
            new KeyValuePair("XX0223700", "COLLEGE OF DUPAGE"),
            new KeyValuePair("XX0160000", "COOK COUNTY METRO ENFORCEMENT GROUP"),
            new KeyValuePair("XXL11952S", "CRIME LAB DUPAGE"),
            new KeyValuePair("XX0222700", "DARIEN"),
            new KeyValuePair("XX0569300", "DEPARTMENT OF NATURAL RESOURCES REGION 2"),
            new KeyValuePair("XX0459900", "DISTRICT 02 STATE POLICE"),
            new KeyValuePair("XX0161Z00", "DISTRICT 03 STATE POLICE"),
            new KeyValuePair("XX0999900", "DISTRICT 05 STATE POLICE"),
            new KeyValuePair("XX0229900", "DISTRICT 15 STATE POLICE"),
            new KeyValuePair("XXCPD0055", "DISTRICT CHICAGO STATE POLICE"),
            new KeyValuePair("XX0220600", "DOWNERS GROVE"),
            new KeyValuePair("XX0000177", "DOWNERS GROVE TOWNSHIP"),
            new KeyValuePair("XXDEA0100", "DRUG ENFORCEMENT ADMINISTRATION"),
            new KeyValuePair("224200", "DUMEG"),
            new KeyValuePair("XX0000194", "DUPAGE COUNTY"),
            new KeyValuePair("XX0223300", "DUPAGE COUNTY FOREST PRESERVE"),
            new KeyValuePair("XX0220000", "DUPAGE COUNTY SHERIFFS OFFICE"),
            new KeyValuePair("XX022013A", "DUPAGE COUNTY STATES ATTORNEY"),
            new KeyValuePair("XX0163000", "ELK GROVE VILLAGE"),
            new KeyValuePair("XX0220700", "ELMHURST"),
            new KeyValuePair("PK9804331", "ELMHURST PARK"),
            new KeyValuePair("XX0000159", "FOX VALLEY AIR AUTHORITY"),
            new KeyValuePair("XX0452700", "FOX VALLEY PARK"),
            new KeyValuePair("450700", "GENEVA"),
            new KeyValuePair("XX0220900", "GLEN ELLYN"),
            new KeyValuePair("XX0220800", "GLENDALE HEIGHTS"),
            new KeyValuePair("XX0000127", "GOLFVIEW HILLS PARK"),
            new KeyValuePair("XX0164200", "HANOVER PARK"),
            new KeyValuePair("XX0221000", "HINSDALE"),
            new KeyValuePair("XX0000000", "HOMELAND SECURITY INVESTIGATIONS"),
            new KeyValuePair("XX0169L00", "IL STATE POLICE - DEPT OF CRIM INV"),
            new KeyValuePair("XX0849000", "IL STATEWIDE AUTO THEFT TASKFORCE"),
            new KeyValuePair("XX016015A", "ILLINOIS ATTORNEY GENERAL"),
            new KeyValuePair("XX0844200", "ILLINOIS COMMERCE COMMISSION"),
            new KeyValuePair("XXL14638S", "ILLINOIS DEPARTMENT OF REVENUE"),
            new KeyValuePair("XX0162E00", "ILLINOIS DEPT OF REVENUE"),
            new KeyValuePair("XX920530Z", "ISP GAMING BOARD"),
            new KeyValuePair("XX016C400", "ISP NARCINT TASK FORCE"),
            new KeyValuePair("XX0221100", "ITASCA"),
            new KeyValuePair("XX0166000", "LEMONT"),
            new KeyValuePair("XXL03553F", "LEMONT FIRE"),
            new KeyValuePair("XX0221200", "LISLE"),
            new KeyValuePair("XX0221171", "LISLE TOWNSHIP"),
            new KeyValuePair("XXL11406F", "LISLE WOODRIDGE FIRE"),
            new KeyValuePair("XX0221300", "LOMBARD"),
            new KeyValuePair("PK0102850", "MEDINAH PARK"),
            new KeyValuePair("XX0169X00", "METRA"),
            new KeyValuePair("XX0163H00", "METRO WATER RECLAMATION DISTRICT"),
            new KeyValuePair("XX0000172", "MILTON TOWNSHIP"),
            new KeyValuePair("XX0221400", "NAPERVILLE"),
            new KeyValuePair("XX0225000", "NAPERVILLE PARK"),
            new KeyValuePair("XX0000176", "NAPERVILLE TOWNSHIP"),
            new KeyValuePair("XX058019E", "NORFOLK SOUTHERN RAILROAD POLICE"),
            new KeyValuePair("XX000000", "NORRIDGE"),
            new KeyValuePair("XXL11601S", "NORTH CENTRAL NARCOTICS TASK FORCE"),
            new KeyValuePair("XX0221500", "OAK BROOK"),
            new KeyValuePair("XX0222900", "OAKBROOK TERRACE"),
            new KeyValuePair("XX0221600", "ROSELLE"),
            new KeyValuePair("XX0162A00", "SCHAUMBURG"),
            new KeyValuePair("XX0225200", "SECRETARY OF STATE POLICE"),
            new KeyValuePair("XX0451400", "ST CHARLES"),
            new KeyValuePair("XX0842100", "STATE POLICE - DISTRICT 50"),
            new KeyValuePair("XX0000157", "TEST AGENCY"),
            new KeyValuePair("XX0000162", "TEST DUPAGE"),
            new KeyValuePair("SP0161Z00", "TROOP 03 STATE POLICE"),
            new KeyValuePair("SP0229900", "TROOP 15 STATE POLICE"),
            new KeyValuePair("XX0165N9E", "UNION PACIFIC RAILROAD"),
            new KeyValuePair("XXUSM0100", "UNITED STATES MARSHAL SERVICE"),
            new KeyValuePair("XXPO00100", "US POSTAL INSPECTION SERVICE"),
            new KeyValuePair("XXSS20100", "US SECRET SERVICE CHICAGO"),
            new KeyValuePair("XX0221700", "VILLA PARK"),
            new KeyValuePair("XX0222500", "WARRENVILLE"),
            new KeyValuePair("XX0221800", "WAYNE"),
            new KeyValuePair("PA0673200", "WAYNE TOWNSHIP"),
            new KeyValuePair("XX0221900", "WEST CHICAGO"),
            new KeyValuePair("XX0222000", "WESTMONT"),
            new KeyValuePair("XX0222100", "WHEATON"),
            new KeyValuePair("XX0223000", "WILLOWBROOK"),
            new KeyValuePair("XX0222200", "WINFIELD"),
            new KeyValuePair("NJ020301A", "WINFIELD TOWNSHIP"),
            new KeyValuePair("XX0222300", "WOOD DALE"),
            new KeyValuePair("XX0222400", "WOODRIDGE"),
            new KeyValuePair("XX0000173", "YORK TOWNSHIP"),
            new KeyValuePair("XX0452203", "ZONE 1 STATE POLICE"),
            new KeyValuePair("XX0381700", "ZONE 3 STATE POLICE"),
            new KeyValuePair("XX0220052", "ZONING COMMISSION -DUPAGE COUNTY")
        };
    }
}
