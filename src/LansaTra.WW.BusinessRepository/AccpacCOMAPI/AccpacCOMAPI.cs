/*
 * Declares local copies of enums from a COM type library. TypeIdentifier, with the library GUID
 * and the full type name, lets the runtime treat each copy as the library's own type, so values
 * pass between the two.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace AccpacCOMAPI
{
    [TypeIdentifier("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagDBLinkFlagsEnum")]
    public enum tagDBLinkFlagsEnum
    {
        DBLINK_FLG_READWRITE = 0,
        DBLINK_FLG_READONLY = 1,
        DBLINK_FLG_READUNCOMMITTED = 2
    }

    [TypeIdentifier("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagDBLinkTypeEnum")]
    public enum tagDBLinkTypeEnum
    {
        DBLINK_SYSTEM = 0,
        DBLINK_COMPANY = 1
    }

    [TypeIdentifier("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagErrorPriority")]
    public enum tagErrorPriority
    {
        ERRPRI_SEVERROR = 0,
        ERRPRI_MESSAGE = 1,
        ERRPRI_WARNING = 2,
        ERRPRI_ERROR = 3,
        ERRPRI_SECURITY = 4
    }

    /// <summary>
    /// Member values must stay as declared to match the library's values; there is no 8 or 9, and
    /// posting is 10.
    /// </summary>
    [TypeIdentifier("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagSystemAccessEnum")]
    public enum tagSystemAccessEnum
    {
        VIEW_SYSACCS_NORMAL = 0,
        VIEW_SYSACCS_IMPORT = 1,
        VIEW_SYSACCS_EXPORT = 2,
        VIEW_SYSACCS_INTEGRITY_CHECK = 3,
        VIEW_SYSACCS_MACRO = 4,
        VIEW_SYSACCS_ACTIVATION = 5,
        VIEW_SYSACCS_CONVERSION = 6,
        VIEW_SYSACCS_FINDER = 7,
        VIEW_SYSACCS_POSTING = 10
    }
}
