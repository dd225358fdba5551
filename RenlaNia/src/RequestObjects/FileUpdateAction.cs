namespace RenlaNia.RequestObjects
{
    /// <summary>
    /// Same names and numbers as RenlaNia.Enums.FileUpdateAction but a separate type, so going
    /// between them needs a cast.
    /// </summary>
    public enum FileUpdateAction
    {
        Rename = 1,
        Move = 10,
        Delete = -1
    }
}
