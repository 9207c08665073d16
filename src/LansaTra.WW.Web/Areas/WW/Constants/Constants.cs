namespace LansaTra.WW.Web.Areas.WW.Constants
{
    /*
     * This static class contains one defined constants.
     *   AppId - The unique id assigned to the customized application by Sage.
     */

    public static class Constants
    {
        public const string AppId = "WW";
    }
}
