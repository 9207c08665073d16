namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// Results of the a4wapi calls that the list readers test: success, and the end of a list.
    /// </summary>
    public enum AccpacLinkResult
    {
        AccpacOk = Ecodes.SUCCESS,
        AccpacEOF = Ecodes.EOF
    }
}
