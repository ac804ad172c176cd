namespace BelvaVan.SmartStringHandle
{
    /// <summary>
    /// Result of ParseCommand. NewMessage is the default when no prefix matches.
    /// </summary>
    public enum CommandType
    {
        NewMessage,
        SearchPhone,
        SearchMessage,
        SearchFriend,
        NewPhone,
        Help,
        Unknown
    }
}
